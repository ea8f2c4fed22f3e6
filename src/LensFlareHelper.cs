/*
 * Each LateUpdate places this object at target's local position plus offset. Ticking update in the
 * inspector recomputes offset on the next gizmo draw: the object is placed at target, turned away
 * from updateLight's forward, pushed updateDistance along that facing, and lifted updateHeight
 * above target.
 */
using UnityEngine;

public class LensFlareHelper : MonoBehaviour {
	public Transform target;
	public Transform updateLight;
	public Vector3 offset = Vector3Tool.zero;
	public float updateDistance = 30;
	public float updateHeight = 5;
	public bool update;

	private Transform _transform;

	protected void Awake(){
		_transform = transform;
	}

	public void LateUpdate(){
		_transform.localPosition = target.localPosition + offset;
	}

	protected void OnDrawGizmos(){
		if(update){
			// The flag is cleared first so the placement runs once per tick, even when a reference
			// is missing.
			update = false;
			if(target == null || updateLight == null)
				return;

			transform.localPosition = target.localPosition;
			transform.forward = -updateLight.forward;
			transform.Translate(0, 0, updateDistance);
			transform.up = Vector3Tool.up;
			TransformTool.LocalPositionY(transform, target.localPosition.y + updateHeight);

			offset = transform.localPosition - target.localPosition;
		}
	}
}
