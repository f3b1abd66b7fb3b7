/*
 * Each request loads a scene by its SceneName build index asynchronously on the shared instance's
 * coroutine, checks once a frame until the load is done, then runs the callback if one was given.
 */
using ElbeRix.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 画面（シーン）遷移。シーンをロードしてからコールバックを呼ぶ。
/// </summary>
public class ScreenNavigator : MonoBehaviour
{
	private static ScreenNavigator instance;

	//シーン上に存在しない場合作る
	public static ScreenNavigator SharedInstance
	{
		get { return MCService.Get(ref instance); }
	}

	public void GoToSceneLogo(Action callback)
	{
		StartCoroutine(GoToScene(SceneName.Logo, callback));
	}

	public void GoToSceneTitle(Action callback = null)
	{
		StartCoroutine(GoToScene(SceneName.Title, callback));
	}

	private IEnumerator GoToScene(SceneName scene, Action callback)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync((int)scene);
		while (!async.isDone) yield return null;

		// A null callback, such as GoToSceneTitle's default, is skipped.
		if (callback != null) callback();
	}
}
