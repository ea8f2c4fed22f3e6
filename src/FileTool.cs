/*
 * Reads text files into lists of lines, writes lists back, and loads a file through WWW while
 * blocking.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileTool
{
	public static WWW Load(string path)
	{
		WWW www = new WWW(StringBuilderTool.empty.Append("file://").Append(path).ToString());
		// Spins until the request finishes, so the calling thread is held for the whole load.
		while (!www.isDone){}
		return www;
	}
	public static List<string> File2List(string path) { return File2List(path, System.Text.Encoding.Default); }
	public static List<string> File2List(string path, System.Text.Encoding encoding)
	{
		try
		{
			string text = System.IO.File.ReadAllText(path, encoding);
			// Line endings become \n before the text goes through stringTool.RemoveLastChars and
			// is split; any exception returns null.
			text = text.Replace("\r\n", "\n");
			text = stringTool.RemoveLastChars(text, '\n');
			return new List<string>(text.Split('\n'));
		}
		catch (System.Exception) { return null; }
	}
	public static bool List2File(string path, List<string> list, bool assetUpdate = true) { return List2File(path, list, System.Text.Encoding.Default, assetUpdate); }
	public static bool List2File(string path, List<string> list, System.Text.Encoding encoding, bool assetUpdate = true)
	{
		// Makes up to ten attempts and sleeps one second after each failure, so it can block for
		// about ten seconds before returning false; each line is written with \r\n.
		for (int f = 0; f < 10; f++)
		{
			try
			{
				var streamWriter = new System.IO.StreamWriter(path, false, encoding);
				foreach (var text in list) { streamWriter.Write(text + "\r\n"); }
				streamWriter.Close();
				return true;
			}
			catch (System.Exception) { System.Threading.Thread.Sleep(1000); }
		}
		return false;
	}
}
