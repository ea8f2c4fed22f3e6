// Stand-in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable; there is no device here): every call answers the default (null, 0, false, empty array) unless a test sets DebugAnswer.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Test hook (only a test may set it): asked for every call and field read as (Java class name, method or field name, arguments);
		/// a non-null answer is returned (converted to the asked type), null means the default answer.
		/// </summary>
		public static Func<string, string, object[], object> DebugAnswer;

		readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
			Ask("<init>", args);
		}

		public void Call(string methodName, params object[] args) { Ask(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(Ask(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Ask(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(Ask(methodName, args)); }
		public T Get<T>(string fieldName) { return Answer<T>(Ask(fieldName, new object[0])); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(Ask(fieldName, new object[0])); }

		public void Dispose() { }

		object Ask(string name, object[] args)
		{
			Debug.Log("Java " + _className + "." + name + "(" + string.Join(", ", args ?? new object[0]) + ")");
			Func<string, string, object[], object> answer = DebugAnswer;
			return answer == null ? null : answer(_className, name, args ?? new object[0]);
		}

		static T Answer<T>(object value)
		{
			if (value is T t) return t;
			if (value != null)
			{
				Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return (T)Convert.ChangeType(value, type);
				return (T)value;
			}
			if (typeof(T).IsArray) return (T)(object)Array.CreateInstance(typeof(T).GetElementType(), 0);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
