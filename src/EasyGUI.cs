/*
 * Lazy singleton for stacking IMGUI buttons: a cursor rect moves down 3 pixels past each button,
 * ShiftPosition starts a new column to the right, and Reset returns the cursor to the rect given
 * to Set.
 */
using UnityEngine;

public class EasyGUI
{
	private static EasyGUI _instance = null;
	public static EasyGUI instance { get { if (_instance == null) _instance = new EasyGUI(); return _instance; } }

	private static EasyGUI NewInstance()
	{
		return new EasyGUI();
	}

	Rect _defaultRect = new Rect(0, 0, 200, 100);
	Rect _rect = new Rect(0, 0, 200, 100);

	public void Reset()
	{
		_rect = _defaultRect;
	}

	public void Set(float x, float y, float width, float height)
	{
		_defaultRect = _rect = new Rect(x, y, width, height);
		_defaultRect.x = x;
		_defaultRect.y = y;
	}

	public void ShiftPosition()
	{
		_rect.x += _rect.width + 3;
		_rect.y = _defaultRect.y;
	}

	public void Button(string text, System.Action proc = null, float width = 0.0f, float height = 0.0f)
	{
		// Zero keeps the current size, and a given size stays for later buttons.
		if (width != 0) _rect.width = width;
		if (height != 0) _rect.height = height;
		if (GUI.Button(_rect, text) && proc != null) proc();
		_rect.y += _rect.height + 3;
	}
}
