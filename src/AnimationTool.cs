/*
 * Poses a legacy animation clip at a fraction of its length and freezes it there, caching the last
 * clip's state between calls.
 */
using UnityEngine;

public static class AnimationTool
{
	static string _animationName;
	static AnimationState _animationState;
	static Animation _animation = null;
	public static void Motion(this Animation animation, string animationName, float t)
	{
		if (_animation != animation || _animationName != animationName)
		{
			_animation = animation;
			_animationName = animationName;
			_animationState = animation[animationName];
		}
		// A 2 s clip with t 0.25 is set to 0.5 s, and speed 0 holds it there.
		_animationState.time = _animationState.length * t;
		_animationState.speed = 0;
		animation.Play(animationName);
	}
}
