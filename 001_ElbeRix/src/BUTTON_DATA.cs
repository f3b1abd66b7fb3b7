/// <summary>
///	ボタンデータ
/// It holds no field and saves no bytes.
/// </summary>
public class BUTTON_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void CopyFrom(BUTTON_DATA src)
	{
	}
}
