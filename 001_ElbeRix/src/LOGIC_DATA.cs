/// <summary>
///	推理データ
/// It holds no field and saves no bytes.
/// </summary>
public class LOGIC_DATA
{
	public bool Save(System.IO.BinaryWriter writer)
	{
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		return true;
	}

	public void CopyFrom(LOGIC_DATA src)
	{
	}
}
