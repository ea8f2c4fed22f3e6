/*
 * Turns raw touches and device tilt into steering and throttle values. InGamePointController
 * tracks up to two fingers in left and right PointData slots. It turns each drag into an
 * accumulated position clamped to the range -1 to 1 and, when enabled, eases released slots back
 * to zero in Process. InGameTouchController feeds it each frame's touches. The two acceleration
 * controllers smooth tilt through an average, a truncation and a curve, and report screen presses.
 * UserInputController picks one scheme from GameSetting in Awake, binds callbacks in Initialize,
 * runs Process every Update and maps each callback to Handle and AcceleratorBrake inputs.
 */
using UnityEngine;

public class InGamePointController
{
	#region PointData
	/// <summary>
	/// One finger slot. Phase Ended marks it free, and positionRatio persists after release so
	/// Process can ease it back.
	/// </summary>
	public class PointData
	{
		public bool leftArea;

		public int id = -1;
		public TouchPhase phase = TouchPhase.Ended;
		public Vector2 basePositionRatio = Vector2Tool.zero;
		public Vector2 positionRatio = Vector2Tool.zero;

		public PointData() {}
		public void Reset ()
		{
			leftArea = false;
			id = -1;

			phase = TouchPhase.Ended;
			basePositionRatio = Vector2Tool.zero;
			positionRatio = Vector2Tool.zero;
		}
	}
	#endregion

	#region Action
	/// <summary>
	/// Receives a slot whenever it changes. InputProcess and Process return immediately while this
	/// is null.
	/// </summary>
	public event System.Action<PointData> onInput;
	#endregion

	/// <summary>
	/// Touches beginning at or above this fraction of the camera viewport's height are ignored.
	/// </summary>
	public static readonly float SKIP_TOP_POSITION_RATIO = 0.87f;

	/// <summary>
	/// Screen x ratio dividing the two areas. UserInputController overwrites it in Awake.
	/// </summary>
	[Tooltip ("왼쪽 영역 비율")]
	public float leftAreaRatio = 0.7f;
	[Tooltip ("왼쪽 영역 리턴")]
	public bool leftAreaReturn = true;
	[Tooltip ("오른쪽 영역 리턴")]
	public bool rightAreaReturn = true;
	/// <summary>
	/// These return speeds are in ratio units per second and are used by Process. A value of zero
	/// or less disables easing in that direction.
	/// </summary>
	[Tooltip ("+X 리턴")]
	public float x_PlusReturn;
	[Tooltip ("-X 리턴")]
	public float x_MinusReturn;
	[Tooltip ("+Y 리턴")]
	public float y_PlusReturn;
	[Tooltip ("-Y 리턴")]
	public float y_MinusReturn;
	/// <summary>
	/// Multiply each drag step per axis before it is added to positionRatio.
	/// </summary>
	[Tooltip ("X 세밀도")]
	public float x_Sensitivity = 1f;
	[Tooltip ("Y 세밀도")]
	public float y_Sensitivity = 1f;

	private Rect _cameraRect;
	private PointData _leftArea = new PointData();
	private PointData _rightArea = new PointData();
	private PointData _pointData;

	private bool _onInput;
	private Vector2 _positionRatio = Vector2Tool.zero;
	private Vector2 _diffPositionRatio = Vector2Tool.zero;
	private float _r;
	private float _deltaTime;

