/// <summary>
///	セーブ用ゲームデータ
/// </summary>
public class GAMESET_DATA : IStorable, ICopyable<GAMESET_DATA>
{
	public EVENT_OBJ le_obj;		// 左寄り視点用
	public EVENT_OBJ re_obj;		// 右寄り視点用
	public OBJ_MAP[] obj_map;		// ごと
	public short updn_obj_max;		// 上下最大
	public MYCHAR_DATA mychar_data;	// 移動キャラ 8(基本 4  主人公 2  上下 2)
	public MAPINF_DATA mapinf_data;	// 各種マップ 16
	public MAP_BUFF mapbuff_data;	//クリック移動の経路
	public int map_px;				// マップ座標 X
	public int map_py;				// マップ座標 Y
	public MAP_SCR map_scr;			// スクリーンマップ 12
	public uint mode_main;			// 状態 4

	public UPCUT_BG upcut_bg;		// (縦i) 16
	public OPCUT_BG[] opcut_bg;		// 行全体 32
	public BG_EFFECT bg_effect;			// BG効果データ
	public CLEAR_DATA clear_data;		// 画面消去データ
	public MSG_DATA msg_data;			// メッセージ情報

	public uint event_dm;			// イベントでの文字列の命令 4
	public ushort mapcharadr;		// システムキャラアドレス 2
	public uint overlaybank;		// オーバーレイの定義
	public VBT[] vbt_work;				// バー用バッファ
	public VBT[] nvbt_work;				// バー用バッファ(IDかドットかを保存する方)
	public GKJ1.DEMOW[] demow;
	
	// -----------------------------------------------------------
	public GAMESET_DATA()
	{
		le_obj = new EVENT_OBJ();
		re_obj = new EVENT_OBJ();
		// The 30 map entries are allocated once here; Clear resets these same entries in place,
		// and CopyFrom loops over exactly 30 of them.
		obj_map = new OBJ_MAP[30];
		for (int i = 0; i < 30; ++i) 
		{ 
			obj_map[i] = new OBJ_MAP(); 
		}
		
		mychar_data = new MYCHAR_DATA();
		mapinf_data = new MAPINF_DATA();
		mapbuff_data = new MAP_BUFF();
		map_scr = new MAP_SCR();
		upcut_bg = new UPCUT_BG();
		opcut_bg = new OPCUT_BG[2];
		for (int i = 0; i < 2; ++i) 
		{ 
			opcut_bg[i] = new OPCUT_BG(); 
		}
		bg_effect = new BG_EFFECT();
		clear_data = new CLEAR_DATA();
		msg_data = new MSG_DATA();
		// vbt_work holds 24 entries, nvbt_work 16 and demow 24; Clear rebuilds the arrays at these
		// sizes, and CopyDemow indexes the fixed count of 24.
		vbt_work = new VBT[24];
		for (int i = 0; i < 24; ++i) 
		{ 
			vbt_work[i] = new VBT();
		}
		nvbt_work = new VBT[16];
		for (int i = 0; i < 16; ++i) 
		{ 
			nvbt_work[i] = new VBT();
		}
		demow = new GKJ1.DEMOW[24];
		for (int i = 0; i < 24; ++i)
		{
			demow[i] = new GKJ1.DEMOW();
		}
	}

	/// <summary>
	/// Unlike obj_map, whose existing entries are reset in place, every other object member is
	/// replaced with a new instance, so references taken before Clear no longer point into this
	/// object; scalar fields are set to zero.
	/// </summary>
	public void Clear()
	{
		le_obj = new EVENT_OBJ();
		re_obj = new EVENT_OBJ();
		if (obj_map != null) for (int i = 0; i < obj_map.Length; ++i) { obj_map[i].Clear(); };
		updn_obj_max = 0; map_px = 0; map_py = 0; mode_main = 0; event_dm = 0; mapcharadr = 0; overlaybank = 0;
		mychar_data = new MYCHAR_DATA();
		mapinf_data = new MAPINF_DATA();
		mapbuff_data = new MAP_BUFF();
		map_scr = new MAP_SCR();
		upcut_bg = new UPCUT_BG();
		opcut_bg = new OPCUT_BG[2];
		for (int i = 0; i < 2; ++i) { opcut_bg[i] = new OPCUT_BG(); };
		bg_effect = new BG_EFFECT();
		clear_data = new CLEAR_DATA();
		msg_data = new MSG_DATA();
		vbt_work = new VBT[24];
		for (int i = 0; i < 24; ++i) { vbt_work[i] = new VBT(); };
		nvbt_work = new VBT[16];
		for (int i = 0; i < 16; ++i) { nvbt_work[i] = new VBT(); };
		demow = new GKJ1.DEMOW[24];
		for (int i = 0; i < 24; ++i) { demow[i] = new GKJ1.DEMOW(); };
	}

