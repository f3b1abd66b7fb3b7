/// <summary>
///	画面消去情報
/// </summary>
public class CLEAR_DATA : IStorable
{
	public int color; //クリア色
	public int type; //処理切り替え
	public CLEAR_DATA() {}

	public void Clear()
	{
		color = 0;
		type = 0;
	}

	/// <summary>
	/// Writes color then type as two 4-byte ints, 8 bytes in all; Load reads them back in the same
	/// order, so the two methods must change together.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		writer.Write(color);
		writer.Write(type);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		color = reader.ReadInt32();
		type = reader.ReadInt32();
		return true;
	}

	public void CopyFrom(CLEAR_DATA src)
	{
		color = src.color;
		type = src.type;
	}
}
