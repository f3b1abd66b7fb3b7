/*
 * Holds choice state: a flag, a signed cursor, a count with four-entry type and number arrays, and
 * an item count with a 15-entry item array. Clear zeroes everything. Save and Load stream each
 * field in declaration order, passing arrays through SaveData helpers. CopyFrom copies from
 * another instance.
 */
using System.IO;

//選択肢情報
public class SELECT_DATA : IStorable, ICopyable<SELECT_DATA>
{
	public bool select_flg;
	public sbyte select_cur;
	/// <summary>
	/// Counts are kept apart from the fixed lengths of 4 and 15. Clear resets a count without
	/// resizing its array.
	/// </summary>
	public byte select_sel_cnt;
	public byte[] select_type = new byte[4];
	public uint[] select_num = new uint[4];

	public byte select_item_cnt;
	public uint[] select_item = new uint[15];

	public SELECT_DATA(){}

	//--------------------------------------------------------------------------------------------

	//メンバ全てを破棄してクリアする
	public void Clear()
	{
		select_flg = false;
		select_cur = 0;
		select_sel_cnt = 0;
		for(int i=0; i<select_type.Length; i++){ select_type[i] = 0; }
		for(int i=0; i<select_num.Length; i++){ select_num[i] = 0; }

		select_item_cnt = 0;
		for(int i=0; i<select_item.Length; i++){ select_item[i] = 0; }
	}

	//--------------------------------------------------------------------------------------------

	//メンバを全てストレージへ保存
	public bool Save(BinaryWriter writer)
	{
		writer.Write(select_flg);
		writer.Write(select_cur);
		writer.Write(select_sel_cnt);
		SaveData.SetArrayToWriter(select_type, writer);
		SaveData.SetArrayToWriter(select_num, writer);

		writer.Write(select_item_cnt);
		SaveData.SetArrayToWriter(select_item, writer);

		return true;
	}

	//メンバを全てストレージから読み出し
	public bool Load(BinaryReader reader)
	{
		// Reads the fields in exactly the order Save wrote them. Any added field must go in the
		// same place in both methods.
		select_flg = reader.ReadBoolean();
		select_cur = reader.ReadSByte();
		select_sel_cnt = reader.ReadByte();
		SaveData.SetArrayFromReader(select_type, reader);
		SaveData.SetArrayFromReader(select_num, reader);

		select_item_cnt = reader.ReadByte();
		SaveData.SetArrayFromReader(select_item, reader);

		return true;
	}

	//--------------------------------------------------------------------------------------------

	//指定された SELECT_DATA クラスを内部へコピー
	public void CopyFrom(SELECT_DATA src)
	{
		//基本パラメータのコピー
		select_flg = src.select_flg;
		select_cur = src.select_cur;
		select_sel_cnt = src.select_sel_cnt;

		//配列のコピー
		SaveData.CopyArray(select_type, src.select_type);
		SaveData.CopyArray(select_num, src.select_num);

		select_item_cnt = src.select_item_cnt;
		SaveData.CopyArray(select_item, src.select_item);
	}
}
