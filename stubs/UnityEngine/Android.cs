// Plain stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass): records and prints each call, calls nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		public static readonly List<string> Calls = new List<string>();
		protected readonly string javaName;

		public AndroidJavaObject(string className, params object[] args) : this(className)
		{
			Record("new AndroidJavaObject", className, args);
		}

		protected AndroidJavaObject(string name) { javaName = name; }

		protected static void Record(string what, string name, object[] args)
		{
			List<object> parts = new List<object> { name };
			parts.AddRange(args);
			string call = what + "(" + string.Join(", ", parts) + ")";
			Calls.Add(call);
			Debug.Log(call);
		}

		static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(name);
			return default(T);
		}

		public void Call(string method, params object[] args) { Record(javaName + ".Call", method, args); }
		/// <summary>
		/// Returns default(T), or a new recording object when T is AndroidJavaObject; Unity calls
		/// the Java method and returns its result.
		/// </summary>
		public T CallStatic<T>(string method, params object[] args) { Record(javaName + ".CallStatic<" + typeof(T).Name + ">", method, args); return Result<T>(javaName + "." + method + "()"); }
		public T GetStatic<T>(string field) { Record(javaName + ".GetStatic<" + typeof(T).Name + ">", field, new object[0]); return Result<T>(javaName + "." + field); }

		/// <summary>
		/// Does nothing here; Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			Record("new AndroidJavaClass", className, new object[0]);
		}
	}
}
