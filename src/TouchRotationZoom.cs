/*
 * Turns one- and two-finger touches on a target object into rotation and zoom callbacks for
 * subclasses. Each Update, the nested tracker polls touches for finger ids 0 and 1 and keeps each
 * finger's last position. It then reports begin, move and end to OnTouch with the delta and the
 * count of active fingers. A single touch whose raycast hits activeTarget starts a gesture: with
 * one finger, moves become rotation, and with two, changes in finger distance become zoom. After
 * release, a decaying average of recent rotation speed keeps calling rotation as momentum.
 */
using UnityEngine;

public class TouchRotationZoom : MonoBehaviour {
	public bool rotation = true;
	public float rotationSensitivity = 500.0f;
	public bool rotationMomentum = true;
	/// <summary>
	/// Lower bound on the frame time used to turn a move into a speed.
	/// </summary>
	public float rotationMomentumLimitTime = 0.05f;
	public float rotationMomentumAmount = 0.08f;
	public float rotationMomentumReduce = 12.0f;
	public bool zoom = true;
	public float zoomSensitivity = 10f;

	public Transform activeTarget;

	private bool _on = false;
	private int _raycastLayerMask;
	private RaycastHit _raycastHit;
	private Vector2 _rotationDeltaAverage = Vector2Tool.zero;
	private float _zoomDistance = 0.0f;

	private class CustomTouchController {
		public static readonly int CHECK_TOUCH_COUNT = 2;

		/// <summary>
		/// Indexed by fingerId; touches with id 2 or higher are skipped.
		/// </summary>
		public bool[] inputBegan = new bool[CHECK_TOUCH_COUNT];
		public Vector2[] inputPosition = new Vector2[CHECK_TOUCH_COUNT];
		public int inputCount = 0;

		public System.Action<int, Vector2, Vector2, TouchPhase, int> onTouch;

		private int _count, _f;
		private Touch _touch;
		private int _fingerId;
		private TouchPhase _touchPhase;
		private Vector2 _v1, _v2;

		public void Initialize(System.Action<int, Vector2, Vector2, TouchPhase, int> onTouch) {
			for (_f = 0; _f < CHECK_TOUCH_COUNT; _f++) {
				inputBegan[_f] = false;
				inputPosition[_f] = Vector3Tool.zero;
			}
			this.onTouch = onTouch;
		}

		public void Process() {
			if ((_count = TouchController.touchCount) > 0) {
				for (_f = 0; _f < _count; _f++) {
					_touch = TouchController.touches[_f];
					if ((_fingerId = _touch.fingerId) >= CHECK_TOUCH_COUNT)
						continue;
					switch (_touchPhase = _touch.phase) {
						case TouchPhase.Stationary: 
							break;
						case TouchPhase.Began: 
							// A repeated Began for a finger already down is ignored, so inputCount
							// is not counted twice.
							if (inputBegan[_fingerId])
								break;
							inputBegan[_fingerId] = true;
							onTouch(_fingerId, inputPosition[_fingerId] = _touch.position, Vector2Tool.zero, _touchPhase, ++inputCount);
							break;
						case TouchPhase.Moved: 
						case TouchPhase.Ended: 
						case TouchPhase.Canceled: 
							if (!inputBegan[_fingerId])
								break;
							_v1 = _touch.position;
							// Delta is measured from this finger's last stored position.
							_v2 = _v1 - inputPosition[_fingerId];
							inputPosition[_fingerId] = _v1;
							if (_touchPhase == TouchPhase.Ended || _touchPhase == TouchPhase.Canceled) {
								inputBegan[_fingerId] = false;
								--inputCount;
							}
							onTouch(_fingerId, _v1, _v2, _touchPhase, inputCount);
							break;
					}
				}
			}
		}
	}


	private CustomTouchController _touchController = new CustomTouchController();
	
	protected void Awake()
	{
		_touchController.Initialize(OnTouch);
		if (activeTarget != null) {
			// Raycasts hit only the target's own layer. With no activeTarget the mask stays 0,
			// nothing is hit and no gesture starts.
			_raycastLayerMask = 1 << activeTarget.gameObject.layer;
		}
	}
	
