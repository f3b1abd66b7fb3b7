using UnityEngine;


namespace ElbeRix.Unity
{
    /// <summary>
    /// Loads a screen's assets by their path under Resources. A missing asset gives null.
    /// </summary>
    public static class MCSceneAssets
    {
        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }
    }
}
