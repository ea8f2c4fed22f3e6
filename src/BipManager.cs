/*
 * Records and replays per-bone poses on a set of transforms. SetCollectBips fills bips with every
 * transform under a root whose name begins with a prefix. The BIP_* constants index both that
 * array and each frame's BipData array, so the collected order must line up with them. A BipMotion
 * holds frames, and each frame holds BIP_SIZE entries of local position and rotation.
 * MotionCapture copies transforms into capturedMotion, Motion writes a frame back, and CrossFade
 * blends toward or between frames; frame arguments pass through CheckFrame, and float ratios
 * become frames through GetFrameByRatio.
 */
using UnityEngine;

using System;

public class BipManager {

	public static readonly int BIP;

	/// <summary>
	/// Every pose loop without an index list walks this many entries, so bips must hold at least 31
	/// transforms.
	/// </summary>
	public static readonly int BIP_SIZE = 31;
	public static readonly int CAPTURE_MOTION_SIZE = 2;
	public static readonly int BIP_PELVIS = 1;
	public static readonly int BIP_SPINE = 2;
	public static readonly int BIP_L_THIGH = 3;
	public static readonly int BIP_L_CALF = 4;
	public static readonly int BIP_L_FOOT = 5;
	public static readonly int BIP_L_TOE0 = 6;
	public static readonly int BIP_R_THIGH = 7;
	public static readonly int BIP_R_CALF = 8;
	public static readonly int BIP_R_FOOT = 9;
	public static readonly int BIP_R_TOE0 = 10;
	public static readonly int BIP_SPINE1 = 11;
	public static readonly int BIP_SPINE2 = 12;
	public static readonly int BIP_NECK = 13;
	public static readonly int BIP_HEAD = 14;
	public static readonly int BIP_L_CLAVICLE = 15;
	public static readonly int BIP_L_UPPERARM = 16;
	public static readonly int BIP_L_FOREARM = 17;
	public static readonly int BIP_L_HAND = 18;
	public static readonly int BIP_L_FINGER0 = 19;
	public static readonly int BIP_L_FINGER01 = 20;
	public static readonly int BIP_L_FINGER1 = 21;
	public static readonly int BIP_L_FINGER11 = 22;
	public static readonly int BIP_R_CLAVICLE = 23;
	public static readonly int BIP_R_UPPERARM = 24;
	public static readonly int BIP_R_FOREARM = 25;
	public static readonly int BIP_R_HAND = 26;
	public static readonly int BIP_R_FINGER0 = 27;
	public static readonly int BIP_R_FINGER01 = 28;
	public static readonly int BIP_R_FINGER1 = 29;
	public static readonly int BIP_R_FINGER11 = 30;
	
	public Transform[] bips;
	
	/// <summary>
	/// Capture buffer of two unnamed frames, so MotionCapture can only write frames 0 and 1.
	/// </summary>
	public BipMotion capturedMotion = new BipMotion( null, CAPTURE_MOTION_SIZE );
	
	/// <summary>
	/// Seconds per frame, used by PlayMotion. The frameRate setter keeps it in step: for example,
	/// frameRate 30 gives about 0.0333.
	/// </summary>
	public float frameRatePerSec = 1f / 60f;
	
	private float _frameRate = 60f;
	public float frameRate{
		
		get{ return _frameRate; }
		set{
			
			_frameRate = value;
			frameRatePerSec = 1f / _frameRate;
		}
	}
	
	/// <summary>
	/// IndexOf returning 0 means the name starts with the prefix. Passing true also collects
	/// inactive objects, and the root itself is checked too. The result keeps
	/// GetComponentsInChildren order, which must match the BIP_* indices.
	/// </summary>
	public static Transform[] GetCollectBips( Transform root, string bipGameObjectFirstWord ){
		
		System.Collections.Generic.List< Transform > tmp = new System.Collections.Generic.List<Transform>();
		
		foreach( Transform t in root.GetComponentsInChildren<Transform>( true ) ){
			
			if( t.name.IndexOf( bipGameObjectFirstWord ) != 0 ){
				continue;
			}
			
			tmp.Add( t );
		}
		
		return tmp.ToArray();
	}
	
	public void SetCollectBips( Transform root, string bipGameObjectFirstWord ){
		
		bips = GetCollectBips( root, bipGameObjectFirstWord );
	}
	
