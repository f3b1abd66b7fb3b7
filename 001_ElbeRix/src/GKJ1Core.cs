/// <summary>
/// ゲーム本体の初期化とメインループ
/// </summary>
public class GKJ1Core
{
	/// <summary>
	/// Pause depth: each true assignment to IsNitroMainLoopPause adds one and each false subtracts
	/// one. For example, true, true, false leaves 1, which is still paused.
	/// </summary>
	private static int m_nitroMainLoopPauseCnt;

	public static bool IsNitroMainLoopPause
	{
		set { if (value) { ++m_nitroMainLoopPauseCnt; } else { --m_nitroMainLoopPauseCnt; } }
		get { return m_nitroMainLoopPauseCnt > 0; }
	}

	public static void ForceUnPauseNitroMainLoop()
	{
		m_nitroMainLoopPauseCnt = 0;
	}

	/// <summary>
	/// Discards play and retry data, then resets game variables, input, the top and bottom screen
	/// layers, fonts and drawers, and last drops any pending pause count.
	/// </summary>
	public static void Init()
	{
		// プレイデータを破棄
		SaveData.PlayData.Clear();
		SaveData.RetryData.Clear();

		var gkj = AppCore.SharedInstance.Gkj1;
		gkj.GameInit();
		gkj.InitVar();

		// 入力関係
		TouchInput.Initialize();
		PadInput.Initialize();
		VirtualPadInput.StopInput();
		VirtualPadInput.ClearLockCount();
		GKJ1.TouchBtn.ButtonClearAll();
		Tutorial.Clear();

		gkj.ResetRegister();

		// 上画面
		gkj.G2.ClearCellObj();
		foreach (ElbeRix.Unity.Nitro.NitroBgDrawer bg in gkj.G2.BG)
		{
			bg.Reset();
		}
		gkj.G2.BGExtra.Reset();

		// 下画面
		gkj.G2S.ClearCellObj();
		foreach (ElbeRix.Unity.Nitro.NitroBgDrawer bg in gkj.G2S.BG)
		{
			bg.Reset();
		}
		gkj.G2S.BGExtra.Reset();

		GKJ1.GKJ1font.Clear();
		gkj.ClearAllDrawer();
		gkj.InitButtonStatus();
		ForceUnPauseNitroMainLoop();
	}

	/// <summary>
	/// A null selection leaves the state unchanged; the scenario and episode numbers are set before
	/// GotoScenario runs.
	/// </summary>
	public void StartGame(ScenatioSelectData ssdata)
	{
		if (ssdata == null)
		{
			return;
		}
		var gkj = AppCore.SharedInstance.Gkj1;
		gkj.SetScenarioNum(ssdata.scenario_no);
		gkj.SetEncountNum(ssdata.episode);
		gkj.GotoScenario();
	}

	public void UpdateMainLoop(int frameNum)
	{
		// Frames that arrive before AppCore is ready are dropped.
		if (!AppCore.IsReady)
		{
			return;
		}
		AppCore.SharedInstance.Gkj1.GameMain(frameNum);
	}
}
