///	ゲームシステムデータ
public class GAME_SYSTEM : IStorable
{
	// システムワーク
	public uint mode;			// 現在のモード
	public uint back;			// バックのモード
	public uint submode;		// 現在のモード
	public bool Infer;			// 推理のON・OFF
	public bool InquiryExitFlg;	// 調査モードの終了
	public bool CharSeFlg;		// 推理モード中の移動音ON・OFF

	/// <summary>
	/// The fields start at zero and false, the same values that Clear sets.
	/// </summary>
	public GAME_SYSTEM() {}

	public void Clear()
	{
		mode = 0;
		back = 0;
		submode = 0;
		Infer = false;
		InquiryExitFlg = false;
		CharSeFlg = false;
	}

	/// <summary>
	/// The layout is three 4-byte uints followed by three 1-byte bools, 15 bytes in all; Load reads
	/// them back in this order.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		writer.Write(mode);
		writer.Write(back);
		writer.Write(submode);
		writer.Write(Infer);
		writer.Write(InquiryExitFlg);
		writer.Write(CharSeFlg);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		mode = reader.ReadUInt32();
		back = reader.ReadUInt32();
		submode = reader.ReadUInt32();
		Infer = reader.ReadBoolean();
		InquiryExitFlg = reader.ReadBoolean();
		CharSeFlg = reader.ReadBoolean();
		return true;
	}

	public void CopyFrom(GAME_SYSTEM src)
	{
		mode = src.mode;
		back = src.back;
		submode = src.submode;
		Infer = src.Infer;
		InquiryExitFlg = src.InquiryExitFlg;
		CharSeFlg = src.CharSeFlg;
	}
}
