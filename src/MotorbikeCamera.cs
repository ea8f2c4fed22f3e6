/*
 * Places the main camera behind a motorbike using one of five camera modes, chosen by index or by
 * cycling. Initialize must run first: it stores the shared static references (this transform, the
 * bike, the Camera, a target object and the UI action transforms), snapshots those UI transforms,
 * initializes each mode and selects one. When selected, a mode's Changed parents the target under
 * the bike's render transform, and its Update then positions the camera from the target on every
 * LateUpdate, using the shared static _deltaTime. Close passes the UI transforms to the Initialize
 * snapshots, and each CameraWave adds a speed-scaled yaw shake.
 */
using UnityEngine;

public class MotorbikeCamera : TuneUp_MonoBehaviour
{
	static public readonly float INITIALIZE_X_ANGLE = 4;
	
	/// <summary>
	/// Assigned in Initialize; modes move, rotate or rescale these, and Close hands them to the
	/// matching TransformPRS snapshots.
	/// </summary>
	static public Transform UI_Default_action		= null;
	static public Transform UI_Default_actionLeft	= null;
	static public Transform UI_Default_actionRight	= null;
	
	static private TransformPRS UI_Default_actionTransform		= null;
	static private TransformPRS UI_Default_actionLeftTransform	= null;
	static private TransformPRS UI_Default_actionRightTransform	= null;
	
	static private Transform _transform = null;
	static private MotorbikeController _motorbike = null;
	static private Camera _camera = null;
	static private Transform _target = null;
	
	/// <summary>
	/// Added once to the pitch on the first Changed after Initialize and then zeroed, so only that
	/// first mode starts pitched by 4 degrees before easing toward the real pitch.
	/// </summary>
	static private float _initializeXAngle = INITIALIZE_X_ANGLE;
	static private float _deltaTime = 0;
	
	/// <summary>
	/// Index into _cameras: 0 holds thirdPersonCamera1 (a ThirdPersonCamera2), 1 and 2 hold
	/// ThirdPersonCamera1 instances, 3 and 4 hold the fix cameras.
	/// </summary>
	public int selectCameraIndex = 1;
	
	public ThirdPersonCamera2 thirdPersonCamera1;
	public ThirdPersonCamera1 thirdPersonCamera2;
	public ThirdPersonCamera1 thirdPersonCamera3;
	
	public ThirdPersonFixCamera1 thirdPersonFixCamera1;
	public ThirdPersonFixCamera2 thirdPersonFixCamera2;
	
	
	[System.Serializable]
	public class DefaultCamera
	{
		public bool system = false;
		
		public float fieldOfView = 65;
		
		public virtual void Initialize()
		{
		}
		
		public virtual void Changed()
		{
			_camera.fieldOfView = fieldOfView;
		}
		
		public virtual void Update()
		{
		}
		
		public virtual void Close()
		{
		}
	}
	
	[System.Serializable]
	public class ThirdPersonCamera1 : DefaultCamera
	{
		public float positionFadeTime					= 0.03f;
		
		public float rotationFadeTime					= 0.07f;
		public float rotationFadeReductionTime;
		public float rotationFadeTimeReductionBySpeedRatio	= 0.002f;
		
		public float speedFollow						= 45;
		public float leanFollow						= 2;
		
		public Vector3 basePositionOffset				= Vector3Tool.zero;
		public float baseXAngleFadeTime					= 0.25f;
		
		public float actionAngle							= -18f;
		
		public float willyHeight						= 1f;
		
		public AnimationCurve depthGraph;
		public float depthRatio;
		
		public float depth;
		
		public float height;
		public float heightRatio;
		
		public float leanYAngle						= 30;
		
		public Vector3 positionOffset						= Vector3Tool.zero;
		
		public CameraWave cameraWave;
		
		public Vector3 UIActionPosition					= Vector3.zero;
		public float UIActionRotationRange				= -10f;
		
		public float UIActionScaleRatio					= 1f;
		
