// Stand-in for the Unity engine's GameObject (not rebuilt): components, activation and messages
// handled in plain C#.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			AttachComponent(m_transform);
			World.Objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		// A copy made by Instantiate: no components yet, not registered until the copy is complete.
		internal GameObject(string name, bool forClone)
		{
			this.name = name;
		}

		internal void AttachComponent(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is Transform) m_transform = (Transform)c;
		}

		public Transform transform { get { return m_transform; } }

		/// <summary>
		/// Any string is taken here; Unity throws for a tag not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			var before = World.ActiveStates(this);
			m_activeSelf = value;
			World.ApplyActivation(before);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_type) == null) AddComponent(req.m_type);
			var c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			if (activeInHierarchy) World.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
		}

		internal Component[] GetComponents(Type type)
		{
			return m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		internal Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (GameObject go in World.Tree(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}

		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			foreach (GameObject go in World.Tree(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				list.AddRange(go.GetComponents(type));
			}
			return list.ToArray();
		}

		// Only active objects are found.
		public static GameObject Find(string name)
		{
			return World.Objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		// Calls the method on every script of an active object; none there is an error, as in the engine.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					if (c.m_destroyed || !(c is MonoBehaviour)) continue;
					if (World.Invoke((MonoBehaviour)c, methodName, value, true)) received = true;
				}
			}
			if (!received)
				Debug.LogError("No script on '" + name + "' takes the message " + methodName + ".");
		}
	}
}
