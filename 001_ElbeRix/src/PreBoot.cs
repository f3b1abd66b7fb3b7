using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 最初のシーン (Preboot)。ライセンス認証が通ってから Boot シーンへ進む。
/// </summary>
public class PreBoot : MonoBehaviour
{
	private IEnumerator Start()
	{
		yield return StartCoroutine(new LicenseVerification().LicenseCheck(this));

		SceneManager.LoadScene((int)SceneName.Boot);
	}

	/// <summary>
	/// Opens a system dialog with the key's text; the coroutine ends when the dialog closes.
	/// </summary>
	public Coroutine ShowDialog(string key)
	{
		return StartCoroutine(WaitForClose(SystemDialog.Open(Localization.Get(key))));
	}

	private IEnumerator WaitForClose(SystemDialog dialog)
	{
		var isClosed = false;
		dialog.OnCloseEvent += (tapButton) => { isClosed = true; };
		while (!isClosed)
		{
			yield return null;
		}
	}
}
