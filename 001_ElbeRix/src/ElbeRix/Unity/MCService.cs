using UnityEngine;


namespace ElbeRix.Unity
{
    /// <summary>
    /// The SharedInstance of a service that a scene would hold: the scene's own if it has one, else
    /// one made on first use. Either way it is kept across scene loads.
    /// </summary>
    public static class MCService
    {
        public static T Get<T>(ref T instance) where T : MonoBehaviour
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                Object.DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