	/// <summary>
	/// Replaces any earlier subscribers with the given callback, caches the camera viewport and
	/// frees both slots.
	/// </summary>
	public void Initialize (System.Action<PointData> onInput = null)
	{
		this.onInput = onInput;

		// Cached once, so a later viewport change is not seen until Initialize runs again.
		_cameraRect = InGameCameraEffect.instance.camera.rect;
		
		_leftArea.Reset();
		_rightArea.Reset();
	}
	public void Reset ()
	{
		_leftArea.Reset();
		_rightArea.Reset();
	}
	protected void InputProcess (int id, Vector2 position, TouchPhase phase)
	{
		if (onInput == null) return;

		_positionRatio = ScreenTool.ToRatio(position);

		switch (phase)
		{
		case TouchPhase.Began:
			// Converts screen y to a fraction of the viewport. For example, yMin 0.1, height 0.8
			// and a touch at 0.9 give 1.0, which is past the skip line.
			_r = (_positionRatio.y - _cameraRect.yMin) / _cameraRect.height;
			if (_r >= SKIP_TOP_POSITION_RATIO)
			{
				return;
			}
			else if (_positionRatio.x <= leftAreaRatio)
			{
				// A left-side touch prefers the left slot but takes the right one if left is busy,
				// and right-side touches do the reverse. A finger arriving while both slots are
				// busy is dropped.
				if (_leftArea.phase == TouchPhase.Ended)
				{
					_pointData = _leftArea;
					_pointData.leftArea = true;
				}
				else
				if (_rightArea.phase == TouchPhase.Ended)
				{
					_pointData = _rightArea;
					_pointData.leftArea = false;
				}
				else
				{
					return;
				}
			}
			else
			if (_rightArea.phase == TouchPhase.Ended)
			{
				_pointData = _rightArea;
				_pointData.leftArea = false;
			}
			else
			if (_leftArea.phase == TouchPhase.Ended)
			{
				_pointData = _leftArea;
				_pointData.leftArea = true;
			}
			else
			{
				return;
			}

			// Only the base is reset. positionRatio is kept, so a new drag continues from the
			// previous value.
			_pointData.id = id;
			_pointData.phase = TouchPhase.Began;

			_pointData.basePositionRatio = _positionRatio;

			onInput(_pointData);
			break;
		case TouchPhase.Moved:
			// Fingers are matched by id among busy slots only, so events from dropped touches
			// return early.
			if (_leftArea.phase != TouchPhase.Ended && id == _leftArea.id)
			{
				_pointData = _leftArea;
			}
			else
			if (_rightArea.phase != TouchPhase.Ended && id == _rightArea.id)
			{
				_pointData = _rightArea;
			}
			else
			{
				return;
			}

			// Only the change since the last event is added, scaled per axis. For example, a move
			// from x 0.40 to 0.45 with x_Sensitivity 2 adds 0.1.
			_diffPositionRatio = _positionRatio - _pointData.basePositionRatio;
			_diffPositionRatio.x *= x_Sensitivity;
			_diffPositionRatio.y *= y_Sensitivity;

			_pointData.positionRatio += _diffPositionRatio;
			_pointData.phase = TouchPhase.Moved;

			// Rebasing makes the next Moved event relative to this one.
			_pointData.basePositionRatio = _positionRatio;

			// Each axis is clamped to the range -1 to 1.
			if (_pointData.positionRatio.x < -1f)
			{
				_pointData.positionRatio.x = -1f;
			}
			else
			if (_pointData.positionRatio.x > 1f)
			{
				_pointData.positionRatio.x = 1f;
			}
			
			if (_pointData.positionRatio.y < -1f)
			{
				_pointData.positionRatio.y = -1f;
			}
			else
			if (_pointData.positionRatio.y > 1f)
			{
				_pointData.positionRatio.y = 1f;
			}

			onInput(_pointData);
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			if (_leftArea.phase != TouchPhase.Ended && id == _leftArea.id)
			{
				_pointData = _leftArea;
			}
			else
			if (_rightArea.phase != TouchPhase.Ended && id == _rightArea.id)
			{
				_pointData = _rightArea;
			}
			else
			{
				return;
			}

			// Frees the slot but keeps positionRatio for Process to ease back.
			_pointData.phase = TouchPhase.Ended;

			onInput(_pointData);
			break;
		}
	}
	protected void Process ()
	{
		if (onInput == null) return;

		_deltaTime = CTime.instance.deltaTime;

		if (leftAreaReturn)
		{
			// Only free slots ease back, so a held finger keeps its value.
			if (_leftArea.phase == TouchPhase.Ended)
			{
				// Cleared per area so the callback fires only for a slot that changed this frame.
				_onInput = false;
				if (_leftArea.positionRatio.x > 0f)
				{
					if (x_PlusReturn > 0f)
					{
						// Moves toward zero without overshooting. For example, x 0.3, x_PlusReturn
						// 2 and deltaTime 0.2 give -0.1, which is clamped to 0.
						_leftArea.positionRatio.x -= x_PlusReturn * _deltaTime;
						if (_leftArea.positionRatio.x < 0f)
						{
							_leftArea.positionRatio.x = 0f;
						}
						_onInput = true;
					}
				}
				else
				if (_leftArea.positionRatio.x < 0f)
				{
					if (x_MinusReturn > 0f)
					{
						_leftArea.positionRatio.x += x_MinusReturn * _deltaTime;
						if (_leftArea.positionRatio.x > 0f)
						{
							_leftArea.positionRatio.x = 0f;
						}
						_onInput = true;
					}
				}
				
				if (_leftArea.positionRatio.y > 0f)
				{
					if (y_PlusReturn > 0f)
					{
						_leftArea.positionRatio.y -= y_PlusReturn * _deltaTime;
						if (_leftArea.positionRatio.y < 0f)
						{
							_leftArea.positionRatio.y = 0f;
						}
						_onInput = true;
					}
				}
				else
				if (_leftArea.positionRatio.y < 0f)
				{
					if (y_MinusReturn > 0f)
					{
						_leftArea.positionRatio.y += y_MinusReturn * _deltaTime;
						if (_leftArea.positionRatio.y > 0f)
						{
							_leftArea.positionRatio.y = 0f;
						}
						_onInput = true;
					}
				}

				if (_onInput)
				{
					onInput(_leftArea);
				}
			}
		}

		// Same easing as the left block, applied to the right slot.
		if (rightAreaReturn)
		{
			if (_rightArea.phase == TouchPhase.Ended)
			{
				_onInput = false;
				if (_rightArea.positionRatio.x > 0f)
				{
					if (x_PlusReturn > 0f)
					{
						_rightArea.positionRatio.x -= x_PlusReturn * _deltaTime;
						if (_rightArea.positionRatio.x < 0f)
						{
							_rightArea.positionRatio.x = 0f;
						}
						_onInput = true;
					}
				}
				else
				if (_rightArea.positionRatio.x < 0f)
				{
					if (x_MinusReturn > 0f)
					{
						_rightArea.positionRatio.x += x_MinusReturn * _deltaTime;
						if (_rightArea.positionRatio.x > 0f)
						{
							_rightArea.positionRatio.x = 0f;
						}
						_onInput = true;
					}
				}
				
				if (_rightArea.positionRatio.y > 0f)
				{
					if (y_PlusReturn > 0f)
					{
						_rightArea.positionRatio.y -= y_PlusReturn * _deltaTime;
						if (_rightArea.positionRatio.y < 0f)
						{
							_rightArea.positionRatio.y = 0f;
						}
						_onInput = true;
					}
				}
				else
				if (_rightArea.positionRatio.y < 0f)
				{
					if (y_MinusReturn > 0f)
					{
						_rightArea.positionRatio.y += y_MinusReturn * _deltaTime;
						if (_rightArea.positionRatio.y > 0f)
						{
							_rightArea.positionRatio.y = 0f;
						}
						_onInput = true;
					}
				}

				if (_onInput)
				{
					onInput(_rightArea);
				}
			}
		}
		
	}
}