	protected void Update()
	{
		_touchController.Process();
		// Momentum decays each frame. Example: reduce 12 at 60 fps gives a lerp factor of 0.2, so
		// a fifth of it is removed per frame.
		_rotationDeltaAverage = Vector2Tool.Lerp(_rotationDeltaAverage, Vector2Tool.zero, rotationMomentumReduce * Time.deltaTime);
		// Momentum drives rotation only while no finger gesture is active.
		if (rotationMomentum && !_on && _rotationDeltaAverage != Vector2Tool.zero) {
			CallRotationTouch(_rotationDeltaAverage, TouchPhase.Moved);
		}
	}

	protected void OnTouch(int id, Vector2 position, Vector2 deltaPosition, TouchPhase phase, int inputCount) {
		switch (phase) {
			case TouchPhase.Began: 
				if (inputCount == 1) {
					if (_on)
						break;
					if (rotation || zoom) {
						if (Physics.Raycast(camera.ScreenPointToRay(position), out _raycastHit, Mathf.Infinity, _raycastLayerMask)) {
							if (_raycastHit.transform != activeTarget)
								break;
							_on = true;
							_rotationDeltaAverage = Vector2Tool.zero;
							CallRotationTouch(Vector2Tool.zero, phase);
						}
					}
				} else {
					if (_on) {
						// Stores the starting distance between the two fingers, after
						// ScreenTool.ToRatio, so later moves report the change from it.
						_zoomDistance = Vector3Tool.Distance(ScreenTool.ToRatio(_touchController.inputPosition[0]), ScreenTool.ToRatio(_touchController.inputPosition[1]));
						CallZoomTouch(0.00f, TouchPhase.Began);
					}
				}
				break;
			case TouchPhase.Moved: 
				if (!_on)
					break;
				if (inputCount <= 1) {
					float dt = Time.deltaTime;
					if (dt < rotationMomentumLimitTime)
						dt = rotationMomentumLimitTime;
					Vector2 v = ScreenTool.ToRatio(deltaPosition) * rotationSensitivity;
					CallRotationTouch(v, phase);
					// Averages the previous value with the scaled speed. Example: previous zero, v
					// (10,0), dt 0.05 and amount 0.08 give (0 + 200 * 0.08) / 2 = (8,0).
					_rotationDeltaAverage = (_rotationDeltaAverage + ((v / dt) * rotationMomentumAmount)) / 2.0f;
				} else {
					float d = Vector3Tool.Distance(ScreenTool.ToRatio(_touchController.inputPosition[0]), ScreenTool.ToRatio(_touchController.inputPosition[1]));
					// Example: fingers moving from 0.30 to 0.35 apart with sensitivity 10 report a
					// zoom delta of 0.5.
					CallZoomTouch((d - _zoomDistance) * zoomSensitivity, TouchPhase.Moved);
					_zoomDistance = d;
				}
				break;
			case TouchPhase.Ended: 
			case TouchPhase.Canceled: 
				if (!_on)
					break;
				// Releasing the last finger ends the gesture. Releasing one of two only ends the
				// zoom, and the remaining finger goes on rotating.
				if (inputCount == 0) {
					_on = false;
					CallRotationTouch(Vector2Tool.zero, phase);
				} else {
					CallZoomTouch(0.00f, TouchPhase.Ended);
				}
				break;
		}
	}

	private void CallRotationTouch(Vector2 delta, TouchPhase phase) {
		if (rotation) {
			OnRotationTouch(delta, phase);
		}
	}

	protected virtual void OnRotationTouch(Vector2 delta, TouchPhase phase) {
	}
	
	private void CallZoomTouch(float delta, TouchPhase phase) {
		if (zoom) {
			OnZoomTouch(delta, phase);
		}
	}
	
	protected virtual void OnZoomTouch(float delta, TouchPhase phase) {
	}
}
