// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject): calls go to C# objects registered
// under the Java class names (the plugins fill AndroidJavaClass.Registry).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected object _target;

		public AndroidJavaObject(object target) { _target = target; }

		public void Call(string methodName, params object[] args) { Invoke(_target, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(_target, methodName, args)); }
		/// <summary>
		/// Releases nothing, unlike Unity, where Dispose frees the Java-side reference.
		/// </summary>
		public void Dispose() { }

		protected static object Invoke(object target, string methodName, object[] args)
		{
			args = args ?? new object[0];
			// The first method with a matching name and argument count is taken, not chosen by
			// argument types as Unity's JNI lookup does.
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.GetParameters().Length == args.Length)
				{
					try { return m.Invoke(m.IsStatic ? null : target, args); }
					catch (TargetInvocationException e) { throw e.InnerException ?? e; }
				}
			throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + target.GetType().Name);
		}

		protected static T Convert<T>(object r)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return r == null ? default(T) : (T)(object)(r as AndroidJavaObject ?? new AndroidJavaObject(r));
			return r == null ? default(T) : (T)System.Convert.ChangeType(r, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public static readonly Dictionary<string, object> Registry = new Dictionary<string, object>();

		public AndroidJavaClass(string className) : base(null)
		{
			object instance;
			if (!Registry.TryGetValue(className, out instance))
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			_target = instance;
		}

		// getInstance hands back the registered instance; other static calls go to its methods.
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "getInstance") return Convert<T>(_target);
			return Convert<T>(Invoke(_target, methodName, args));
		}
	}
}
