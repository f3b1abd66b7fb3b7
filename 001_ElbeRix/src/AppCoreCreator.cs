/*
 * When placed in a scene, it creates the AppCore prefab only if no AppCore singleton exists yet,
 * then removes itself.
 */
using UnityEngine;

public class AppCoreCreator : MonoBehaviour
{
    [SerializeField] private GameObject AppCorePrefab;

    private void Awake()
    {
        if (AppCore.SharedInstance == null)
        {
            Instantiate(AppCorePrefab);
        }
        GameObject.Destroy(gameObject);
    }
}
