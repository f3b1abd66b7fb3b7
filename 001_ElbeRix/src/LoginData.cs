/*
 * Holds the UUID and PlayerID. Unpack ignores its argument and takes the UUID from
 * KeyChainBinding, generating and storing a new one when none is stored. Pack returns an empty
 * array.
 */
using ElbeRix.Unity;
using ElbeRix.Unity.IO;

public class LoginData
{
    public LoginData()
    {
		this.UUID = string.Empty;
		this.PlayerID = 0;
	}

    // UUID
	public string UUID { get; private set; }

    // PilotNumber
	public int PlayerID { get; private set; }

	/// <summary>
	/// セーブ用に構造をパックする.
	/// </summary>
	/// <returns>パックした構造</returns>
	public object[] Pack()
	{
		return new object[]{};
	}

	/// <summary>
	/// セーブデータからのアンパック
	/// </summary>
	public void Unpack(object[] list)
	{
		this.UUID = KeyChainBinding.GetItem("050B5AF3");
		if (string.IsNullOrEmpty(this.UUID))
		{
			this.UUID = MCSystem.GenerateUUID();
			KeyChainBinding.SetItem("050B5AF3", UUID);
		}
	}
}
