// The dialogs, opened through Dialog.Open as the game opens them, over a booted AppCore.
using System.IO;
using Unity.Widget;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

public class DialogTests
{
	// A booted AppCore (the dialogs play their SE through it, as the boot leaves it) with the dialog
	// prefabs its DialogDataHolder holds.
	static void Setup()
	{
		Scene.Fresh();
		Boot();
	}

	static string SaveFile(SaveData.FileTypes type)
	{
		return ClientDefine.SaveDataDirPath + (type == SaveData.FileTypes.System ? "/001" : "/003");
	}

	// A Yes/No dialog stacked on an OK dialog, closed with the back key.
	[Fact]
	public void StackedYesNoDialogClosesWithBackKey()
	{
		Setup();
		var answers = "";
		var first = SystemDialog.OpenSimpleOkDialog("first", () => answers += "ok");
		var second = SystemDialog.OpenSimpleYesNoDialog("quit?", () => answers += "yes", () => answers += "no");

		Assert.Equal(1100, first.GetComponent<UIPanel>().depth);
		Assert.Equal(1200, second.GetComponent<UIPanel>().depth);
		Assert.Equal(0f, first.transform.localPosition.z);
		Assert.Equal(-100f, second.transform.localPosition.z);
		Assert.True(first.IsActive);
		Assert.False(Get<UISprite>(first, "fullScreenCover").gameObject.activeSelf);
		Assert.Equal("quit?", Get<UILabel>(second, "message").text);
		Assert.True(Get<UIButton>(second, "buttonNo").gameObject.activeSelf);
		Assert.False(Get<UIButton>(second, "buttonOK").gameObject.activeSelf);
		Assert.True(TouchInput.IsLock && GKJ1Core.IsNitroMainLoopPause);

		// The key is blocked for a second after opening; then one press closes the top dialog only.
		StandIn.Back();
		StandIn.Frame();
		Assert.True(second.IsCurrent);
		StandIn.Frame(60);
		Assert.False(TouchInput.IsLock);
		StandIn.Back();
		StandIn.Frame();
		Assert.Equal("no", answers);
		Assert.False(second);
		Assert.True(first.IsCurrent && first.IsActive);
		Assert.True(Get<UISprite>(first, "fullScreenCover").gameObject.activeSelf);
		Assert.True(GKJ1Core.IsNitroMainLoopPause);

		Tap(first, "OnTapButtonOK");
		Assert.Equal("nook", answers);
		Assert.False(Dialog.Exists);
		Assert.False(GKJ1Core.IsNitroMainLoopPause);
	}

	// The back key presses OK when shown, else No, and nothing with Yes alone; a tap handler
	// that answers false keeps the dialog open.
	[Theory]
	[InlineData(Dialog.ButtonTypes.OK | Dialog.ButtonTypes.No, Dialog.ButtonTypes.OK)]
	[InlineData(Dialog.ButtonTypes.YesNo, Dialog.ButtonTypes.No)]
	[InlineData(Dialog.ButtonTypes.Yes, Dialog.ButtonTypes.None)]
	public void BackKeyPicksButtonByFlags(Dialog.ButtonTypes shown, Dialog.ButtonTypes picked)
	{
		Setup();
		var dialog = SystemDialog.Open("?", shown);
		var closed = Dialog.ButtonTypes.None;
		var asked = 0;
		dialog.OnCloseEvent += b => closed = b;
		dialog.OnTapButtonEvent += (self, b) => ++asked > 1;
		Assert.Equal((shown & Dialog.ButtonTypes.Yes) != 0, Get<UIButton>(dialog, "buttonYes").gameObject.activeSelf);

		StandIn.Frame(61);
		for (int i = 0; i < 2; i++)
		{
			StandIn.Back();
			StandIn.Frame(61);
		}
		Assert.Equal(picked, closed);
		Assert.Equal(picked == Dialog.ButtonTypes.None, Dialog.Exists);
	}

	// The quit dialog's Yes quits the application.
	[Fact]
	public void QuitDialogYesQuits()
	{
		Setup();
		AndroidBackKey.OpenQuitDialog();
		Assert.Equal(Localization.Get("SYS_DLG_QUIT_APP"), Get<UILabel>(Top(), "message").text);
		Assert.False(StandIn.QuitRequested);
		Tap(Top(), "OnTapButtonYes");
		Assert.True(StandIn.QuitRequested);
	}

