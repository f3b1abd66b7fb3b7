// ゲームで使用するフラグの集合体
public class GameFlagData : IStorable, ICopyable<GameFlagData>
{
	public byte ScenarioNum;						// シナリオNo

	/// <summary>
	/// The default value has 0 ticks, which GamePlayData.Exists treats as no saved game; only
	/// Clear, Save, Load and CopyFrom change it.
	/// </summary>
	public System.DateTime SaveTime { get; private set; }

	public GAME_SYSTEM System = new GAME_SYSTEM(); // システムワーク
	public byte[] select_use_flg = new byte[38];	// 推理で選択肢が選ばれたフラグ
	/// <summary>
	/// Flags numbered 200 and up live here; 4 bytes give flags 200 to 231.
	/// </summary>
	public byte[] system_key_flg = new byte[4];		// 共通フラグ (200番以降)
	public byte[] system_00_flg = new byte[13];		//※システムフラグ
	public byte[] system_01_flg = new byte[15];		//※システムフラグ
	public byte[] system_02_flg = new byte[22];		//※システムフラグ
	public byte[] system_03_flg = new byte[24];		//※システムフラグ
	public byte[] system_04_flg = new byte[25];		//※システムフラグ

	public uint PartnerNum; // 協力者の種類

	public ITEMLIST_DATA Item = new ITEMLIST_DATA(); // アイテム
	public uint AreaNum;	// エリア数
	public LOGICWORD_DATA Keyword = new LOGICWORD_DATA(); // キーワードロジック;

	public HP_DATA HP = new HP_DATA(); // HP

	/// <summary>
	/// Resets only the area count, items and keywords; the flags, HP and system work carry over
	/// into the new episode.
	/// </summary>
	public void ResetOnEpisodeStart()
	{
		AreaNum = 0;
		Item.Clear();
		Keyword.Clear();
	}

	/// <summary>
	/// Flag numbers below 200 need a scenarioNum of 0 to 4 to choose a per-scenario array, and the
	/// default of -1 makes them read false. Example: num 13 with scenario 2 checks bit 5 of
	/// system_02_flg[1]; num 203 checks bit 3 of system_key_flg[0] whatever the scenario.
	/// </summary>
	public bool IsFlagOn(int num, int scenarioNum = -1)
	{
		if (200 <= num)
		{
			num -= 200;
			return ((system_key_flg[num / 8] & 1 << (num % 8)) != 0);
		}
		// Each byte packs 8 flags, so a valid num stays below 8 times the array length, for
		// example 104 for the 13 bytes of system_00_flg.
		int i = num / 8;
		int j = num % 8;
		switch(scenarioNum)
		{
			case 0: return ((system_00_flg[i] & (1 << j)) != 0);
			case 1: return ((system_01_flg[i] & (1 << j)) != 0);
			case 2: return ((system_02_flg[i] & (1 << j)) != 0);
			case 3: return ((system_03_flg[i] & (1 << j)) != 0);
			case 4: return ((system_04_flg[i] & (1 << j)) != 0);
			default : return false;
		}
	}

	public void Clear()
	{
		SaveTime = new System.DateTime();

		System.Clear();
		ScenarioNum = 0;
		PartnerNum = 0;
		AreaNum = 0;

		AppUtil.Array.Clear(select_use_flg, 0);
		AppUtil.Array.Clear(system_key_flg, 0);
		AppUtil.Array.Clear(system_00_flg, 0);
		AppUtil.Array.Clear(system_01_flg, 0);
		AppUtil.Array.Clear(system_02_flg, 0);
		AppUtil.Array.Clear(system_03_flg, 0);
		AppUtil.Array.Clear(system_04_flg, 0);

		Item.Clear();
		Keyword.Clear();
		HP.Clear();
	}

	/// <summary>
	/// Stamps SaveTime with the current time before writing it as a 64-bit tick count, so saving
	/// also changes the in-memory value; Load must read in this order, with ScenarioNum as a single
	/// byte.
	/// </summary>
	public bool Save(System.IO.BinaryWriter writer)
	{
		SaveTime = global::System.DateTime.Now;
		writer.Write(SaveTime.Ticks);
		System.Save(writer);

		writer.Write(ScenarioNum);
		writer.Write(PartnerNum);
		writer.Write(AreaNum);

		SaveData.SetArrayToWriter(select_use_flg, writer);
		SaveData.SetArrayToWriter(system_key_flg, writer);
		SaveData.SetArrayToWriter(system_00_flg, writer);
		SaveData.SetArrayToWriter(system_01_flg, writer);
		SaveData.SetArrayToWriter(system_02_flg, writer);
		SaveData.SetArrayToWriter(system_03_flg, writer);
		SaveData.SetArrayToWriter(system_04_flg, writer);

		Item.Save(writer);
		Keyword.Save(writer);
		HP.Save(writer);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		SaveTime = new System.DateTime(reader.ReadInt64());
		System.Load(reader);

		ScenarioNum = reader.ReadByte();
		PartnerNum = reader.ReadUInt32();
		AreaNum = reader.ReadUInt32();

		SaveData.SetArrayFromReader(select_use_flg, reader);
		SaveData.SetArrayFromReader(system_key_flg, reader);
		SaveData.SetArrayFromReader(system_00_flg, reader);
		SaveData.SetArrayFromReader(system_01_flg, reader);
		SaveData.SetArrayFromReader(system_02_flg, reader);
		SaveData.SetArrayFromReader(system_03_flg, reader);
		SaveData.SetArrayFromReader(system_04_flg, reader);

		Item.Load(reader);
		Keyword.Load(reader);
		HP.Load(reader);
		return true;
	}

	public void CopyFrom(GameFlagData src)
	{
		// Copies SaveTime as it is instead of stamping a new one.
		SaveTime = src.SaveTime;
		System.CopyFrom(src.System);
		ScenarioNum = src.ScenarioNum;

		AppUtil.Array.Copy(select_use_flg, src.select_use_flg);
		AppUtil.Array.Copy(system_key_flg, src.system_key_flg);
		AppUtil.Array.Copy(system_00_flg, src.system_00_flg);
		AppUtil.Array.Copy(system_01_flg, src.system_01_flg);
		AppUtil.Array.Copy(system_02_flg, src.system_02_flg);
		AppUtil.Array.Copy(system_03_flg, src.system_03_flg);
		AppUtil.Array.Copy(system_04_flg, src.system_04_flg);
		PartnerNum = src.PartnerNum;

		Item.CopyFrom(src.Item);
		Keyword.CopyFrom(src.Keyword);
		HP.CopyFrom(src.HP);
		AreaNum = src.AreaNum;
	}
}
