// Stand-in for NGUI's BetterList and ByteReader (NGUI is absent here): a list with a public size, and a CSV reader over a text asset.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BetterList<T>
{
	readonly List<T> items = new List<T>();

	public int size { get { return items.Count; } }
	public T this[int i] { get { return items[i]; } set { items[i] = value; } }
	public void Add(T item) { items.Add(item); }
}

public class ByteReader
{
	readonly string text;
	int pos;

	public ByteReader(TextAsset asset)
	{
		text = asset != null ? asset.text : "";
		if (text.Length > 0 && text[0] == '\uFEFF') pos = 1;
	}

	/// <summary>
	/// The next CSV row's fields, or null at the end. Quoted fields may hold commas, doubled quotes and line breaks;
	/// blank lines are skipped.
	/// </summary>
	public BetterList<string> ReadCSV()
	{
		while (pos < text.Length && (text[pos] == '\n' || text[pos] == '\r')) pos++;
		if (pos >= text.Length) return null;
		var row = new BetterList<string>();
		var field = new StringBuilder();
		bool quoted = false;
		while (pos < text.Length)
		{
			char ch = text[pos++];
			if (quoted)
			{
				if (ch == '"')
				{
					if (pos < text.Length && text[pos] == '"') { field.Append('"'); pos++; }
					else quoted = false;
				}
				else field.Append(ch);
			}
			else if (ch == '"') quoted = true;
			else if (ch == ',') { row.Add(field.ToString()); field.Clear(); }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && pos < text.Length && text[pos] == '\n') pos++;
				break;
			}
			else field.Append(ch);
		}
		row.Add(field.ToString());
		return row;
	}
}
