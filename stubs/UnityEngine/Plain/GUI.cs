// Stand-in for UnityEngine's immediate-mode GUI, GUIText, GUITexture and fonts (the engine is absent here): styles keep their values, nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Font : Object
	{
		public Font() { }
	}

	public class GUIStyleState
	{
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin _skin;
		public static GUISkin skin { get { return _skin ?? (_skin = new GUISkin()); } set { _skin = value; } }
		public static Color contentColor = new Color(1f, 1f, 1f, 1f);

		/// <summary>Nothing is drawn or clicked here, so the button is never pressed.</summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }
	}

	public class GUIText : Behaviour { }
	public class GUITexture : Behaviour { }
}
