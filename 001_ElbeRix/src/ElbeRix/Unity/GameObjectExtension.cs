/*
 * Extension methods that attach objects as children in the Unity hierarchy: an existing object, a
 * new instance of a prefab, or a prefab loaded from Resources by path. The GameObject overloads
 * check their arguments and forward to the Transform overloads. Those chain LoadChild to
 * CreateChild to AddChild, so each child-making path ends in a single SetParent call. The child
 * methods return null on a null or empty argument instead of throwing.
 */
using UnityEngine;


namespace ElbeRix.Unity
{
	public static class GameObjectExtension
	{
        public static GameObject AddChild(this GameObject parent, GameObject target)
        {
            if (parent == null || target == null)
            {
                return null;
            }
            var result = parent.transform.AddChild(target.transform);
            return result.gameObject;
        }

        //===========================================
        // 生成した子供を返します.
        //===========================================
        public static GameObject CreateChild(this GameObject parent, GameObject prefab)
        {
            if (parent == null || prefab == null)
            {
                return null;
            }
            var result = parent.transform.CreateChild(prefab);
            return result.gameObject;
        }

        //===========================================
        // 生成した子供を返します.
        //===========================================
        public static GameObject LoadChild(this GameObject parent, string path)
        {
            if (parent == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            var result = parent.transform.LoadChild(path);
            // Resources.Load yields null for an unknown path, and CreateChild then returns null,
            // so this check keeps gameObject from being read on a null Transform.
            return result != null ? result.gameObject : null;
        }

        //===========================================
        // コンポーネントがついているか.
        //===========================================
        public static bool HasComponent< T >(this GameObject self) where T : Component
        {
            return self.GetComponent<T>() != null;
        }

        public static Transform AddChild(this Transform parent, Transform target)
        {
            if (parent == null || target == null)
            {
                return null;
            }

            // With worldPositionStays false, the child keeps its local position, rotation and
            // scale, now read relative to the new parent; true would have Unity change them to
            // hold the old world pose.
            target.SetParent(parent, false);

            return target;
        }

        //===========================================
        // 生成した子供を返します.
        //===========================================
        public static Transform CreateChild(this Transform parent, GameObject prefab)
        {
            if (parent == null || prefab == null)
            {
                return null;
            }
            GameObject newObject = GameObject.Instantiate(prefab);
            return parent.AddChild(newObject.transform);
        }

        //===========================================
        // 生成した子供を返します.
        //===========================================
        public static Transform LoadChild(this Transform parent, string path)
        {
            if (parent == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            var prefab = Resources.Load<GameObject>(path);
            return parent.CreateChild(prefab);
        }
    }
}
