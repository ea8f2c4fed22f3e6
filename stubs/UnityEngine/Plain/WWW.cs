// Stand-in for UnityEngine's WWW and WWWForm (the engine is absent here): no network is reachable, so an http(s) request ends at once with a "could not resolve host" error; a file:// URL reads the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Finished as soon as it is made, so a coroutine that yields it goes on at the next frame.</summary>
	public class WWW : YieldInstruction
	{
		readonly string url;
		byte[] data = new byte[0];
		string _error;

		public WWW(string url) { this.url = url; Load(); }
		public WWW(string url, WWWForm form) { this.url = url; Load(); }

		public bool isDone { get { return true; } }
		/// <summary>Null when the request worked.</summary>
		public string error { get { return _error; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }

		void Load()
		{
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) { _error = "<url> malformed"; return; }
			if (uri.Scheme == Uri.UriSchemeFile)
			{
				try { data = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception) { _error = "Couldn't open file " + uri.LocalPath; }
				return;
			}
			if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) { _error = "Could not resolve host: " + uri.Host; return; }
			_error = "Protocol \"" + uri.Scheme + "\" not supported";
		}
	}
}
