/// <summary>
/// シーン名定数
/// </summary>
public enum SceneName {
    /// <summary>
    /// Values count up from 0 in order, so AssetLoadCheckTest is 12.
    /// </summary>
    Preboot = 0,
    Boot,
    Reboot,
    Empty,
    Logo,
    Title,
    Option,
    Game,
    CommonAssets,
    _debug,
    IpnceDisplayTest,
    SplashScreen,
    AssetLoadCheckTest,
    /// <summary>
    /// None is -1, below every other value.
    /// </summary>
    None = -1,
}
