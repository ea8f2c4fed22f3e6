/*
 * Turns the object to face the main camera each frame, then zeroes the local Euler axes that are
 * not enabled, so by default it turns only about Y; the camera is looked up once in Start.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public bool lookXAngle = false, lookYAngle = true, lookZAngle = false;
	Transform _mainCamera;
	Transform _transform;

	Vector3 _v = Vector3.zero;

	protected void Start()
	{
		Camera mainCamera = Camera.main;
		_mainCamera = mainCamera == null ? null : mainCamera.transform;
		_transform = transform;
	}

	protected void Update()
	{
		if (_mainCamera == null) return;
		_transform.LookAt(_mainCamera);
		_v = _transform.localEulerAngles;
		if (!lookXAngle) _v.x = 0;
		if (!lookYAngle) _v.y = 0;
		if (!lookZAngle) _v.z = 0;
		_transform.localEulerAngles = _v;
	}
}
