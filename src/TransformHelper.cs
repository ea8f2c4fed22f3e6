/*
 * Captures a default local position and rotation on Awake and applies offsets relative to them, so
 * repeated calls do not add up. A separate memory slot records the current pose and can be made
 * the new default.
 */
using UnityEngine;

public class TransformHelper : MonoBehaviour {
	private Transform _transform;
	private Vector3 _defaultPosition = Vector3Tool.zero;
	private Quaternion _defaultRotation = QuaternionTool.identity;
	public Vector3 memoryPosition = Vector3Tool.zero;
	public Quaternion memoryRotation = QuaternionTool.identity;
	private Vector3 _v = Vector3Tool.zero;

	protected void Awake()
	{
		_transform = transform;
		SetDefaultPosition();
		SetDefaultRotation();
	}

	public void SetDefaultPosition()
	{
		_defaultPosition = _transform.localPosition;
	}

	public void SetDefaultPosition(Vector3 v)
	{
		_defaultPosition = v;
	}

	public void DefaultPosition()
	{
		_transform.localPosition = _defaultPosition;
	}
	
	public void PositionFixed(Vector3 v)
	{
		// The offset is added to the default, so calling PositionFixed(v) twice leaves the object
		// in the same place.
		_transform.localPosition = _defaultPosition + v;
	}
	
	public void PositionFixed(float x, float y, float z)
	{
		_v.x = _defaultPosition.x + x;
		_v.y = _defaultPosition.y + y;
		_v.z = _defaultPosition.z + z;
		_transform.localPosition = _v;
	}
	
	public void TranslateFixed(Vector3 v)
	{
		_transform.localPosition = _defaultPosition;
		// Transform.Translate defaults to self space, so the offset follows the object's rotation
		// rather than the parent's axes.
		_transform.Translate(v);
	}
	
	public void TranslateFixed(float x, float y, float z)
	{
		_transform.localPosition = _defaultPosition;
		_transform.Translate(x, y, z);
	}
	
	public void SetDefaultRotation()
	{
		_defaultRotation = _transform.localRotation;
	}

	public void DefaultRotation()
	{
		_transform.localRotation = _defaultRotation;
	}
	
	public void DefaultRotation(Quaternion q)
	{
		// Sets the local rotation to q and leaves the stored default unchanged.
		_transform.localRotation = q;
	}

	public void RotateFixed(Vector3 v)
	{
		_transform.localRotation = _defaultRotation;
		// Resetting first makes the result the default rotation followed by v in Euler degrees, in
		// self space.
		_transform.Rotate(v);
	}
		
	public void RotateFixed(float x, float y, float z)
	{
		_transform.localRotation = _defaultRotation;
		_v.x = x;
		_v.y = y;
		_v.z = z;
		_transform.Rotate(_v);
	}
	
	public void Memory()
	{
		memoryPosition = transform.localPosition;
		memoryRotation = transform.localRotation;
	}

	/// <summary>
	/// Takes whatever Memory last recorded, or zero if Memory was never called.
	/// </summary>
	public void SetMemoryToDefaultPosition()
	{
		_defaultPosition = memoryPosition;
	}
	
	public void SetMemoryToDefaultRotation()
	{
		_defaultRotation = memoryRotation;
	}

}
