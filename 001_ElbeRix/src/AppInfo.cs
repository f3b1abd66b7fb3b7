/// <summary>
/// Holds one read-only identifier string that can be read without creating an instance.
/// </summary>
public class AppInfo
{

    /// <summary>
    /// クライアント側が利用するリソース配信用バンドルID
    /// </summary>
    static public readonly string BundleID = "jp.co.meldavel.mcInAppPurchaseTest";
}
