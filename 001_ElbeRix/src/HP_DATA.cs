/// <summary>
///	HP
/// </summary>
public class HP_DATA
{
	public int hp_now;	// 現在のHP

	public void Clear()
	{
		hp_now = 0;
	}

	public bool Save(System.IO.BinaryWriter writer)
	{
		// Writes hp_now as four little-endian bytes, which Load reads back with ReadInt32 in the
		// same order.
		writer.Write(hp_now);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		hp_now = reader.ReadInt32();
		return true;
	}

	public void CopyFrom(HP_DATA src)
	{
		hp_now = src.hp_now;
	}
}
