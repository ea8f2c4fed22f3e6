// Stand-in for NGUI's UILabel and UIFont (NGUI is absent here): a label keeps its text, font and layout settings and draws nothing.
// With no fonts here, a resizing label measures its text with fixed glyphs: fontSize / 2 wide (a CJK or Hangul glyph fontSize wide),
// each line fontSize + spacingY high; NGUI colour and style tags take no room.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] UIFont mFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] int mSpacingY;
	[SerializeField] bool mOverflowEllipsis;

	public string text { get { return mText; } set { mText = value ?? ""; Fit(); } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; Fit(); } }
	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Fit(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
	public bool overflowEllipsis { get { return mOverflowEllipsis; } set { mOverflowEllipsis = value; } }

	/// <summary>A ResizeFreely label takes its text's size; a ResizeHeight label wraps at its width and takes the height.</summary>
	public void AssumeNaturalSize() { Fit(); }

	static readonly Regex tags = new Regex(@"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?c)\]");

	int GlyphWidth(char c) { return c >= '\u1100' ? mFontSize : (mFontSize + 1) / 2; }

	int TextWidth(string s)
	{
		int w = 0;
		foreach (char c in s) w += GlyphWidth(c);
		return w;
	}

	/// <summary>The lines the text takes, wrapped at a width (0: no wrapping).</summary>
	List<string> Lines(string s, int wrapWidth)
	{
		var lines = new List<string>();
		foreach (string paragraph in s.Replace("\r\n", "\n").Split('\n'))
		{
			if (wrapWidth <= 0) { lines.Add(paragraph); continue; }
			string line = "";
			foreach (char c in paragraph)
			{
				if (TextWidth(line) + GlyphWidth(c) <= wrapWidth || line.Length == 0) { line += c; continue; }
				int space = line.LastIndexOf(' ');
				if (c != ' ' && space > 0) { lines.Add(line.Substring(0, space)); line = line.Substring(space + 1) + c; }
				else { lines.Add(line); line = c == ' ' ? "" : c.ToString(); }
			}
			lines.Add(line);
		}
		return lines;
	}

	void Fit()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string plain = tags.Replace(mText, "");
		List<string> lines = Lines(plain, mOverflow == Overflow.ResizeHeight ? mWidth : 0);
		if (mOverflow == Overflow.ResizeFreely)
		{
			int w = 0;
			foreach (string line in lines) w = System.Math.Max(w, TextWidth(line));
			mWidth = System.Math.Max(2, w);
		}
		mHeight = System.Math.Max(2, lines.Count * (mFontSize + mSpacingY));
		if (mKeep == AspectRatioSource.Free) mAspectRatio = (float)mWidth / mHeight;
	}
}

/// <summary>Stand-in for NGUI's bitmap font: only a name here.</summary>
public class UIFont : MonoBehaviour
{
}
