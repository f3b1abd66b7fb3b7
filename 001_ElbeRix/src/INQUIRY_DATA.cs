/// <summary>
///	調査データ
/// It holds no field and saves no bytes.
/// </summary>
public class INQUIRY_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void CopyFrom(INQUIRY_DATA src)
	{
	}
}
