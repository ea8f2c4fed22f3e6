/// <summary>
/// Player prefs.
/// </summary>
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System;

namespace Mibelio
{
	/// <summary>
	/// Static key-value store kept in memory in table and written to one Base64 file; nothing
	/// reaches disk until Save is called.
	/// </summary>
	public class PlayerPrefs
	{
		// ==============================================================================================================
		// declaration
		private static readonly string PERSISTENT_DATA_PATH = Application.persistentDataPath;
		private static readonly string PATH = PERSISTENT_DATA_PATH + "/MibelioPlayerPrefs.dat";
		private static readonly string BACKUP_PATH = PERSISTENT_DATA_PATH + "/MibelioPlayerPrefs.dat.bak";
		private static readonly string SEPARATOR = "{PPP.Separator}";
		private static readonly string SECTION = "\n{PPP.Section}\n";

		public static Dictionary<string, object> table = new Dictionary<string, object>();
		
		public static string lastBuildSaveContents = null;

		private static StringBuilder _sb = new StringBuilder();
		
		// ==============================================================================================================
		// static

		static PlayerPrefs()
		{
			// Runs before Load, so the backup holds the file as it was before this session, even
			// if Load or a later Save fails.
			Backup();
			Load();
		}

		// ==============================================================================================================
		// function

		public static bool HasKey(string key)
		{
			return table.ContainsKey(key);
		}

		// -------------------------------------------------------------------------------------------

		public static void DeleteAll()
		{
			table.Clear();
		}
		
		// -------------------------------------------------------------------------------------------

		public static void DeleteKey(string key)
		{
			table.Remove(key);
		}

		// -------------------------------------------------------------------------------------------
		// getting
		
		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			try
			{
				object value;
				// A stored value of a different boxed type makes the cast throw, and the catch
				// returns the default instead; an int stored under the key reads as defaultValue
				// from GetFloat.
				return table.TryGetValue(key, out value) ? (float)value : defaultValue;
			}
			catch
			{
				return defaultValue;
			}
		}

		// -------------------------------------------------------------------------------------------

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}
		
		public static int GetInt(string key, int defaultValue)
		{
			try
			{
				object value;
				return table.TryGetValue(key, out value) ? (int)value : defaultValue;
			}
			catch
			{
				return defaultValue;
			}
		}

		// -------------------------------------------------------------------------------------------

		public static string GetString(string key)
		{
			return GetString(key, null);
		}

		public static string GetString(string key, string defaultValue)
		{
			try
			{
				object value;
				return table.TryGetValue(key, out value) ? (string)value : defaultValue;
			}
			catch
			{
				return defaultValue;
			}
		}

		// -------------------------------------------------------------------------------------------
		// setting

		public static void SetFloat(string key, float value)
		{
			if (!table.ContainsKey(key))
				table.Add(key, value);
			else
				table[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			if (!table.ContainsKey(key))
				table.Add(key, value);
			else
				table[key] = value;
		}

		public static void SetString(string key, string value)
		{
			if (!table.ContainsKey(key))
				table.Add(key, value);
			else
				table[key] = value;
		}

		// -------------------------------------------------------------------------------------------
		// SAVE LOAD

		public static void Load()
		{
			try
			{
				// A missing or unreadable file is swallowed, leaving table empty.
				Parse(File.ReadAllText(PATH, Encoding.Default));
			}
			catch
			{
			}
		}

		public static void Save()
		{
			try
			{
				if (!Directory.Exists(PERSISTENT_DATA_PATH))
				{
					Directory.CreateDirectory(PERSISTENT_DATA_PATH);
				}
				
				StreamWriter writer = new StreamWriter(PATH, false, Encoding.Default);
				writer.Write(BuildSaveContents());
				writer.Close();
			}
			catch
			{
			}
		}

		// -------------------------------------------------------------------------------------------
		// backup
		
		public static void Backup()
		{
			try
			{
				// Overwrites any previous backup; when the main file does not exist the copy
				// throws and is ignored.
				File.Copy(PATH, BACKUP_PATH, true);
			}
			catch
			{
			}
		}

		// -------------------------------------------------------------------------------------------

		public static void Parse(string s)
		{
			try
			{
				// The table is cleared only after decoding succeeds, so bad Base64 leaves the
				// current entries untouched.
				s = Encoding.UTF8.GetString(Convert.FromBase64String(s));
				string[] sections = stringTool.Split(s, SECTION);
				table.Clear();
				for (int i = 0, n = sections.Length; i < n; ++i)
				{
					string[] args = stringTool.Split(sections[i], SEPARATOR);
					// Each section is type, key and value; the trailing empty section after the
					// last separator is skipped here.
					if (args.Length < 3) continue;
					switch (args[0])
					{
					case "s":
						// A key or value containing SEPARATOR or SECTION would split wrongly on
						// reload. A repeated key makes Add throw, which stops parsing and keeps
						// only the entries read so far.
						table.Add(args[1], args[2]);
						break;
	
					case "i":
						table.Add(args[1], Convert.ToInt32(args[2]));
						break;
	
					case "I":
						table.Add(args[1], Convert.ToInt64(args[2]));
						break;
	
					case "b":
						table.Add(args[1], Convert.ToBoolean(args[2]));
						break;
	
					case "f":
						table.Add(args[1], Convert.ToSingle(args[2]));
						break;
					}
				}
			}
			catch
			{
			}
		}
		
		public static string BuildSaveContents()
		{
			try
			{
				StringBuilderTool.Empty(_sb);
				foreach (var pair in table)
				{
					// Only these five types are written; any other value type is skipped by
					// continue and lost on the next save.
					if (pair.Value == null) continue;
					switch (pair.Value.GetType().ToString())
					{
					case "System.String": _sb.Append("s"); break;
					case "System.Int32": _sb.Append("i"); break;
					case "System.Int64": _sb.Append("I"); break;
					case "System.Boolean": _sb.Append("b"); break;
					case "System.Single": _sb.Append("f"); break;
					default: continue;
					}
					// Example: key "hp" with int 5 becomes "s" style text
					// "i{PPP.Separator}hp{PPP.Separator}5" followed by SECTION. Floats are written
					// with ToString, so a culture using a comma decimal must match on reload.
					_sb.Append(SEPARATOR).Append(pair.Key).Append(SEPARATOR).Append(pair.Value).Append(SECTION);
				}
				lastBuildSaveContents = _sb.ToString();
				lastBuildSaveContents = Convert.ToBase64String(Encoding.UTF8.GetBytes(lastBuildSaveContents));
			}
			catch
			{
			}
			
			// On failure this returns the previous contents, or null if nothing was built yet.
			return lastBuildSaveContents;
		}
	}
}
