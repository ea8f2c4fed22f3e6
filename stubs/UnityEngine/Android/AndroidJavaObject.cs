// Stand-in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable; there is no device here): every call answers the default (null, 0, false, empty array) unless a test sets DebugAnswer, except the few device answers in Device (the current activity, runOnUiThread, the clipboard service, the launch intent, the share intent's constants ACTION_SEND, EXTRA_STREAM, EXTRA_TEXT and EXTRA_SUBJECT, Uri.parse).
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
		readonly string _text;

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
			object value = answer == null ? null : answer(_className, name, args ?? new object[0]);
			return value ?? Device(name, args ?? new object[0]);
		}

		const string Activity = "com.unity3d.player.UnityPlayerActivity";

		/// <summary>
		/// The device's own answers: UnityPlayer's current activity exists, runs a runnable handed to runOnUiThread at once,
		/// hands out its clipboard service and its launch intent, whose string extra is the environment variable
		/// GAME_LAUNCH_DEEPLINK (none when unset); Intent's ACTION_SEND, EXTRA_STREAM, EXTRA_TEXT and EXTRA_SUBJECT are Android's strings; Uri.parse and
		/// a string extra give an object holding their text (its toString); everything else answers the default.
		/// </summary>
		object Device(string name, object[] args)
		{
			if (_className == "com.unity3d.player.UnityPlayer" && name == "currentActivity") return new AndroidJavaObject(Activity, false);
			if (_className == "android.content.Intent" && name == "ACTION_SEND") return "android.intent.action.SEND";
			if (_className == "android.content.Intent" && name == "EXTRA_STREAM") return "android.intent.extra.STREAM";
			if (_className == "android.content.Intent" && name == "EXTRA_TEXT") return "android.intent.extra.TEXT";
			if (_className == "android.content.Intent" && name == "EXTRA_SUBJECT") return "android.intent.extra.SUBJECT";
			if (_className == "android.net.Uri" && name == "parse") return new AndroidJavaObject(_className, (string)args[0]);
			if (_className == "android.content.Intent" && name == "getStringExtra")
			{
				string extra = Environment.GetEnvironmentVariable("GAME_LAUNCH_DEEPLINK");
				return extra == null ? null : new AndroidJavaObject("java.lang.String", extra);
			}
			if (name == "toString") return _text;
			if (_className != Activity) return null;
			if (name == "getIntent") return new AndroidJavaObject("android.content.Intent", false);
			if (name == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable runnable) runnable();
			if (name == "CLIPBOARD_SERVICE") return "clipboard";
			if (name == "getSystemService" && args.Length == 1 && "clipboard".Equals(args[0])) return new AndroidJavaObject("android.content.ClipboardManager", false);
			return null;
		}

		/// <summary>An object the device hands out (not constructed by the game, so no "&lt;init&gt;" call).</summary>
		AndroidJavaObject(string className, bool constructed) { _className = className; }

		/// <summary>A device object that holds a text (a Uri, a string): toString gives it, and so does the log.</summary>
		AndroidJavaObject(string className, string text) { _className = className; _text = text; }

		public override string ToString() { return _text ?? base.ToString(); }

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
