/*
 * Casts a physics ray along the movement from before to now. Calculate must run after both are
 * set, so that direction and distance are current. Raycast then stores the result in hit and
 * hited.
 */
using System;
using UnityEngine;

[Serializable]
public class Vector3Raycast {
	public Vector3 before = Vector3Tool.zero;
	public Vector3 now = Vector3Tool.zero;

	public Vector3 direction = Vector3Tool.zero;
	public RaycastHit hit = default(RaycastHit);
	
	public bool hited = false;
	public float distance = 0;

	public void Reset () {
		before = Vector3Tool.zero;
		now = Vector3Tool.zero;
		direction = Vector3Tool.zero;

		hited = false;
		distance = 0;
	}

	/// <summary>
	/// distanceOffset lengthens the ray, so a move of 2 units with an offset of 0.5 casts 2.5.
	/// </summary>
	public void Calculate (float distanceOffset = 0) {
		direction = now - before;
		distance = direction.magnitude + distanceOffset;
		direction = Vector3Tool.normalize(direction);
	}
	
	public bool Raycast (int layerMask) {
		return hited = Physics.Raycast(before, direction, out hit, distance, layerMask);
	}

	public bool Raycast (float distanceOffset, int layerMask) {
		return hited = Physics.Raycast(before, direction, out hit, distance + distanceOffset, layerMask);
	}
}
