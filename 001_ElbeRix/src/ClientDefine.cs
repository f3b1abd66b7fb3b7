/*
 * Static client settings: storage paths built from the MCSystem permanent and caches directories,
 * keychain keys, the save-data version and service settings. The paths are getters, so each read
 * builds them again from the current directory properties.
 */
using System.IO;

public class ClientDefine
{
    /// <summary>
    /// Save data sits under permanent storage. VersionDirPath is the caches root itself, while
    /// parameter, asset bundle and localize data each have a numbered subfolder of that root.
    /// </summary>
    static public string SaveDataDirPath { get { return Path.Combine(ElbeRix.Unity.MCSystem.PermanentDirectoryPath, "000"); } }
    // アセットバンドルデータ置き場
    static public string VersionDirPath { get { return ElbeRix.Unity.MCSystem.CachesDirectoryPath; } }
    static public string ParameterDirPath { get { return Path.Combine(ElbeRix.Unity.MCSystem.CachesDirectoryPath, "001"); } }
    static public string AssetBundleDirPath { get { return Path.Combine(ElbeRix.Unity.MCSystem.CachesDirectoryPath, "002"); } }
    static public string LocalizeDirPath { get { return Path.Combine(ElbeRix.Unity.MCSystem.CachesDirectoryPath, "003"); } }
    static public readonly string TWITTER_CALLBACK_URL = "https://www.google.co.jp/";

    static public string GCM_REGISTER_ID { get { return "YOUR_GCM_SENDER_ID"; } }

    /// <summary>
    /// AppCore.Start passes KeyAndroidKeyChain to KeyChainBinding.Init, together with the permanent
    /// directory path.
    /// </summary>
    public const string KeyAndroidKeyChain = "F210F3FB";
    public const string KeyUUID = "050B5AF3";
    static public string GOOGLEPLAY_RSA_PUBLICKEY { get { return "YOUR_GOOGLEPLAY_RSA_PUBLIC_KEY"; } }

    public const int SAVEDATA_VERSION_ID = 0;

    static public string TWITTER_CONSUMAR_KEY       { get { return "YOUR_TWITTER_CONSUMER_KEY"; } }
    static public string TWITTER_CONSUMAR_SECRET    { get { return "YOUR_TWITTER_CONSUMER_SECRET"; } }
    static public string FACEBOOK_APP_ID            { get { return "YOUR_FACEBOOK_APP_ID"; } }
}
