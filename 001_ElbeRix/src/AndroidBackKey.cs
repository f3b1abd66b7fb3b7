using ElbeRix.Unity;
using UnityEngine;

/// <summary>
/// Android back key (Escape). A block ignores the key for a while, so one press is handled once.
/// </summary>
public class AndroidBackKey : MonoBehaviour
{
	private static AndroidBackKey instance;

	private float blockTime;

	//シーン上に存在しない場合作る
	private static AndroidBackKey SharedInstance
	{
		get { return MCService.Get(ref instance); }
	}

	/// <summary>
	/// The key went down this frame and is not blocked.
	/// </summary>
	public static bool IsPushed
	{
		get { return SharedInstance.blockTime <= 0 && Input.GetKeyDown(KeyCode.Escape); }
	}

	public static void Block(float seconds)
	{
		SharedInstance.blockTime = seconds;
	}

	public static void Unblock()
	{
		SharedInstance.blockTime = 0;
	}

	/// <summary>
	/// Yes quits the application.
	/// </summary>
	public static void OpenQuitDialog()
	{
		SystemDialog.OpenSimpleYesNoDialog(Localization.Get("SYS_DLG_QUIT_APP"), () => Application.Quit());
	}

	private void Update()
	{
		if (blockTime > 0)
		{
			blockTime -= Time.deltaTime;
		}
	}
}