/// <summary>
/// Feeds device touches into the base class, skipping Stationary ones because they carry no
/// movement, then runs the easing.
/// </summary>
[System.Serializable]
public class InGameTouchController : InGamePointController
{
	private int _count;
	private int _f;
	private Touch _touch;

	public void Process ()
	{
		_count = TouchController.touchCount;
		if (_count > 0)
		{
			for (_f = 0; _f < _count; _f++)
			{
				_touch = TouchController.touches[_f];
				if (_touch.phase == TouchPhase.Stationary) continue;

				InputProcess (_touch.fingerId, _touch.position, _touch.phase);
			}
		}

		// Runs after the touches, so a slot released this frame starts easing in the same frame.
		base.Process();
	}
}

/// <summary>
/// Steers from device tilt and tracks whether a finger holds the left or right half of the screen.
/// Both are reported to the callback every frame.
/// </summary>
[System.Serializable]
public class InGameAccelerationController1
{
	#region PointData
	public class PointData
	{
		public int id = -1;
		public TouchPhase phase = TouchPhase.Ended;

		public PointData() {}
		public void Reset ()
		{
			id = -1;
			phase = TouchPhase.Ended;
		}
	}
	#endregion

	#region Action
	public event System.Action<float, bool, bool> onInput;
	#endregion

	[Tooltip ("세밀도")]
	public float sensitivity = 1f;
	[Tooltip ("조절커브")]
	public AnimationCurve mulOffset;
	public floatAverage average = new floatAverage(5);
	[Tooltip ("소수점 절삭값")]
	public float cutPoint = 1000f;

	private Rect _cameraRect;
	private PointData _leftArea = new PointData();
	private PointData _rightArea = new PointData();

	private bool _leftAreaTouch;
	private bool _rightAreaTouch;
	private Vector2 _positionRatio = Vector2Tool.zero;
	private float _x1;
	private float _x2;
	private int _count;
	private int _f;
	private Touch _touch;
	private float _r;

