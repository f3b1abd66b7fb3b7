/// <summary>
/// Bundles one restorable game state: the flags, the operating parameters and two GAMESET_DATA
/// snapshots, Record and Memory. CollectFrom gathers the live cursor, sound, sub-mode, scene and
/// button state from a GKJ1 into GameUse and Record, and leaves Memory untouched. Save and Load
/// chain the four parts in a fixed order and return false at the first part that fails;
/// NeedsUpdateRetryData is handled last. A state counts as valid only while the current HP in the
/// flag data is above zero.
/// </summary>
public class GamePlayStatus : IStorable, ICopyable<GamePlayStatus>
{
	public bool NeedsUpdateRetryData;

	public GamePlayStatus()
	{
		GameFlag = new GameFlagData();
		GameUse = new GAMEUSE_DATA();
		Record = new GAMESET_DATA();
		Memory = new GAMESET_DATA();
	}

	public GameFlagData GameFlag { get; private set; }

	public GAMEUSE_DATA GameUse { get; private set; }

	public GAMESET_DATA Record { get; private set; }

	public GAMESET_DATA Memory { get; private set; }

	public bool IsValid { get { return GameFlag.HP.hp_now > 0; } }

	public void CollectFrom(GKJ1 gkj)
	{
		GameUse.C_Cur_dx = gkj.C_Cur_dx;
		GameUse.C_Cur_dy = gkj.C_Cur_dy;
		GameUse.now_bgm = gkj.BgmCtrlGet();
		// The sound-effect id is kept only when SeCtrlInfo returns true for it; otherwise 0 is
		// stored.
		GameUse.now_se = gkj.SeCtrlInfo(gkj.SeCtrlGet()) ? gkj.SeCtrlGet() : 0;
		GameUse.mode_sub = gkj.GetSubMode();
		gkj.CommonBackup(Record, true);
		GKJ1.TouchBtn.BackupButtonStatus(GameUse.button_data);
	}

	public void Clear()
	{
		GameFlag.Clear();
		GameUse.Clear();
		Record.Clear();
		Memory.Clear();
		NeedsUpdateRetryData = false;
	}

	public bool Save(System.IO.BinaryWriter writer)
	{
		if(!GameFlag.Save(writer))
		{
			return false;
		}
		if(!GameUse.Save(writer))
		{
			return false;
		}
		if(!Record.Save(writer))
		{
			return false;
		}
		if(!Memory.Save(writer))
		{
			return false;
		}
		writer.Write(NeedsUpdateRetryData);
		return true;
	}

	public bool Load(System.IO.BinaryReader reader)
	{
		if(!GameFlag.Load(reader))
		{
			return false;
		}
		if(!GameUse.Load(reader))
		{
			return false;
		}
		if(!Record.Load(reader))
		{
			return false;
		}
		if(!Memory.Load(reader))
		{
			return false;
		}
		NeedsUpdateRetryData = reader.ReadBoolean();
		return true;
	}

	public void CopyFrom(GamePlayStatus src)
	{
		GameFlag.CopyFrom(src.GameFlag);
		GameUse.CopyFrom(src.GameUse);
		Record.CopyFrom(src.Record);
		Memory.CopyFrom(src.Memory);
		NeedsUpdateRetryData = src.NeedsUpdateRetryData;
	}
}
