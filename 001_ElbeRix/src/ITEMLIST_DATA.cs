/// <summary>
///	アイテム
/// It holds no field and saves no bytes.
/// </summary>
public class ITEMLIST_DATA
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

	public void CopyFrom(ITEMLIST_DATA src)
	{
	}
}
