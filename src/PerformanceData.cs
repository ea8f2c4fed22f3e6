/*
 * Inspector data for a performance item: four handling stats plus an integer mileage.
 */
using UnityEngine;

public class PerformanceData : GameObjectData {
	[Tooltip("속도")]
	public float speed;
	[Tooltip("토크")]
	public float torque;
	[Tooltip("커브")]
	public float curve;
	[Tooltip("브레이크")]
	public float brake;
	[Tooltip("마일리지")]
	public int mileage;
}
