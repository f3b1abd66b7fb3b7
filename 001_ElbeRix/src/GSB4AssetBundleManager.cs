/*
 * Maps resource paths to asset bundles and loads PNG textures from them. CheckUseAssetBundle and
 * SearchAssetBundle test a path against each bundle's path fragment. LoadTexture takes the bundle
 * name, loads the bundle from StreamingAssets when it is not in m_chache, caches it, and then
 * reads the texture by its full project path.
 */
using UnityEngine;
using System.IO;
using System;

public static class GSB4AssetBundleManager
{
	/// <summary>
	/// アセットバンドルの管理名
	/// </summary>
	public enum AssetBundleName
	{
		/// <summary>
		/// Each member's integer value indexes ABResourcesPath, so a new member needs a matching
		/// path entry at the same position.
		/// </summary>
		none,
	}

	/// <summary>
	/// アセットバンドルのパス名
	/// </summary>
	private static string[] ABResourcesPath = new string[]{ "nonenone"};
	
	/// <summary>
	/// 指定されたパスにアセットバンドル名が含まれているか
	/// </summary>
	/// <param name="filePath">調べるパス</param>
	/// <returns>含まれていたらtrue</returns>
	public static bool CheckUseAssetBundle(string filePath)
	{
		foreach(AssetBundleName type in Enum.GetValues(typeof(AssetBundleName)))
		{
			if (filePath.Contains(ABResourcesPath[(int)type]) == true)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 指定されたリソースパスからホスティングされているアセットバンドル名を返します
	/// </summary>
	/// <param name="filePath">①リソースパス</param>
	/// <returns>②アセットバンドル名</returns>
	public static AssetBundleName SearchAssetBundle(string filePath)
	{
		foreach(AssetBundleName type in Enum.GetValues(typeof(AssetBundleName)))
		{
			if (filePath.Contains(ABResourcesPath[(int)type]) == true)
			{
				return type;
			}
		}
		// A path that matches the entry for none and a path that matches nothing both give none.
		return AssetBundleName.none;
	}
	
	private const string TextureExte = ".png";

	/// <summary>
	/// Holds bundles loaded by LoadTexture, keyed by bundle name; it is created with the argument
	/// 3.
	/// </summary>
	private static ElbeRix.Unity.MCLRUCache<AssetBundleName, AssetBundle> m_chache = new ElbeRix.Unity.MCLRUCache<AssetBundleName, AssetBundle>(3);

	private static string LocalAssetsPath
	{
		get { return Path.Combine(Application.streamingAssetsPath, "Assets"); }
	}
	
	/// <summary>
	/// アセットバンドル内部のテクスチャを取得
	/// </summary>
	/// <param name="path">リソースパス（アセットバンドル名込のリソースパス拡張子含まない）</param>
	/// <returns>取得したテクスチャ</returns>
	public static Texture2D LoadTexture(AssetBundleName abName, string path)
	{
		// ビルド直後
		AssetBundle target = m_chache.Get(abName);
		if(target == null) {
			target = AssetBundle.LoadFromFile(Path.Combine(LocalAssetsPath, abName.ToString()));
			// A failed load returns null without caching anything, so the next call tries the file
			// again.
			if(target == null) {
				return null;
			}
			m_chache.Add(abName, target);
		}

		// Example: path "ui/icon" looks up "Assets/Resources/ui/icon.png" inside the bundle.
		Texture2D texture = target.LoadAsset<Texture2D>(GetAssetsFullPath(path) + TextureExte);

		return texture;
	}

	private static string GetAssetsFullPath(string filePath)
	{
		// 現段階ではResources内に存在するアセットをドライブレベルで所持している
		// そのため、Resourcesからのフルパスを作る
		return "Assets/Resources/" + filePath;
	}

	/// <summary>
	/// リソース内の元ファイルを削除します
	/// </summary>
	public static void DeleteOriginalFromResources()
	{

	}
}
