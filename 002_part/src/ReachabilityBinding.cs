/// <summary>
/// Answers network queries with fixed values: reachability is always true and both status strings
/// are empty.
/// </summary>
public static class ReachabilityBinding {
    public static bool IsReachable() {
        return true;
    }

    public static string GetInternetStatus() {
        return string.Empty;
    }

    public static string GetWifiStatus() {
        return string.Empty;
    }
}
