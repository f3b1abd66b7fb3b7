/// <summary>
///	背景表示（縦）
/// It holds no field and saves no bytes.
/// </summary>
public class UPCUT_BG
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void CopyFrom(UPCUT_BG src)
	{
	}
}