	// A suspend save from the save dialog writes the file and shows the success message;
	// its OK closes the save dialog, and the next one shows the slot filled.
	[Fact]
	public void SuspendSaveWritesFileAndShowsSuccess()
	{
		Setup();
		SaveData.PlayData.GameFlag.ScenarioNum = 2;
		var save = SaveDialog.Open(SaveData.FileTypes.Suspend, true);
		var closed = Dialog.ButtonTypes.None;
		save.OnCloseEvent += b => closed = b;
		Assert.Equal("storyname_03", Get<UISprite>(save, "saveDataEpisodeNameSprite").spriteName);
		Assert.Equal("chara_03", Get<UISprite>(save, "saveDataCharSprite").spriteName);
		Assert.True(Get<UISprite>(save, "deleteDataEmptyTextSprite").gameObject.activeSelf);
		Assert.False(Get<UILabel>(save, "deleteDataTimeText").gameObject.activeSelf);

		Tap(save, "OnTapButtonYes");
		StandIn.Frame(2);
		Assert.True(File.Exists(SaveFile(SaveData.FileTypes.Suspend)));
		Assert.True(SaveData.SuspendData.Exists && !SaveData.SuspendData.IsChapterSaved);
		var message = Top();
		Assert.Equal(Localization.Get("SYS_DLG_SAVE_SUCCESS"), Get<UILabel>(message, "message").text);
		Assert.Equal(Dialog.ButtonTypes.None, closed);

		Tap(message, "OnTapButtonOK");
		Assert.Equal(Dialog.ButtonTypes.Yes, closed);
		Assert.False(Dialog.Exists);

		StandIn.Frame();
		save = SaveDialog.Open(SaveData.FileTypes.Suspend, true);
		Assert.Equal("storyname_03", Get<UISprite>(save, "deleteDataEpisodeNameSprite").spriteName);
		Assert.Equal(SaveDataNavigator.GetTimeString(SaveData.SuspendData.SaveTime), Get<UILabel>(save, "deleteDataTimeText").text);
	}

	// A chapter save keeps only the flags; a write that fails shows the failure message and
	// leaves the save dialog open for another try.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ChapterSaveAndFailedWrite(bool failWrite)
	{
		Setup();
		if (failWrite) Directory.CreateDirectory(SaveFile(SaveData.FileTypes.Suspend));
		SaveData.PlayData.GameFlag.AreaNum = 3;
		SaveData.PlayData.GameUse.C_Cur_dx = 7;
		var save = SaveDialog.Open(SaveData.FileTypes.Suspend | SaveData.FileTypes.Chapter, false);
		Tap(save, "OnTapButtonYes");
		StandIn.Frame(2);

		Assert.True(SaveData.SuspendData.IsChapterSaved);
		Assert.Equal(3u, SaveData.SuspendData.PlayData.GameFlag.AreaNum);
		Assert.Equal(0, SaveData.SuspendData.PlayData.GameUse.C_Cur_dx);
		Assert.Equal(Localization.Get(failWrite ? "SYS_DLG_SAVE_FAILED" : "SYS_DLG_SAVE_SUCCESS"), Get<UILabel>(Top(), "message").text);
		Tap(Top(), "OnTapButtonOK");
		Assert.Equal(failWrite, Dialog.Exists);
	}

	// Title asks first; No stays, Yes closes with Title and fades to the title scene.
	[Fact]
	public void TitleAfterConfirmation()
	{
		Setup();
		var save = SaveDialog.Open(SaveData.FileTypes.Suspend, true);
		var closed = Dialog.ButtonTypes.None;
		save.OnCloseEvent += b => closed = b;
		Tap(save, "OnTapButtonTitle");
		Assert.Equal(Localization.Get("SYS_DLG_GOTO_TITLE_NOSAVE"), Get<UILabel>(Top(), "message").text);
		Tap(Top(), "OnTapButtonNo");
		Assert.True(save.IsCurrent);

		Tap(save, "OnTapButtonTitle");
		Tap(Top(), "OnTapButtonYes");
		Assert.Equal(Dialog.ButtonTypes.Title, closed);
		StandIn.Frame(10);
		Assert.Equal("Title", SceneManager.GetActiveScene().name);
	}

	// The slot is shown; Yes fades out, then closes with Yes.
	[Fact]
	public void LoadDialogYesFadesAndCloses()
	{
		Setup();
		EpisodeSelect.SetSelectableEpisode();
		var flag = new GameFlagData();
		flag.ScenarioNum = 0;
		var load = LoadDialog.Open(flag, true);
		var closed = Dialog.ButtonTypes.None;
		load.OnCloseEvent += b => closed = b;
		Assert.True(Get<GameObject>(load, "autoSaveLoadText").activeSelf);
		Assert.False(Get<GameObject>(load, "suspendLoadText").activeSelf);
		Assert.Equal("storyname_01", Get<UISprite>(load, "saveDataEpisodeNameSprite").spriteName);
		Assert.Equal(SaveDataNavigator.GetChapterSpriteName(flag), Get<UISprite>(load, "saveDataChapterNameSprite").spriteName);

		Tap(load, "OnTapButtonYes");
		Assert.Equal(Dialog.ButtonTypes.None, closed);
		StandIn.Frame(2);
		Assert.Equal(Dialog.ButtonTypes.Yes, closed);
		Assert.True(StepFade.IsOut);
		Assert.False(Dialog.Exists);
	}

