/*
 * Runs the startup sequence: it hides the splash, checks local storage, waits for dialogs, then
 * offers to resume the auto-save. On Yes it initializes the core and loads; otherwise it shows the
 * logo, fades in, waits, fades out and opens the title scene. Update handles the Android back key
 * only while the logo is shown.
 */
using UnityEngine;
using System.Collections;

public class ScreenLogo : MonoBehaviour
{
	[SerializeField]
	private GameObject logoImage;

	private IEnumerator Start ()
	{
		// ローカルに特定のデータがあった時のフラグ
		var isLoadAutoSave			= false;
		
		// スプラッシュイメージを非表示
		logoImage.SetActive (false);
		SplashImage.Delete ();
		EpisodeSelect.SetSelectableEpisode ();
		
		// ローカルストレージの容量チェック
		GKJ1.SaveDataNavi.CheckRequiredLocalStorageSize();

		// ダイアログ表示中は待機
		while (Dialog.Exists)
		{
			yield return null;
		}
		
		// ローカルにセーブデータがあるなら、ロードするかを確認をする
		if (SaveData.AutoSaveData.Exists)
		{
			// Only the close handler sets the flag, so the wait loop below must finish before it
			// is read.
			LoadDialog.Open (SaveData.AutoSaveData.PlayData.GameFlag, true)
				.OnCloseEvent += (Dialog.ButtonTypes tapButton) => {
					isLoadAutoSave	= tapButton == Dialog.ButtonTypes.Yes;	// YESタップ時にロードする
				}
				;
		}
		
		// ダイアログ表示なら、ダイアログ表示中は待機
		while (Dialog.Exists)
		{
			yield return null;
		}
		
		// ロード処理確認
		if (isLoadAutoSave) 
		{
			// 効果音を再生できるようにする為に、サウンドなどのシステムを初期化しておく
			GKJ1Core.Init();
			
			// ロードした時の処理
			GKJ1.SaveDataNavi.LoadFromAutoSave();
		} else
		{
			// スプラッシュイメージを表示
			logoImage.SetActive (true);
			
			// フェードイン後、少ししたらフェードアウト開始
			Unity.Widget.StepFade.In(Color.black, 2).FadeEndEvent += ()=>
			{
				// Runs after the fade-in ends; waitfornext adds a one-second pause before the
				// fade-out and the move to the title scene.
				StartCoroutine(waitfornext());
			};
		}
	}

	private IEnumerator waitfornext()
	{
		yield return new WaitForSeconds(1.0f);
		Unity.Widget.StepFade.Out(Color.black, 2).FadeEndEvent += ()=>
		{
			ScreenNavigator.SharedInstance.GoToSceneTitle(null);
		};
	}

	private void Update ()
	{
		// スプラッシュイメージ表示していないのでこのまま終了
		if (!logoImage.activeSelf)
		{
			return;
		}
		
		if (AndroidBackKey.IsPushed)
		{
			AndroidBackKey.OpenQuitDialog();
			return;
		}
	}
}
