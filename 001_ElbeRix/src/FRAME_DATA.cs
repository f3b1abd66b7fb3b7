/*
 * Holds three 32-bit item values that can be set in the constructor, zeroed, copied from another
 * instance, and saved to or loaded from a binary stream as 12 bytes.
 */
using System.IO;

//フレームデータ情報
public class FRAME_DATA : IStorable, ICopyable<FRAME_DATA>
{
	public uint litem;
	public uint citem;
	public uint ritem;

	/// <summary>
	/// The parameterless constructor leaves all three values at zero, the same state Clear
	/// produces.
	/// </summary>
	public FRAME_DATA() {}

	public FRAME_DATA(uint litem, uint citem, uint ritem)
	{
		this.litem = litem;
		this.citem = citem;
		this.ritem = ritem;
	}

	//--------------------------------------------------------------------------------------------

	//メンバ全てを破棄してクリアする
	public void Clear()
	{
		litem = 0;
		citem = 0;
		ritem = 0;
	}

	//--------------------------------------------------------------------------------------------

	//メンバを全てストレージへ保存
	public bool Save(BinaryWriter writer)
	{
		// The field order here, litem, citem, ritem, is the stored layout, and Load reads back in
		// that order.
		writer.Write(litem);
		writer.Write(citem);
		writer.Write(ritem);

		return true;
	}

	//メンバを全てストレージから読み出し
	public bool Load(BinaryReader reader)
	{
		litem = reader.ReadUInt32();
		citem = reader.ReadUInt32();
		ritem = reader.ReadUInt32();

		return true;
	}

	//--------------------------------------------------------------------------------------------
	//インターフェース : ICopyable

	//指定された FRAME_DATA クラスを内部へコピー
	public void CopyFrom(FRAME_DATA src)
	{
		//基本パラメータのコピー
		litem = src.litem;
		citem = src.citem;
		ritem = src.ritem;
	}
}