		private Vector3 _position = Vector3Tool.zero;
		private Quaternion _rotation = QuaternionTool.identity;
		
		private float _topSpeed;
		private float _speed;
		private float _speedRatio;
		private float _leanRatio;
		
		private Vector3 _v = Vector3Tool.zero;
		
		private float _actionAngle;
		private float _xAngle;
		
		private float _depth;
		
		private float _cameraWave;
		
		
		public override void Initialize()
		{
			cameraWave.Initialize();
		}
		
		public override void Changed()
		{
			base.Changed();
			
			// The target is reset to the render's local origin and then offset, with z measured
			// from the rear wheel: offset z -3 and rear wheel z 0.7 translate it by -3.7.
			_target.parent = _motorbike.model.render;
			_target.localPosition = Vector3Tool.zero;
			_target.localEulerAngles = Vector3Tool.zero;
			_target.Translate(basePositionOffset.x, basePositionOffset.y, basePositionOffset.z - _motorbike.rearWheelPosition.z);
			
			_topSpeed = _motorbike.speed.totalTop;
			_speed = _motorbike.speed.now;
			_speedRatio = _speed / _topSpeed;
			_leanRatio = _motorbike.lean.nowRatio;
			
			_rotation = _target.rotation;
			
			_transform.localRotation = _rotation;
			// The pitch is taken through To180Angle before adding _initializeXAngle, which is then
			// zeroed so later mode changes add nothing.
			_xAngle = SingleTool.To180Angle(_transform.localEulerAngles.x) + _initializeXAngle;
			_initializeXAngle = 0;
			
			UI_Default_action.localPosition = UIActionPosition;
			
			// This multiplies the current scale: ratio 1.2 on scale 1 gives 1.2.
			UI_Default_actionLeft.localScale *= UIActionScaleRatio;
			UI_Default_actionRight.localScale *= UIActionScaleRatio;
		}
		
		public override void Update()
		{
			// Speed and lean ease toward the bike's values; with speedFollow 45 and a 0.016 s
			// frame, the factor is 0.72 of the gap, while leanFollow 2 gives 0.032.
			_speed = SingleTool.Lerp(_speed, _motorbike.speed.now, speedFollow * _deltaTime);
			_speedRatio = _speed / _topSpeed;
			_leanRatio = SingleTool.Lerp(_leanRatio, _motorbike.lean.nowRatio, leanFollow * _deltaTime);
			
			_position = _target.position;
			_transform.localPosition = _position;
			
			// Rotation lag shrinks with speed: 0.07 - 20 * 0.002 = 0.03 s at speed 20. At 35 or
			// more it reaches 0, and the camera copies the target rotation outright.
			rotationFadeReductionTime = rotationFadeTime - _motorbike.speed.now * rotationFadeTimeReductionBySpeedRatio;
			_rotation = rotationFadeReductionTime <= 0 ? _target.rotation : QuaternionTool.Lerp(_rotation, _target.rotation, _deltaTime / rotationFadeReductionTime);
			_transform.localRotation = _rotation;
			
			_actionAngle = actionAngle * _leanRatio;
			
			_v = _transform.localEulerAngles;
			// Pitch eases toward the target pitch over baseXAngleFadeTime, and roll is zeroed so
			// the later Rotate sets it from lean alone.
			_v.x = _xAngle = SingleTool.Lerp(_xAngle, SingleTool.To180Angle(_v.x), _deltaTime / baseXAngleFadeTime);
			_v.z = 0;
			_transform.localEulerAngles = _v;
			
			_depth = depthGraph.Evaluate(_speedRatio);
			// depthGraph maps the speed ratio to a value that raises and pulls back the camera in
			// local space, with willy lift added to height, before it turns back toward the target
			// position.
			_transform.Translate(0, height + _depth * heightRatio + willyHeight * _motorbike.willy.nowRatio, depth + _depth * depthRatio);
			_transform.LookAt(_position);
			
			_cameraWave = cameraWave.Get(_deltaTime, _motorbike.speed.now);
			
			_v.x = 0;
			// Yaw gets the wave plus lean yaw, and roll gets actionAngle scaled by lean (-18 * 0.5
			// = -9 at half lean).
			_v.y = _cameraWave + leanYAngle * _leanRatio;
			_v.z = _actionAngle;
			_transform.Rotate(_v);
			
			_transform.Translate(positionOffset, Space.Self);
			
			_v.x = 0;
			_v.y = _cameraWave;
			// The UI action element is tilted by the same wave plus a lean-scaled roll.
			_v.z = _cameraWave + UIActionRotationRange * _leanRatio;
			UI_Default_action.localEulerAngles = _v;
		}
		
