/*
 * Holds two 16-bit values that can be copied, zeroed, and stored to or restored from a binary
 * stream.
 */
using System.IO;

//BGエフェクト情報
public class BG_EFFECT : IStorable
{
	public ushort effect;
	public ushort alpha;

	public BG_EFFECT() {}

	//--------------------------------------------------------------------------------------------

	//指定された BG_EFFECT クラスを内部へコピー
	public void Copy(BG_EFFECT src)
	{
		effect = src.effect;
		alpha = src.alpha;
	}

	//メンバ全てを破棄してクリアする
	public void Clear()
	{
		effect = 0;
		alpha = 0;
	}

	//--------------------------------------------------------------------------------------------

	//メンバを全てストレージへ保存
	public bool Save(BinaryWriter writer)
	{
		// Writes effect and then alpha, 4 bytes in all. Load reads them in this same order, so the
		// two methods must change together.
		writer.Write(effect);
		writer.Write(alpha);

		return true;
	}

	//メンバを全てストレージから読み出し
	public bool Load(BinaryReader reader)
	{
		effect = reader.ReadUInt16();
		alpha = reader.ReadUInt16();

		return true;
	}
}