	/// <summary>
	/// The stream carries no field tags, so Load must read members in exactly this order;
	/// mapbuff_data is written last here even though it is declared earlier in the class.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		le_obj.Save(writer);
		re_obj.Save(writer);
		
		SaveData.SetArrayToWriter(obj_map, writer);
		writer.Write(updn_obj_max);
		mychar_data.Save(writer);
		mapinf_data.Save(writer);
		map_scr.Save(writer);
		writer.Write(map_px);
		writer.Write(map_py);
		writer.Write(mode_main);
		upcut_bg.Save(writer);
		SaveData.SetArrayToWriter(opcut_bg, writer);
		bg_effect.Save(writer);
		clear_data.Save(writer);
		msg_data.Save(writer);
		writer.Write(event_dm);
		writer.Write(mapcharadr);
		writer.Write(overlaybank);

		SaveData.SetArrayToWriter(vbt_work, writer);
		SaveData.SetArrayToWriter(nvbt_work, writer);
		SaveData.SetArrayToWriter(demow, writer);
		mapbuff_data.Save(writer);
		return true;
	}
	/// <summary>
	/// Reads into the instances and arrays that the constructor or Clear allocated, in the same
	/// order that Save writes them.
	/// </summary>
	public bool Load(System.IO.BinaryReader reader)
	{
		le_obj.Load(reader);
		re_obj.Load(reader);

		SaveData.SetArrayFromReader(obj_map, reader);
		updn_obj_max = reader.ReadInt16();
		mychar_data.Load(reader);
		mapinf_data.Load(reader);
		map_scr.Load(reader);
		map_px = reader.ReadInt32();
		map_py = reader.ReadInt32();
		mode_main = reader.ReadUInt32();
		upcut_bg.Load(reader);
		SaveData.SetArrayFromReader(opcut_bg, reader);
		bg_effect.Load(reader);
		clear_data.Load(reader);
		msg_data.Load(reader);
		event_dm = reader.ReadUInt32();
		mapcharadr = reader.ReadUInt16();
		overlaybank = reader.ReadUInt32();

		SaveData.SetArrayFromReader(vbt_work, reader);
		SaveData.SetArrayFromReader(nvbt_work, reader);
		SaveData.SetArrayFromReader(demow, reader);
		mapbuff_data.Load(reader);
		return true;
	}

	/// <summary>
	/// Copies field by field into this object's own member instances instead of taking the source's
	/// references; the loops need src to hold at least 30 obj_map and 2 opcut_bg entries, or
	/// indexing throws.
	/// </summary>
	public void CopyFrom(GAMESET_DATA src)
	{
		le_obj.Copy(src.le_obj);
		re_obj.Copy(src.re_obj);
		for (int i = 0; i < 30; ++i)
		{
			obj_map[i].Copy(src.obj_map[i]);
		}
		updn_obj_max = src.updn_obj_max;
		mychar_data.Copy(src.mychar_data);
		mapinf_data.Copy(src.mapinf_data);
		mapbuff_data.Copy(src.mapbuff_data);
		map_px = src.map_px;
		map_py = src.map_py;
		map_scr.Copy(src.map_scr);
		mode_main = src.mode_main;
		upcut_bg.CopyFrom(src.upcut_bg);
		for (int i = 0; i < 2; ++i)
		{
			opcut_bg[i].Copy(src.opcut_bg[i]);
		}
		bg_effect.Copy(src.bg_effect);
		clear_data.CopyFrom(src.clear_data);
		msg_data.Copy(src.msg_data);
		event_dm = src.event_dm;
		mapcharadr = src.mapcharadr;
		overlaybank = src.overlaybank;
		
		SaveData.CopyArray(vbt_work, src.vbt_work);
		SaveData.CopyArray(nvbt_work, src.nvbt_work);
		// demow goes through CopyDemow rather than SaveData.CopyArray.
		CopyDemow(src.demow);
	}

	/// <summary>
	/// Copies the first 24 entries one by one into the existing elements; src needs at least 24
	/// entries, or indexing throws.
	/// </summary>
	public void CopyDemow(GKJ1.DEMOW[] src)
	{
		for (int i = 0; i < 24; ++i)
		{
			demow[i].Copy(src[i]);
		}
	}
}
