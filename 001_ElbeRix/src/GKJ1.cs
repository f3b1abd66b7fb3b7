using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲーム本体。AppCore が起動完了後に作り、毎ステップ GameMain と NitroMain を呼ぶ。
/// </summary>
public partial class GKJ1
{
	/// <summary>
	/// Set by BootLoad with the SaveData it has loaded.
	/// </summary>
	public static SaveDataNavigator SaveDataNavi;

	private int m_scenarioNum;	// シナリオNo
	private int m_encountNum;	// エンカウントNo

	public void Initialize(NitroGraphic2D g2, NitroGraphic2D g2s, NitroGraphic3D g3, Camera bgCamera)
	{
		// 上画面と下画面
		G2 = g2;
		G2S = g2s;
	}

	/// <summary>
	/// frameNum is the step within the frame (low-spec runs two), so input is read on the first only.
	/// </summary>
	public void GameMain(int frameNum)
	{
		if (frameNum == 0)
		{
			TouchInput.Read();
		}
	}

	public void NitroMain()
	{
	}

	public void SetScenarioNum(int num)
	{
		m_scenarioNum = num;
	}

	public void SetEncountNum(int num)
	{
		m_encountNum = num;
	}

	/// <summary>
	/// The play data gets the scenario, then the Game scene starts it.
	/// </summary>
	public void GotoScenario()
	{
		SaveData.PlayData.GameFlag.ScenarioNum = (byte)m_scenarioNum;
		SceneManager.LoadScene((int)SceneName.Game);
	}

	public void GameInit()
	{
		m_scenarioNum = 0;
		m_encountNum = 0;
	}

	public void InitVar()
	{
		C_Cur_dx = 0;
		C_Cur_dy = 0;
	}

	public void InitButtonStatus()
	{
		TouchBtn.ButtonClearAll();
	}

	public void Reboot()
	{
		GameInit();
		InitVar();
		InitButtonStatus();
	}

	public void OnAppQuit()
	{
		_Gkj1Sound.BgmStop();
		_Gkj1Sound.SeStop((int)Se.Mode.Normal);
	}
}
