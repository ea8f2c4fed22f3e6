/*
 * Drives bone transforms from recorded BipMotion frames. Initialize calls SetCollectBips with the
 * root and name word and clears both base motions, so base1Motion and base2Motion, or baseMotion,
 * which sets both, must be assigned before MixMotion. For each bone a target is built by
 * crossfading base1 and base2 at the current frame and then applying offsetMotion. The bone is
 * blended toward that target from either its current local pose or a third motion's frame.
 * FixMotion only adds the offset on top of the pose the bones already have.
 */
using UnityEngine;

[System.Serializable]
public class BipController : BipManager
{
	private Transform _bipTransform;

	public BipMotion baseMotion
	{
		set
		{
			base1Motion = base2Motion = value;
		}
	}

	public BipMotion base1Motion;
	public BipMotion base2Motion;
	public BipFrame offsetMotion = new BipFrame();

	private BipFrame _baseBipFrame;
	private BipData _baseBipData;

	private BipFrame _base1BipFrame;
	private BipData _base1BipData;
	private BipFrame _base2BipFrame;
	private BipData _base2BipData;
	private BipData _offsetBipData;

	private float _baseMotionFrameRatio;
	private int _baseMotionFrame;
	[HideInInspector]
	public float base1ToBase2CrossFadeRatio;
	private int _f;

	public float baseMotionFrameRatio
	{
		get
		{
			return _baseMotionFrameRatio;
		}
		set
		{
			// The frame index is recomputed only when the ratio changes, and always from
			// base1Motion, so base2Motion needs at least as many frames or indexing it throws.
			if (_baseMotionFrameRatio != value)
			{
				_baseMotionFrameRatio = value;

				_baseMotionFrame = GetFrameByRatio(base1Motion, _baseMotionFrameRatio);
			}
		}
	}

	public void Initialize (Transform root, string bipGameObjectFirstWord)
	{
		SetCollectBips (root, bipGameObjectFirstWord);

		base1Motion = null;
		base2Motion = null;
		// Set through the fields, bypassing the property, so _baseMotionFrame is reset alongside
		// it.
		_baseMotionFrameRatio = 0f;
		_baseMotionFrame = 0;
		base1ToBase2CrossFadeRatio = 0f;
	}
	public void MixMotion (float crossFadeRatio = 1f)
	{
		_base1BipFrame = base1Motion.bipFrames[_baseMotionFrame];
		_base2BipFrame = base2Motion.bipFrames[_baseMotionFrame];
		
		for (_f = 0; _f < BIP_SIZE; _f++)
		{
			_bipTransform = bips[_f];
			_base1BipData = _base1BipFrame.bipDatas[_f];
			_base2BipData = _base2BipFrame.bipDatas[_f];
			_offsetBipData = offsetMotion.bipDatas[_f];
			
			// At crossFadeRatio 1 the bone jumps to the target. At 0.25 it moves a quarter of the
			// way from its current pose on each call, so repeated calls ease toward it.
			_bipTransform.localPosition = Vector3Tool.Lerp(
				_bipTransform.localPosition,
				Vector3Tool.Lerp(_base1BipData.position, _base2BipData.position, base1ToBase2CrossFadeRatio) + _offsetBipData.position,
				crossFadeRatio);
			// The offset rotation is multiplied on the right, so it applies in the bone's local
			// frame after the crossfade.
			_bipTransform.localRotation = QuaternionTool.Lerp(
				_bipTransform.localRotation,
				QuaternionTool.Lerp(_base1BipData.rotation, _base2BipData.rotation, base1ToBase2CrossFadeRatio) * _offsetBipData.rotation,
				crossFadeRatio);
		}
	}
	public void MixMotion (BipMotion baseMotion, int baseMotionFrame, float crossFadeRatio = 1f)
	{
		// The blend starts from the given motion's frame instead of the bone's current pose. The
		// target still uses the stored _baseMotionFrame, not the baseMotionFrame argument.
		_baseBipFrame = baseMotion.bipFrames[baseMotionFrame];
		_base1BipFrame = base1Motion.bipFrames[_baseMotionFrame];
		_base2BipFrame = base2Motion.bipFrames[_baseMotionFrame];
		
		for (_f = 0; _f < BIP_SIZE; _f++)
		{
			_bipTransform = bips[_f];
			_baseBipData = _baseBipFrame.bipDatas[_f];
			_base1BipData = _base1BipFrame.bipDatas[_f];
			_base2BipData = _base2BipFrame.bipDatas[_f];
			_offsetBipData = offsetMotion.bipDatas[_f];
			
			_bipTransform.localPosition = Vector3Tool.Lerp(
				_baseBipData.position,
				Vector3Tool.Lerp(_base1BipData.position, _base2BipData.position, base1ToBase2CrossFadeRatio) + _offsetBipData.position,
				crossFadeRatio);
			_bipTransform.localRotation = QuaternionTool.Lerp(
				_baseBipData.rotation,
				QuaternionTool.Lerp(_base1BipData.rotation, _base2BipData.rotation, base1ToBase2CrossFadeRatio) * _offsetBipData.rotation,
				crossFadeRatio);
		}
	}
	public void FixMotion ()
	{
		for (_f = 0; _f < BIP_SIZE; _f++)
		{
			_bipTransform = bips[_f];
			_offsetBipData = offsetMotion.bipDatas[_f];
			
			// This is additive, so calling it twice on the same pose applies the offset twice.
			_bipTransform.localPosition += _offsetBipData.position;
			_bipTransform.localRotation *= _offsetBipData.rotation;
		}
	}
}
