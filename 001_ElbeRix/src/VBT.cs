/// <summary>
///	バー用バッファ
/// No line of the game names a field of this record, so it holds none and saves no bytes.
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
