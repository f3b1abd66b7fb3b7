/// <summary>
///	移動キャラ
/// It holds no field and saves no bytes.
/// </summary>
public class MYCHAR_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(MYCHAR_DATA src)
	{
	}
}
