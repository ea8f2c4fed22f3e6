// Stand-in for the Camera Path plugin's bezier animator (nothing is animated here): Play moves nothing and the path has ended at once.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
	public Transform animationTarget;

	public void Play() { }
	public void Stop() { }
}