	public void Initialize (System.Action<float, bool, bool> onInput = null)
	{
		average.Reset();

		this.onInput = onInput;
		
		_cameraRect = InGameCameraEffect.instance.camera.rect;
		
		_leftArea.Reset();
		_rightArea.Reset();

		_leftAreaTouch = false;
		_rightAreaTouch = false;
	}
	public void Reset ()
	{
		_leftArea.Reset();
		_rightArea.Reset();

		_leftAreaTouch = false;
		_rightAreaTouch = false;
	}
	public void Process ()
	{
		if (onInput == null) return;

		// Tilt x is scaled, averaged, truncated by CutPoint and shaped by the curve on its
		// magnitude. The sign is then restored, so the curve only needs non-negative input.
		_x1 = SingleTool.CutPoint(average.Put(Input.acceleration.x * sensitivity), cutPoint);
		_x2 = mulOffset.Evaluate(Mathf.Abs(_x1));
		if (_x1 < 0f) _x2 = -_x2;

		_count = TouchController.touchCount;
		if (_count > 0)
		{
			for (_f = 0; _f < _count; _f++)
			{
				_touch = TouchController.touches[_f];
				if (_touch.phase == TouchPhase.Stationary) continue;

				_positionRatio = ScreenTool.ToRatio(_touch.position);

				switch (_touch.phase)
				{
				case TouchPhase.Began:
					// Same top-strip test as InGamePointController.
					_r = (_positionRatio.y - _cameraRect.yMin) / _cameraRect.height;
					if (_r >= InGamePointController.SKIP_TOP_POSITION_RATIO)
					{
						continue;
					}
					else
					if (_positionRatio.x < 0.5f)
					{
						// Halves split at screen x 0.5 here, not at a configurable ratio. A second
						// finger on an already held half is ignored.
						if (_leftArea.phase == TouchPhase.Ended)
						{
							_leftArea.id = _touch.fingerId;
							_leftArea.phase = TouchPhase.Began;
							_leftAreaTouch = true;
						}
					}
					else
					{
						if (_rightArea.phase == TouchPhase.Ended)
						{
							_rightArea.id = _touch.fingerId;
							_rightArea.phase = TouchPhase.Began;
							_rightAreaTouch = true;
						}
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if (_leftArea.phase != TouchPhase.Ended && _touch.fingerId == _leftArea.id)
					{
						_leftArea.phase = TouchPhase.Ended;
						_leftAreaTouch = false;
					}
					else
					if (_rightArea.phase != TouchPhase.Ended && _touch.fingerId == _rightArea.id)
					{
						_rightArea.phase = TouchPhase.Ended;
						_rightAreaTouch = false;
					}
					break;
				}
			}
		}

		// Called every frame even with no touches, so steering updates continuously.
		onInput(_x2, _leftAreaTouch, _rightAreaTouch);
	}
}

/// <summary>
/// Tilt scheme in which any finger below the top strip, in any phase including Stationary, counts
/// as pressed. The flag is recomputed from scratch each frame.
/// </summary>
[System.Serializable]
public class InGameAccelerationController2
{
	[Tooltip ("세밀도")]
	public float sensitivity = 1f;
	[Tooltip ("조절커브")]
	public AnimationCurve mulOffset;
	public floatAverage average = new floatAverage(5);
	[Tooltip ("소수점 절삭값")]
	public float cutPoint = 1000f;

	private Rect _cameraRect;
	private bool _areaTouch;
	
	private Vector2 _positionRatio = Vector2Tool.zero;
	private float _x1;
	private float _x2;
	private int _count;
	private int _f;
	private Touch _touch;
	private float _r;

	public void Initialize (System.Action<float, bool> onInput = null)
	{
		average.Reset();

		this.onInput = onInput;
		
		_cameraRect = InGameCameraEffect.instance.camera.rect;
	}
	public void Process ()
	{
		if (onInput == null) return;

		_x1 = SingleTool.CutPoint(average.Put(Input.acceleration.x * sensitivity), cutPoint);
		_x2 = mulOffset.Evaluate(Mathf.Abs(_x1));
		if (_x1 < 0f) _x2 = -_x2;

		_areaTouch = false;
		_count = TouchController.touchCount;
		if (_count > 0)
		{
			for (_f = 0; _f < _count; _f++)
			{
				_touch = TouchController.touches[_f];

				_positionRatio = ScreenTool.ToRatio(_touch.position);

				_r = (_positionRatio.y - _cameraRect.yMin) / _cameraRect.height;
				if (_r >= InGamePointController.SKIP_TOP_POSITION_RATIO)
				{
					continue;
				}

				_areaTouch = true;
			}
		}

		onInput(_x2, _areaTouch);
	}

