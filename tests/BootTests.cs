using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElbeRix.Unity;
using ElbeRix.Unity.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

// The start, the boot behind it and what the boot loads.
public class BootTests
{
	/// <summary>
	/// Holds scene names in load order, filled by the SceneLoaded handler that Fresh adds. Tests
	/// clear it just before the step whose loads they check.
	/// </summary>
	List<string> loaded = new List<string>();
	List<string> logs = new List<string>();

	void Fresh()
	{
		Scene.Fresh();
		StandIn.SceneLoaded += loaded.Add;
		Application.logMessageReceived += (text, stack, type) => logs.Add(text);
		TouchInput.Initialize();
		Localization.language = "English";
		KeyChainBinding.Init(MCSystem.PermanentDirectoryPath, ClientDefine.KeyAndroidKeyChain);
		new SaveData(ClientDefine.SaveDataDirPath);
	}

	/// <summary>
	/// Returns null when no SystemDialog is on screen, which the Fatal and dialog tests rely on.
	/// </summary>
	static SystemDialog ShownDialog() { return UnityEngine.Object.FindObjectOfType<SystemDialog>(); }

	[Fact]
	public void Start_LicenceRefused_NetworkDialog_CheckAgain_BootNeverReached()
	{
		Fresh();
		// Only Preboot is loaded, and PreBoot is added by hand. Its licence check is refused once,
		// logging "refused" and opening the network dialog.
		SceneManager.LoadScene((int)SceneName.Preboot);
		StandIn.Frame();
		Dialogs(null);
		Child(null, "PreBoot", typeof(PreBoot));
		StandIn.Frame();

		var first = ShownDialog();
		Assert.Equal(Localization.Get("DIALOG_NETWORK_FAILED"), Message(first));
		// Localization.Get hands back the key itself for a missing entry, so this proves the text
		// was really localized.
		Assert.NotEqual("DIALOG_NETWORK_FAILED", Message(first));
		Assert.Single(logs, l => l.Contains("refused"));

		// The button asks again. The 300 frames let the second refusal log and open a fresh
		// dialog, and Boot is never loaded.
		first.GetComponentInChildren<UIButton>().Press();
		StandIn.Frame(300);
		Assert.Equal(2, logs.Count(l => l.Contains("refused")));
		Assert.NotNull(ShownDialog());
		Assert.NotEqual(first, ShownDialog());
		Assert.Equal(new[] { "Preboot" }, loaded);
	}

	[Fact]
	public void Boot_FromAwakeToLogo_SaveReadUuidKeptFlagsRestored()
	{
		Fresh();
		// A non-default SE volume is saved first, so the 0.25 at the end proves the boot read the
		// System file back.
		var save = new SaveData(ClientDefine.SaveDataDirPath);
		SaveData.System.SeVolume = 0.25f;
		save.Save(SaveData.FileTypes.System);
		KeyChainBinding.SetItem(ClientDefine.KeyUUID, "uuid-kept");
		// This receipt names scenario_3; after boot, purchase flag 2 is set and flag 1 is not.
		new OptionalDataManager().SaveLocalReceipt("{\"productId\":\"scenario_3\"}\n");
		// Japanese is set only so the English assert shows the boot reset the language.
		Localization.language = "Japanese";

		var app = OpenBoot();
		Assert.False(app.transform.Find("Tutorial").gameObject.activeSelf);
		RunUntil(() => loaded.Contains("Logo"));

		Assert.True(AppCore.IsReady);
		Assert.True(app.IsLaunchFromBoot);
		Assert.Equal(new[] { "Boot", "CommonAssets", "Logo" }, loaded);
		Assert.Equal(0, app.bgCamera.cullingMask);
		Assert.Equal(0.25f, SaveData.System.SeVolume);
		Assert.Equal("English", Localization.language);
		Assert.Equal("uuid-kept", app.LocalData.LoginData.UUID);
		Assert.True(PurchaseManager.IsPurchased(2));
		Assert.False(PurchaseManager.IsPurchased(1));
		Assert.Same(app.NitroGraphic2D_A, AppCore.gkj1.G2);
		Assert.True(Unity.Widget.StepFade.IsOut);
		Assert.True(app.transform.Find("Tutorial").gameObject.activeSelf);
		Assert.NotNull(GKJ1.SaveDataNavi);
	}

