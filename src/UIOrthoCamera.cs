/*
 * Keeps the camera orthographic, sizing it each frame to half its viewport height in pixels,
 * multiplied by the transform's lossy Y scale.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	void Update ()
	{
		float y0 = mCam.rect.yMin * Screen.height;
		float y1 = mCam.rect.yMax * Screen.height;
		// For example, a full-height viewport on a 1080-pixel screen at scale 1 gives 540.
		float halfSize = (y1 - y0) * 0.5f * mTrans.lossyScale.y;
		if (!Mathf.Approximately(mCam.orthographicSize, halfSize))
		{
			mCam.orthographicSize = halfSize;
		}
	}
}
