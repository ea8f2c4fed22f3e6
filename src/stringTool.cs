/*
 * String and line-list helpers: repeated removal, trimming of one character, cutting between
 * markers, finding lines, and brace indentation.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

public static class stringTool {
	/// <summary>
	/// Searches from the start again after each cut, so a match formed by the join is removed too:
	/// "aabb" minus "ab" gives "". An empty removeString returns s unchanged.
	/// </summary>
	public static string Remove (this string s, string removeString) {
		int index, length = removeString.Length;
		while (length > 0 && (index = s.IndexOf(removeString)) != -1) {
			s = s.Remove(index, length);
		}
		return s;
	}
	public static string RemoveFirstChars (this string s, char c) {
		if (s.Length <= 0) {
			return s;
		}
		int i = 0;
		while (i < s.Length) {
			if (s[i] != c) {
				break;
			}
			// i-- then i++ keeps i at 0, so each pass checks the new first character.
			s = s.Remove(i--, 1);
			i++;
		}
		return s;
	}
	public static string RemoveLastChars (this string s, char c) {
		if (s.Length <= 0) {
			return s;
		}
		int i = s.Length - 1;
		while (i >= 0) {
			if (s[i] != c) {
				break;
			}
			s = s.Remove(i, 1);
			i--;
		}
		return s;
	}
	
	/// <summary>
	/// Returns the text after the first section that follows find, up to end or to the end of the
	/// string. It returns null if find or section is missing. "a=1;b=2;" with "b", "=", ";" gives
	/// "2".
	/// </summary>
	public static string Substring (this string s, string find, string section, string end) {
		// find
		int index1 = s.IndexOf(find);

		if (index1 == -1) {
			return null;
		}
		index1 += find.Length;
		
		// section
		index1 = s.IndexOf(section, index1);
		
		if (index1 == -1) {
			return null;
		}
		index1 += section.Length;
		
		// end
		int index2 = s.IndexOf(end, index1);
			
		if (index2 == -1) {
			index2 = s.Length - index1 ;
		} else {
			index2 -= index1;
		}
		return s.Substring(index1, index2);
	}

	public static int LineIndexOf (this List<string> list, string value, int startLineIndex = 0) {
		for (int i = startLineIndex; i < list.Count; i++) {
			if (list[i].IndexOf(value) != -1) {
				return i;
			}
		}
		return -1;
	}
	public static int LastLineIndexOf (this List<string> list, string value) {
		return LastLineIndexOf(list, value, list.Count - 1);
	}
	public static int LastLineIndexOf (this List<string> list, string value, int startLineIndex) {
		for (int i = startLineIndex; i >= 0 && i < list.Count; i--) {
			if (list[i].IndexOf(value) != -1) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Expects unindented lines: a line starting with '}' drops one level before its prefix is
	/// added, and a line starting with '{' adds a level for the lines after it.
	/// </summary>
	public static void MakeBraceIndentation (this List<string> list, int tabSize = 4) {
		
		if (list.Count <= 0) {
			return;
		}
		string addString = null;
		string currentString = string.Empty;

		for (int i = 0; i < tabSize; i++) {
			addString += ' ';
		}

		for (int i = 0; i < list.Count; i++) {
			if (list[i].IndexOf('}') == 0 && currentString.Length >= tabSize) {
				currentString = currentString.Remove(0, tabSize);
			}	
			// Kept because the prefixed line would no longer start with '{'.
			string format = list[i];
			list[i] = currentString + list[i];
			
			if (format.IndexOf('{') == 0) {
				currentString += addString;
			}
		}
	}


	/// <summary>
	/// pattern is a regular expression, so a dot must be escaped to split on a literal dot.
	/// </summary>
	public static string[] Split (this string s, string pattern) {
		return Regex.Split(s, pattern);
	}
}
