/// <summary>
///	バー用バッファ
/// It holds no field and saves no bytes.
/// </summary>
public class VBT : IStorable, ICopyable<VBT>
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

	public void CopyFrom(VBT src)
	{
	}
}
