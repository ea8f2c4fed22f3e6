/*
 * Wraps the file-backed prefs table with a key prefix and a tamper check. Every setter stores the
 * value under category plus key, and also writes two companion entries. key_A holds an MD5 hex
 * digest of the type tag, a fixed key, one of five rotating secret keys and the value text, and
 * key_B holds the index of that secret key. Every getter reads the value and recomputes the digest
 * with the stored index, and returns the default when key_A is missing or the digest does not
 * match. The list and dictionary helpers nest keys by rewriting the static category around their
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Player prefs tool.
/// </summary>
public class PlayerPrefsTool
{
	// ==============================================================================================================
	// declaration
	private static readonly string BASE_KEY = "BASE_KEY_PLACEHOLDER";
	/// <summary>
	/// SaveEncryption steps through these entries in order, one per write. key_B records which
	/// entry was used, so the check can hash with the same one.
	/// </summary>
	private static readonly string[] SECRET_KEYS = new string[] { "SECRET_KEY_PLACEHOLDER_1", "SECRET_KEY_PLACEHOLDER_2", "SECRET_KEY_PLACEHOLDER_3", "SECRET_KEY_PLACEHOLDER_4", "SECRET_KEY_PLACEHOLDER_5" };

	/// <summary>
	/// Prefix put in front of every key, where null adds nothing. The list and dictionary helpers
	/// change it while their callbacks run and restore it afterwards.
	/// </summary>
	public static string category = null;
	/// <summary>
	/// Counts the nested Save(Func) calls in progress; plain Save does nothing while this is above
	/// zero.
	/// </summary>
	private static int _saveLock = 0;
	/// <summary>
	/// When nonzero, setters write no digest, getters skip the check and DeleteKey leaves the key_A
	/// and key_B entries in place.
	/// </summary>
	public static int encryptionLock = 0;
	
	private static int _secretKeyIndex = 0;
	private static StringBuilder _sb = new StringBuilder();
	private static UTF8Encoding _UTF8Encoding = new UTF8Encoding();
	private static MD5CryptoServiceProvider _MD5 = new MD5CryptoServiceProvider();
	
	/// <summary>
	/// Loop state for GetBools and SetBools, kept in static fields shared by every call.
	/// </summary>
	private static int _f;
	private static int _count1;
	private static int _count2;
	private static string _s;

	// =============================================================================================================
	// function

	public static void DeleteAll()
	{
		// Clears the whole table, not just the current category, and writes nothing to disk until
		// Save.
		Mibelio.PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.DeleteKey(key);
		// Receives the already prefixed key, so it removes the key_A and key_B entries for this
		// same value.
		DeleteEncryption(key);
	}

	public static void Save()
	{
		// Inside a Save(Func) callback this is a no-op; the outermost Save(Func) writes once at
		// the end instead.
		if (_saveLock == 0)
		{
			Mibelio.PlayerPrefs.Save();
		}
	}

	public static void Save(Func<bool> saveFunction)
	{
		++_saveLock;
		try
		{
			// Only the outermost call, where the count is 1, writes, and only if the callback
			// returns true. Example: Save(f) where f calls Save(g): the inner call sees 2 and
			// skips writing, and the outer call writes if f returns true. The finally block
			// restores the count even when the callback throws.
			if (saveFunction() && _saveLock == 1)
			{
				Mibelio.PlayerPrefs.Save();
			}
		}
		finally
		{
			--_saveLock;
		}
	}

	public static bool HasKey(string key)
	{
		return Mibelio.PlayerPrefs.HasKey(StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString());
	}

	// -------------------------------------------------------------------------------------------

	public static bool GetBool(string key, bool defaultValue = false)
	{
		// The prefixed key is copied out of the shared _sb by ToString before CheckEncryption
		// reuses the buffer.
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		
		// Bools are stored as ints under the "int" digest tag, so GetInt and GetBool on the same
		// key read the same entry.
		int value = Mibelio.PlayerPrefs.GetInt(key, BooleanTool.ToInteger(defaultValue));
		
		if (!CheckEncryption(key, "int", value.ToString()))
		{
			return defaultValue;
		}
		
		return BooleanTool.Parse(value);
	}
	
	public static void SetBool(string key, bool value)
	{
		int _value = BooleanTool.ToInteger(value);
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetInt(key, _value);
		SaveEncryption(key, "int", _value.ToString());
	}

	public static void Set(string key, bool value)
	{
		SetBool(key, value);
	}

	// -------------------------------------------------------------------------------------------

	public static void GetBools(string key, bool[] values, bool defaultValue = false)
	{
		_s = GetString(key, null);
		// A missing string gives length zero, so every slot then takes defaultValue.
		_count2 = _s == null ? 0 : _s.Length;
		
		for (_f = 0, _count1 = values.Length; _f < _count1; ++_f)
		{
			if (_f < _count2)
			{
				// Character i of the stored string sets values[i], and only '1' reads as true.
				// Example: stored "10" into an array of 3 with default false gives true, false,
				// false. Characters beyond values.Length are ignored.
				values[_f] = _s[_f] == '1';
			}
			else
			{
				values[_f] = defaultValue;
			}
		}
	}

	public static void SetBools(string key, bool[] values)
	{
		StringBuilderTool.Empty(_sb);

		for (_f = 0, _count1 = values.Length; _f < _count1; ++_f)
		{
			// One append per element; GetBools reads these back one character per element.
			_sb.Append(BooleanTool.ToInteger(values[_f]));
		}

		// SetString applies category again, so the text and its digest both sit under category
		// plus key, the same place GetBools reads from.
		SetString(key, stringTool.RemoveLastChars(_sb.ToString(), ' '));
	}

	public static void Set(string key, bool[] values)
	{
		SetBools(key, values);
	}

	// -------------------------------------------------------------------------------------------

	public static int GetInt(string key, int defaultValue = 0)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		int value = Mibelio.PlayerPrefs.GetInt(key, defaultValue);
		
		// A missing value falls through with the default, but its key_A is missing too, so the
		// default comes back either way.
		if (!CheckEncryption(key, "int", value.ToString()))
		{
			return defaultValue;
		}
		
		return value;
	}
	
	public static void SetInt(string key, int value)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetInt(key, value);
		SaveEncryption(key, "int", value.ToString());
	}

	public static void Set(string key, int value)
	{
		SetInt(key, value);
	}

	// -------------------------------------------------------------------------------------------
	
	public static long GetLong(string key, long defaultValue = 0)
	{
		try
		{
			key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
			// Longs are kept as decimal text under the "string" tag, not as the long type the
			// store can hold.
			string valueString = Mibelio.PlayerPrefs.GetString(key, defaultValue.ToString());
			
			if (!CheckEncryption(key, "string", valueString))
			{
				return defaultValue;
			}
			
			// Text that long.Parse rejects is caught below and gives defaultValue.
			return long.Parse(valueString);
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static void SetLong(string key, long value)
	{
		var valueString = value.ToString();
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetString(key, valueString);
		SaveEncryption(key, "string", valueString);
	}

	public static void Set(string key, long value)
	{
		SetLong(key, value);
	}

	// -------------------------------------------------------------------------------------------

	public static float GetFloat(string key, float defaultValue = 0)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		float value = Mibelio.PlayerPrefs.GetFloat(key, defaultValue);
		
		// The digest covers floor(value * 1000). Example: 1.2345 and 1.2349 both become 1234, so
		// they verify alike.
		if (!CheckEncryption(key, "float", Mathf.Floor(value * 1000).ToString()))
		{
			return defaultValue;
		}
		
		return value;
	}
	
	public static void SetFloat(string key, float value)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetFloat(key, value);
		SaveEncryption(key, "float", Mathf.Floor(value * 1000).ToString());
	}

	public static void Set(string key, float value)
	{
		SetFloat(key, value);
	}
	
	// -------------------------------------------------------------------------------------------
	
	public static decimal GetDecimal(string key, decimal defaultValue = default(decimal))
	{
		try
		{
			key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
			// Decimals are kept as text under the "string" tag, the same scheme as longs.
			string valueString = Mibelio.PlayerPrefs.GetString(key, defaultValue.ToString());
			
			if (!CheckEncryption(key, "string", valueString))
			{
				return defaultValue;
			}
			
			return decimal.Parse(valueString);
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static void SetDecimal(string key, decimal value)
	{
		string valueString = value.ToString();
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetString(key, valueString);
		SaveEncryption(key, "string", valueString);
	}

	public static void Set(string key, decimal value)
	{
		SetDecimal(key, value);
	}
	
	// -------------------------------------------------------------------------------------------
	
	public static string GetString(string key, string defaultValue = null)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		// With a missing key and a null default, null goes to CheckEncryption, which then finds no
		// key_A and returns false.
		string value = Mibelio.PlayerPrefs.GetString(key, defaultValue);
		
		if (!CheckEncryption(key, "string", value))
		{
			return defaultValue;
		}
		
		return value;
	}
	
	public static void SetString(string key, string value)
	{
		key = StringBuilderTool.Empty(_sb).Append(category).Append(key).ToString();
		Mibelio.PlayerPrefs.SetString(key, value);
		SaveEncryption(key, "string", value);
	}

	public static void Set(string key, string value)
	{
		SetString(key, value);
	}

	// -------------------------------------------------------------------------------------------
	// other type
	
	public static void GetList<T>(string key, List<T> list, Func<T> onBuild)
	{
		string _category = category;
		// _key ends in '.'. Example: category "p." and key "items" give "p.items.", so the count
		// is stored at "p.items.Count" and element 0 is stored under "p.items.0.".
		string _key = StringBuilderTool.Empty(_sb).Append(category).Append(key).Append('.').ToString();
		
		category = _key;
		list.Clear();
		// category is now _key, so this reads the prefixed Count entry.
		int count = GetInt("Count");
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				category = StringBuilderTool.Empty(_sb).Append(_key).Append(i).Append('.').ToString();
				// onBuild reads each field through these getters with its own relative keys, which
				// the category set just before prefixes.
				list.Add(onBuild());
			}
		}
		// Restores the caller's prefix, so lists can sit inside other lists or dictionaries.
		category = _category;
	}

	public static void SetList<T>(string key, List<T> list, Action<T> onBuild)
	{
		string _category = category;
		string _key = StringBuilderTool.Empty(_sb).Append(category).Append(key).Append('.').ToString();
		int count = list.Count;
		
		category = _key;
		// Set with an int resolves to SetInt. Entries left from a longer earlier list remain in
		// the table but are never read, because Count bounds the loading loop.
		Set("Count", count);
		for (int i = 0; i < count; i++)
		{
			category = StringBuilderTool.Empty(_sb).Append(_key).Append(i).Append('.').ToString();
			onBuild(list[i]);
		}
		category = _category;
	}

	public static void GetDictionary<TKey, TValue>(string key, Dictionary<TKey, TValue> dictionary, Func<TKey> onKeyBuild, Func<TValue> onValueBuild)
	{
		string _category = category;
		string _key = StringBuilderTool.Empty(_sb).Append(category).Append(key).Append('.').ToString();
		
		category = _key;
		dictionary.Clear();
		
		int count = GetInt("Count");

		if (count > 0)
		{
			TKey _key2;
			TValue _value2;
			
			for (int i = 0; i < count; i++)
			{
				category = StringBuilderTool.Empty(_sb).Append(_key).Append(i).Append(".Key.").ToString();
				// A null key from the callback skips the pair without reading its value. For a
				// duplicate key, the first entry read is kept.
				if ((_key2 = onKeyBuild()) == null)
					continue;
				category = StringBuilderTool.Empty(_sb).Append(_key).Append(i).Append(".Value.").ToString();
				_value2 = onValueBuild();
				if (!dictionary.ContainsKey(_key2))
					dictionary.Add(_key2, _value2);
			}
		}
		
		category = _category;
	}

	public static void SetDictionary<TKey, TValue>(string key, Dictionary<TKey, TValue> dictionary, Action<TKey> onKeyBuild, Action<TValue> onValueBuild)
	{
		string _category = category;
		string _key = StringBuilderTool.Empty(_sb).Append(category).Append(key).Append('.').ToString();

		int count = dictionary.Count;
		int i = 0;
		
		category = _key;
		Set("Count", count);
		
		foreach (KeyValuePair<TKey, TValue> pair in dictionary)
		{
			category = StringBuilderTool.Empty(_sb).Append(_key).Append(i).Append(".Key.").ToString();
			onKeyBuild(pair.Key);
			// The index advances only here, so the key and the value of one pair share index i.
			category = StringBuilderTool.Empty(_sb).Append(_key).Append(i++).Append(".Value.").ToString();
			onValueBuild(pair.Value);
		}
		
		category = _category;
	}

	// -------------------------------------------------------------------------------------------
	// encryption
	
	private static string GetEncryptionA(string type, int secretKeyIndex, string value)
	{
    	// The text hashed is type, BASE_KEY, the chosen secret key and the value joined by
    	// underscores, encoded as UTF-8.
    	byte[] encryptBytes = _MD5.ComputeHash(_UTF8Encoding.GetBytes(StringBuilderTool.Empty(_sb).Append(type).Append('_').Append(BASE_KEY).Append('_').Append(SECRET_KEYS[secretKeyIndex]).Append('_').Append(value).ToString()));
    	
		StringBuilderTool.Empty(_sb);
		
    	for (int i = 0; i < encryptBytes.Length; ++i)
    	{
        	// Each byte becomes two hex digits, giving 32 characters for MD5's 16 bytes, so the
        	// PadLeft below keeps that length.
        	_sb.Append(Convert.ToString(encryptBytes[i], 16).PadLeft(2, '0'));
		}
		
    	return _sb.ToString().PadLeft(32, '0');
	}

	private static void SaveEncryption(string key, string type, string value)
	{
		if (encryptionLock != 0)
			return;
		Mibelio.PlayerPrefs.SetString(StringBuilderTool.Empty(_sb).Append(key).Append("_A").ToString(), GetEncryptionA(type, _secretKeyIndex, value));
		Mibelio.PlayerPrefs.SetInt(StringBuilderTool.Empty(_sb).Append(key).Append("_B").ToString(), _secretKeyIndex);
		// The index wraps after the last secret key; with five entries, 4 is followed by 0.
		if (++_secretKeyIndex >= SECRET_KEYS.Length)
		{
			_secretKeyIndex = 0;
		}
	}

	private static bool CheckEncryption(string key, string type, string value)
	{
		if (encryptionLock != 0)
			return true;
		string encryptionAKey = StringBuilderTool.Empty(_sb).Append(key).Append("_A").ToString();
		if (!Mibelio.PlayerPrefs.HasKey(encryptionAKey))
		{
			// A value with no digest counts as invalid. Values written while encryptionLock was
			// nonzero therefore read back as defaults once the lock is zero.
			return false;
		}
		// A missing key_B counts as index 0.
		return Mibelio.PlayerPrefs.GetString(encryptionAKey) == GetEncryptionA(type, Mibelio.PlayerPrefs.GetInt(StringBuilderTool.Empty(_sb).Append(key).Append("_B").ToString(), 0), value);
	}

	private static void DeleteEncryption(string key)
	{
		if (encryptionLock != 0)
			return;
		Mibelio.PlayerPrefs.DeleteKey(StringBuilderTool.Empty(_sb).Append(key).Append("_A").ToString());
		Mibelio.PlayerPrefs.DeleteKey(StringBuilderTool.Empty(_sb).Append(key).Append("_B").ToString());
	}
}
