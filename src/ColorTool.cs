/*
 * Colour constants and extension helpers for clamping, blending, stepping toward a target and
 * converting between 0–1 float channels and 0–255 integer channels. Lerp writes into one shared
 * static Color and returns it by value; the other helpers work on their own struct copies. ToInt
 * scales channels by 255 and ToIntString truncates them for display.
 */
using UnityEngine;

public static class ColorTool
{
	public static readonly Color zero = new Color(0, 0, 0, 0);
	public static readonly Color one = new Color(1, 1, 1, 1);
	
	public static readonly Color black = Color.black;
	public static readonly Color blue = Color.blue;
	public static readonly Color clear = Color.clear;
	public static readonly Color cyan = Color.cyan;
	public static readonly Color gray = Color.gray;
	public static readonly Color green = Color.green;
	public static readonly Color grey = Color.grey;
	public static readonly Color magenta = Color.magenta;
	public static readonly Color red = Color.red;
	public static readonly Color white = Color.white;
	public static readonly Color yellow = Color.yellow;

	static Color _color;
	/// <summary>
	/// Each channel, alpha first, is pinned between the matching channels of min and max, so r 1.2
	/// with max.r 1 becomes 1.
	/// </summary>
	public static Color Clamp(this Color color, Color min, Color max)
	{
		if (color.a < min.a) { color.a = min.a; }
		else if (color.a > max.a) { color.a = max.a; }
		if (color.r < min.r) { color.r = min.r; }
		else if (color.r > max.r) { color.r = max.r; }
		if (color.g < min.g) { color.g = min.g; }
		else if (color.g > max.g) { color.g = max.g; }
		if (color.b < min.b) { color.b = min.b; }
		else if (color.b > max.b) { color.b = max.b; }
		return color;
	}
	public static Color Lerp(this Color baseColor, Color targetColor, float t)
	{
		// t is clamped to 0–1, so t 1.5 from black to white gives white rather than overshooting.
		if (t > 1) { t = 1; } else if (t < 0) { t = 0; }
		_color.a = baseColor.a + (targetColor.a - baseColor.a) * t;
		_color.r = baseColor.r + (targetColor.r - baseColor.r) * t;
		_color.g = baseColor.g + (targetColor.g - baseColor.g) * t;
		_color.b = baseColor.b + (targetColor.b - baseColor.b) * t;
		return _color;
	}
	/// <summary>
	/// Moves each channel toward the target by at most v without passing it. For r 0.2 toward 0.5,
	/// v 0.1 gives 0.3 and v 0.5 stops at 0.5; channels that already match stay put.
	/// </summary>
	public static Color LerpValue(this Color baseColor, Color targetColor, float v)
	{
		Color color = baseColor;
		if (baseColor.a < targetColor.a)
		{
			color.a = baseColor.a + v;
			if (color.a > targetColor.a) { color.a = targetColor.a; }
		}
		else if (baseColor.a > targetColor.a)
		{
			color.a = baseColor.a - v;
			if (color.a < targetColor.a) { color.a = targetColor.a; }
		}
		if (baseColor.r < targetColor.r)
		{
			color.r = baseColor.r + v;
			if (color.r > targetColor.r) { color.r = targetColor.r; }
		}
		else if (baseColor.r > targetColor.r)
		{
			color.r = baseColor.r - v;
			if (color.r < targetColor.r) { color.r = targetColor.r; }
		}
		if (baseColor.g < targetColor.g)
		{
			color.g = baseColor.g + v;
			if (color.g > targetColor.g) { color.g = targetColor.g; }
		}
		else if (baseColor.g > targetColor.g)
		{
			color.g = baseColor.g - v;
			if (color.g < targetColor.g) { color.g = targetColor.g; }
		}
		if (baseColor.b < targetColor.b)
		{
			color.b = baseColor.b + v;
			if (color.b > targetColor.b) { color.b = targetColor.b; }
		}
		else if (baseColor.b > targetColor.b)
		{
			color.b = baseColor.b - v;
			if (color.b < targetColor.b) { color.b = targetColor.b; }
		}
		return color;
	}

	/// <summary>
	/// Divides by 255, so 255 maps to 1 and 128 to about 0.502; the three-argument form leaves
	/// alpha at 1.
	/// </summary>
	public static Color IntColor(int r, int g, int b) { return new Color(((float)r) / 255f, ((float)g) / 255f, ((float)b) / 255f); }
	public static Color IntColor(int r, int g, int b, int a) { return new Color(((float)r) / 255f, ((float)g) / 255f, ((float)b) / 255f, ((float)a) / 255f); }
	/// <summary>
	/// The result is still a Color but holds 0–255 values, so 0.5 becomes 127.5, which ToIntString
	/// truncates to 127.
	/// </summary>
	public static Color ToInt(this Color color) { color.r *= 255f; color.g *= 255f; color.b *= 255f; color.a *= 255f; return color; }
	/// <summary>
	/// Alpha is 1 because the three-argument constructor is used.
	/// </summary>
	public static Color random { get { return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)); } }
	public static string ToIntString(this Color color) { return "RGBA(" + (int)color.r + ", " + (int)color.g + ", " + (int)color.b + ", " + (int)color.a + ")"; }

}
