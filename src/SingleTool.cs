/*
 * Float helpers for angle wrapping, truncation to a step, clamped and fixed-step interpolation,
 * and compact text.
 */
using System;
using UnityEngine;

public static class SingleTool {
	/// <summary>
	/// Subtracts 360 only once, and only above 180: 270 gives -90, while 180 stays 180.
	/// </summary>
	public static float To180Angle (this float single) {
		return single <= 180 ? single : single - 360f;
	}
	/// <summary>
	/// Truncates toward zero at the given scale: with value 100, 3.149 gives 3.14 and -3.149 gives
	/// -3.14.
	/// </summary>
	public static float CutPoint (this float single, float value) {
		return Mathf.Round((int)(single * value)) / value;
	}
	public static float Lerp (this float baseSingle, float targetSingle, float t) {
		if (t > 1f) {
			t = 1f;
		} else if (t < 0f) {
			t = 0f;
		}
		return baseSingle + (targetSingle - baseSingle) * t;
	}
	/// <summary>
	/// Steps toward the target by v without overshooting: 2 toward 5 with v 2 gives 4, then 5.
	/// </summary>
	public static float LerpValue (this float baseSingle, float targetSingle, float v) {
		if (baseSingle < targetSingle) {
			baseSingle += v;
			if (baseSingle > targetSingle) {
				baseSingle = targetSingle;
			}
		} else if (baseSingle > targetSingle) {
			baseSingle -= v;
			if (baseSingle < targetSingle) {
				baseSingle = targetSingle;
			}
		}
		return baseSingle;
	}

	/// <summary>
	/// Drops only a literal ".0" suffix, so 3.0 gives "3".
	/// </summary>
	public static string ToStringN_ (this float single) {
		string text = single.ToString("N1");
		return text.EndsWith(".0", StringComparison.Ordinal) ? text.Substring(0, text.Length - 2) : text;
	}
}
