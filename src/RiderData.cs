/*
 * Game object data that adds a reference to the rider's controller.
 */
using UnityEngine;

public class RiderData : GameObjectData {
	[Tooltip("조정장치")]
	public RiderController controller;
}
