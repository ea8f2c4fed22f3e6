/*
 * On screens taller than the target layout, fills the extra space with a background and a scaled
 * logo sprite; when no letterbox is needed, it destroys both. The layout numbers live in static
 * fields and are recomputed only when the screen size changes, so later instances reuse them.
 */
using UnityEngine;

public class LetterboxController : MonoBehaviour {	
	/// <summary>
	/// Letterbox height, in target-resolution units, at which the logo is shown at full scale.
	/// </summary>
	public static readonly float CI_RESOLUTION			= 240f;

	// FIELD
    public GameObject background;
    public GameObject CI;
    public Show[] shows;
	public LayerMask cullingMask		= new LayerMask();

	private static int _screenWidth		= 0;
	private static int _screenHeight	= 0;
	private static bool _enable			= false;
	private static float _CIPositionY	= 0f;
	private static Vector3 _CIScale		= Vector3Tool.zero;

	// METHOD
	protected void Awake() {
		Show show	= null;
		foreach(var item in this.shows) {
			// Only the first entry marked Platform.All is used.
			if(item.platform == Platform.All) {
				show	= item;
				break;
			}
		}

		if(show == null) {
			GameObjectTool.Destroy(this.background);
			GameObjectTool.Destroy(this.CI);
			return;
		}
		
		// screen, positionY, scale
		if(_screenWidth != ScreenTool.width || _screenHeight != ScreenTool.height) {
			_screenWidth		= ScreenTool.width;
			_screenHeight		= ScreenTool.height;

			float targetResolutionWidth		= GameEnvironment.TARGET_RESOLUTION_WIDTH;
			float targetResolutionHeight	= GameEnvironment.TARGET_RESOLUTION_HEIGHT;

			// Scales the screen to the target width. For example, a 720x1280 target on a 1080x2400
			// screen gives scale 0.667, height 1600 and a letterbox of 320, so the letterbox is
			// enabled. The logo keeps full scale because 320 > 240, and Y is orthographicSize *
			// (1280 + 160) / 1600, that is, 0.9 of it.
			float scale						= targetResolutionWidth / _screenWidth;
			float screenResolutionHeight	= _screenHeight * scale;
		
			float letterBoxResolution		= screenResolutionHeight - targetResolutionHeight;
			
			_enable							= screenResolutionHeight > targetResolutionHeight;
			if(_enable) {
				_CIPositionY				= this.camera.orthographicSize * ((targetResolutionHeight + letterBoxResolution / 2f) / screenResolutionHeight);
				// A letterbox shorter than 240 shrinks the logo in proportion, so 120 gives half
				// scale.
				_CIScale					= this.CI.transform.localScale * (letterBoxResolution > CI_RESOLUTION ? 1f : letterBoxResolution / CI_RESOLUTION);
			}
		}

		if(_enable == false) {
			GameObjectTool.Destroy(this.background);
			GameObjectTool.Destroy(this.CI);
			return;
		}
		
		this.camera.cullingMask						= this.cullingMask;
		
		// Setting textures on sharedMaterial changes that material for every renderer using it.
		this.background.renderer.sharedMaterial.mainTexture		= show.background;
		this.CI.renderer.sharedMaterial.mainTexture				= show.CI;
		
		TransformTool.LocalPositionY(this.CI.transform, _CIPositionY);
		this.CI.transform.localScale							= _CIScale;

		this.background.SetActive(true);
	}

	// CLASS
	[System.Serializable]
	public class Show {
		[Tooltip("이름")]			public string name;
		[Tooltip("배경")]			public Texture2D background;
		[Tooltip("CI")]				public Texture2D CI;
		[Tooltip("플랫폼")]			public Platform platform = Platform.All;
	}
}
