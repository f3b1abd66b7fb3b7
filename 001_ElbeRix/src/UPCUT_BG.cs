/// <summary>
///	背景表示（縦）
/// No line of the game names a field of this record, so it holds none and saves no bytes.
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
