/*
 * Keeps one OptionalData for each product ID in IAPProduct.IDList and stores a receipt string in
 * an encrypted file under the save directory. A product is found by comparing its hashed ID with
 * each entry's hashed name. The receipt is written and read as UTF-16 through MCEncryptHelper,
 * with KeyChainBinding.GetId() as the key argument. Clear deletes that file and sets every product
 * flag to false.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ElbeRix.Unity.IO;

/// <summary>
/// オプション課金データマネージャ.
/// </summary>
public class OptionalDataManager
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public OptionalDataManager()
	{
		dataList = new List<OptionalData>(IAPProduct.IDList.Length);
		for (var i = 0; i < IAPProduct.IDList.Length; ++i)
		{
			var item = new OptionalData(IAPProduct.IDList[i]);
			dataList.Add(item);

			// Removes any keychain item stored under each product's hashed name when the manager
			// is built.
			KeyChainBinding.DeleteItem(item.GetName());
		}
	}

	/// <summary>
	/// 商品ID指定でオプション課金データを取得
	/// </summary>
	/// <param name="id">ID</param>
	/// <returns>オプション課金データ</returns>
	public OptionalData GetDataFromId(string id)
	{
		string name = MCEncryptHelper.ToHashKey(id);

		// Returns null for an ID that is not in IAPProduct.IDList; GetFlagFromId turns that null
		// into false.
		return dataList.Find(i => i.GetName() == name);
	}

	/// <summary>
	/// 商品ID指定でフラグを取得.
	/// </summary>
	/// <param name="id">ID</param>
	/// <returns>フラグ</returns>
	public bool GetFlagFromId(string id)
	{
		OptionalData data = GetDataFromId(id);
		if(data == null) return false;
		return data.GetFlag();
	}

	/// <summary>
	/// ローカルレシート情報を保存.
	/// </summary>
	/// <param name="str">レシート文字列</param>
	public void SaveLocalReceipt(string str)
	{
		SaveLocalReceipt(str, FilePath);
	}

	/// <summary>
	/// ローカルレシート情報を保存.
	/// </summary>
	/// <param name="str">レシート文字列</param>
	/// <param name="path">保存パス</param>
	private void SaveLocalReceipt(string str, string path)
	{
		try {
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);
			// Any exception is caught here, so the caller gets neither a result nor an error from
			// the write.
			MCEncryptHelper.WriteToFile(bytes, KeyChainBinding.GetId(), path);
		}catch (Exception) {
		}
	}

	/// <summary>
	/// ローカルレシート情報を取得.
	/// </summary>
	/// <returns>取得するレシート文字列</returns>
	public string GetLocalReceipt()
	{
		return GetLocalReceipt(FilePath);
	}

	/// <summary>
	/// ローカルレシート情報を取得.
	/// </summary>
	/// <param name="path">保存パス</param>
	/// <returns>取得するレシート文字列</returns>
	private string GetLocalReceipt(string path)
	{
		byte[] bytes = null;
		try {
			bytes = MCEncryptHelper.ReadFromFile(KeyChainBinding.GetId(), path);
		}
		catch (Exception) {
			// A file that cannot be read is deleted, and the receipt then reads as an empty
			// string.
			File.Delete(path);
		}
		
		if(bytes == null)
		{
			return string.Empty;
		}
		string str = System.Text.Encoding.Unicode.GetString(bytes);
		return str;
	}

	/// <summary>
	/// ローカルレシート情報を削除.
	/// </summary>
	public void Clear()
	{
		// ファイル削除
		var path = FilePath;
		if(File.Exists(path)) {
			File.Delete(path);
		}
		
		// フラグクリア
		for (var i = 0; i < IAPProduct.IDList.Length; ++i)
		{
			// SetFlag(false) stores a random even value, so GetFlag then reads false.
			this.GetDataFromId(IAPProduct.IDList[i]).SetFlag(false);
		}
	}
	
	private static string FilePath
	{
		get { return Path.Combine(ClientDefine.SaveDataDirPath, MCEncryptHelper.ToHashKey("optional_data")); }
	}

	/// <summary>
	/// オプション課金データリスト.
	/// </summary>
	private List<OptionalData> dataList;
}
