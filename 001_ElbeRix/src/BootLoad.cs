using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 起動時のロード: セーブデータ、ローカライズ、ログイン情報、課金フラグ。
/// AppCore adds it on each boot; done(true) reports a failure, and AppCore then reboots.
/// </summary>
public class BootLoad : MonoBehaviour
{
	public void Run(Action<bool> done)
	{
		StartCoroutine(Load(done));
	}

	private IEnumerator Load(Action<bool> done)
	{
		var app = AppCore.SharedInstance;

		// セーブデータ
		var saveData = new SaveData(ClientDefine.SaveDataDirPath);
		bool isLoaded;
		try
		{
			isLoaded = saveData.Load(SaveData.FileTypes.System | SaveData.FileTypes.ReadFlags | SaveData.FileTypes.Suspend | SaveData.FileTypes.AutoSave);
		}
		catch (Exception)
		{
			// A file that can't be decrypted fails the boot like one that can't be parsed.
			isLoaded = false;
		}
		if (!isLoaded)
		{
			done(true);
			yield break;
		}
		GKJ1.SaveDataNavi = new SaveDataNavigator(saveData);

		// ローカライズ
		app.LocalizeManager.Load();
		bool? isLocalizeError = null;
		app.LocalizeManager.BootLoad(bError => { isLocalizeError = bError; });
		while (isLocalizeError == null)
		{
			yield return null;
		}
		if (isLocalizeError.Value)
		{
			done(true);
			yield break;
		}

		// ログイン情報 (the UUID is kept in the keychain, not in a file)
		app.LocalData.LoginData.Unpack(null);

		// 課金フラグ: the products whose purchase the local receipt holds, one line each
		foreach (string json in app.OptionalData.GetLocalReceipt().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
		{
			app.OptionalData.GetDataFromId(new IabPurchase(json, null).ProductId).SetFlag(true);
		}

		done(false);
	}
}
