/*
 * Each frame after other updates, places this object behind and above the target in the target's
 * own axes, aims it at the target, then adds a fixed Euler rotation.
 */
using UnityEngine;

public class TrackBuildRCamera : MonoBehaviour
{
	[SerializeField]
	private Transform target;
	[SerializeField]
	private float distance = 4.5f;
	[SerializeField]
	private float height = 2f;
	[SerializeField]
	private Vector3 modifyAngle = Vector3.zero;

	private void LateUpdate()
	{
		if (target != null)
		{
			// The offset follows the target's local axes. With the defaults 4.5 and 2, a target at
			// the origin facing +Z puts the camera at (0, 2, -4.5).
			Vector3 currentPostion = target.position - (target.forward * distance) + (target.up * height);
			Vector3 direction = target.position - currentPostion;

			Quaternion targetRotation = Quaternion.LookRotation(direction, target.up);

			// Modify the camera angle with a rotation.
			Quaternion modifyRotation = Quaternion.Euler(modifyAngle);


			transform.position = currentPostion;
			// modifyRotation is multiplied on the right, so the extra angle turns about the
			// camera's own axes rather than world axes.
			transform.rotation = targetRotation * modifyRotation;
		}
	}
}