	/// <summary>
	/// Clamps frame into the motion and reports whether the end is reached. With 10 frames the end
	/// is 9: 12 becomes 9 and returns true, 9 returns true, -3 becomes 0 and returns false, and 4
	/// returns false.
	/// </summary>
	private bool CheckFrame( BipMotion motion, ref int frame ){
		
		int endFrame = motion.bipFrames.Length - 1;
		
		if( frame > endFrame ){
			frame = endFrame;
			return true;
		}
		else if( frame >= endFrame ){
			return true;
		}
		else if( frame < 0 ){
			frame = 0;
		}
		
		return false;
	}
	
	/// <summary>
	/// The ratio is clamped to 0..1, scales the last index and is truncated. With 61 frames, 0.5
	/// gives 30; with 11 frames, 0.99 gives 9, so only a ratio of 1 reaches the last frame.
	/// </summary>
	public int GetFrameByRatio( BipMotion motion, float frameRatio ){
		
		if( frameRatio < 0 ){
			frameRatio = 0;
		}
		else if( frameRatio > 1 ){
			frameRatio = 1;
		}
		return (int)( ( motion.bipFrames.Length - 1 ) * frameRatio );
	}
	
	/// <summary>
	/// Skips CheckFrame, so frame must be 0 or 1.
	/// </summary>
	public void MotionCapture( int frame = 0 ){
		
		Transform tr;
		BipFrame bipFrame = capturedMotion.bipFrames[frame];
		
		BipData bipData;
		
		for( int i = 0; i < BIP_SIZE; ++i ){
			
			tr = bips[i];
			bipData = bipFrame.bipDatas[i];
			
			bipData.position = tr.localPosition;
			// eulerAngles is set before rotation because its setter rewrites rotation. Assigning
			// localRotation afterwards keeps the exact quaternion, while the Euler values stay
			// available for editing.
			bipData.eulerAngles = tr.localEulerAngles;
			bipData.rotation = tr.localRotation;
		}
	}
	
	/// <summary>
	/// Returns CheckFrame's end flag so a caller stepping through frames knows when to stop. Only
	/// position and rotation are applied; stored Euler values are not read.
	/// </summary>
	public bool Motion( BipMotion motion, int frame ){
		
		bool over = CheckFrame( motion, ref frame );

		Transform tr;
		BipFrame bipFrame = motion.bipFrames[frame];
		
		BipData bipData;
		for( int i = 0; i < BIP_SIZE; ++i ){
			
			tr = bips[i];
			bipData = bipFrame.bipDatas[i];
			
			tr.localPosition = bipData.position;
			tr.localRotation = bipData.rotation;
		}
		
		return over;
	}
		
	/// <summary>
	/// The params array holds BIP_* indices and shadows the field, hence this.bips. Each index
	/// selects both the transform and its data, and bones not listed keep their pose.
	/// </summary>
	public bool Motion( BipMotion motion, int frame, params int[] bips ){
		
		bool over = CheckFrame( motion, ref frame );
		
		int bip;
		Transform tr;
		BipFrame motionFrame = motion.bipFrames[frame];
		
		BipData bipData;
		
		for( int i = 0, max = bips.Length; i < max; ++i ){
			
			bip = bips[i];
			tr = this.bips[bip];
			bipData = motionFrame.bipDatas[bip];
			
			tr.localPosition = bipData.position;
			tr.localRotation = bipData.rotation;
		}
		
		return over;
	}
	
	public bool Motion( BipMotion motion, float frameRatio ){
		
		return Motion( motion, GetFrameByRatio( motion, frameRatio ) );
	}
	
	public bool Motion( BipMotion motion, float frameRatio, params int[] bips ){
		
		return Motion( motion, GetFrameByRatio( motion, frameRatio ), bips );
	}
	
	/// <summary>
	/// Applies the current frame and returns one frame period for a coroutine to yield. Null is
	/// returned once frame reaches the frame count, which marks the end of playback.
	/// </summary>
	public WaitForSeconds PlayMotion( BipMotion motion, ref int frame ){
		
		if( frame >= motion.bipFrames.Length ){
			return null;
		}
		
		// Post-increment: the current frame is shown, and the caller's variable moves on to the
		// next one.
		Motion( motion, frame++ );
		
		return new WaitForSeconds( frameRatePerSec );
	}
	