	// An episode not bought shows the notice, whose OK fades and closes with Purchase.
	[Fact]
	public void LoadDialogNotPurchasedClosesWithPurchase()
	{
		Setup();
		EpisodeSelect.SetSelectableEpisode();
		var flag = new GameFlagData();
		flag.ScenarioNum = 3;
		var load = LoadDialog.Open(flag, false);
		var closed = Dialog.ButtonTypes.None;
		load.OnCloseEvent += b => closed = b;
		Tap(load, "OnTapButtonYes");
		Assert.Equal(Localization.Get("DIALOG_ITEM_NOT_PURCHASE"), Get<UILabel>(Top(), "message").text);
		// The back key answers the notice on top, not the load dialog under it.
		StandIn.Frame(61);
		StandIn.Back();
		StandIn.Frame(3);
		Assert.Equal(Dialog.ButtonTypes.Purchase, closed);
		Assert.False(Dialog.Exists);
	}

	// Opened over a faded-out screen the dialog shows through a cleared fade; No (the back
	// key) puts the black back at once.
	[Fact]
	public void LoadDialogNoRestoresFade()
	{
		Setup();
		StepFade.OutInstantly(Color.black);
		var load = LoadDialog.Open(new GameFlagData(), false);
		var closed = Dialog.ButtonTypes.None;
		load.OnCloseEvent += b => closed = b;
		Assert.False(StepFade.IsOut);
		Assert.Equal(1f, Get<UISprite>(load, "fullScreenCover").alpha);
		StandIn.Frame(61);
		StandIn.Back();
		StandIn.Frame();
		Assert.Equal(Dialog.ButtonTypes.No, closed);
		Assert.True(StepFade.IsOut);
	}

	// Controls write SaveData.System at once, low-spec sets 30 fps, and the close saves the
	// System file; a close without changes saves nothing.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OptionCloseSavesOnlyChanges(bool change)
	{
		Setup();
		File.Delete(SaveFile(SaveData.FileTypes.System));
		var option = OptionDialog.Open();
		var closed = false;
		option.OnCloseEvent += b => closed = true;
		Assert.Equal(SaveData.System.BgmVolume, Get<UISlider>(option, "bgmVolumeSlider").value);
		if (change)
		{
			Get<UISlider>(option, "bgmVolumeSlider").value = 0;
			Get<UIToggle>(option, "lowSpecToggle").value = true;
			Assert.Equal(0f, SaveData.System.BgmVolume);
			Assert.Equal("sound_icon_02", Get<UISprite>(option, "bgmIcon").spriteName);
			Assert.True(SaveData.System.IsLowSpecMode);
			Assert.Equal(30, Application.targetFrameRate);
		}
		Tap(option, "OnTapButtonBack");
		StandIn.Frame(2);
		Assert.True(closed);
		Assert.Equal(change, File.Exists(SaveFile(SaveData.FileTypes.System)));
	}

	// Default puts the factory values back; the licence window opens above the dialog and
	// the back key closes it before the dialog.
	[Fact]
	public void OptionDefaultAndLicenceWindow()
	{
		Setup();
		SaveData.System.SeVolume = 0.2f;
		SaveData.System.SkipAllMessage = true;
		var option = OptionDialog.Open();
		Tap(option, "OnTapButtonDefault");
		Assert.Equal(0.7f, SaveData.System.SeVolume);
		Assert.False(SaveData.System.SkipAllMessage);

		var licence = Get<GameObject>(option, "licenseWindow");
		Tap(option, "OnTapButtonLicenseOpen");
		Assert.True(licence.activeSelf);
		Assert.Equal(option.GetComponent<UIPanel>().depth + 1, licence.GetComponent<UIPanel>().depth);
		StandIn.Frame(61);
		StandIn.Back();
		StandIn.Frame();
		Assert.False(licence.activeSelf);
		Assert.True(option.IsCurrent);
		StandIn.Frame(31);
		StandIn.Back();
		StandIn.Frame(3);
		Assert.False(Dialog.Exists);
	}

	// Retry and Title close the retry dialog with that button.
	[Theory]
	[InlineData("OnTapButtonRetry", Dialog.ButtonTypes.Retry)]
	[InlineData("OnTapButtonTitle", Dialog.ButtonTypes.Title)]
	public void RetryDialogClosesWithButton(string handler, Dialog.ButtonTypes expected)
	{
		Setup();
		var retry = RetryDialog.Open();
		var closed = Dialog.ButtonTypes.None;
		retry.OnCloseEvent += b => closed = b;
		Tap(retry, handler);
		Assert.Equal(expected, closed);
		Assert.False(Dialog.Exists);
	}
}
