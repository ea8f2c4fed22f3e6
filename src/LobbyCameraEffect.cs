/*
 * Runs the lobby camera rig. Each frame Update eases the background camera's field of view and the
 * AutoTouchRotationZoom base position, rotation and start angle toward the public target fields,
 * and the actor camera copies the background's field of view. UpdateNow jumps to the targets
 * without easing. Graphics quality picks between one camera that draws every layer and a split
 * setup where the background camera draws only background layers while the actor camera draws the
 * rest with a background blur. On Medium and High, blurEnable switches between the split setup and
 * a full-screen blur on one camera.
 */
using UnityEngine;


public class LobbyCameraEffect : MonoBehaviour {
	public Camera backgroundCamera;
	public Camera actorCamera;
	public AutoTouchRotationZoom autoTouchRotationZoom;
	public Behaviour flareLayer;
	public MonoBehaviour fastBloom;
	public MonoBehaviour actorBackgroundBlur;
	public MonoBehaviour allBlur;
	
	public static LobbyCameraEffect instance = null;
	
	/// <summary>
	/// These properties pass straight through to AutoTouchRotationZoom; autoRotation can only be
	/// set.
	/// </summary>
	public bool autoRotation { set { autoTouchRotationZoom.SetAutoRotation(value); } }
	public Transform touchRotationArea { get { return autoTouchRotationZoom.activeTarget; } }
	public bool touchRotation { get { return autoTouchRotationZoom.rotation; } set { autoTouchRotationZoom.rotation = value; } }
	public floatMinMax touchRotationXLimit { get { return autoTouchRotationZoom.touchRotationXLimit; } }
	public bool touchZoom { get { return autoTouchRotationZoom.zoom; } set { autoTouchRotationZoom.zoom = value; } }
	
	public Vector3 touchZoomPositionOffset { get { return autoTouchRotationZoom.touchZoomPositionOffset; } set { autoTouchRotationZoom.touchZoomPositionOffset = value; } }
	
	private float _deltaTime;
	
	/// <summary>
	/// Each frame's blend factor is rate times delta time: 6 at a 1/60 second frame gives 0.1.
	/// </summary>
	public float FOV_FOLLOW = 6f;
	public float POSITION_FOLLOW = 6f;
	public float ROTATION_FOLLOW = 6f;
	
	/// <summary>
	/// The background-only mask is used when the actor camera is active; the all-layer mask when
	/// the background camera draws everything.
	/// </summary>
	public LayerMask backgruondOnlyLayerMask = default(LayerMask);
	public LayerMask allLayerMask = default(LayerMask);
	
	public float fieldOfView = 40f;
	public Vector3 basePosition = Vector3Tool.zero;
	public Vector3 baseRotation = Vector3Tool.zero;
	public float beginRotationAngle = -45f;
	
	public bool noneRotationXZoom = true;
	
	/// <summary>
	/// True gives one camera with the whole view blurred; false restores the split cameras with
	/// only the actor background blurred. The getter reports the full-screen blur alone.
	/// </summary>
	public bool blurEnable {
		get {
			return allBlur.enabled;
		}
		set {
			switch(GameSetting.instance.graphics) {
			case GameSetting.Graphics.Medium:
			case GameSetting.Graphics.High:
				if(!value) {
					backgroundCamera.cullingMask = backgruondOnlyLayerMask;
					actorCamera.gameObject.SetActive(true);
					actorBackgroundBlur.enabled = true;
					allBlur.enabled = false;
				} else {
					backgroundCamera.cullingMask = allLayerMask;
					actorCamera.gameObject.SetActive(false);
					actorBackgroundBlur.enabled = false;
					allBlur.enabled = true;
				}
				break;
			}
		}
	}
	
	
	protected void Awake() {
		instance = this;
		
		Initialize();
	}
	
	protected void Update() {
		_deltaTime = CTime.instance.deltaTime;
		backgroundCamera.fieldOfView = SingleTool.Lerp(backgroundCamera.fieldOfView, fieldOfView, FOV_FOLLOW * _deltaTime);
		// The actor camera is optional; when present it matches the background so both layers line
		// up.
		if(actorCamera != null) { actorCamera.fieldOfView = backgroundCamera.fieldOfView; }
		autoTouchRotationZoom.basePosition = Vector3Tool.Lerp(autoTouchRotationZoom.basePosition, basePosition, POSITION_FOLLOW * _deltaTime);
		autoTouchRotationZoom.baseRotation = Vector3Tool.Lerp(autoTouchRotationZoom.baseRotation, baseRotation, ROTATION_FOLLOW * _deltaTime);
		autoTouchRotationZoom.beginRotationAngle = SingleTool.Lerp(autoTouchRotationZoom.beginRotationAngle, beginRotationAngle, ROTATION_FOLLOW * _deltaTime);
		
		// While set, touch pitch and zoom drift back to 0 at the follow rates.
		if(noneRotationXZoom) {
			autoTouchRotationZoom.touchRotation.x = SingleTool.Lerp(autoTouchRotationZoom.touchRotation.x, 0f, ROTATION_FOLLOW * _deltaTime);
			autoTouchRotationZoom.touchZoomRatio = SingleTool.Lerp(autoTouchRotationZoom.touchZoomRatio, 0f, POSITION_FOLLOW * _deltaTime);
		}
	}
	
	/// <summary>
	/// Touch rotation and zoom are left as they are; only the base values and field of view jump.
	/// </summary>
	public void UpdateNow() {
		if(actorCamera != null) { actorCamera.fieldOfView = fieldOfView; }
		backgroundCamera.fieldOfView = fieldOfView;
		autoTouchRotationZoom.basePosition = basePosition;
		autoTouchRotationZoom.baseRotation = baseRotation;
		autoTouchRotationZoom.beginRotationAngle = beginRotationAngle;
	}
	
	public void Initialize() {
		switch(GameSetting.instance.graphics) {
		case GameSetting.Graphics.VeryLow:
		case GameSetting.Graphics.Low:
			// Low settings run one camera with no blur, and only when an actor camera exists to
			// switch off.
			if(actorCamera != null) {
				backgroundCamera.cullingMask = allLayerMask;
				actorCamera.gameObject.SetActive(false);
				actorBackgroundBlur.enabled = false;
				allBlur.enabled = false;
			}
			
			RenderSettings.fog = true;
			// This is the camera of this component's own GameObject, not one of the two camera
			// fields.
			camera.farClipPlane = 750f;
			
			flareLayer.enabled = false;
			fastBloom.enabled = false;
			break;
		case GameSetting.Graphics.Medium:
			if(actorCamera != null) {
				backgroundCamera.cullingMask = backgruondOnlyLayerMask;
				actorCamera.gameObject.SetActive(true);
				actorBackgroundBlur.enabled = true;
				allBlur.enabled = false;
			}
			
			RenderSettings.fog = true;
			camera.farClipPlane = 1000f;
			
			flareLayer.enabled = true;
			fastBloom.enabled = true;
			break;
		case GameSetting.Graphics.High:
		// Any graphics value not listed above gets the High settings.
		default:
			if(actorCamera != null) {
				backgroundCamera.cullingMask = backgruondOnlyLayerMask;
				actorCamera.gameObject.SetActive(true);
				actorBackgroundBlur.enabled = true;
				allBlur.enabled = false;
			}
			
			RenderSettings.fog = true;
			camera.farClipPlane = 1500f;
			
			flareLayer.enabled = true;
			fastBloom.enabled = true;
			break;
		}
	}
}