	/// <summary>
	/// Blends from each bone's present pose toward the target frame, so repeated calls with a fixed
	/// ratio keep closing part of the remaining gap. Only CheckFrame's clamping is used; its end
	/// flag is dropped.
	/// </summary>
	public void CrossFade( BipMotion targetMotion, int targetMotionFrame, float crossFadeRatio ){
		
		CheckFrame( targetMotion, ref targetMotionFrame );
		
		Transform tr;
		BipFrame targetBipFrame = targetMotion.bipFrames[targetMotionFrame];
		
		BipData bipData;
		
		for( int i = 0; i < BIP_SIZE; ++i ){

			tr = bips[i];
			bipData = targetBipFrame.bipDatas[i];
			
			tr.localPosition = Vector3Tool.Lerp( tr.localPosition, bipData.position, crossFadeRatio );
			tr.localRotation = QuaternionTool.Lerp( tr.localRotation, bipData.rotation, crossFadeRatio );
		}
	}
		
	public void CrossFade( BipMotion targetMotion, int targetMotionFrame, float crossFadeRatio, params int[] bips ){
		
		CheckFrame( targetMotion, ref targetMotionFrame );
		
		int bip;
		Transform tr;
		BipFrame targetBipFrame = targetMotion.bipFrames[targetMotionFrame];
		
		BipData bipData;
		
		for( int i = 0, max = bips.Length; i < max; ++i ){
			
			bip = bips[i];
			tr = this.bips[bip];
			bipData = targetBipFrame.bipDatas[bip];
			
			tr.localPosition = Vector3Tool.Lerp( tr.localPosition, bipData.position, crossFadeRatio );
			tr.localRotation = QuaternionTool.Lerp( tr.localRotation, bipData.rotation, crossFadeRatio );
		}
	}
	
	public void CrossFade( BipMotion targetMotion, float targetMotionFrameRatio, float crossFadeRatio ){
		
		CrossFade( targetMotion, GetFrameByRatio( targetMotion, targetMotionFrameRatio ), crossFadeRatio );
	}
		
	public void CrossFade( BipMotion targetMotion, float targetMotionFrameRatio, float crossFadeRatio, params int[] bips ){
		
		CrossFade( targetMotion, GetFrameByRatio( targetMotion, targetMotionFrameRatio ), crossFadeRatio, bips );
	}
	
	/// <summary>
	/// Blends stored frames of two motions, so the result depends only on those frames and the
	/// ratio, not on the current pose.
	/// </summary>
	public void CrossFade( BipMotion baseMotion, int baseMotionFrame, BipMotion targetMotion, int targetMotionFrame, float crossFadeRatio ){

		CheckFrame( baseMotion, ref baseMotionFrame );
		CheckFrame( targetMotion, ref targetMotionFrame );

		Transform tr;
		
		BipFrame baseBipFrame = baseMotion.bipFrames[baseMotionFrame];
		BipData baseBipData;
		
		BipFrame targetBipFrame = targetMotion.bipFrames[targetMotionFrame];
		BipData targetBipData;

		for( int i = 0; i < BIP_SIZE; ++i ){

			tr = bips[i];
			baseBipData = baseBipFrame.bipDatas[i];
			targetBipData = targetBipFrame.bipDatas[i];
			
			tr.localPosition = Vector3Tool.Lerp( baseBipData.position, targetBipData.position, crossFadeRatio );
			tr.localRotation = QuaternionTool.Lerp( baseBipData.rotation, targetBipData.rotation, crossFadeRatio );
		}
	}
	
	/// <summary>
	/// Same blend limited to the listed BIP_* bones, leaving the other bones as they are.
	/// </summary>
	public void CrossFade( BipMotion baseMotion, int baseMotionFrame, BipMotion targetMotion, int targetMotionFrame, float crossFadeRatio, params int[] bips ){
		
		CheckFrame( baseMotion, ref baseMotionFrame );
		CheckFrame( targetMotion, ref targetMotionFrame );
		
		int bip;
		Transform tr;
		
		BipFrame baseBipFrame = baseMotion.bipFrames[baseMotionFrame];
		BipData baseBipData;
		
		BipFrame targetBipFrame = targetMotion.bipFrames[targetMotionFrame];
		BipData targetBipData;
		
		
		for( int i = 0, max = bips.Length; i < max; ++i ){

			bip = bips[i];
			tr = this.bips[bip];
			baseBipData = baseBipFrame.bipDatas[bip];
			targetBipData = targetBipFrame.bipDatas[bip];
			
			tr.localPosition = Vector3Tool.Lerp( baseBipData.position, targetBipData.position, crossFadeRatio );
			tr.localRotation = QuaternionTool.Lerp( baseBipData.rotation, targetBipData.rotation, crossFadeRatio );
		}
	}
	