		public override void Close()
		{
			UI_Default_actionTransform.Set(UI_Default_action);
			UI_Default_actionLeftTransform.Set(UI_Default_actionLeft);
			UI_Default_actionRightTransform.Set(UI_Default_actionRight);
		}
	}
	
	[System.Serializable]
	public class ThirdPersonCamera2 : DefaultCamera
	{
		public float positionFadeTime					= 0.03f;
		
		public float rotationFadeTime					= 0.07f;
		
		public float speedFollow						= 45;
		public float leanFollow						= 2;
		
		public Vector3 basePositionOffset				= Vector3Tool.zero;
		public float baseXAngleFadeTime					= 0.25f;
		
		public Vector3 actionAngle						= Vector3Tool.zero;
		public float actionHeight						= -0.25f;
		
		public AnimationCurve depthGraph;
		
		public float heightOffset;
		
		public float leanYAngle						= 30;
		public float xAngle;
		
		public CameraWave cameraWave;
		
		public float UIActionWidthSpace					= 0f;
		
		public float UIActionPositionRange				= 10f;
		public float UIActionRotationRange				= -5f;
		
		private Quaternion _rotation = QuaternionTool.identity;
		
		
		private float _topSpeed;
		private float _speed;
		private float _speedRatio;
		private float _leanRatio;
		private float _uLeanRatio;
		private Vector3 _actionAngle = Vector3Tool.zero;
		
		private Vector3 _v = Vector3Tool.zero;
		
		private float _xAngle;
		
		private float _cameraWave;
		
		
		public override void Initialize()
		{
			cameraWave.Initialize();
		}
		
		public override void Changed()
		{
			base.Changed();
			
			_target.parent = _motorbike.model.render;
			_target.localPosition = Vector3Tool.zero;
			_target.localEulerAngles = Vector3Tool.zero;
			_target.Translate(basePositionOffset.x, basePositionOffset.y, basePositionOffset.z - _motorbike.rearWheelPosition.z);
			
			_topSpeed = _motorbike.speed.totalTop;
			_speed = _motorbike.speed.now;
			_speedRatio = _speed / _topSpeed;
			_leanRatio = _motorbike.lean.nowRatio;
			
			_rotation = _target.rotation;
			
			_transform.localRotation = _rotation;
			_xAngle = SingleTool.To180Angle(_transform.localEulerAngles.x) + _initializeXAngle;
			_initializeXAngle = 0;
			
			// The left and right UI elements are spread apart by UIActionWidthSpace from their
			// current positions.
			_v = UI_Default_actionLeft.localPosition;
			_v.x -= UIActionWidthSpace;
			UI_Default_actionLeft.localPosition = _v;
			
			_v = UI_Default_actionRight.localPosition;
			_v.x += UIActionWidthSpace;
			UI_Default_actionRight.localPosition = _v;
		}
		
