/*
 * Positions a transform each frame as an orbiting, zoomable view. Touch drags tilt and spin it,
 * zoom input slides it along its local depth, and an optional automatic spin turns it around a
 * pivot on the world up axis. The overridden touch callbacks only update stored values. Update
 * rebuilds the whole pose from them every frame, so nothing accumulates between frames.
 * OnDrawGizmos previews the starting pose in the editor while not playing.
 */
using UnityEngine;

public class AutoTouchRotationZoom : TouchRotationZoom
{
	public Vector3 basePosition = Vector3Tool.zero;
	public Vector3 baseRotation = Vector3Tool.zero;

	public bool autoRotation = true;
	public Vector3 autoRotationAxis = Vector3Tool.zero;
	public float beginRotationAngle;
	public float autoRotationSpeed = -1.5f;

	public Vector3 touchRotation = Vector3Tool.zero;
	public floatMinMax touchRotationXLimit = new floatMinMax(-90f, 8f);
	public float touchZoomMax = 1f;
	public floatMinMax touchZoomRatioLimit = new floatMinMax(-1f, 1f);
	public Vector3 touchZoomPositionOffset = Vector3Tool.zero;
	public float touchZoomRatio;

	private Transform _transform;
	private float _autoRotationAngle;
	private Vector3 _localPosition;
	private bool _beforeAutoRotation;

	protected void Awake ()
	{
		base.Awake();

		_transform = transform;
	}
	protected void Update ()
	{
		base.Update();

		// Only the base height is applied before the touch rotation, so tilt and spin pivot around
		// a point at that height.
		_localPosition.x = 0f;
		_localPosition.y = basePosition.y;
		_localPosition.z = 0f;

		_transform.localPosition = _localPosition;
		_transform.localEulerAngles = touchRotation;
		
		_localPosition.x = basePosition.x;
		_localPosition.y = 0f;
		// Zoom moves along local z. For example, basePosition.z -5, touchZoomMax 1 and ratio 0.5
		// give z -4.5, plus half of touchZoomPositionOffset.
		_localPosition.z = basePosition.z + touchZoomMax * touchZoomRatio;
		_localPosition += touchZoomPositionOffset * touchZoomRatio;
		
		// Translate defaults to local space, so this offset follows the touch rotation just
		// applied.
		_transform.Translate(_localPosition);
		_transform.Rotate(baseRotation);

		if (autoRotation)
		{
			_autoRotationAngle += autoRotationSpeed * CTime.instance.deltaTime;
		}
		// The orbit is applied last, around autoRotationAxis used as a world point, so it carries
		// the whole rotated and zoomed pose.
		_transform.RotateAround(autoRotationAxis, Vector3Tool.up, beginRotationAngle + _autoRotationAngle);
	}
	protected void OnDrawGizmos ()
	{
		if (Application.isPlaying || ! enabled) return;
		
		transform.localPosition = basePosition;
		transform.localEulerAngles = baseRotation;
		transform.RotateAround(autoRotationAxis, Vector3Tool.up, beginRotationAngle);
	}

	protected override void OnRotationTouch (Vector2 delta, TouchPhase phase)
	{
		switch (phase)
		{
		case TouchPhase.Began:
			// Auto-spin is paused while a drag is held and its previous state is restored on Ended
			// or Canceled.
			_beforeAutoRotation = autoRotation;
			autoRotation = false;
			break;
		case TouchPhase.Moved:
			touchRotation.x += delta.y;
			touchRotation.y += delta.x;
			touchRotation.x = touchRotationXLimit.Clamp(touchRotation.x);
			// Yaw is wrapped into the open range -360 to 360, while pitch is clamped.
			while (touchRotation.y >= 360f)
			{
				touchRotation.y -= 360f;
			}
			while (touchRotation.y <= -360f)
			{
				touchRotation.y += 360f;
			}
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			autoRotation = _beforeAutoRotation;
			break;
		}
	}
	protected override void OnZoomTouch (float delta, TouchPhase phase)
	{
		touchZoomRatio += delta;

		touchZoomRatio = touchZoomRatioLimit.Clamp(touchZoomRatio);
	}

	/// <summary>
	/// Also updates the saved state, so a drag in progress restores this value when it ends.
	/// </summary>
	public void SetAutoRotation (bool value)
	{
		_beforeAutoRotation = value;
		autoRotation = value;
	}
}
