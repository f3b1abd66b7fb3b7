// Stand-in for the Unity engine's Java bridge (AndroidJavaObject/AndroidJavaClass, not rebuilt): a
// Java class name "a.b.C" reaches the C# stand-in class C in namespace a.b of this assembly, by
// reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public partial class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_class;
		internal readonly object m_instance;
		readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) : this(className, true)
		{
			if (m_class == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			m_instance = Construct(m_class, args);
		}

		// Only the class: for AndroidJavaClass.
		internal AndroidJavaObject(string className, bool classOnly)
		{
			m_className = className;
			m_class = typeof(AndroidJavaObject).Assembly.GetType(className.Replace('/', '.').Replace('$', '+'));
		}

		AndroidJavaObject(Type type, object instance)
		{
			m_instance = instance;
			m_class = type;
			m_className = type.FullName;
		}

		public IntPtr GetRawClass()
		{
			return m_class == null ? IntPtr.Zero : new IntPtr(m_class.MetadataToken);
		}

		public void Call(string methodName, params object[] args) { Dispatch(methodName, false, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Dispatch(methodName, false, args)); }
		public void CallStatic(string methodName, params object[] args) { Dispatch(methodName, true, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Dispatch(methodName, true, args)); }
		public T Get<T>(string fieldName) { return Result<T>(Field(fieldName, false)); }
		public T GetStatic<T>(string fieldName) { return Result<T>(Field(fieldName, true)); }

		public void Dispose() { }

		object Dispatch(string methodName, bool isStatic, object[] args)
		{
			if (m_class == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + m_className);
			args = Unwrap(args);
			var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			MethodInfo method = m_class.GetMethods(flags)
				.Where(m => m.Name == methodName)
				.FirstOrDefault(m => Fits(m.GetParameters(), args));
			if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_className + "." + methodName);
			try
			{
				return method.Invoke(isStatic ? null : m_instance, Convert(method.GetParameters(), args));
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		object Field(string fieldName, bool isStatic)
		{
			if (m_class == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + m_className);
			var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			object target = isStatic ? null : m_instance;
			FieldInfo field = m_class.GetField(fieldName, flags);
			if (field != null) return field.GetValue(target);
			PropertyInfo prop = m_class.GetProperty(fieldName, flags);
			if (prop != null) return prop.GetValue(target);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_className + "." + fieldName);
		}

		static object Construct(Type type, object[] args)
		{
			args = Unwrap(args);
			ConstructorInfo ctor = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(c => Fits(c.GetParameters(), args));
			if (ctor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + ".<init>");
			return ctor.Invoke(Convert(ctor.GetParameters(), args));
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null) return new object[0];
			return args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).m_instance : a).ToArray();
		}

		static bool Fits(ParameterInfo[] ps, object[] args)
		{
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
			{
				Type t = ps[i].ParameterType;
				object a = args[i];
				if (a == null) { if (t.IsValueType) return false; continue; }
				if (t.IsInstanceOfType(a)) continue;
				if (t.IsPrimitive && a.GetType().IsPrimitive) continue;
				return false;
			}
			return true;
		}

		static object[] Convert(ParameterInfo[] ps, object[] args)
		{
			var result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				Type t = ps[i].ParameterType;
				result[i] = args[i] != null && t.IsPrimitive && !t.IsInstanceOfType(args[i])
					? System.Convert.ChangeType(args[i], t) : args[i];
			}
			return result;
		}

		// A Java object comes back wrapped; primitives and strings as they are.
		static T Result<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value.GetType(), value);
			if (typeof(T).IsPrimitive && !(value is T)) return (T)System.Convert.ChangeType(value, typeof(T));
			return (T)value;
		}
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