	[Fact]
	public void Reboot_StopsSound_LocksInput_Scene2_BootsAgain()
	{
		Fresh();
		var app = Boot();
		var old = AppCore.gkj1;
		// A field changed on the old GKJ1 instance; after the reboot it reads 0, and a new
		// instance has taken its place.
		old.C_Cur_dx = 5;
		AppCore.PlaySE(2);
		Assert.True(SoundControl.SharedInstance.IsPlaySE);
		loaded.Clear();

		// Sound stop, input lock and the loss of readiness happen at once, before any frame. The
		// Reboot and then Logo scene loads follow over later frames.
		app.Reboot();
		Assert.False(SoundControl.SharedInstance.IsPlaySE);
		Assert.True(TouchInput.IsLock);
		Assert.False(AppCore.IsReady);
		RunUntil(() => loaded.Contains("Reboot"));
		RunUntil(() => loaded.Contains("Logo"));

		Assert.Equal(0, old.C_Cur_dx);
		Assert.NotSame(old, AppCore.gkj1);
		Assert.True(AppCore.IsReady);
		Assert.False(TouchInput.IsLock);
	}

	// A System file too short to parse, or one that can't be decrypted.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Reboot_WhenBootLoadFails_UntilTheSaveFileReads(bool encrypted)
	{
		Fresh();
		string system = ClientDefine.SaveDataDirPath + "/001";
		Directory.CreateDirectory(ClientDefine.SaveDataDirPath);
		// Either three bytes through the file writer with its encryption flag, or five raw bytes;
		// the System file cannot be read in both cases.
		if (encrypted) AppUtil.FileUtility.WriteToFile(new byte[3], system, true, false);
		else File.WriteAllBytes(system, new byte[5]);

		OpenBoot();
		// While the file stays bad, the boot loads Reboot again and again, and gkj1 is never made;
		// two loads show it looped.
		RunUntil(() => loaded.Count(n => n == "Reboot") >= 2);
		Assert.False(AppCore.IsReady);
		Assert.Null(AppCore.gkj1);

		File.Delete(system);
		RunUntil(() => loaded.Contains("Logo"));
		Assert.True(AppCore.IsReady);
	}

	[Fact]
	public void SetError_LackOfLocalStorage_DialogThenQuitAfterOk()
	{
		Fresh();
		var app = Boot();
		app.SetError(AppErrorType.LackOfLocalStorage);
		var dialog = ShownDialog();
		Assert.Equal(Localization.Get("AppError_LackOfLocalStorage_Android"), Message(dialog));

		// Input is locked after OK. The quit request comes after more than 25 and at most 35
		// further frames.
		dialog.GetComponentInChildren<UIButton>().Press();
		Assert.True(TouchInput.IsLock);
		StandIn.Touch(640, 360, true);
		StandIn.Frame(25);
		Assert.False(StandIn.QuitRequested);
		StandIn.Frame(10);
		Assert.True(StandIn.QuitRequested);
		// The main loop has stopped: the touch is never read.
		Assert.False(TouchInput.IsTouchNow());
	}

	[Fact]
	public void SetError_Fatal_DialogWithoutButtons_NoQuit()
	{
		Fresh();
		var app = Boot();
		app.SetError(AppErrorType.Fatal);
		Assert.Equal(Localization.Get("AppError_Fatal"), Message(ShownDialog()));
		Assert.Null(ShownDialog().GetComponentInChildren<UIButton>());
		StandIn.Frame(120);
		Assert.False(StandIn.QuitRequested);
	}

