///	ゲーム動作パラメータ
public class GAMEUSE_DATA : IStorable, ICopyable<GAMEUSE_DATA>
{
	public BUTTON_DATA button_data;	// ★ボタンデータ
	public SELECT_DATA select_data;	// (背景を除く) 92
	public LOGIC_DATA logic_data;	// ★推理データ
	public INQUIRY_DATA inquiry_data;	// ★調査データ
	public FRAME_DATA frame_data;	// フレームデータ
	public byte remark_data;		// 備考フラグ
	public byte guide_data;			// ガイドフラグ
	public byte face_data;			// 特殊顔表情フラグ
	public uint jinmonanime;		// 尋問アニメ中のみ (サブモードの保存)

	public int C_Cur_dx;			// カーソル位置X
	public int C_Cur_dy;			// カーソルが移動する位置は各モード毎に違うので保存しておく 
	/// <summary>
	/// mode_sub, now_bgm and now_se are filled from the running game by GamePlayStatus.CollectFrom
	/// before a save.
	/// </summary>
	public uint mode_sub;			// use for loading
	public int now_bgm;				// use for loading
	public int now_se;				// use for loading

	public GAMEUSE_DATA()
	{
		// Clear allocates every sub-object, so a newly built instance is ready for Load or
		// CopyFrom without further setup.
		Clear();
	}

	public void Clear()
	{
		button_data = new BUTTON_DATA();
		select_data = new SELECT_DATA();
		logic_data = new LOGIC_DATA();
		inquiry_data = new INQUIRY_DATA();
		frame_data = new FRAME_DATA();
		remark_data = 0;
		guide_data = 0;
		face_data = 0;
		jinmonanime = 0;
		C_Cur_dx = 0;
		C_Cur_dy = 0;

		mode_sub = 0;
		now_bgm = 0;
		now_se = 0;
	}

	/// <summary>
	/// Order and widths form the stored layout: the three flags go out as single bytes and the rest
	/// as 4-byte values, so Load must mirror this exactly.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		button_data.Save(writer);
		select_data.Save(writer);
		logic_data.Save(writer);
		inquiry_data.Save(writer);
		frame_data.Save(writer);
		writer.Write(remark_data);
		writer.Write(guide_data);
		writer.Write(face_data);
		writer.Write(jinmonanime);
		writer.Write(C_Cur_dx);
		writer.Write(C_Cur_dy);
		writer.Write(mode_sub);
		writer.Write(now_bgm);
		writer.Write(now_se);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		button_data.Load(reader);
		select_data.Load(reader);
		logic_data.Load(reader);
		inquiry_data.Load(reader);
		frame_data.Load(reader);
		remark_data = reader.ReadByte();
		guide_data = reader.ReadByte();
		face_data = reader.ReadByte();
		jinmonanime = reader.ReadUInt32();

		C_Cur_dx = reader.ReadInt32();
		C_Cur_dy = reader.ReadInt32();
		mode_sub = reader.ReadUInt32();
		now_bgm = reader.ReadInt32();
		now_se = reader.ReadInt32();
		return true;
	}

	/// <summary>
	/// Copies into this instance's existing sub-objects, so both objects must already be
	/// constructed; Clear, by contrast, replaces the sub-objects.
	/// </summary>
	public void CopyFrom(GAMEUSE_DATA src)
	{
		button_data.CopyFrom(src.button_data);
		select_data.CopyFrom(src.select_data);
		logic_data.CopyFrom(src.logic_data);
		inquiry_data.CopyFrom(src.inquiry_data);
		frame_data.CopyFrom(src.frame_data);
		remark_data = src.remark_data;
		guide_data = src.guide_data;
		face_data = src.face_data;
		jinmonanime = src.jinmonanime;
		C_Cur_dx = src.C_Cur_dx;
		C_Cur_dy = src.C_Cur_dy;
		mode_sub = src.mode_sub;
		now_bgm = src.now_bgm;
		now_se = src.now_se;
	}
}