		public override void Update()
		{
			_speed = SingleTool.Lerp(_speed, _motorbike.speed.now, speedFollow * _deltaTime);
			_speedRatio = _speed / _topSpeed;
			_leanRatio = SingleTool.Lerp(_leanRatio, _motorbike.lean.nowRatio, leanFollow * _deltaTime);
			// Absolute lean, so leaning either way lowers the camera by actionHeight.
			_uLeanRatio = _leanRatio >= 0 ? _leanRatio : _leanRatio * -1;
			
			_transform.localPosition = _target.position;
			
			_rotation = QuaternionTool.Lerp(_rotation, _target.rotation, _deltaTime / rotationFadeTime);
			_transform.localRotation = _rotation;
			
			_actionAngle = actionAngle * _leanRatio;
			
			_v = _transform.localEulerAngles;
			_v.x = _xAngle = SingleTool.Lerp(_xAngle, SingleTool.To180Angle(_v.x), _deltaTime / baseXAngleFadeTime);
			_v.y += _actionAngle.y;
			_v.z = 0;
			_transform.localEulerAngles = _v;
			
			// The depth comes straight from depthGraph at the speed ratio; there is no LookAt
			// afterwards, so the Rotate below sets the final view, with xAngle as extra pitch.
			_transform.Translate(0, heightOffset + actionHeight * _uLeanRatio, depthGraph.Evaluate(_speedRatio));
			
			_cameraWave = cameraWave.Get(_deltaTime, _motorbike.speed.now);
			
			_v.x = xAngle;
			_v.y = _cameraWave + leanYAngle * _leanRatio;
			_v.z = _actionAngle.z;
			_transform.Rotate(_v);
			
			// Lean 0.5 with range 10 shifts the UI element 5 units along x.
			_v.x = UIActionPositionRange * _leanRatio;
			_v.y = 0;
			_v.z = 0;
			UI_Default_action.localPosition = _v;
			
			_v.x = 0;
			_v.y = _cameraWave;
			_v.z = _cameraWave + UIActionRotationRange *_leanRatio;
			UI_Default_action.localEulerAngles = _v;
		}
		
		public override void Close()
		{
			UI_Default_actionTransform.Set(UI_Default_action);
			UI_Default_actionLeftTransform.Set(UI_Default_actionLeft);
			UI_Default_actionRightTransform.Set(UI_Default_actionRight);
		}
	}
	
	[System.Serializable]
	public class ThirdPersonFixCamera1 : DefaultCamera
	{
		public Vector3 basePositionOffset				= Vector3Tool.zero;
		
		public Vector3 positionOffset						= Vector3Tool.zero;
		public Vector3 translatePositionOffset			= Vector3Tool.zero;
		
		public CameraWave cameraWave;
		
		public float UIActionScaleRatio					= 1f;
		
		private Vector3 _v = Vector3Tool.zero;
		
		private float _cameraWave;
		
		
		public override void Initialize()
		{
			cameraWave.Initialize();
		}
		
		public override void Changed()
		{
			base.Changed();
			
			_target.parent = _motorbike.model.render;
			_target.localPosition = Vector3Tool.zero;
			_target.localEulerAngles = Vector3Tool.zero;
			_target.Translate(basePositionOffset.x, basePositionOffset.y, basePositionOffset.z - _motorbike.rearWheelPosition.z);
			
			UI_Default_actionLeft.localScale *= UIActionScaleRatio;
			UI_Default_actionRight.localScale *= UIActionScaleRatio;
		}
		
		public override void Update()
		{
			_transform.localPosition = _target.position;
			_transform.localRotation = _target.rotation;
			
			// The target position is kept before offsetting, so the camera moves by positionOffset
			// along world-space axes and then looks back at that point before the local translate.
			_v = _transform.localPosition;
			
			_transform.localPosition = _v + positionOffset;
			
			_transform.LookAt(_v);
			
			_transform.Translate(translatePositionOffset);
			
			_cameraWave = cameraWave.Get(_deltaTime, _motorbike.speed.now);
			
			_v.x = 0;
			_v.y = _cameraWave;
			_v.z = 0;
			_transform.Rotate(_v);
		}
		
		public override void Close()
		{
			UI_Default_actionLeftTransform.Set(UI_Default_actionLeft);
			UI_Default_actionRightTransform.Set(UI_Default_actionRight);
		}
	}
	
