/*
 * Vector helpers: axis constants, clamped and fixed-step interpolation, angle wrapping, and 2D
 * tests. The plain tests (Sign, Intersection, InTriangle, InRectangle, IsLeft) run on the XY
 * plane, and their Z-suffixed twins run on the XZ plane with y ignored. InRectangle builds on
 * InTriangle, which builds on Sign. The angle lerps first pass both ends through To180Angle.
 */
using System;
using UnityEngine;

public static class Vector3Tool {

	public static readonly Vector3 back     = Vector3.back;
	public static readonly Vector3 down     = Vector3.down;
	public static readonly Vector3 forward  = Vector3.forward;
	public static readonly Vector3 left     = Vector3.left;
	public static readonly Vector3 one      = Vector3.one;
	public static readonly Vector3 right    = Vector3.right;
	public static readonly Vector3 up       = Vector3.up;
	public static readonly Vector3 zero     = Vector3.zero;
	
	/// <summary>
	/// Scratch storage shared by Distance and Lerp; Lerp returns it by value, so later calls don't
	/// change a caller's copy.
	/// </summary>
	private static Vector3 _v = zero;
	
	/// <summary>
	/// Twice the signed area of the triangle on XY: positive when v1, v2, v3 turn counterclockwise,
	/// zero when they are collinear.
	/// </summary>
	public static float Sign (Vector3 v1, Vector3 v2, Vector3 v3) {
		return (v1.x - v3.x) * (v2.y - v3.y) - (v2.x - v3.x) * (v1.y - v3.y);
	}
	public static float SignZ (Vector3 v1, Vector3 v2, Vector3 v3) {
		return (v1.x - v3.x) * (v2.z - v3.z) - (v2.x - v3.x) * (v1.z - v3.z);
	}

	/// <summary>
	/// Rotates 90 degrees about the y axis and keeps y: forward (0,0,1) becomes right (1,0,0).
	/// </summary>
	public static Vector3 forward_to_right (this Vector3 v) {
		Vector3 result;
		result.x =  v.z;
		result.y =  v.y;
		result.z = -v.x;
		return result;
	}

	/// <summary>
	/// Wraps each component above 180 by one turn: (350, 90, 200) becomes (-10, 90, -160).
	/// </summary>
	public static Vector3 To180Angle (this Vector3 v) {
		Vector3 v2 = v;
		if (v2.x > 180) {
			v2.x -= 360f;
		}
		if (v2.y > 180) {
			v2.y -= 360f;
		}			
		if (v2.z > 180) {
			v2.z -= 360f;
		}
		return v2;
	}

	/// <summary>
	/// Signed angle in degrees from v1 to v2; its sign comes from which way their cross product
	/// points along n. With v1 forward, v2 right and n up, it returns 90.
	/// </summary>
	public static float AngleSigned (Vector3 v1, Vector3 v2, Vector3 n) {
		return Mathf.Atan2(
			Dot(n, Cross(v1, v2)),
			Dot(v1, v2)) * Mathf.Rad2Deg;
	}
	public static Vector3 Cross (Vector3 lhs, Vector3 rhs) {
		Vector3 result;
		result.x = lhs.y * rhs.z - rhs.y * lhs.z;
		result.y = -lhs.x * rhs.z + rhs.x * lhs.z;
		result.z = lhs.x * rhs.y - rhs.x * lhs.y;
		return result;
	}
	public static float Distance (Vector3 v1, Vector3 v2) {
		_v.x = v1.x - v2.x; 
		_v.y = v1.y - v2.y; 
		_v.z = v1.z - v2.z;
		return Mathf.Sqrt(_v.x * _v.x + _v.y * _v.y + _v.z * _v.z);
	}
	public static float Dot (Vector3 lhs, Vector3 rhs) {
		return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
	}
	
	/// <summary>
	/// Clamps t to 0..1, so it never extrapolates: t = 0.5 from (0,0,0) to (2,4,6) gives (1,2,3).
	/// </summary>
	public static Vector3 Lerp (this Vector3 baseVector, Vector3 targetVector, float t) {
		if (t > 1) {
			t = 1;
		} else if (t < 0) {
			t = 0;
		}
		
		_v.x = baseVector.x + (targetVector.x - baseVector.x) * t;
		_v.y = baseVector.y + (targetVector.y - baseVector.y) * t;
		_v.z = baseVector.z + (targetVector.z - baseVector.z) * t;
		return _v;
	}
	
	/// <summary>
	/// Wraps both ends first, so the blend takes the short way through zero: x from 350 to 10 at t
	/// = 0.5 gives 0, not 180.
	/// </summary>
	public static Vector3 LerpAngles (this Vector3 baseVector, Vector3 targetVector, float t) {
		return baseVector.To180Angle().Lerp(targetVector.To180Angle(), t);
	}
	
	/// <summary>
	/// Moves each component toward the target by at most v and stops on it, so each axis arrives on
	/// its own; with v 1, (0,5,3) toward (2,5,0) gives (1,5,2).
	/// </summary>
	public static Vector3 LerpValue (this Vector3 baseVector, Vector3 targetVector, float v) {
		Vector3 n = baseVector;
		
		if (baseVector.x < targetVector.x) {
			n.x = baseVector.x + v;
			if (n.x > targetVector.x) {
				n.x = targetVector.x;
			}
		} else if (baseVector.x > targetVector.x) {
			n.x = baseVector.x - v;
			if (n.x < targetVector.x) {
				n.x = targetVector.x;
			}
		}

		if (baseVector.y < targetVector.y) {
			n.y = baseVector.y + v;
			if (n.y > targetVector.y) {
				n.y = targetVector.y;
			}
		} else if (baseVector.y > targetVector.y) {
			n.y = baseVector.y - v;
			if (n.y < targetVector.y) {
				n.y = targetVector.y;
			}
		}
		
		if (baseVector.z < targetVector.z) {
			n.z = baseVector.z + v;
			if (n.z > targetVector.z) {
				n.z = targetVector.z;
			}
		} else if (baseVector.z > targetVector.z) {
			n.z = baseVector.z - v;
			if (n.z < targetVector.z) {
				n.z = targetVector.z;
			}
		}
		return n;
	}

