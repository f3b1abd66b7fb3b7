// Stand-in for the Unity engine's Instantiate (not rebuilt): copies a GameObject tree with its
// components' serialized fields, as the engine's serializer would, and points references inside
// the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		// Under a parent the copy keeps the original's local placement, as the engine does by default.
		internal static GameObject Clone(GameObject srcRoot, Transform parent)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copies = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject dstRoot = CopyTree(srcRoot, map, copies);
			dstRoot.name = srcRoot.name + "(Clone)";
			foreach (var pair in copies)
				for (int i = 0; i < pair.Key.m_components.Count; i++)
					CopyFields(pair.Key.m_components[i], pair.Value.m_components[i], map);
			foreach (var pair in copies) World.Objects.Add(pair.Value);

			if (parent != null)
			{
				Transform t = dstRoot.transform;
				t.m_parent = parent;
				parent.m_children.Add(t);
			}

			// Awake and OnEnable for what is active, parents first.
			foreach (var pair in copies)
			{
				if (!pair.Value.activeInHierarchy) continue;
				foreach (Component c in pair.Value.m_components.ToArray()) World.Activate(c);
			}
			return dstRoot;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> copies)
		{
			var dst = new GameObject(src.name, true);
			dst.m_activeSelf = src.m_activeSelf;
			dst.tag = src.tag;
			map[src] = dst;
			copies.Add(new KeyValuePair<GameObject, GameObject>(src, dst));
			foreach (Component c in src.m_components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.AttachComponent(copy);
				map[c] = copy;
			}
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.localEulerAngles = st.localEulerAngles;
			foreach (Transform child in st.m_children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map, copies);
				childCopy.transform.m_parent = dt;
				dt.m_children.Add(childCopy.transform);
			}
			return dst;
		}

		static bool IsEngineType(Type t)
		{
			return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.Assembly == typeof(Object).Assembly;
		}

		// Engine components keep all their state; scripts their public and [SerializeField] fields.
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (engine)
					{
						object v = f.GetValue(src);
						f.SetValue(dst, IsSerializable(f.FieldType) ? CopyValue(v, map) : v);
					}
					else if (IsSerializedField(f))
					{
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
					}
				}
			}
		}

		static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			// A List whose elements are lists or arrays still passes here, while Unity's
			// serializer does not store such nested containers.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (IsEngineType(t) && t.IsValueType) return true;
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null value stays null here, whereas Unity's serializer gives a field of a
			// [Serializable] class type a new default instance rather than null.
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || IsEngineType(t)) return v;
			if (t.IsArray)
			{
				var src = (Array)v;
				Type et = t.GetElementType();
				Array arr = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), map), i);
				return arr;
			}
			if (v is IList && t.IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			// A [Serializable] class or struct: a new instance with its serialized fields copied.
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerializedField(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}
	}
}