	#region Action
	public event System.Action<float, bool> onInput;
	#endregion
}

/// <summary>
/// Every switch reads GameSetting.instance.controller, so Awake, Initialize, Update and pause
/// handling all act on the same scheme.
/// </summary>
public class UserInputController : InputController
{
	public InGameButtonController buttonController;
	public InGameButtonController buttonControllerRevese;
	public InGameTouchController touchController;
	public InGameAccelerationController1 accelerationController1;
	public InGameAccelerationController2 accelerationController2;

	private InGameButtonController _buttonController;

	public float defaultPointControllerLeftAreaRatio = 0.7f;

	protected void Awake ()
	{
		switch (GameSetting.instance.controller)
		{
		case GameSetting.Controller.Button:
			if (! GameSetting.instance.controllerReverse)
			{
				_buttonController = buttonController;
			}
			else
			{
				_buttonController = buttonControllerRevese;
			}
			// The int casts drop any fractional part of the button sensitivities.
			_buttonController.x_Sensitivity = (int)GameSetting.instance.buttonHandleSensitivity;
			_buttonController.y_Sensitivity = (int)GameSetting.instance.buttonAcceleratorSensitivity;
			break;
		case GameSetting.Controller.Touch1:
		case GameSetting.Controller.Touch2:
			touchController.x_Sensitivity = GameSetting.instance.inGameTouchHandleSensitivity;
			touchController.y_Sensitivity = GameSetting.instance.inGameTouchAcceleratorSensitivity;
			if (! GameSetting.instance.controllerReverse)
			{
				touchController.leftAreaRatio = defaultPointControllerLeftAreaRatio;
			}
			else
			{
				// Reverse mode mirrors the split. For example, 0.7 becomes 0.3, putting the wider
				// area on the right.
				touchController.leftAreaRatio = 1f - defaultPointControllerLeftAreaRatio;
			}
			break;
		case GameSetting.Controller.Accelerometer1:
			accelerationController1.sensitivity = GameSetting.instance.inGameAccelerometerSensitivity;
			break;
		case GameSetting.Controller.Accelerometer2:
			accelerationController2.sensitivity = GameSetting.instance.inGameAccelerometerSensitivity;
			break;
		}
	}
	
	protected void Update ()
	{
		switch (GameSetting.instance.controller)
		{
		case GameSetting.Controller.Button:
			_buttonController.Process();
			break;
		case GameSetting.Controller.Touch1:
			touchController.Process();
			break;
		case GameSetting.Controller.Touch2:
			touchController.Process();
			break;
		case GameSetting.Controller.Accelerometer1:
			accelerationController1.Process();
			break;
		case GameSetting.Controller.Accelerometer2:
			accelerationController2.Process();
			break;
		}
	}
	
	/// <summary>
	/// Pausing frees held slots, so fingers down at pause time don't stay registered.
	/// Accelerometer2 keeps no slot state, so its case does nothing.
	/// </summary>
	protected void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
		{
			switch (GameSetting.instance.controller)
			{
			case GameSetting.Controller.Button:
				_buttonController.Reset();
				break;
			case GameSetting.Controller.Touch1:
			case GameSetting.Controller.Touch2:
				touchController.Reset();
				break;
			case GameSetting.Controller.Accelerometer1:
				accelerationController1.Reset();
				break;
			case GameSetting.Controller.Accelerometer2:
				break;
			}
		}
	}

	protected void OnButtonControllerInput (float x, float y)
	{
		onInput(InputCode.Handle, x);
		onInput(InputCode.AcceleratorBrake, y);
	}

	protected void OnTouchController1Input (InGamePointController.PointData pointData)
	{
		// The left area steers with its x, and the right area sets throttle with its y.
		if (pointData.leftArea)
		{
			onInput(InputCode.Handle, pointData.positionRatio.x);
		}
		else
		{
			onInput(InputCode.AcceleratorBrake, pointData.positionRatio.y);
		}
	}