	[Fact]
	public void MainLoop_InputReadEachFrame_LowSpecTwoSteps_StopsWhileDialogOpen()
	{
		Fresh();
		var app = Boot();
		// Low-spec mode takes effect only through InitFrameRate, which sets 30 fps.
		SaveData.System.IsLowSpecMode = true;
		app.InitFrameRate();
		Assert.Equal(30, Application.targetFrameRate);

		// Two steps this frame, one input read: the touch triggers once.
		StandIn.Touch(640, 360, true);
		StandIn.Frame();
		Assert.True(TouchInput.IsTouchNow());
		Assert.True(TouchInput.IsTrigger());
		StandIn.Touch(640, 360, false);
		StandIn.Frame();
		Assert.True(TouchInput.IsRelease());

		// While a SystemDialog is open, touches are not read. The first frame after Close reads
		// them again.
		var dialog = SystemDialog.Open("wait");
		StandIn.Touch(640, 360, true);
		StandIn.Frame(5);
		Assert.False(TouchInput.IsTouchNow());
		dialog.Close(Dialog.ButtonTypes.OK);
		StandIn.Frame();
		Assert.True(TouchInput.IsTouchNow());
	}

	[Fact]
	public void LoginUuid_MadeOnce_KeptInKeychain_LocalFilesDeleted()
	{
		Fresh();
		var login = new LoginData();
		// Unpack(null) makes a UUID when none exists. Init then runs again, so the second
		// LoginData gets the same UUID from the keychain, not from the first object.
		login.Unpack(null);
		Assert.False(string.IsNullOrEmpty(login.UUID));
		KeyChainBinding.Init(MCSystem.PermanentDirectoryPath, ClientDefine.KeyAndroidKeyChain);
		var again = new LocalData().LoginData;
		again.Unpack(null);
		Assert.Equal(login.UUID, again.UUID);

		string file = Path.Combine(ClientDefine.SaveDataDirPath, MCEncryptHelper.ToHashKey("savedata"));
		Directory.CreateDirectory(ClientDefine.SaveDataDirPath);
		File.WriteAllText(file, "x");
		// Without an argument only the file goes and the folder stays; DeleteFile(true) removes
		// the whole save folder.
		LocalData.DeleteFile();
		Assert.False(File.Exists(file));
		Assert.True(Directory.Exists(ClientDefine.SaveDataDirPath));
		LocalData.DeleteFile(true);
		Assert.False(Directory.Exists(ClientDefine.SaveDataDirPath));
	}

	[Fact]
	public void Localization_EnglishSet_OverridesPerLanguage_CacheCleared()
	{
		Fresh();
		var manager = new Net.LocalizeManager();
		Assert.False(manager.IsExistsCache(NCLanguage.Japanese));
		string path = Path.Combine(ClientDefine.LocalizeDirPath, MCEncryptHelper.ToHashKey("Japanese"));
		// The cache file is named by the hash of the language name, and its first CSV row is KEY
		// followed by the language.
		File.WriteAllText(path, "KEY,Japanese\nDIALOG_NETWORK_FAILED,JP\n");
		manager.Load();
		Localization.language = "Japanese";
		Assert.Equal("JP", Localization.Get("DIALOG_NETWORK_FAILED"));

		bool? error = null;
		// BootLoad reports false for no error. It switches to English and keeps the Japanese cache
		// without making one for English.
		manager.BootLoad(e => error = e);
		Assert.False(error);
		Assert.Equal("English", Localization.language);
		Assert.True(manager.IsExistsCache(NCLanguage.Japanese));
		Assert.False(manager.IsExistsCache(NCLanguage.English));

		manager.ClearLocalCache();
		Assert.False(manager.IsExistsCache(NCLanguage.Japanese));
		manager.Load();
		Localization.language = "Japanese";
		// The cache was cleared, so Japanese has no entry and Get falls back to the key.
		Assert.Equal("DIALOG_NETWORK_FAILED", Localization.Get("DIALOG_NETWORK_FAILED"));
		// English is restored so later steps see the default language.
		Localization.language = "English";
	}

