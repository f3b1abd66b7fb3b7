/*
 * Round-trips SaveData's four files in a fresh temp folder. Values are set on SaveData's static
 * members, saved by file type, then read back through a new SaveData on the same directory. The
 * tests check that the bytes on disk contain neither a plain serialization nor the Marker
 * sequence. Other tests cover missing, short and cut files, deletion, reserved sizes, chapter
 * saves, flag lookup by number and scenario, and read-flag tables.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The save files, through SaveData as BootLoad and the dialogs use it.
public class SaveDataTests
{
	/// <summary>
	/// A distinctive eight-byte run copied into flag arrays: finding it in a file would mean plain
	/// bytes were written, and reading it back proves the round trip.
	/// </summary>
	static readonly byte[] Marker = { 0xC3, 0x5A, 0x96, 0x0F, 0xE1, 0x7B, 0x2D, 0x88 };

	static SaveData Fresh()
	{
		Scene.Fresh();
		return new SaveData(ClientDefine.SaveDataDirPath);
	}

	static string FileOf(string name) { return ClientDefine.SaveDataDirPath + "/" + name; }

	/// <summary>
	/// Tests every start offset where the part still fits; for example, with 10 bytes of data and
	/// an 8-byte part it checks offsets 0, 1 and 2.
	/// </summary>
	static bool Contains(byte[] data, byte[] part)
	{
		for (int i = 0; i + part.Length <= data.Length; i++)
			if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return true;
		return false;
	}

	/// <summary>
	/// Sets a value in each section (GameFlag, GameUse and Record), so a round trip checks all of
	/// them; system_key_flg[0] = 0x08 sets byte 0 bit 3, which is flag 203.
	/// </summary>
	static void FillPlay(GamePlayStatus play)
	{
		play.GameFlag.ScenarioNum = 3;
		play.GameFlag.HP.hp_now = 7;
		play.GameFlag.system_key_flg[0] = 0x08;
		Array.Copy(Marker, play.GameFlag.select_use_flg, Marker.Length);
		play.GameFlag.System.submode = 5;
		play.GameUse.C_Cur_dy = 40;
		play.GameUse.now_bgm = 12;
		play.Record.map_px = -3;
		play.Record.opcut_bg[1].mx = -9;
	}

	[Fact]
	public void FourFiles_WrittenEncrypted_ReadBackEqual()
	{
		SaveData save = Fresh();
		SaveData.System.BgmVolume = 0.25f;
		SaveData.System.IsLowSpecMode = true;
		SaveData.System.SetEpisodeClear(2);
		Array.Copy(Marker, SaveData.ReadFlag.Ep03, Marker.Length);
		FillPlay(SaveData.PlayData);
		// As the save dialog takes a suspend slot: the play data, then the game's live state.
		var gkj = new GKJ1();
		gkj.C_Cur_dx = 64;
		gkj.C_Cur_dy = 32;
		// Suspend takes the play data and the still-empty RetryData, which is why its retry is not
		// valid after loading.
		SaveData.SuspendData.CopyFrom(SaveData.PlayData, SaveData.RetryData);
		SaveData.SuspendData.PlayData.CollectFrom(gkj);
		// AutoSave takes PlayData as both its play and its retry data, so its retry holds hp 7.
		SaveData.AutoSaveData.CopyFrom(SaveData.PlayData, SaveData.PlayData);
		var all = SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave;

		Assert.True(save.Save(all));

		var plainSystem = new MemoryStream();
		// The system section is serialized again without encryption, to show that the file on disk
		// does not hold those bytes.
		SaveData.System.Save(new BinaryWriter(plainSystem));
		byte[] systemFile = File.ReadAllBytes(FileOf("001"));
		Assert.False(Contains(systemFile, plainSystem.ToArray()));
		foreach (string name in new[] { "002", "003", "004" })
			Assert.False(Contains(File.ReadAllBytes(FileOf(name)), Marker), name + " holds plain bytes");
		// The save times are recorded right after saving, so the loaded slots can be compared tick
		// for tick.
		long[] savedAt = { SaveData.SuspendData.SaveTime.Ticks, SaveData.AutoSaveData.SaveTime.Ticks };

		SaveData load = new SaveData(ClientDefine.SaveDataDirPath);
		// A new SaveData leaves SuspendData.Exists false, so the values checked next come from the
		// files.
		Assert.False(SaveData.SuspendData.Exists);
		Assert.True(load.Load(all));

		Assert.Equal(0.25f, SaveData.System.BgmVolume);
		Assert.True(SaveData.System.IsLowSpecMode);
		Assert.True(SaveData.System.IsEpisodeCleared(2));
		Assert.False(SaveData.System.IsEpisodeCleared(1));
		Assert.Equal(Marker, SaveData.ReadFlag.Ep03.Take(Marker.Length));
		Assert.Equal(1, SaveData.ReadFlag.Exists);
		GamePlayData[] slots = { SaveData.SuspendData, SaveData.AutoSaveData };
		for (int i = 0; i < slots.Length; i++)
		{
			GamePlayData slot = slots[i];
			Assert.True(slot.Exists);
			Assert.False(slot.IsChapterSaved);
			Assert.Equal(savedAt[i], slot.SaveTime.Ticks);
			GamePlayStatus p = slot.PlayData;
			Assert.True(p.IsValid);
			Assert.Equal(3, p.GameFlag.ScenarioNum);
			Assert.True(p.GameFlag.IsFlagOn(203));
			Assert.Equal(5u, p.GameFlag.System.submode);
			Assert.Equal(-3, p.Record.map_px);
			Assert.Equal(-9, p.Record.opcut_bg[1].mx);
		}
		Assert.Equal(64, SaveData.SuspendData.PlayData.GameUse.C_Cur_dx);
		Assert.Equal(32, SaveData.SuspendData.PlayData.GameUse.C_Cur_dy);
		Assert.Equal(5u, SaveData.SuspendData.PlayData.GameUse.mode_sub);
		Assert.Equal(40, SaveData.AutoSaveData.PlayData.GameUse.C_Cur_dy);
		Assert.Equal(12, SaveData.AutoSaveData.PlayData.GameUse.now_bgm);
		Assert.False(SaveData.SuspendData.RetryData.IsValid);
		Assert.Equal(7, SaveData.AutoSaveData.RetryData.GameFlag.HP.hp_now);

		// ApplyFrom copies a slot's play data and retry data back into the live PlayData and
		// RetryData.
		load.ApplyFrom(SaveData.AutoSaveData);
		Assert.Equal(3, SaveData.PlayData.GameFlag.ScenarioNum);
		Assert.Equal(7, SaveData.RetryData.GameFlag.HP.hp_now);
	}

	[Fact]
	public void MissingFiles_AreSkipped_AndLeaveDataAsItWas()
	{
		SaveData save = Fresh();
		SaveData.System.SeVolume = 0.3f;

		Assert.False(SaveData.ExistsFile(SaveData.FileTypes.System));
		// Missing files are skipped without failing the load, and SeVolume keeps the value set
		// before it.
		Assert.True(save.Load(SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave));
		Assert.Equal(0.3f, SaveData.System.SeVolume);
		Assert.False(SaveData.SuspendData.Exists);
	}

	[Fact]
	public void ShortFile_FailsToLoad_CorruptFileThrows()
	{
		SaveData save = Fresh();
		// A file that decrypts but ends early: the first float is read, then the reader runs out.
		AppUtil.FileUtility.WriteToFile(BitConverter.GetBytes(0.5f), FileOf("001"), true, false);
		Assert.False(save.Load(SaveData.FileTypes.System));
		// The load fails, yet the float that was read before the reader ran out stays in place.
		Assert.Equal(0.5f, SaveData.System.BgmVolume);

		save.Save(SaveData.FileTypes.ReadFlags);
		byte[] file = File.ReadAllBytes(FileOf("002"));
		// Cutting 5 bytes off an encrypted file makes Load throw instead of returning false.
		File.WriteAllBytes(FileOf("002"), file.Take(file.Length - 5).ToArray());
		Assert.ThrowsAny<Exception>(() => save.Load(SaveData.FileTypes.ReadFlags));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DeleteAll_RemovesFilesAndResetsData(bool excludeReadFlags)
	{
		SaveData save = Fresh();
		SaveData.System.BgmVolume = 0.1f;
		SaveData.ReadFlag.Ep01[0] = 1;
		FillPlay(SaveData.SuspendData.PlayData);
		Assert.True(save.Save(SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave));

		SaveData.DeleteAllSaveFiles(excludeReadFlags);

		Assert.False(SaveData.ExistsFile(SaveData.FileTypes.System));
		Assert.False(SaveData.ExistsFile(SaveData.FileTypes.Suspend));
		Assert.False(SaveData.ExistsFile(SaveData.FileTypes.AutoSave));
		Assert.Equal(excludeReadFlags, SaveData.ExistsFile(SaveData.FileTypes.ReadFlags));
		// With excludeReadFlags, both the read-flag file and the read-flag data in memory survive.
		Assert.Equal(excludeReadFlags ? 1 : 0, SaveData.ReadFlag.Ep01[0]);
		// Deleting resets BgmVolume to 0.7 rather than keeping the 0.1 set above.
		Assert.Equal(0.7f, SaveData.System.BgmVolume);
		Assert.False(SaveData.SuspendData.PlayData.IsValid);
	}

	[Fact]
	public void RequiredStorage_AddsUp_AndCoversWhatIsWritten()
	{
		SaveData save = Fresh();
		// System plus ReadFlags reserve 10240 bytes together, each play slot reserves 0xA000 bytes
		// (40960), and Chapter reserves nothing.
		Assert.Equal(10240, SaveData.GetRequiredStorageSize(SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags));
		Assert.Equal(0xA000 * 2, SaveData.GetRequiredStorageSize(SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave));
		Assert.Equal(0, SaveData.GetRequiredStorageSize(SaveData.FileTypes.Chapter));

		save.Save(SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend);
		Assert.True(new FileInfo(FileOf("001")).Length <= SaveData.GetRequiredStorageSize(SaveData.FileTypes.System));
		Assert.True(new FileInfo(FileOf("002")).Length <= SaveData.GetRequiredStorageSize(SaveData.FileTypes.ReadFlags));
		Assert.True(new FileInfo(FileOf("003")).Length <= SaveData.GetRequiredStorageSize(SaveData.FileTypes.Suspend));
	}

	[Fact]
	public void ChapterSave_KeepsOnlyFlags_AndTheRetryData()
	{
		SaveData save = Fresh();
		FillPlay(SaveData.PlayData);
		SaveData.RetryData.GameFlag.HP.hp_now = 4;
		SaveData.RetryData.GameUse.C_Cur_dy = 8;

		// Given only the GameFlag, CopyFrom marks the slot as chapter-saved; after loading,
		// GameUse and Record are zero while the retry data is kept whole.
		SaveData.SuspendData.CopyFrom(SaveData.PlayData.GameFlag, SaveData.RetryData);
		Assert.True(save.Save(SaveData.FileTypes.Suspend));
		// The slot is cleared before loading, so what is checked next comes from the file.
		SaveData.SuspendData.Clear();
		Assert.True(save.Load(SaveData.FileTypes.Suspend));

		GamePlayData slot = SaveData.SuspendData;
		Assert.True(slot.IsChapterSaved);
		Assert.Equal(3, slot.PlayData.GameFlag.ScenarioNum);
		Assert.True(slot.PlayData.GameFlag.IsFlagOn(203));
		Assert.Equal(0, slot.PlayData.GameUse.C_Cur_dx);
		Assert.Equal(0, slot.PlayData.Record.map_px);
		Assert.Equal(4, slot.RetryData.GameFlag.HP.hp_now);
		Assert.Equal(8, slot.RetryData.GameUse.C_Cur_dy);
	}

	[Theory]
	[InlineData(203, -1, true)]		// 200 up: shared key flags, 203 = byte 0 bit 3
	[InlineData(211, -1, true)]		// byte 1 bit 3
	[InlineData(202, 0, false)]
	[InlineData(17, 2, true)]		// byte 2 bit 1 of scenario 2
	[InlineData(17, 1, false)]		// other scenario's array
	[InlineData(17, -1, false)]		// no scenario
	[InlineData(16, 2, false)]
	public void Flags_ByNumberAndScenario(int num, int scenario, bool on)
	{
		// Flags from 200 upward use the shared key flags whatever the scenario; lower flags use
		// the scenario's own array at byte n/8, bit n%8, so 17 is byte 2 bit 1 of system_02_flg,
		// and 16, bit 0, stays off.
		Fresh();
		GameFlagData flags = SaveData.PlayData.GameFlag;
		flags.system_key_flg[0] = 0x08;
		flags.system_key_flg[1] = 0x08;
		flags.system_02_flg[2] = 0x02;
		Assert.Equal(on, flags.IsFlagOn(num, scenario));
	}

	[Fact]
	public void ReadFlags_ClearOneScenario_KeepsTheOthers()
	{
		Fresh();
		ReadFlags read = SaveData.ReadFlag;
		// GetTbl(1) is the same table as Ep02, and GetTbl(2) is Ep03; Clear(1) zeroes only table
		// 1.
		read.GetTbl(1)[5] = 1;
		read.Ep03[5] = 1;
		Assert.Equal(1, read.Ep02[5]);

		read.Clear(1);
		Assert.Equal(0, read.Ep02[5]);
		Assert.Equal(1, read.GetTbl(2)[5]);
	}
}
