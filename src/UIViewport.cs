/*
 * Each LateUpdate, projects two marker transforms through the source camera to screen space and
 * fits this camera's normalized viewport and orthographic size to the area between them. The
 * camera is switched off while the top-left marker is inactive.
 */
using UnityEngine;

/// <summary>
/// Simple script that makes it possible to show a non-scaled camera in the viewport given some transform's bounds.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Viewport rects start at the bottom-left, so y comes from bottomRight. For
				// example, on a 1000x500 screen with tl (100,400) and br (300,100), the rect is
				// (0.1, 0.2, 0.2, 0.6).
				var rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				// Scaling by the height fraction keeps world scale unchanged, so a 0.6 height
				// gives a size of 0.6 times fullSize.
				var size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else mCam.enabled = false;
		}
	}
}
