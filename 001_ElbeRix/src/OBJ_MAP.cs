/// <summary>
///	マップ上のオブジェクト
/// It holds no field and saves no bytes.
/// </summary>
public class OBJ_MAP : IStorable
{
	public void Clear()
	{
	}

	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void Copy(OBJ_MAP src)
	{
	}
}