	[Fact]
	public void PurchaseRecords_FlagsPerProduct_ReceiptEncrypted_UnreadableDeleted_Clear()
	{
		Fresh();
		var records = new OptionalDataManager();
		Assert.False(records.GetFlagFromId(IAPProduct.IDList[1]));
		records.GetDataFromId(IAPProduct.IDList[1]).SetFlag(true);
		Assert.True(records.GetFlagFromId(IAPProduct.IDList[1]));
		Assert.False(records.GetFlagFromId(IAPProduct.IDList[2]));
		// Flags are kept per product ID, and an ID not in the list reads false.
		Assert.False(records.GetFlagFromId("unknown"));

		records.SaveLocalReceipt("receipt-1");
		string file = Path.Combine(ClientDefine.SaveDataDirPath, MCEncryptHelper.ToHashKey("optional_data"));
		// The raw file bytes, read as UTF-16, do not contain the receipt, yet GetLocalReceipt
		// gives it back, so it is stored encrypted.
		Assert.DoesNotContain("receipt-1", System.Text.Encoding.Unicode.GetString(File.ReadAllBytes(file)));
		Assert.Equal("receipt-1", records.GetLocalReceipt());

		records.Clear();
		Assert.False(File.Exists(file));
		Assert.False(records.GetFlagFromId(IAPProduct.IDList[1]));

		// Five bytes cannot be read back, so the receipt comes back empty and the file is deleted.
		File.WriteAllBytes(file, new byte[5]);
		Assert.Equal("", records.GetLocalReceipt());
		Assert.False(File.Exists(file));
	}

	[Fact]
	public void GameReset_AndStartGame()
	{
		Fresh();
		Boot();
		SaveData.PlayData.GameFlag.ScenarioNum = 3;
		SaveData.PlayData.GameFlag.HP.hp_now = 4;
		AppCore.gkj1.C_Cur_dx = 9;
		GKJ1Core.IsNitroMainLoopPause = true;
		TouchInput.IsLock = true;
		Graphics.Main.DISPCNT = 0x1F00;

		// Init resets scenario, PlayData validity, the gkj1 fields, main-loop pause, the input
		// lock and DISPCNT, all set just above.
		GKJ1Core.Init();
		Assert.Equal(0, SaveData.PlayData.GameFlag.ScenarioNum);
		Assert.False(SaveData.PlayData.IsValid);
		Assert.Equal(0, AppCore.gkj1.C_Cur_dx);
		Assert.False(GKJ1Core.IsNitroMainLoopPause);
		Assert.False(TouchInput.IsLock);
		Assert.Equal(0u, Graphics.Main.DISPCNT);

		loaded.Clear();
		// A null selection loads nothing. A real one sets ScenarioNum and loads Game on the next
		// frame.
		AppCore.SharedInstance.GKJ1core.StartGame(null);
		StandIn.Frame();
		Assert.Empty(loaded);
		AppCore.SharedInstance.GKJ1core.StartGame(new ScenatioSelectData { scenario_no = 2, episode = 1 });
		StandIn.Frame();
		Assert.Equal(2, SaveData.PlayData.GameFlag.ScenarioNum);
		Assert.Equal(new[] { "Game" }, loaded);
	}

	[Fact]
	public void Splash_SpriteSet_KeptAcrossLoad_BootLoaded_DeleteRemoves()
	{
		Fresh();
		// Built inactive so the image field can be set before Awake, which then gives it the
		// splash sprite.
		var go = new GameObject("Splash", typeof(UnityEngine.UI.Image));
		go.SetActive(false);
		var splash = go.AddComponent<SplashImage>();
		Set(splash, "image", go.GetComponent<UnityEngine.UI.Image>());
		go.SetActive(true);
		Assert.Equal("AndroidSplashImage", go.GetComponent<UnityEngine.UI.Image>().sprite.name);

		// Two frames load Boot while the splash survives. After Delete, it is destroyed a frame
		// later, and Unity's null check then reports it gone.
		StandIn.Frame(2);
		Assert.Equal(new[] { "Boot" }, loaded);
		Assert.True(go != null);
		SplashImage.Delete();
		StandIn.Frame();
		Assert.True(go == null);
	}
}
