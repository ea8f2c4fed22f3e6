/*
 * Exposes Quaternion.identity as a static field and Quaternion.Lerp as an extension call on the
 * start rotation.
 */
using UnityEngine;

public static class QuaternionTool {
	
	public static readonly Quaternion identity = Quaternion.identity;
	
	public static Quaternion Lerp (this Quaternion baseQuaternion, Quaternion targetQuaternion, float t) {
		return Quaternion.Lerp(baseQuaternion, targetQuaternion, t);
	}
}