	[System.Serializable]
	public class ThirdPersonFixCamera2 : DefaultCamera
	{
		public Vector3 basePositionOffset = Vector3Tool.zero;
		public Vector3 translatePositionOffset1 = Vector3Tool.zero;
		public Vector3 translatePositionOffset2 = Vector3Tool.zero;
		
		public CameraWave cameraWave;
		
		public float UIActionScaleRatio = 1f;
		
		private Vector3 _v = Vector3Tool.zero;
		
		private float _cameraWave;
		
		
		public override void Initialize()
		{
			cameraWave.Initialize();
		}
		
		public override void Changed()
		{
			base.Changed();
			
			_target.parent = _motorbike.model.render;
			_target.localPosition = Vector3Tool.zero;
			_target.localEulerAngles = Vector3Tool.zero;
			_target.Translate(basePositionOffset.x, basePositionOffset.y, basePositionOffset.z - _motorbike.rearWheelPosition.z);
			
			UI_Default_actionLeft.localScale *= UIActionScaleRatio;
			UI_Default_actionRight.localScale *= UIActionScaleRatio;
		}
		
		public override void Update()
		{
			_transform.localPosition = _target.position;
			_transform.localRotation = _target.rotation;
			
			_transform.Translate(translatePositionOffset1);
			
			_transform.LookAt(_target.position);
			
			_transform.Translate(translatePositionOffset2);
			
			_cameraWave = cameraWave.Get(_deltaTime, _motorbike.speed.now);
			
			_v.x = 0;
			_v.y = _cameraWave;
			_v.z = 0;
			_transform.Rotate(_v);
		}
		
		public override void Close()
		{
			UI_Default_actionLeftTransform.Set(UI_Default_actionLeft);
			UI_Default_actionRightTransform.Set(UI_Default_actionRight);
		}
	}
	
	[System.Serializable]
	public class CameraWave
	{
		static public readonly float AMPLITUDE_MAX_SPEED = 300;
		
		[Tooltip("기본 파형")]
		public AnimationCurve baseWaveGraph;
		[Tooltip("주파수 배율")]
		public float frequency							= 20f;
		[Tooltip("속도비 진폭 배율 그래프")]
		public AnimationCurve amplitudeGraph;
		[Tooltip("진폭 배율")]
		public float amplitude							= 1f;
		
		private floatRandomBox _amplitudeRatioUpdateTimeRandomBox;
		
		private TimeCount _amplitudeRatioUpdateTimeCount = new TimeCount(3f, true);
		
		private float _amplitudeRatio = 1f;
		
		private TimeLoop _timeLoop = new TimeLoop(3f);
		
		
		public void Initialize()
		{
			// Get uses this random box whenever the timer fires, so Initialize must run before the
			// first Get.
			_amplitudeRatioUpdateTimeRandomBox	= new floatRandomBox(0.1f, 1f, 50);
		}
		
		/// <summary>
		/// When the timer fires, the next interval is drawn from the 0.1 to 1 box and the ratio
		/// resets to 1; otherwise the ratio eases toward 0 by deltaTime/2 per call. The result is
		/// the base wave at a looping time advanced by deltaTime*frequency, times the amplitude
		/// curve at speed/300 (0.5 at speed 150), amplitude and the ratio.
		/// </summary>
		public float Get(float deltaTime, float speed)
		{
			if(_amplitudeRatioUpdateTimeCount.Update(deltaTime) == true)
			{
				_amplitudeRatioUpdateTimeCount.checkTime	= _amplitudeRatioUpdateTimeRandomBox.random;
				
				_amplitudeRatio	= 1f;
			}
			else
			{
				_amplitudeRatio	= SingleTool.Lerp(_amplitudeRatio, 0f, deltaTime / 2f);
			}
			
			return baseWaveGraph.Evaluate(_timeLoop.Update(deltaTime * frequency)) * (amplitudeGraph.Evaluate(speed / AMPLITUDE_MAX_SPEED) * amplitude * _amplitudeRatio);
		}
	}
	
