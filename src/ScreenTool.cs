/*
 * Caches the screen width and height statically; the _preload instance reads Screen when the class
 * is first initialized.
 */
using UnityEngine;

public class ScreenTool
{
	public static int width = 0;
	public static int height = 0;

	public static void Refresh() { width = Screen.width; height = Screen.height; }
	public static void Refresh(int width, int height) { ScreenTool.width = width; ScreenTool.height = height; }
	/// <summary>
	/// With a 1920×1080 cache, 960 by 540 gives 0.5, 0.5, and z is untouched.
	/// </summary>
	public static Vector2 ToRatio(Vector2 v) { v.x /= width; v.y /= height; return v; }
	public static Vector3 ToRatio(Vector3 v) { v.x /= width; v.y /= height; return v; }

	static ScreenTool _preload = new ScreenTool();
	public ScreenTool() { Refresh(); }
}