	public static Vector3 LerpAnglesValue (this Vector3 baseVector, Vector3 targetVector, float v) {
		return baseVector.To180Angle().LerpValue(targetVector.To180Angle(), v);
	}

	/// <summary>
	/// Scales by the inverse length; a zero vector gives NaN components, since 0 times infinity is
	/// NaN.
	/// </summary>
	public static Vector3 normalize (this Vector3 v) {
		float s = 1 / Mathf.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
		v.x *= s;
		v.y *= s;
		v.z *= s;
		return v;
	}

	/// <summary>
	/// Writes only vr.x and vr.y, so z keeps the value passed in. t is the position along the first
	/// segment and s along the second, and both must lie in 0..1.
	/// </summary>
	public static bool Intersection (Vector3 line1_v1, Vector3 line1_v2, Vector3 line2_v1, Vector3 line2_v2, ref Vector3 vr) {
		Vector3 v1 = default(Vector3);
		v1.x = line1_v2.x - line1_v1.x;
		v1.y = line1_v2.y - line1_v1.y;
		Vector3 v2 = default(Vector3);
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

	/// <summary>
	/// Same test on x and z; vr.y is left as passed in.
	/// </summary>
	public static bool IntersectionZ (Vector3 line1_v1, Vector3 line1_v2, Vector3 line2_v1, Vector3 line2_v2, ref Vector3 vr) {
		Vector3 v1 = default(Vector3);
		v1.x = line1_v2.x - line1_v1.x;
		v1.z = line1_v2.z - line1_v1.z;
		Vector3 v2 = default(Vector3);
		v2.x = line2_v2.x - line2_v1.x;
		v2.z = line2_v2.z - line2_v1.z;
		
		float s = (-v1.z * (line1_v1.x - line2_v1.x) + v1.x * (line1_v1.z - line2_v1.z)) / (-v2.x * v1.z + v1.x * v2.z);
		float t = ( v2.x * (line1_v1.z - line2_v1.z) - v2.z * (line1_v1.x - line2_v1.x)) / (-v2.x * v1.z + v1.x * v2.z);
		
		if (s >= 0 && s <= 1 && t >= 0 && t <= 1) {
			vr.x = line1_v1.x + (t * v1.x);
			vr.z = line1_v1.z + (t * v1.z);
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// True when v lies on the same side of all three edges, so either winding order works.
	/// </summary>
	public static bool InTriangle (this Vector3 v, Vector3 v1, Vector3 v2, Vector3 v3) {
		bool b1, b2, b3;

		b1 = Sign(v, v1, v2) < 0f;
		b2 = Sign(v, v2, v3) < 0f;
		b3 = Sign(v, v3, v1) < 0f;
		
		return ((b1 == b2) && (b2 == b3));
	}
	public static bool InTriangleZ (this Vector3 v, Vector3 v1, Vector3 v2, Vector3 v3) {
		bool b1, b2, b3;

		b1 = SignZ(v, v1, v2) < 0f;
		b2 = SignZ(v, v2, v3) < 0f;
		b3 = SignZ(v, v3, v1) < 0f;
		
		return ((b1 == b2) && (b2 == b3));
	}

	/// <summary>
	/// Splits the quad along the v1–v3 diagonal, so the corners must be given in order around its
	/// edge.
	/// </summary>
	public static bool InRectangle(this Vector3 v, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
		return InTriangle(v, v1, v2, v3) || InTriangle(v, v1, v3, v4);
	}
	public static bool InRectangleZ(this Vector3 v, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
		return InTriangleZ(v, v1, v2, v3) || InTriangleZ(v, v1, v3, v4);
	}

	/// <summary>
	/// True only when v lies strictly counterclockwise of the line from v1 to v2; points on the
	/// line give false.
	/// </summary>
	public static bool IsLeft (this Vector3 v, Vector3 v1, Vector3 v2) {
		return ((v2.x - v1.x) * (v.y - v1.y) - (v2.y - v1.y) * (v.x - v1.x)) > 0;
	}
	public static bool IsLeftZ (this Vector3 v, Vector3 v1, Vector3 v2) {
		return ((v2.x - v1.x) * (v.z - v1.z) - (v2.z - v1.z) * (v.x - v1.x)) > 0;
	}
	
	public static Vector3 random {
		get {
			return new Vector3(UnityEngine.Random.Range(float.MinValue, float.MaxValue),
			                   UnityEngine.Random.Range(float.MinValue, float.MaxValue),
			                   UnityEngine.Random.Range(float.MinValue, float.MaxValue));
		}
	}

	/// <summary>
	/// sameX reuses the x draw for y and z and ignores their ranges, giving one value on all three
	/// axes.
	/// </summary>
	public static Vector3 Random (this Vector3 minVector, Vector3 maxVector, bool sameX = false) {
		Vector3 v = default(Vector3);
		v.x = UnityEngine.Random.Range(minVector.x, maxVector.x);

		if (!sameX) {
			v.y = UnityEngine.Random.Range(minVector.y, maxVector.y);
			v.z = UnityEngine.Random.Range(minVector.z, maxVector.z);
		} else {
			v.y = v.x;
			v.z = v.x;
		}
		return v;
	}
}
