/*
 * Drives the front and rear tire skid controllers of one motorbike as a pair. Initialize detaches
 * this object to a fixed world placement, binds the front skid to the model's front-wheel bottom
 * point and the rear skid to the model root, then activates the object. The width and offset
 * setters write both controllers, and the brake calls fan out to both in the same order.
 */
using UnityEngine;


public class FrontRearTireSkidController : MonoBehaviour {
	public TireSkidController frontTireBrakeSkid;
	public TireSkidController rearTireBrakeSkid;
	
	
	public void Initialize(MotorbikeModel model) {
		Transform transform = base.transform;
		// Once unparented, local values are world values, so the next three lines put the object
		// at the world origin with no rotation and unit scale.
		transform.parent = null;
		transform.localPosition = Vector3Tool.zero;
		transform.localEulerAngles = Vector3Tool.zero;
		transform.localScale = Vector3Tool.one;
		
		frontTireBrakeSkid.source = model.position.frontWheelBottom;
		rearTireBrakeSkid.source = model.root;
		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The getters read only the front controller; the two stay equal only while they are set
	/// through these properties.
	/// </summary>
	public float brakeRightOffset { get { return frontTireBrakeSkid.rightOffset; } set { frontTireBrakeSkid.rightOffset = value; rearTireBrakeSkid.rightOffset = value; } }
	public float brakeWidth { get { return frontTireBrakeSkid.width; } set { frontTireBrakeSkid.width = value; rearTireBrakeSkid.width = value; } }
	
	public void AddBrake() {
		frontTireBrakeSkid.AddSkid();
		rearTireBrakeSkid.AddSkid();
	}
	
	public void UnactiveBrake() {
		frontTireBrakeSkid.Unactive();
		rearTireBrakeSkid.Unactive();
	}
}
