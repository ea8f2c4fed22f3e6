/*
 * A serializable colour range, black to white by default, whose Lerp clamps t through
 * ColorTool.Lerp.
 */
using UnityEngine;

[System.Serializable]
public class ColorMinMax
{
	public Color min = ColorTool.black;
	public Color max = ColorTool.white;
	public ColorMinMax() { }
	public ColorMinMax(Color min, Color max) { this.min = min; this.max = max; }
	public Color Lerp(float t) { return ColorTool.Lerp(min, max, t); }
}
