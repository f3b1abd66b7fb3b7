using System;

/// <summary>
/// Saves and loads through the boot's SaveData, and names the sprites and time that the save and
/// load dialogs show.
/// </summary>
public class SaveDataNavigator
{
	public enum SaveResults
	{
		None,
		Success,
		Failed,
		NoCapacity,
	}

	private SaveData saveData;

	public SaveDataNavigator(SaveData saveData)
	{
		this.saveData = saveData;
	}

	/// <summary>
	/// Checks the free storage first; done gets the result before this returns.
	/// </summary>
	public void Save(SaveData.FileTypes types, Action<SaveResults> done)
	{
		if (NativeUtility.GetStorageAvailable() < SaveData.GetRequiredStorageSize(types))
		{
			done(SaveResults.NoCapacity);
			return;
		}

		bool saved;
		try
		{
			saved = saveData.Save(types);
		}
		catch (Exception)
		{
			// 書き込み失敗
			saved = false;
		}
		done(saved ? SaveResults.Success : SaveResults.Failed);
	}

	/// <summary>
	/// Reports LackOfLocalStorage when the four save files would not fit.
	/// </summary>
	public void CheckRequiredLocalStorageSize()
	{
		var all = SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave;
		if (NativeUtility.GetStorageAvailable() < SaveData.GetRequiredStorageSize(all))
		{
			AppCore.SharedInstance.SetError(AppErrorType.LackOfLocalStorage);
		}
	}

	public void LoadFromAutoSave()
	{
		LoadFrom(SaveData.AutoSaveData);
	}

	public void LoadFromSuspend()
	{
		LoadFrom(SaveData.SuspendData);
	}

	/// <summary>
	/// A chapter save holds the flags only, so the scenario starts from them.
	/// </summary>
	public void LoadFromChapter()
	{
		LoadFrom(SaveData.SuspendData);
	}

	private void LoadFrom(GamePlayData slot)
	{
		saveData.ApplyFrom(slot);

		var gkj = AppCore.SharedInstance.Gkj1;
		gkj.SetScenarioNum(SaveData.PlayData.GameFlag.ScenarioNum);
		gkj.GotoScenario();
	}

	public static void SetSpriteName(UISprite sprite, string spriteName)
	{
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
	}

	/// <summary>
	/// Episode number from 1, two digits: scenario 0 is "01".
	/// </summary>
	public static string GetScenarioSignature(int scenarioNum)
	{
		return (scenarioNum + 1).ToString("00");
	}

	/// <summary>
	/// The chapter is the area reached in the episode, from 1.
	/// </summary>
	public static string GetChapterSpriteName(GameFlagData gameFlag)
	{
		return "chapter_" + GetScenarioSignature(gameFlag.ScenarioNum) + "_" + (gameFlag.AreaNum + 1).ToString("00");
	}

	public static string GetTimeString(DateTime time)
	{
		return time.ToString("yyyy/MM/dd HH:mm");
	}
}
