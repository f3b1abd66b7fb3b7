using UnityEngine;


namespace ElbeRix.Unity
{
    /// <summary>
    /// The SharedInstance of a service that a scene would hold, made on first use and kept across
    /// scene loads.
    /// </summary>
    public static class MCService
    {
        public static T Get<T>(ref T instance) where T : MonoBehaviour
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
                Object.DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
