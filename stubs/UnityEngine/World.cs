// Stand-in for the Unity engine's object bookkeeping (not rebuilt): the live objects, activation,
// messages to scripts and destruction at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static List<GameObject> Objects = new List<GameObject>();
		static List<Object> s_pendingDestroys = new List<Object>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		internal static void Reset()
		{
			// Objects are only marked destroyed: unlike a scene unload in Unity, no OnDisable or
			// OnDestroy reaches their scripts.
			foreach (GameObject go in Objects.ToArray())
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			Objects = new List<GameObject>();
			s_pendingDestroys = new List<Object>();
		}

		// The object and all its descendants, parents first.
		internal static IEnumerable<GameObject> Tree(GameObject root)
		{
			yield return root;
			foreach (Transform c in root.transform.m_children.ToArray())
				foreach (GameObject go in Tree(c.gameObject))
					yield return go;
		}

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		// Calls a script message by name; an IEnumerator result runs as a coroutine.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = null;
			if (withArg) m = FindMethod(mb.GetType(), name, 1);
			if (m == null) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is System.Collections.IEnumerator && mb.gameObject.activeInHierarchy)
					Scheduler.Start(mb, (System.Collections.IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			Invoke(mb, name, null, false);
		}

		// Awake on first activation, then OnEnable when the script is enabled.
		internal static void Activate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.m_destroyed) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Message(mb, "Awake");
			}
			if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy && !mb.m_onEnableCalled)
			{
				mb.m_onEnableCalled = true;
				Message(mb, "OnEnable");
			}
		}

		internal static void Deactivate(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || !mb.m_onEnableCalled) return;
			mb.m_onEnableCalled = false;
			Message(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(mb);
			else Deactivate(mb);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			return Tree(root).Select(go => new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy)).ToList();
		}

		// Sends Awake/OnEnable or OnDisable to the objects whose activeInHierarchy changed.
		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var pair in before)
			{
				GameObject go = pair.Key;
				if (go.m_destroyed) continue;
				bool now = go.activeInHierarchy;
				if (now == pair.Value) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (now) Activate(c);
					else
					{
						Deactivate(c);
						if (c is MonoBehaviour) Scheduler.StopAll((MonoBehaviour)c);
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_pendingDestroys.Contains(obj)) s_pendingDestroys.Add(obj);
		}

		// End of frame: the objects given to Destroy.
		internal static void RunDestroys()
		{
			var due = s_pendingDestroys;
			s_pendingDestroys = new List<Object>();
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				var tree = Tree(go).ToList();
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray()) Deactivate(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_components.ToArray())
					{
						var mb = c as MonoBehaviour;
						if (mb != null)
						{
							Scheduler.StopAll(mb);
							Scheduler.CancelInvoke(mb);
							if (mb.m_awoken) Message(mb, "OnDestroy");
						}
					}
				Transform t = go.transform;
				if (t.m_parent != null) t.m_parent.m_children.Remove(t);
				t.m_parent = null;
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_components) c.m_destroyed = true;
					g.m_destroyed = true;
					Objects.Remove(g);
				}
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				Deactivate(comp);
				var mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Scheduler.StopAll(mb);
					Scheduler.CancelInvoke(mb);
					if (mb.m_awoken) Message(mb, "OnDestroy");
				}
				comp.m_destroyed = true;
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		// Live scripts in object order, as the engine walks them each frame.
		internal static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.m_destroyed) continue;
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		internal static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}
	}
}
