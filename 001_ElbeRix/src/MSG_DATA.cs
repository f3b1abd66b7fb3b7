/// <summary>
///	メッセージ情報
/// It holds no field and saves no bytes.
/// </summary>
public class MSG_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(MSG_DATA src)
	{
	}
}
