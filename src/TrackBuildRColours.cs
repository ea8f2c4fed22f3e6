/*
 * Provides named static colours for shared use; the fields are public static and not readonly, so
 * any code can reassign them.
 */
using UnityEngine;

public class TrackBuildRColours
{
	/// <summary>
	/// The three-argument constructor leaves alpha at 1.
	/// </summary>
	public static Color RED = new Color(0.6f, 0, 0);
	public static Color GREEN = new Color(0, 0.5f, 0);
	public static Color BLUE = new Color(0f, 0f, 0.6f);
	public static Color CYAN = new Color(0f, 0.3f, 0.8f);
	public static Color PURPLE = new Color(0.8f, 0f, 0.8f);
	public static Color LIGHT_GREY = new Color(0.9f, 0.9f, 0.9f);
	public static Color GREY = new Color(0.5f, 0.5f, 0.5f);
	public static Color DARK_GREY = new Color(0.2f, 0.2f, 0.2f);
}
