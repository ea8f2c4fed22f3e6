/*
 * Extension setters change one or more axes of a transform's local position, Euler angles or
 * scale, or translate it along one axis; there are also signed-angle and child-lookup helpers.
 * Transform properties return Vector3 copies, so each setter fills a shared static scratch vector
 * and writes the whole vector back. TransformPRS snapshots local position, rotation and scale so
 * they can be applied to another transform.
 */
using UnityEngine;

public static class TransformTool
{
	/// <summary>
	/// Every method here reuses this vector and sets all three of its axes before writing, so
	/// leftover values never reach a transform.
	/// </summary>
	static Vector3 _vector3  = Vector3Tool.zero;
	
	/// <summary>
	/// Copies t2's world x and y onto t1 and keeps t1's own world z.
	/// </summary>
	public static void PositionXY(this Transform t1, Transform t2)
	{
		_vector3 = t2.position;
		_vector3.z = t1.position.z;
		t1.position = _vector3;
	}
	public static void LocalPosition(this Transform t, float x, float y)
	{
		_vector3.x = x;
		_vector3.y = y;
		_vector3.z = t.localPosition.z;
		t.localPosition = _vector3;
	}
	public static void LocalPosition(this Transform t, float x, float y, float z)
	{
		_vector3.x = x;
		_vector3.y = y;
		_vector3.z = z;
		t.localPosition = _vector3;
	}
	public static void LocalPositionX(this Transform t, float x)
	{
		// Reads the current value first so the other two axes stay unchanged.
		_vector3 = t.localPosition;
		_vector3.x = x;
		t.localPosition = _vector3;
	}
	public static void LocalPositionY(this Transform t, float y)
	{
		_vector3 = t.localPosition;
		_vector3.y = y;
		t.localPosition = _vector3;
	}
	public static void LocalPositionZ(this Transform t, float z)
	{
		_vector3 = t.localPosition;
		_vector3.z = z;
		t.localPosition = _vector3;
	}
	public static void LocalEulerAnglesX(this Transform t, float x)
	{
		// The other axes are written back as Unity reports them, which can differ from the values
		// that were set; for example, -90 reads back as 270.
		_vector3 = t.localEulerAngles;
		_vector3.x = x;
		t.localEulerAngles = _vector3;
	}
	public static void LocalEulerAnglesY(this Transform t, float y)
	{
		_vector3 = t.localEulerAngles;
		_vector3.y = y;
		t.localEulerAngles = _vector3;
	}
	public static void LocalEulerAnglesZ(this Transform t, float z)
	{
		_vector3 = t.localEulerAngles;
		_vector3.z = z;
		t.localEulerAngles = _vector3;
	}
	public static void LocalScale(this Transform t, float x, float y)
	{
		_vector3.x = x;
		_vector3.y = y;
		_vector3.z = t.localScale.z;
		t.localScale = _vector3;
	}
	public static void LocalScaleX(this Transform t, float x)
	{
		_vector3 = t.localScale;
		_vector3.x = x;
		t.localScale = _vector3;
	}
	public static void LocalScaleY(this Transform t, float y)
	{
		_vector3 = t.localScale;
		_vector3.y = y;
		t.localScale = _vector3;
	}
	public static void LocalScaleZ(this Transform t, float z)
	{
		_vector3 = t.localScale;
		_vector3.z = z;
		t.localScale = _vector3;
	}
	public static void LocalScale(this Transform t, float x, float y, float z)
	{
		_vector3.x = x;
		_vector3.y = y;
		_vector3.z = z;
		t.localScale = _vector3;
	}
	public static void TranslateX(this Transform t, float x)
	{
		// Translate works in local space by default, so x moves along the transform's own right
		// axis.
		_vector3.x = x; _vector3.y = 0; _vector3.z = 0; t.Translate(_vector3);
	}
	public static void TranslateY(this Transform t, float y)
	{
		_vector3.x = 0; _vector3.y = y; _vector3.z = 0; t.Translate(_vector3);
	}
	public static void TranslateZ(this Transform t, float z)
	{
		_vector3.x = 0; _vector3.y = 0; _vector3.z = z; t.Translate(_vector3);
	}
	
	static Vector3 _angleSigned_RotateBase = new Vector3(0, 0, 1);

    /// <summary>
    /// Atan2 of the cross product projected on n and of the dot product gives degrees from -180 to
    /// 180. For example, v1 (0,1,0), v2 (1,0,0) and n (0,0,1) give -90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3Tool.Dot(n, Vector3Tool.Cross(v1, v2)), Vector3Tool.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
	public static float AngleSigned(this Transform t, Transform target)
	{
		// Measures from t's up direction to the direction of the target, about the world z axis.
		return AngleSigned(t.up, target.position - t.position, _angleSigned_RotateBase);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Null when no child matches the path.
	/// </summary>
	public static T Find<T>(this Transform t, string path) where T : Component { Transform child = t.Find(path); return child == null ? null : child.GetComponent<T>(); }
	public static T FindChild<T>(this Transform t, string name) where T : Component { Transform child = t.FindChild(name); return child == null ? null : child.GetComponent<T>(); }
}

[System.Serializable]
public class TransformPRS
{
	public Vector3 position = Vector3Tool.zero;
	public Vector3 rotation = Vector3Tool.zero;
	public Vector3 scale = Vector3Tool.one;
	public TransformPRS() { }
	public TransformPRS(Transform transform) { Read(transform); }
	public void Read(Transform transform) { position = transform.localPosition; rotation = transform.localEulerAngles; scale = transform.localScale; }
	public void Set(Transform transform) { transform.localPosition = position; transform.localEulerAngles = rotation; transform.localScale = scale; }
}
