// Stand-in for the Unity engine's Java bridge (AndroidJavaObject/AndroidJavaClass, not rebuilt): a
// Java class name "a.b.C" reaches the C# stand-in class C in namespace a.b of this assembly, by
// reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_class;
		internal readonly object m_instance;

		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			m_instance = Activator.CreateInstance(m_class, Unwrap(args));
		}

		// Only the class: for AndroidJavaClass.
		internal AndroidJavaObject(string className, bool classOnly)
		{
			m_class = typeof(AndroidJavaObject).Assembly.GetType(className);
		}

		AndroidJavaObject(object instance)
		{
			m_instance = instance;
			m_class = instance.GetType();
		}

		public IntPtr GetRawClass()
		{
			return m_class == null ? IntPtr.Zero : new IntPtr(m_class.MetadataToken);
		}

		public void Call(string methodName, params object[] args) { Dispatch(methodName, false, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Dispatch(methodName, false, args)); }
		public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, true, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Dispatch(methodName, true, args)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(m_class.GetField(fieldName).GetValue(null)); }

		public void Dispose() { }

		// The stand-ins have no overloads: the name finds the method.
		object Dispatch(string methodName, bool isStatic, object[] args)
		{
			MethodInfo method = m_class.GetMethod(methodName, BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance));
			if (method == null) throw new MissingMethodException(m_class.FullName, methodName);
			return method.Invoke(isStatic ? null : m_instance, Unwrap(args));
		}

		static object[] Unwrap(object[] args)
		{
			return args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_instance : a).ToArray();
		}

		// A Java object comes back wrapped; a number as it is.
		static T Result<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
			return (T)value;
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
