/*
 * Mirrors a boolean onto this object's Renderer, copying its starting enabled state and writing
 * only when the value changes.
 */
using UnityEngine;


[DisallowMultipleComponent]
public class BrakeLightController : MonoBehaviour {
	private Renderer _renderer;
	private bool _active = true;
	
	
	public bool active { get { return _active; } set { if(_active != value) { _renderer.enabled = _active = value; } } }
	
	protected void Awake() {
		_renderer = renderer;
		
		_active = _renderer.enabled;
	}
}
