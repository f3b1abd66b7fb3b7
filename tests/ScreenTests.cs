/*
 * Exercises the logo, title and episode select screens and the screen controllers by driving them
 * through the StandIn layer, which supplies frames, touches, back presses, scene loads and prefab
 * lookups. Fresh must run first: it resets scene state, sizes the screen and subscribes the loaded
 * list, and Boot then runs the boot and empties that list so only later loads are recorded. The
 * builder methods assemble the title and episode select object trees by hand, wiring fields with
 * Set and buttons to handler names. The tests then tap, press, run frames and assert which
 * children are active, which scenes load and which scenario ends up in the play data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

// The logo, title and episode select screens and the screen controllers.
public class ScreenTests
{
	/// <summary>
	/// Scene names in load order, appended through the SceneLoaded subscription made in Fresh;
	/// xUnit creates a new class instance per test, so each test starts with an empty list.
	/// </summary>
	List<string> loaded = new List<string>();

	void Fresh()
	{
		Scene.Fresh();
		// The touch panel's 1024x768 fills the screen: a DS dot is 4 pixels.
		StandIn.Screen(1024, 768);
		StandIn.SceneLoaded += loaded.Add;
		TouchInput.Initialize();
		Localization.language = "English";
		// A static flag, so it is reset here to keep a value set by one test from changing the
		// title's start-up in the next.
		ScreenTitle.SkipOnceFadeIn = false;
	}

	// The boot up to the Logo scene, as the logo screen leaves it before any title or episode select shows.
	void Boot(params int[] owned)
	{
		Scene.Boot(owned);
		loaded.Clear();
		EpisodeSelect.SetSelectableEpisode();
	}

	// A finger on the DS lower screen's dot (x, y) for one frame, then lifted.
	static void Tap(int x, int y, bool lift = true)
	{
		// Each dot is 4 pixels and the +2 hits its centre; y is flipped because Unity screen y
		// counts up from the bottom. For example, dot (128, 96) becomes pixel (514, 382).
		StandIn.Touch(x * 4 + 2, 768 - (y * 4 + 2), true);
		StandIn.Frame();
		// With lift false the finger stays down after the frame, which the secret tap test needs
		// for its held sixth tap.
		if (!lift) return;
		StandIn.Touch(x * 4 + 2, 768 - (y * 4 + 2), false);
		StandIn.Frame();
	}

	// The save files that the boot then reads: a slot of the given scenario.
	static void SaveSlot(SaveData.FileTypes type, byte scenario)
	{
		var save = new SaveData(ClientDefine.SaveDataDirPath);
		// AutoSave fills the auto save slot, and any other type fills the suspend slot.
		var slot = type == SaveData.FileTypes.AutoSave ? SaveData.AutoSaveData : SaveData.SuspendData;
		slot.PlayData.GameFlag.ScenarioNum = scenario;
		// Asserting the write makes a failed save fail here, before the boot reads the slot.
		Assert.True(save.Save(type));
	}

	// The episode select as the title prefab holds it: a scroll view with a grid of five cells
	// 300 apart and the centring on the grid. It starts hidden; Open shows it.
	static EpisodeSelect EpisodeScreen(GameObject parent)
	{
		var go = Child(parent, "EpisodeSelect");
		// Deactivated before AddComponent so that, under Unity's rules, the component's start-up
		// waits until Open activates it, after the fields below are set.
		go.SetActive(false);
		var select = go.AddComponent<EpisodeSelect>();
		var view = Widget<UIScrollView>(go, "ScrollView");
		var grid = Child(view.gameObject, "Grid", typeof(UIGrid), typeof(UICenterOnChild));
		// Cells sit at x 0, 300, 600, 900 and 1200, so opening episode n scrolls the view to
		// -300·n.
		for (int i = 0; i < 5; i++) Child(grid, "Episode" + i).transform.localPosition = new Vector3(300 * i, 0, 0);
		Set(select, "scrollView", view);
		Set(select, "leftButton", Button(go, "Prev", select, "OnTapPrevButton"));
		Set(select, "rightButton", Button(go, "Next", select, "OnTapNextButton"));
		Set(select, "purchaseButton", Button(go, "Purchase", select, "OnTapPurchaseButton"));
		Set(select, "startButton", Button(go, "Start", select, "OnTapStartButton"));
		Set(select, "backButton", Button(go, "Back", select, "OnTapBackButton"));
		return select;
	}

	// The Title scene with the title screen's objects: the tap sprite shown, the rest hidden.
	ScreenTitle OpenTitle()
	{
		// The frame lets the scene load finish, and so fire SceneLoaded, before the title's
		// objects are built.
		SceneManager.LoadScene((int)SceneName.Title);
		StandIn.Frame();
		var go = new GameObject("Screen_Title");
		go.SetActive(false);
		var title = go.AddComponent<ScreenTitle>();
		Set(title, "tapScreenSprite", Widget<UISprite>(go, "TapScreen"));
		Set(title, "background", Widget<UISprite>(go, "Background"));
		Set(title, "optionButton", Button(go, "Option", title, "OnTapOptionButton"));
		var none = Child(go, "NoneSaveData");
		Button(none, "Episode", title, "OnTapEpisodeButton");
		var exists = Child(go, "ExistsSaveData");
		Button(exists, "Resume", title, "OnTapResumeButton");
		Set(title, "objectsWhenNoneSaveData", none);
		Set(title, "objectsWhenExistsSaveData", exists);
		Set(title, "episodeSelect", EpisodeScreen(go));
		Set(title, "label", Widget<UILabel>(go, "Label"));
		foreach (var anchor in new[] { "buttonAnchorA1", "buttonAnchorA2", "buttonAnchorB1", "buttonAnchorB2", "buttonAnchorB3" })
			Set(title, anchor, Child(go, anchor));
		// Background and Option start hidden so the tests can check that the first tap reveals
		// them.
		foreach (var hidden in new Component[] { title.transform.Find("Background"), title.transform.Find("Option") })
			hidden.gameObject.SetActive(false);
		none.SetActive(false);
		exists.SetActive(false);
		go.SetActive(true);
		// Three frames let the title's start-up and fade run before any assertion.
		StandIn.Frame(3);
		return title;
	}

	static bool Shown(Component screen, string path)
	{
		// activeSelf reads the object's own flag and ignores inactive parents; an unknown path
		// throws.
		return screen.transform.Find(path).gameObject.activeSelf;
	}

	/// <summary>
	/// No auto save shows the logo and then Title; an auto save asks first, No shows the logo and
	/// then Title, and Yes loads Game with scenario 3 restored.
	/// </summary>
	[Theory]
	[InlineData(false, false, "Title")]
	[InlineData(true, false, "Title")]
	[InlineData(true, true, "Game")]
	public void Logo_AutoSaveAsksToLoad_YesResumesIt_NoOrNoSaveShowsLogoThenTitle(bool autoSave, bool yes, string scene)
	{
		Fresh();
		if (autoSave) SaveSlot(SaveData.FileTypes.AutoSave, 3);
		Boot(3);

		var image = Child(null, "LogoImage");
		Set(new GameObject("ScreenLogo").AddComponent<ScreenLogo>(), "logoImage", image);
		StandIn.Frame();

		var dialog = UnityEngine.Object.FindObjectOfType<LoadDialog>();
		Assert.Equal(autoSave, dialog != null);
		Assert.Equal(!autoSave, image.activeSelf);
		if (dialog != null)
		{
			Assert.True(Shown(dialog, "autoSaveLoadText"));
			Assert.False(Shown(dialog, "suspendLoadText"));
			Scene.Tap(dialog, yes ? "OnTapButtonYes" : "OnTapButtonNo");
			RunUntil(() => !Dialog.Exists);
			StandIn.Frame();
			Assert.Equal(!yes, image.activeSelf);
		}

		// Two more frames pass after the first load so that the exact-list check also catches an
		// unexpected second load.
		RunUntil(() => loaded.Count > 0);
		StandIn.Frame(2);
		Assert.Equal(new[] { scene }, loaded);
		if (yes) Assert.Equal(3, SaveData.PlayData.GameFlag.ScenarioNum);
	}

	[Fact]
	public void Title_TapShowsResumeGroupForSuspendData_ResumeLoadsTheSuspendedScenario()
	{
		Fresh();
		SaveSlot(SaveData.FileTypes.Suspend, 2);
		Boot(2);
		var title = OpenTitle();
		Assert.True(Shown(title, "TapScreen"));
		Assert.False(Shown(title, "ExistsSaveData"));

		// (128, 96) is the middle of the 256 × 192 lower screen.
		Tap(128, 96);
		Assert.False(Shown(title, "TapScreen"));
		Assert.True(Shown(title, "ExistsSaveData"));
		Assert.False(Shown(title, "NoneSaveData"));
		Assert.True(Shown(title, "Background"));
		Assert.True(Shown(title, "Option"));

		// Press invokes the button's handler directly instead of going through touch.
		title.transform.Find("ExistsSaveData/Resume").GetComponent<UIButton>().Press();
		StandIn.Frame();
		var dialog = UnityEngine.Object.FindObjectOfType<LoadDialog>();
		Assert.True(Shown(dialog, "suspendLoadText"));
		Assert.False(Shown(dialog, "autoSaveLoadText"));
		Scene.Tap(dialog, "OnTapButtonYes");
		RunUntil(() => loaded.Contains("Game"));
		Assert.Equal(2, SaveData.PlayData.GameFlag.ScenarioNum);
	}

	[Fact]
	public void Title_NoSuspendData_EpisodeButtonOpensSelect_BackKeyClosesItThenAsksToQuit()
	{
		Fresh();
		Boot();
		var title = OpenTitle();
		Tap(128, 96);
		Assert.True(Shown(title, "NoneSaveData"));
		Assert.False(Shown(title, "ExistsSaveData"));

		title.transform.Find("NoneSaveData/Episode").GetComponent<UIButton>().Press();
		RunUntil(() => title.EpisodeSelector.IsActive);
		Assert.Equal(0, title.EpisodeSelector.SelectedEpisodeNum);
		StandIn.Frame(5);
		// The first back press only closes the episode select; no dialog opens.
		StandIn.Back();
		StandIn.Frame();
		RunUntil(() => !title.EpisodeSelector.IsActive);
		Assert.False(Dialog.Exists);

		StandIn.Frame(5);
		// With the select closed, a second back press opens the quit dialog, and only its Yes sets
		// QuitRequested.
		StandIn.Back();
		StandIn.Frame();
		var quit = UnityEngine.Object.FindObjectOfType<SystemDialog>();
		Assert.Equal(Localization.Get("SYS_DLG_QUIT_APP"), Message(quit));
		Assert.False(StandIn.QuitRequested);
		Scene.Tap(quit, "OnTapButtonYes");
		Assert.True(StandIn.QuitRequested);
	}

	[Fact]
	public void Title_SecretTapSequence_HiddenTextStaysHidden()
	{
		Fresh();
		Boot();
		// The text asset is content the program does not ship; any bytes stand for it.
		string asset = Path.Combine(AppContext.BaseDirectory, "Resources", "chr11.bytes");
		Directory.CreateDirectory(Path.GetDirectoryName(asset));
		File.WriteAllBytes(asset, new byte[] { 0x3A, 0x91, 0x07, 0xC4 });
		try
		{
			var title = OpenTitle();
			var label = title.transform.Find("Label").GetComponent<UILabel>();
			// The label is disabled first so the test can see the tap sequence enable it.
			label.enabled = false;
			// Upper and lower spot in turn; the sixth tap is held on the lower spot.
			for (int i = 0; i < 5; i++) Tap(144, i % 2 == 0 ? 16 : 176);
			Tap(144, 176, false);
			// While the sixth tap is still held, the label stays disabled until one more frame has
			// run.
			Assert.False(label.enabled);

			StandIn.Frame();
			Assert.True(label.enabled);
			Assert.Equal("error", label.text);

			// Lifting the finger hides the label again.
			StandIn.Touch(0, 0, false);
			StandIn.Frame();
			Assert.False(label.enabled);
		}
		finally
		{
			// The asset is deleted even when an assertion fails, so later tests never see it.
			File.Delete(asset);
		}
	}

	[Fact]
	public void EpisodeSelect_OpenAtTwo_NextToThree_StartGoesToThatScenario()
	{
		Fresh();
		Boot(0);
		SceneManager.LoadScene((int)SceneName.Title);
		StandIn.Frame();
		var select = EpisodeScreen(null);

		select.Open(2);
		Assert.True(select.IsActive);
		Assert.Equal(2, select.SelectedEpisodeNum);
		// -600 is -300 × 2 for the cell spacing set in EpisodeScreen.
		Assert.Equal(-600f, select.transform.Find("ScrollView").localPosition.x);
		Assert.True(Shown(select, "Prev"));
		Assert.True(Shown(select, "Next"));
		Assert.True(Shown(select, "Start"));
		// After Boot(0), episode 2 shows Start and hides Purchase.
		Assert.False(Shown(select, "Purchase"));

		select.transform.Find("Next").GetComponent<UIButton>().Press();
		Assert.Equal(3, select.SelectedEpisodeNum);
		select.transform.Find("Start").GetComponent<UIButton>().Press();
		RunUntil(() => loaded.Contains("Game"));
		Assert.Equal(3, SaveData.PlayData.GameFlag.ScenarioNum);
	}

	/// <summary>
	/// Opening at 0 hides Prev and shows Next; opening at 4 shows Prev and hides Next, and pressing
	/// Prev moves to 3.
	/// </summary>
	[Theory]
	[InlineData(0, 0, false, true)]
	[InlineData(4, 3, true, false)]
	public void EpisodeSelect_EndsHideTheirArrow_PrevMovesBack(int open, int prev, bool left, bool right)
	{
		Fresh();
		Boot();
		var select = EpisodeScreen(null);
		select.Open(open);
		Assert.Equal(left, Shown(select, "Prev"));
		Assert.Equal(right, Shown(select, "Next"));
		if (open > 0) select.transform.Find("Prev").GetComponent<UIButton>().Press();
		Assert.Equal(prev, select.SelectedEpisodeNum);
	}

	// The unlock mask that picks purchase or start: from episode 0 alone, a purchase adds its own.
	[Theory]
	[InlineData(0, 0b11111)]
	[InlineData(1, 0b00011)]
	[InlineData(4, 0b10001)]
	public void EpisodeSelect_PurchaseUnlocksItsEpisodes(int item, int mask)
	{
		Fresh();
		EpisodeSelect.SetSelectableEpisode();
		EpisodeSelect.OpenEpisode(item);
		// Bit i of mask is episode i; for example, item 4 with 0b10001 leaves episodes 0 and 4
		// selectable and 1 to 3 not, while item 0 opens all five.
		for (int i = 0; i < 5; i++) Assert.Equal((mask >> i & 1) != 0, EpisodeSelect.IsSelectableEpisode(i));
	}

	[Fact]
	public void ScreenControllers_PrefabUnderController_TitleAppendedToScreenView()
	{
		Fresh();
		StandIn.Prefab("Title/Screen_Title", new GameObject("Screen_Title"));
		StandIn.Prefab("Option/Screen_Option", new GameObject("Screen_Option"));
		var title = new GameObject("TitleScreen", typeof(TitleSController));
		var option = new GameObject("OptionScreen", typeof(OptionSController));
		StandIn.Frame();

		// The title controller is moved under the shared ScreenView, and the option controller
		// stays at the root; each controller gets its prefab copy as a child.
		Assert.Equal(ScreenView.SharedInstance.transform, title.transform.parent);
		Assert.Equal("Screen_Title(Clone)", title.transform.GetChild(0).name);
		Assert.Null(option.transform.parent);
		Assert.Equal("Screen_Option(Clone)", option.transform.GetChild(0).name);

		var copy = title.transform.GetChild(0).gameObject;
		title.GetComponent<TitleSController>().Dispose();
		StandIn.Frame();
		// Unity's bool conversion is false for a destroyed object, so this checks that Dispose
		// destroyed the copy.
		Assert.False(copy);
		// An empty ScreenView shows that the title controller's own object is gone from it too.
		Assert.Equal(0, ScreenView.SharedInstance.transform.childCount);
	}
}
