/*
 * Holds inspector settings: a bone root, two animation clips, a bone-name prefix and a capture
 * frame count.
 */
using UnityEngine;

public class BipExportManager : MonoBehaviour {

	public GameObject bipRoot;
	
	public AnimationClip baseAnimationClip;
	public AnimationClip captureAnimationClip;

	public string bipGameObjectFirstWord = "Bip";
	public int captureFrameCount = 30;
}
