// Stand-in for the Unity engine's UnityEngine.Object (not rebuilt): a plain object model that lets the
// project's scripts run without the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_nextId;

		int m_id = --s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value; }

		public int GetInstanceID() { return m_id; }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_id; }

		// Destroyed at the end of the frame, as the engine does.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			World.QueueDestroy(obj);
		}

		// The project passes GameObjects. Only a root's mark counts: a child goes with its root.
		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).m_keepOnLoad = true;
		}

		// The project copies GameObjects only.
		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Clone((GameObject)original, parent);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)Cloner.Clone((GameObject)(Object)original, null);
		}

		// Only objects active in the hierarchy are found, as in the engine.
		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in World.Objects.ToArray())
			{
				if (IsNull(go) || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (!IsNull(c) && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