	/// <summary>
	/// Each ratio is mapped through its own motion's frame count, so motions of different lengths
	/// stay at the same relative point.
	/// </summary>
	public void CrossFade( BipMotion baseMotion, float baseMotionFrameRatio, BipMotion targetMotion, float targetMotionFrameRatio, float crossFadeRatio ){
		
		CrossFade( baseMotion, GetFrameByRatio( baseMotion, baseMotionFrameRatio ), targetMotion, GetFrameByRatio( targetMotion, targetMotionFrameRatio ), crossFadeRatio );
	}
	
	public void CrossFade( BipMotion baseMotion, float baseMotionFrameRatio, BipMotion targetMotion, float targetMotionFrameRatio, float crossFadeRatio, params int[] bips ){
		
		CrossFade( baseMotion, GetFrameByRatio( baseMotion, baseMotionFrameRatio ), targetMotion, GetFrameByRatio( targetMotion, targetMotionFrameRatio ), crossFadeRatio, bips );
	}
	
	[Serializable]
	public class BipMotion{
		
		public string name;
		
		public BipFrame[] bipFrames;
		
		public BipMotion(){}
		/// <summary>
		/// Fills every frame with default entries, so each index can be read before anything is
		/// captured.
		/// </summary>
		public BipMotion( string name, int frame ){

			this.name = name;
			
			bipFrames = new BipFrame[frame];
			for( int i = 0; i < frame; ++i ){
				bipFrames[i] = new BipFrame();
			}
		}
	}

	[Serializable]
	public class BipFrame{

		public BipData[] bipDatas;
		
		public BipFrame(){

			bipDatas = new BipData[BIP_SIZE];
			for( int i = 0; i < BIP_SIZE; ++i ){
				bipDatas[i] = new BipData();
			}
		}
	}

	[Serializable]
	public class BipData{
		
		/// <summary>
		/// Scratch vector shared by every BipData instance, used by the component setters below.
		/// </summary>
		private static Vector3 _v;
		
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
		
		[SerializeField] private Vector3 _eulerAngles = Vector3.zero;
		
		public BipData(){
			
			position = Vector3.zero;
			rotation = Quaternion.identity;
			// Euler values are derived from rotation, so both describe the same pose when the
			// entry is created.
			_eulerAngles = rotation.eulerAngles;
		}
		
		public BipData( Vector3 position, Quaternion rotation ){
			
			this.position = position;
			this.rotation = rotation;
			_eulerAngles = rotation.eulerAngles;
		}
		
		public Vector3 eulerAngles{
			
			get{ return _eulerAngles; }
			
			// Writes through to rotation only when the value changes, so setting the same angles
			// keeps a rotation that was assigned directly.
			set{
				
				if( _eulerAngles != value ){
					_eulerAngles = value;
					rotation.eulerAngles = _eulerAngles;
				}
			}
		}
		
		public float eulerAnglesX{
			
			get{ return _eulerAngles.x; }
			
			// Copies the other two stored components into _v and goes through eulerAngles, so
			// rotation follows the change.
			set{
				
				_v.x = value;
				_v.y = _eulerAngles.y;
				_v.z = _eulerAngles.z;
				eulerAngles = _v;
			}
		}

		public float eulerAnglesY{
			
			get{ return _eulerAngles.y; }
			
			set{
				
				_v.x = _eulerAngles.x;
				_v.y = value;
				_v.z = _eulerAngles.z;
				eulerAngles = _v;
			}
		}

		public float eulerAnglesZ{
			
			get{ return _eulerAngles.z; }
			
			set{
				
				_v.x = _eulerAngles.x;
				_v.y = _eulerAngles.y;
				_v.z = value;
				eulerAngles = _v;
			}
		}
		
		/// <summary>
		/// Sets all three angles at once, so rotation is rebuilt a single time.
		/// </summary>
		public void EulerAngles( float x, float y, float z ){
			
			_v.x = x;
			_v.y = y;
			_v.z = z;
			eulerAngles = _v;
		}
	}
}
