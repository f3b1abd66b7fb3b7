/// <summary>
///	各種マップ情報
/// It holds no field and saves no bytes.
/// </summary>
public class MAPINF_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(MAPINF_DATA src)
	{
	}
}
