/*
 * Binds one racer's motorbike, rider and input controller. InitializePlay sets up the motorbike at
 * its start position, attaches the rider to it, then installs the input, whose events steer the
 * rider. InitializeInput can later swap in another controller.
 */
using UnityEngine;


public class LinkController {
	public MotorbikeController motorbike;
	public RiderController rider;
	public InputController input;
	public AIController AI;
	
	/// <summary>
	/// The private constructor makes InitializePlay the only way to build a link.
	/// </summary>
	private LinkController() {}
	
	public static LinkController InitializePlay(MotorbikeController motorbike, int motorbikePositionIndex, Vector3 motorbikePosition, Vector3 motorbikeForward, RiderController rider, InputController input, bool user) {
		LinkController result = new LinkController();
		result.motorbike = motorbike;
		result.rider = rider;
		
		motorbike.InitializePlay(motorbikePosition, motorbikeForward, user);
		rider.InitializePlay(motorbike);
		result.InitializeInput(motorbikePositionIndex, input);
		
		return result;
	}
	
	public void InitializeInput(int motorbikePositionIndex, InputController input) {
		// A previous controller's GameObject is destroyed before the new one takes its place.
		if(this.input != null) { GameObjectTool.Destroy(this.input.gameObject); }
		this.input = input;
		AI = input as AIController;
		// Earlier subscribers are dropped, so this rider's handler is the only one left.
		if(input.onInput != null) {
			input.onInput = null;
		}
		// Throttle and brake share one signed axis; Handle sets the steering target; any other
		// code is ignored.
		input.onInput += delegate(InputController.InputCode inputCode, float value) {
			switch(inputCode) {
			case InputController.InputCode.AcceleratorBrake:
				rider.acceleratorBrake = value;
				break;
			case InputController.InputCode.Handle:
				rider.handleTarget = value;
				break;
			}
		};
		// Called after subscribing, so any input sent during Initialize already reaches the rider.
		input.Initialize(motorbikePositionIndex, motorbike);
	}
}