	/// <summary>
	/// Filled by Initialize in the fixed order described at selectCameraIndex.
	/// </summary>
	private DefaultCamera[] _cameras = new DefaultCamera[5];
	
	private DefaultCamera _selectCamera;
	
	private LensFlareHelper _lensFlare;
	
	protected void Start()
	{
		_lensFlare = GameObjectTool.Find<LensFlareHelper>("Lens Flare");
	}
	
	/// <summary>
	/// Skips frames with no bike model; otherwise stores the shared frame time before the active
	/// mode reads it, and drives the lens flare by hand.
	/// </summary>
	protected void LateUpdate()
	{
		if(_motorbike.model == null)
		{
			return;
		}
		
		_deltaTime = CTime.instance.deltaTime;
		
		_selectCamera.Update();
		
		if(_lensFlare != null)
		{
			_lensFlare.LateUpdate();
		}
	}
	
	/// <summary>
	/// Destroys any previous target before creating a new one. Passing -1 for selectCameraIndex
	/// keeps the current index. The UI snapshots are taken before ChangeCamera alters those
	/// transforms.
	/// </summary>
	public void Initialize(MotorbikeController motorbike, RiderController rider, int selectCameraIndex, Transform UI_Default_action, Transform UI_Default_actionLeft, Transform UI_Default_actionRight)
	{
		_transform = transform;
		
		_motorbike = motorbike;
		_camera = camera;
		
		if(_target != null)
		{
			GameObjectTool.Destroy(_target.gameObject);
		}
		
		_target = new GameObject("Camera Target").transform;
		
		{
			int i = 0;
			
			_cameras[i++] = thirdPersonCamera1;
			_cameras[i++] = thirdPersonCamera2;
			_cameras[i++] = thirdPersonCamera3;
			
			_cameras[i++] = thirdPersonFixCamera1;
			_cameras[i] = thirdPersonFixCamera2;
		}
		
		foreach(DefaultCamera camera in _cameras)
		{
			camera.Initialize();
		}
		
		if(selectCameraIndex != -1)
		{
			this.selectCameraIndex = selectCameraIndex;
		}
		
		_initializeXAngle = INITIALIZE_X_ANGLE;
		
		MotorbikeCamera.UI_Default_action = UI_Default_action;
		MotorbikeCamera.UI_Default_actionLeft = UI_Default_actionLeft;
		MotorbikeCamera.UI_Default_actionRight = UI_Default_actionRight;
		
		UI_Default_actionTransform = new TransformPRS(UI_Default_action);
		UI_Default_actionLeftTransform = new TransformPRS(UI_Default_actionLeft);
		UI_Default_actionRightTransform = new TransformPRS(UI_Default_actionRight);
		
		ChangeCamera(this.selectCameraIndex);
	}
	
	/// <summary>
	/// Advances with wrap-around (4 goes to 0), recursing past system modes unless system is true.
	/// </summary>
	public void ChangeCamera(bool system = false)
	{
		if(++selectCameraIndex >= _cameras.Length)
		{
			selectCameraIndex = 0;
		}
		
		DefaultCamera selectCamera = _cameras[selectCameraIndex];
		
		if(system == false && selectCamera.system == true)
		{
			ChangeCamera(system);
			
			return;
		}
		
		if(_selectCamera != null)
		{
			_selectCamera.Close();
		}
		
		_selectCamera = selectCamera;
		
		// Changed then Update place the camera in the same frame as the switch.
		_selectCamera.Changed();
		_selectCamera.Update();
	}
	
	/// <summary>
	/// Selects by index directly with no system check; like the cycling overload, it closes the old
	/// mode first.
	/// </summary>
	public void ChangeCamera(int index)
	{
		DefaultCamera selectCamera = _cameras[index];
		
		if(_selectCamera != null)
		{
			_selectCamera.Close();
		}
		
		_selectCamera = selectCamera;
		
		_selectCamera.Changed();
		_selectCamera.Update();
	}
}
