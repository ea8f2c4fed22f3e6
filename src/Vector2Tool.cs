/*
 * 2D geometry helpers. Sign feeds InTriangle, and InRectangle tests two triangles. Lerp clamps t,
 * and Intersection tests two segments.
 */
using UnityEngine;

public static class Vector2Tool {
	
	/// <summary>
	/// Scratch vector written by Lerp; the struct is returned by value, so each caller gets its own
	/// copy.
	/// </summary>
	private static Vector2 _v;
	
	
	public static readonly Vector2 one   = Vector2.one;
	public static readonly Vector2 right = Vector2.right;
	public static readonly Vector2 up    = Vector2.up;
	public static readonly Vector2 zero  = Vector2.zero;
	
	
	public static readonly Vector2 _0_0 = Vector2.zero;
	public static readonly Vector2 _1_0 = new Vector2(1, 0);
	public static readonly Vector2 _0_1 = new Vector2(0, 1);
	public static readonly Vector2 _1_1 = new Vector2(1, 1);
	
	
	/// <summary>
	/// Cross product of v1−v3 and v2−v3: positive for a counterclockwise turn, zero when collinear;
	/// (0,1),(0,0),(1,0) gives 1.
	/// </summary>
	public static float Sign (Vector2 v1, Vector2 v2, Vector2 v3) {
		return (v1.x - v3.x) * (v2.y - v3.y) - (v2.x - v3.x) * (v1.y - v3.y);
	}
	
	public static Vector2 Lerp (this Vector2 baseVector, Vector2 targetVector, float t) {
		if (t > 1) {
			t = 1;
		} else if (t < 0) {
			t = 0;
		}
		
		_v.x = baseVector.x + (targetVector.x - baseVector.x) * t;
		_v.y = baseVector.y + (targetVector.y - baseVector.y) * t;
		return _v;
	}

	/// <summary>
	/// t is the fraction along the first segment and s along the second, and both must lie in 0..1.
	/// For parallel segments the division gives infinity or NaN, which fails that test. (0,0)-(2,2)
	/// with (0,2)-(2,0) gives vr (1,1).
	/// </summary>
	public static bool Intersection (Vector2 line1_v1, Vector2 line1_v2, Vector2 line2_v1, Vector2 line2_v2, ref Vector2 vr) {
		Vector2 v1;
		v1.x = line1_v2.x - line1_v1.x;
		v1.y = line1_v2.y - line1_v1.y;
		Vector2 v2;
		v2.x = line2_v2.x - line2_v1.x;
		v2.y = line2_v2.y - line2_v1.y;

		float s = (-v1.y * (line1_v1.x - line2_v1.x) + v1.x * (line1_v1.y - line2_v1.y)) / (-v2.x * v1.y + v1.x * v2.y);
		float t = ( v2.x * (line1_v1.y - line2_v1.y) - v2.y * (line1_v1.x - line2_v1.x)) / (-v2.x * v1.y + v1.x * v2.y);

		if (s >= 0 && s <= 1 && t >= 0 && t <= 1) {
			vr.x = line1_v1.x + (t * v1.x);
			vr.y = line1_v1.y + (t * v1.y);
			return true;
		} else {
			return false;
		}
	}
	
	public static bool InTriangle (this Vector2 v, Vector2 v1, Vector2 v2, Vector2 v3) {
		bool b1, b2, b3;

		b1 = Sign(v, v1, v2) < 0f;
		b2 = Sign(v, v2, v3) < 0f;
		b3 = Sign(v, v3, v1) < 0f;
		
		return ((b1 == b2) && (b2 == b3));
	}

	/// <summary>
	/// Splits the quad along the v1–v3 diagonal, so the corners must be passed in order around it.
	/// </summary>
	public static bool InRectangle(this Vector2 v, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4) {
		return InTriangle(v, v1, v2, v3) || InTriangle(v, v1, v3, v4);
	}
	
	public static bool IsLeft (this Vector2 v, Vector2 v1, Vector2 v2) {
		return ((v2.x - v1.x) * (v.y - v1.y) - (v2.y - v1.y) * (v.x - v1.x)) > 0;
	}
}