	protected void OnTouchController1ReverseInput (InGamePointController.PointData pointData)
	{
		if (! pointData.leftArea)
		{
			onInput(InputCode.Handle, pointData.positionRatio.x);
		}
		else
		{
			onInput(InputCode.AcceleratorBrake, pointData.positionRatio.y);
		}
	}

	/// <summary>
	/// The throttle area acts as a button: -1 on press and 1 on release, with drags ignored.
	/// </summary>
	protected void OnTouchController2Input (InGamePointController.PointData pointData)
	{
		if (pointData.leftArea)
		{
			onInput(InputCode.Handle, pointData.positionRatio.x);
		}
		else
		{
			switch (pointData.phase)
			{
			case TouchPhase.Began:
				onInput(InputCode.AcceleratorBrake, - 1f);
				break;
			case TouchPhase.Ended:
				onInput(InputCode.AcceleratorBrake, 1f);
				break;
			}
		}
	}

	protected void OnTouchController2ReverseInput (InGamePointController.PointData pointData)
	{
		if (! pointData.leftArea)
		{
			onInput(InputCode.Handle, pointData.positionRatio.x);
		}
		else
		{
			switch (pointData.phase)
			{
			case TouchPhase.Began:
				onInput(InputCode.AcceleratorBrake, - 1f);
				break;
			case TouchPhase.Ended:
				onInput(InputCode.AcceleratorBrake, 1f);
				break;
			}
		}
	}

	protected void OnAccelerationController1Input (float x, bool leftAreaTouch, bool rightAreaTouch)
	{
		onInput(InputCode.Handle, x);
		// Left held gives -1, otherwise right held gives 1, otherwise 0. Left wins when both are
		// held.
		onInput(InputCode.AcceleratorBrake, leftAreaTouch ? - 1f : (rightAreaTouch ? 1f : 0f));
	}

	protected void OnAccelerationController1ReverseInput (float x, bool leftAreaTouch, bool rightAreaTouch)
	{
		onInput(InputCode.Handle, x);
		onInput(InputCode.AcceleratorBrake, rightAreaTouch ? - 1f : (leftAreaTouch ? 1f : 0f));
	}

	protected void OnAccelerationController2Input (float x, bool touch)
	{
		onInput(InputCode.Handle, x);
		// No touch sends 1 and any touch sends -1.
		onInput(InputCode.AcceleratorBrake, (! touch) ? 1f : - 1f);
	}

	public override void Initialize (int motorbikePositionIndex, MotorbikeController motorbike)
	{
		switch (GameSetting.instance.controller)
		{
		case GameSetting.Controller.Button:
			// Uses the controller chosen in Awake, so Awake must run before this.
			_buttonController.Initialize(new System.Action<float, float>(OnButtonControllerInput));
			break;
		case GameSetting.Controller.Touch1:
			touchController.leftAreaReturn = true;
			touchController.rightAreaReturn = true;
			if (! GameSetting.instance.controllerReverse)
			{
				touchController.Initialize(new System.Action<InGamePointController.PointData>(OnTouchController1Input));
			}
			else
			{
				touchController.Initialize(new System.Action<InGamePointController.PointData>(OnTouchController1ReverseInput));
			}
			break;
		case GameSetting.Controller.Touch2:
			if (! GameSetting.instance.controllerReverse)
			{
				touchController.leftAreaReturn = true;
				// Easing is turned off for the button-like throttle area, so only the steering
				// area returns to zero.
				touchController.rightAreaReturn = false;
				touchController.Initialize(new System.Action<InGamePointController.PointData>(OnTouchController2Input));
			}
			else
			{
				touchController.leftAreaReturn = false;
				touchController.rightAreaReturn = true;
				touchController.Initialize(new System.Action<InGamePointController.PointData>(OnTouchController2ReverseInput));
			}
			// Throttle starts at 1, the same value sent on release, matching the untouched state.
			onInput(InputCode.AcceleratorBrake, 1f);
			break;
		case GameSetting.Controller.Accelerometer1:
			if (! GameSetting.instance.controllerReverse)
			{
				accelerationController1.Initialize(new System.Action<float, bool, bool>(OnAccelerationController1Input));
			}
			else
			{
				accelerationController1.Initialize(new System.Action<float, bool, bool>(OnAccelerationController1ReverseInput));
			}
			break;
		case GameSetting.Controller.Accelerometer2:
			accelerationController2.Initialize(new System.Action<float, bool>(OnAccelerationController2Input));
			onInput(InputCode.AcceleratorBrake, 1f);
			break;
		}
	}
}
