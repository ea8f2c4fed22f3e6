/*
 * Applies the graphics quality setting to the in-game camera: fog, far clip distance, lens flare
 * layer and bloom. Awake publishes the component as the static instance and applies the settings
 * once; Initialize can be called again after the setting changes.
 */
using UnityEngine;


public class InGameCameraEffect : MonoBehaviour {
	public Camera camera;
	public MotorbikeCamera motorbikeCamera;
	public Behaviour flareLayer;
	public MonoBehaviour fastBloom;
	public MonoBehaviour blur;
	
	public static InGameCameraEffect instance = null;
	
	/// <summary>
	/// On VeryLow and Low the setter does nothing, so the getter keeps reporting the blur's
	/// previous state.
	/// </summary>
	public bool blurEnable {
		get {
			return blur.enabled;
		}
		set {
			switch(GameSetting.instance.graphics) {
			case GameSetting.Graphics.Medium:
			case GameSetting.Graphics.High:
				blur.enabled = value;
				break;
			}
		}
	}
	
	
	protected void Awake() {
		instance = this;
		
		Initialize();
	}
	
	public void Initialize() {
		switch(GameSetting.instance.graphics) {
		case GameSetting.Graphics.VeryLow:
			RenderSettings.fog = false;
			// Far clip grows with quality: 500 on VeryLow, 750 on Low, 1000 on Medium, 1500 on
			// High.
			camera.farClipPlane = 500f;
			
			flareLayer.enabled = false;
			fastBloom.enabled = false;
			break;
		case GameSetting.Graphics.Low:
			RenderSettings.fog = true;
			camera.farClipPlane = 750f;
			
			flareLayer.enabled = false;
			fastBloom.enabled = false;
			break;
		case GameSetting.Graphics.Medium:
			RenderSettings.fog = true;
			camera.farClipPlane = 1000f;
			
			flareLayer.enabled = true;
			fastBloom.enabled = true;
			break;
		case GameSetting.Graphics.High:
		// Any graphics value not listed above gets the High settings.
		default:
			RenderSettings.fog = true;
			camera.farClipPlane = 1500f;
			
			flareLayer.enabled = true;
			fastBloom.enabled = true;
			break;
		}
	}
}
