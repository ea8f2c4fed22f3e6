/*
 * Component that only holds a serialized list of animation curves.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationCurveClipboard : MonoBehaviour
{
	public List<AnimationCurve> animationCurves;
}
