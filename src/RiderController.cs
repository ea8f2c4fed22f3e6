/*
 * Poses a rider model seated on a MotorbikeController, in a show mode and a play mode. In show
 * mode, InitializeShow places the original model on the bike and starts two coroutines: one cycles
 * randomly chosen idle clips, and one eases the bike body's seat suspension offsets to zero and
 * back while the Idle6 clip plays. In play mode, InitializePlay clones the model onto the bike and
 * plays a start clip. It then starts parallel coroutines that turn input, speed, lean, steering
 * and gear changes into per-bone euler offset fields, each field having a single writer.
 * LateUpdate, only while play is true, copies those fields into the bip offset data, mixes or
 * fixes the bip motion and pins both hands to the bike's grip transforms.
 */
using UnityEngine;

/// <summary>ライダーコントローラー</summary>
public class RiderController : MonoBehaviour
{
	/// <summary>ライダーのデータ</summary>
	public RiderData data;
	/// <summary>元モデル</summary>
	public RiderModel modelOriginal;
	/// <summary>モデル</summary>
	public RiderModel model;
	/// <summary>プレイ中かどうか</summary>
	public bool play;
	
	/// <summary>
	/// Set by each Initialize method; every coroutine and LateUpdate reach the bike through it, so
	/// an initializer must run first.
	/// </summary>
	private MotorbikeController _motorbike;
	/// <summary>
	/// Points at the original model's Animation in show mode and at the clone's in play mode.
	/// </summary>
	private Animation _animation;
	private BipController _bip;
	private float _deltaTime;
	/// <summary>
	/// Signed input: values of 0 or more act as accelerator, negative ones as brake or, from a
	/// standstill, reverse. Keeping before and now lets AcceleratorBrakeControlProcess act only on
	/// changes.
	/// </summary>
	private floatBeforeNow _acceleratorBrake					= new floatBeforeNow();
	[System.NonSerialized]
	public bool accelerationBrakeHandleEnable;
	/// <summary>
	/// Recomputed on each input change; true only when the previous input was exactly 0, the bike's
	/// own flag is on and its speed is exactly 0.
	/// </summary>
	private bool _canReverse;
	/// <summary>
	/// Set by AcceleratorBrakeControlProcess and cleared by BackwardProcess once input is back to 0
	/// or more. While it is true, CommonProcess and ForwardProcess leave the steering base motions
	/// and the right-leg pose alone.
	/// </summary>
	private bool _reverse;
	private intBeforeNow _gearPosition							= new intBeforeNow();
	/// <summary>
	/// Current seat suspension offsets applied to the bike body; ShowMotorbikeProcess moves them
	/// between these constants and zero.
	/// </summary>
	private Vector3 _motorbikeSeatSuspensionPositionOffset		= MotorbikeController.SEAT_SUSPENSION_POSITION_OFFSET;
	private Vector3 _motorbikeSeatSuspensionRotationOffset		= MotorbikeController.SEAT_SUSPENSION_ROTATION_OFFSET;
	/// <summary>
	/// Cached by InitializePlay and overwritten each LateUpdate from the bike's grip transforms.
	/// </summary>
	private Transform _BIP_L_HAND;
	private Transform _BIP_R_HAND;
	/// <summary>
	/// References into the bip's offset motion; assigning their eulerAngles changes the offset pose
	/// the bip applies.
	/// </summary>
	private BipManager.BipData _offset_BIP_L_THIGH;
	private BipManager.BipData _offset_BIP_L_CALF;
	private BipManager.BipData _offset_BIP_L_FOOT;
	private BipManager.BipData _offset_BIP_R_THIGH;
	private BipManager.BipData _offset_BIP_R_CALF;
	private BipManager.BipData _offset_BIP_R_FOOT;
	private BipManager.BipData _offset_BIP_SPINE1;
	private BipManager.BipData _offset_BIP_SPINE2;
	private BipManager.BipData _offset_BIP_HEAD;
	private BipManager.BipData _offset_BIP_L_UPPERARM;
	private BipManager.BipData _offset_BIP_L_FOREARM;
	private BipManager.BipData _offset_BIP_L_FINGER1;
	private BipManager.BipData _offset_BIP_L_FINGER11;
	private BipManager.BipData _offset_BIP_R_UPPERARM;
	private BipManager.BipData _offset_BIP_R_FOREARM;
	private BipManager.BipData _offset_BIP_R_FINGER1;
	private BipManager.BipData _offset_BIP_R_FINGER11;
	/// <summary>
	/// Target offsets written by the coroutines and copied into the BipData entries above in
	/// LateUpdate.
	/// </summary>
	private Vector3 _offset_BIP_L_THIGH_eulerAngles				= Vector3Tool.zero;
	private Vector3 _offset_BIP_L_CALF_eulerAngles				= Vector3Tool.zero;
	private Vector3 _offset_BIP_L_FOOT_eulerAngles				= Vector3Tool.zero;
	/// <summary>
	/// Two layers summed in LateUpdate: [0] is the speed-driven blend from ForwardProcess, and [1]
	/// is the hang-off addition from RossiHangOffMotionProcess.
	/// </summary>
	private Vector3[] _offset_BIP_R_THIGH_eulerAngles			= new Vector3[]{ Vector3Tool.zero, Vector3Tool.zero };
	private Vector3[] _offset_BIP_R_CALF_eulerAngles			= new Vector3[]{ Vector3Tool.zero, Vector3Tool.zero };
	private Vector3 _offset_BIP_R_FOOT_eulerAngles				= Vector3Tool.zero;
	private Vector3 _offset_BIP_SPINE1_eulerAngles				= Vector3Tool.zero;
	private Vector3 _offset_BIP_SPINE2_eulerAngles				= Vector3Tool.zero;
	/// <summary>
	/// [0] is the lean tilt from CommonProcess; [1] is the look-around turn from LookMotionProcess.
	/// </summary>
	private Vector3[] _offset_BIP_HEAD_eulerAngles				= new Vector3[]{ Vector3Tool.zero, Vector3Tool.zero };
	private Vector3 _offset_BIP_L_UPPERARM_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_L_FOREARM_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_L_FINGER1_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_L_FINGER11_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_R_UPPERARM_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_R_FOREARM_eulerAngles			= Vector3Tool.zero;
	/// <summary>
	/// Applied with Translate to the right hand in LateUpdate.
	/// </summary>
	private Vector3 _offset_BIP_R_HAND_position					= Vector3Tool.zero;
	private Vector3 _offset_BIP_R_HAND_eulerAngles				= Vector3Tool.zero;
	private Vector3 _offset_BIP_R_FINGER1_eulerAngles			= Vector3Tool.zero;
	private Vector3 _offset_BIP_R_FINGER11_eulerAngles			= Vector3Tool.zero;
	/// <summary>
	/// True while the start or reverse clip drives the model; LateUpdate then calls FixMotion
	/// instead of MixMotion.
	/// </summary>
	private bool _animationPlaying;
	/// <summary>
	/// True while BackwardProcess does its own MixMotion blend, so that LateUpdate skips its mix.
	/// </summary>
	private bool _customBipMix;
	
	#region Show
	
	/// <summary>ショータイプ</summary>
	public enum ShowType
	{
		/// <summary>無し</summary>
		None,
		/// <summary>座ってるだけ</summary>
		IdleOnly,
		/// <summary>全部</summary>
		All,
	}
	
	public static readonly string IDLE_BASE_ANIMATION				= "Idle Base";
	/// <summary>
	/// Idle base clips are named "Idle Base" plus 1..5 and idle clips "Idle" plus 1..6; these sizes
	/// bound the Random.Range draws.
	/// </summary>
	public static readonly int IDLE_BASE_ANIMATION_SIZE				= 5;
	public static readonly string IDLE_ANIMATION					= "Idle";
	public static readonly int IDLE_ANIMATION_SIZE					= 6;
	/// <summary>
	/// Up to this many idle clips are chained in one cycle.
	/// </summary>
	public static readonly int IDLE_ANIMATION_PLAY_MIX_COUNT		= 3;
	/// <summary>
	/// Static, so all instances share its state; it is reset at the start of each All show.
	/// </summary>
	public static readonly RandomCheck IDLE_ANIMATION_RANDOM_CHECK	= new RandomCheck( 2, 0.5f );
	/// <summary>
	/// The wait between idle changes is drawn from 5 to 10 s.
	/// </summary>
	public static readonly float IDLE_ANIMATION_PLAY_MIN_TIME		= 5f;
	public static readonly float IDLE_ANIMATION_PLAY_MAX_TIME		= 10f;
	
	
	// 表示初期化
	public void InitializeShow( MotorbikeController motorbike, ShowType showType )
	{
		// Clearing play makes LateUpdate stop driving the bip.
		play						= false;
		_motorbike					= motorbike;
		// Resets the seat offsets to their constants and applies them to the original bike body.
		_motorbikeSeatSuspensionPositionOffset	= MotorbikeController.SEAT_SUSPENSION_POSITION_OFFSET;
		_motorbikeSeatSuspensionRotationOffset	= MotorbikeController.SEAT_SUSPENSION_ROTATION_OFFSET;
		_motorbike.modelOriginal.body.PositionFixed( _motorbikeSeatSuspensionPositionOffset );
		_motorbike.modelOriginal.body.RotateFixed( _motorbikeSeatSuspensionRotationOffset );
		
		// Removes a clone left by an earlier InitializePlay.
		if ( model != null ) {
			GameObjectTool.Destroy( model.gameObject );
		}
		transform.localPosition		= _motorbike.modelOriginal.riderPosition.position;
		transform.localRotation		= _motorbike.modelOriginal.riderPosition.rotation;
		
		// Show mode animates the original model, so it is reactivated after InitializePlay hid it.
		modelOriginal.gameObject.SetActive( true );
		_animation					= modelOriginal.subRoot.animation;
		
		// Stops every coroutine of this component, play-mode loops included, before the two show
		// loops start.
		StopAllCoroutines();
		StartCoroutine( ShowProcess( showType ) );
		StartCoroutine( ShowMotorbikeProcess( showType ) );
	}
	
	// モーターバイク表示初期化
	public void InitializeMotorbikeShow( MotorbikeController motorbike )
	{
		// Swaps the bike under a running show without restarting coroutines, reapplying the
		// current, possibly mid-ease, seat offsets instead of resetting them.
		_motorbike					= motorbike;
		transform.localPosition		= _motorbike.modelOriginal.riderPosition.position;
		transform.localRotation		= _motorbike.modelOriginal.riderPosition.rotation;
		
		_motorbike.modelOriginal.body.PositionFixed( _motorbikeSeatSuspensionPositionOffset );
		_motorbike.modelOriginal.body.RotateFixed( _motorbikeSeatSuspensionRotationOffset );
	}
	
	// 表示処理
	System.Collections.IEnumerator ShowProcess( ShowType showType )
	{
		// None stops clips and ends. IdleOnly plays one base clip and ends. All plays it and then
		// loops until StopAllCoroutines.
		switch ( showType ) {
		case ShowType.None:
			_animation.Stop();
			yield break;
		
		case ShowType.IdleOnly:
			_animation.Stop();
			// Scooters start on "Idle Base5"; every other type starts on "Idle Base1".
			_animation.Play( new System.Text.StringBuilder().Append( IDLE_BASE_ANIMATION ).Append( ( _motorbike.data.type != MotorbikeData.MotorbikeType.Scooter ) ? "1" : "5" ) .ToString() );	// 俯しスクータを再生しないように処理
			yield break;
			
		case ShowType.All:
			_animation.Stop();
			_animation.Play( new System.Text.StringBuilder().Append( IDLE_BASE_ANIMATION ).Append( ( _motorbike.data.type != MotorbikeData.MotorbikeType.Scooter ) ? "1" : "5" ) .ToString() );	// 俯しスクータを再生しないように処理
			
			IDLE_ANIMATION_RANDOM_CHECK.Reset();
			while ( true )
			{
				yield return new WaitForSeconds( Random.Range( IDLE_ANIMATION_PLAY_MIN_TIME, IDLE_ANIMATION_PLAY_MAX_TIME ) );
				
				// Draws 1..5, since the int Random.Range excludes its max. Non-scooters turn 5
				// into 4, so they get 4 with twice the chance of 1, 2 or 3.
				int idleBaseAnimationNumber		= Random.Range( 0, IDLE_BASE_ANIMATION_SIZE ) + 1;
				if ( _motorbike.data.type != MotorbikeData.MotorbikeType.Scooter ) {
					if ( idleBaseAnimationNumber == 5 ) {	// 俯しスクータを再生しないように処理
						idleBaseAnimationNumber		= 4;
					}
				}
				string BaseAnimation	= new System.Text.StringBuilder().Append( IDLE_BASE_ANIMATION ).Append( idleBaseAnimationNumber ).ToString();
				// When the check fails, it only cross-fades to the new base clip; otherwise it
				// chains idle clips and queues the base clip after them.
				if ( IDLE_ANIMATION_RANDOM_CHECK.Check() == false ) {
					_animation.CrossFade( BaseAnimation );
				} else {
					string BeforeAnimation = null;
					// Chain length is 1..3.
					int MixCount	= Random.Range( 0, IDLE_ANIMATION_PLAY_MIX_COUNT ) + 1;
					for ( int i = 0; i < MixCount; i ++ ) {
						// For scooters, 2 becomes 3 and 6 becomes 5, giving Idle1, 3, 4 or 5 with
						// 3 and 5 each at 2/6. For Sport, only 2 becomes 3.
						int idleAnimationNumber		= Random.Range( 0, IDLE_ANIMATION_SIZE ) + 1;
						if ( _motorbike.data.type == MotorbikeData.MotorbikeType.Scooter ) {
							if ( idleAnimationNumber == 2 ) {	// 握る部分がスクータにはないから違うモーションにする
								idleAnimationNumber		= 3;
							} else if ( idleAnimationNumber == 6 ) {	// バイクのモーションから作ったからハンドルの形状が合わない
								idleAnimationNumber		= 5;
							}
						} else if ( _motorbike.data.type == MotorbikeData.MotorbikeType.Sport ) {
							if ( idleAnimationNumber == 2 ) {
								idleAnimationNumber		= 3;
							}
						}
						string animation	= new System.Text.StringBuilder().Append( IDLE_ANIMATION ).Append( idleAnimationNumber ).ToString();
						// A repeat of the previous clip undoes the i++, so the draw is retried;
						// the chain never holds the same clip twice in a row and still gets
						// MixCount clips.
						if ( animation == BeforeAnimation ) {
							i --;
						} else {
							// The first clip cross-fades at once; later ones are queued behind it.
							if ( i == 0 ) {
								_animation.CrossFade( animation );
							} else {
								_animation.CrossFadeQueued( animation );
							}
							BeforeAnimation			= animation;
						}
					}
					_animation.CrossFadeQueued( BaseAnimation );
				}
				
				// Waits at least 1 s, then polls each second until the base clip plays again, so a
				// new cycle never starts while queued idle clips still run.
				yield return new WaitForSeconds( 1f );
				while ( _animation.IsPlaying( BaseAnimation ) == false ) {
					yield return new WaitForSeconds( 1f );
				}
			}
		}
		
		yield break;
	}
	
	// モーターバイク表示処理
	System.Collections.IEnumerator ShowMotorbikeProcess( ShowType showType )
	{
		// Only the All show moves the seat.
		if ( showType != ShowType.All ) {
			yield break;
		}
		
		while ( true )
		{
			// Polls every frame until Idle6 is playing.
			if ( _animation.IsPlaying( "Idle6" ) == false ) {
				yield return null;
				continue;
			}
			
			yield return new WaitForSeconds( 0.1f );
			
			float DeltaTime;
			// Eases both offsets toward zero with Vector3Tool.LerpValue at 0.2 times frame time,
			// reapplying them to the body each frame; the loop ends only when both equal zero.
			while ( ( _motorbikeSeatSuspensionPositionOffset != Vector3Tool.zero ) || ( _motorbikeSeatSuspensionRotationOffset != Vector3Tool.zero ) ) {
				DeltaTime		= Time.deltaTime;
				_motorbikeSeatSuspensionPositionOffset	= Vector3Tool.LerpValue( _motorbikeSeatSuspensionPositionOffset, Vector3Tool.zero, 0.2f * DeltaTime );
				_motorbikeSeatSuspensionRotationOffset	= Vector3Tool.LerpValue( _motorbikeSeatSuspensionRotationOffset, Vector3Tool.zero, 0.2f * DeltaTime );
				_motorbike.modelOriginal.body.PositionFixed( _motorbikeSeatSuspensionPositionOffset );
				_motorbike.modelOriginal.body.RotateFixed( _motorbikeSeatSuspensionRotationOffset );
				yield return null;
			}
			
			// Holds the zeroed seat for 4.9 s before easing back.
			yield return new WaitForSeconds( 4.9f );
			
			// Eases the offsets back to the MotorbikeController constants in the same way.
			while ( ( _motorbikeSeatSuspensionPositionOffset != MotorbikeController.SEAT_SUSPENSION_POSITION_OFFSET ) || ( _motorbikeSeatSuspensionRotationOffset != MotorbikeController.SEAT_SUSPENSION_ROTATION_OFFSET ) ) {
				DeltaTime		= Time.deltaTime;
				_motorbikeSeatSuspensionPositionOffset	= Vector3Tool.LerpValue( _motorbikeSeatSuspensionPositionOffset, MotorbikeController.SEAT_SUSPENSION_POSITION_OFFSET, 0.2f * DeltaTime );
				_motorbikeSeatSuspensionRotationOffset	= Vector3Tool.LerpValue( _motorbikeSeatSuspensionRotationOffset, MotorbikeController.SEAT_SUSPENSION_ROTATION_OFFSET, 0.2f * DeltaTime );
				_motorbike.modelOriginal.body.PositionFixed( _motorbikeSeatSuspensionPositionOffset );
				_motorbike.modelOriginal.body.RotateFixed( _motorbikeSeatSuspensionRotationOffset );
				yield return null;
			}
			
			// Waits for Idle6 to end, so one play of it gives one dip-and-return.
			while ( _animation.IsPlaying( "Idle6" ) ) {
				yield return null;
			}
		}
	}
	
	#endregion
	
	#region Play
	
	public static readonly string START_ANIMATION		= "Start";
	public static readonly float START_AUDIO_PRE_DELAY	= 0.3f;
	public static readonly string START_AUDIO_ID		= "Engine Start";
	
	
	// 開始モーション準備
	public void ReadyPlayMotion()
	{
		// Plays the start clip on the original model, ahead of play mode.
		modelOriginal.subRoot.animation.Play( START_ANIMATION );
	}
	
	// プレイ初期化
	public void InitializePlay( MotorbikeController motorbike )
	{
		// Setting play lets LateUpdate drive the bip; the bike is switched on, and input, reverse
		// permission and gear history are cleared.
		play						= true;
		_motorbike					= motorbike;
		_motorbike.turnOn			= true;
		accelerationBrakeHandleEnable			= false;
		_acceleratorBrake.Reset();
		_canReverse					= false;
		_gearPosition.Reset();
		
		if ( model != null ) {
			GameObjectTool.Destroy( model.gameObject );
		}
		// The name is read first, so the clone is named "<Model> " plus this object's name.
		string name			= gameObject.name;
		// The original is hidden; the clone becomes the visible rider.
		modelOriginal.gameObject.SetActive( false );
		model				= GameObjectTool.Instantiate<RiderModel>( modelOriginal.gameObject, false );
		model.name			= new System.Text.StringBuilder().Append( "<Model> " ).Append( name ).ToString();
		// The clone takes the place of the bike model's riderPosition, with the same parent and
		// local pose, after which that placeholder object is destroyed.
		model.root.parent	= _motorbike.model.riderPosition.parent;
		model.root.localPosition	= _motorbike.model.riderPosition.localPosition;
		model.root.localRotation	= _motorbike.model.riderPosition.localRotation;
		model.gameObject.SetActive( true );
		
		GameObjectTool.Destroy( _motorbike.model.riderPosition.gameObject );
		
		// From here on, clips and bip motion run on the clone.
		_animation					= model.subRoot.animation;
		_animationPlaying			= false;
		_bip						= model.bip;
		_customBipMix				= false;
		
		// Caches the hand transforms and the offset BipData slots that LateUpdate writes each
		// frame.
		_BIP_L_HAND					= _bip.bips[ BipManager.BIP_L_HAND ];
		_BIP_R_HAND					= _bip.bips[ BipManager.BIP_R_HAND ];
		_offset_BIP_L_THIGH			= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_THIGH ];
		_offset_BIP_L_CALF			= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_CALF ];
		_offset_BIP_L_FOOT			= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_FOOT ];
		_offset_BIP_R_THIGH			= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_THIGH ];
		_offset_BIP_R_CALF			= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_CALF ];
		_offset_BIP_R_FOOT			= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_FOOT ];
		_offset_BIP_SPINE1			= _bip.offsetMotion.bipDatas[ BipManager.BIP_SPINE1 ];
		_offset_BIP_SPINE2			= _bip.offsetMotion.bipDatas[ BipManager.BIP_SPINE2 ];
		_offset_BIP_HEAD			= _bip.offsetMotion.bipDatas[ BipManager.BIP_HEAD ];
		_offset_BIP_L_UPPERARM		= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_UPPERARM ];
		_offset_BIP_L_FOREARM		= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_FOREARM ];
		_offset_BIP_L_FINGER1		= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_FINGER1 ];
		_offset_BIP_L_FINGER11		= _bip.offsetMotion.bipDatas[ BipManager.BIP_L_FINGER11 ];
		_offset_BIP_R_UPPERARM		= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_UPPERARM ];
		_offset_BIP_R_FOREARM		= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_FOREARM ];
		_offset_BIP_R_FINGER1		= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_FINGER1 ];
		_offset_BIP_R_FINGER11		= _bip.offsetMotion.bipDatas[ BipManager.BIP_R_FINGER11 ];
		
		// Seeds offsets from the bike's riderPosition pose. The right thigh and calf start at the
		// stopped pose, and every extra layer starts at zero.
		_offset_BIP_L_THIGH_eulerAngles			= _motorbike.riderPosition.BIP_L_THIGH;
		_offset_BIP_L_CALF_eulerAngles			= _motorbike.riderPosition.BIP_L_CALF;
		_offset_BIP_L_FOOT_eulerAngles			= Vector3Tool.zero;
		_offset_BIP_R_THIGH_eulerAngles[0]		= _motorbike.riderPosition.BIP_STOP_R_THIGH;
		_offset_BIP_R_THIGH_eulerAngles[1]		= Vector3Tool.zero;
		_offset_BIP_R_CALF_eulerAngles[0]		= _motorbike.riderPosition.BIP_STOP_R_CALF;
		_offset_BIP_R_CALF_eulerAngles[1]		= Vector3Tool.zero;
		_offset_BIP_R_FOOT_eulerAngles			= Vector3Tool.zero;
		_offset_BIP_SPINE1_eulerAngles			= _motorbike.riderPosition.BIP_SPINE1;
		_offset_BIP_SPINE2_eulerAngles			= _motorbike.riderPosition.BIP_SPINE2;
		_offset_BIP_HEAD_eulerAngles[0]			= Vector3Tool.zero;
		_offset_BIP_HEAD_eulerAngles[1]			= Vector3Tool.zero;
		_offset_BIP_L_UPPERARM_eulerAngles		= _motorbike.riderPosition.BIP_L_UPPERARM;
		_offset_BIP_L_FOREARM_eulerAngles		= _motorbike.riderPosition.BIP_L_FOREARM;
		_offset_BIP_L_FINGER1_eulerAngles		= Vector3Tool.zero;
		_offset_BIP_L_FINGER11_eulerAngles		= Vector3Tool.zero;
		_offset_BIP_R_UPPERARM_eulerAngles		= _motorbike.riderPosition.BIP_R_UPPERARM;
		_offset_BIP_R_FOREARM_eulerAngles		= _motorbike.riderPosition.BIP_R_FOREARM;
		_offset_BIP_R_HAND_position				= Vector3Tool.zero;
		_offset_BIP_R_HAND_eulerAngles			= Vector3Tool.zero;
		_offset_BIP_R_FINGER1_eulerAngles		= Vector3Tool.zero;
		_offset_BIP_R_FINGER11_eulerAngles		= Vector3Tool.zero;
		
		// The arm offsets are written only here; LateUpdate never rewrites them.
		_offset_BIP_L_UPPERARM.eulerAngles		= _offset_BIP_L_UPPERARM_eulerAngles;
		_offset_BIP_L_FOREARM.eulerAngles		= _offset_BIP_L_FOREARM_eulerAngles;
		_offset_BIP_R_UPPERARM.eulerAngles		= _offset_BIP_R_UPPERARM_eulerAngles;
		_offset_BIP_R_FOREARM.eulerAngles		= _offset_BIP_R_FOREARM_eulerAngles;
		
		// Ends any show loops before the play sequence starts.
		StopAllCoroutines();
		StartCoroutine( PlayProcess() );
	}
	
	/// <summary>
	/// Input is read and written through _acceleratorBrake.now; the bike sees a change on the next
	/// CommonProcess frame.
	/// </summary>
	public float acceleratorBrake {
		get { return _acceleratorBrake.now; }
		set { _acceleratorBrake.now = value; }
	}
	
	/// <summary>
	/// Forwards to the bike's handle target.
	/// </summary>
	public float handleTarget {
		get { return _motorbike.handle.target; }
		set { _motorbike.handle.target = value; }
	}
	
	/// <summary>
	/// Current steering value; its sign picks the hang-off side in CommonProcess.
	/// </summary>
	public float handle {
		get { return _motorbike.handle.now; }
	}
	
	// アクセルブレーキ処理
	void AcceleratorBrakeControlProcess()
	{
		// Acts only when isChanged reports a new input value.
		if ( _acceleratorBrake.isChanged == false ) {
			return;
		}
		
		// Uses the previous input, so reverse needs the input to pass through exactly 0 while
		// stopped.
		_canReverse	= ( _acceleratorBrake.before == 0f ) && ( _motorbike.accelerationBrakeHandleEnable ) && ( _motorbike.speed.now == 0f );
		
		// Example: input 0.6 sets the accelerator to 0.6, and input −0.4 at speed 12 sets the
		// brake to 0.4. Negative input at speed 0 with the flag on only requests reverse when
		// _canReverse is true.
		if ( _acceleratorBrake.now >= 0f ) {
			_motorbike.accelerator	= _acceleratorBrake.now;
		} else if ( ( _motorbike.speed.now > 0f ) || ( _motorbike.accelerationBrakeHandleEnable == false ) ) {
			_motorbike.brake		= -_acceleratorBrake.now;
		} else if ( _canReverse ) {
			_reverse	= true;
		}
	}
	
	// プレイ処理
	System.Collections.IEnumerator PlayProcess()
	{
		// While the start clip runs, _animationPlaying makes LateUpdate call FixMotion.
		_animation.Play( START_ANIMATION );
		_animationPlaying				= true;
		
		// The engine sound comes 0.3 s in and is not played for scooters.
		yield return new WaitForSeconds( START_AUDIO_PRE_DELAY );
		if ( _motorbike.data.type != MotorbikeData.MotorbikeType.Scooter ) {
			AudioController.instance.Play( START_AUDIO_ID, _motorbike.model.audioListener );
		}
		
		// Waits until no clip is playing.
		while ( _animation.isPlaying ) {
			yield return null;
		}
		_animationPlaying				= false;
		// Switches to bip mixing with the right leg-down hang-off pose as base, mixing once with a
		// factor of 1.
		_bip.baseMotion					= _hangOffRightLegDownMotion;
		_bip.MixMotion( 1f );
		
		// These seven loops run in parallel for the rest of play mode.
		StartCoroutine( CommonProcess() );
		StartCoroutine( ForwardProcess() );
		StartCoroutine( BackwardProcess() );
		StartCoroutine( BreathMotionProcess() );
		StartCoroutine( LookMotionProcess() );
		StartCoroutine( GearChangeMotionProcess() );
		StartCoroutine( RossiHangOffMotionProcess() );
	}
	
	System.Collections.IEnumerator CommonProcess()
	{
		// Runs every frame.
		while ( true ) {
			if ( accelerationBrakeHandleEnable ) {
				AcceleratorBrakeControlProcess();
			}
			// While reversing, the hang-off base motions are left alone so the reverse motion set
			// by BackwardProcess stays in place.
			if ( _reverse == false ) {
				// A negative handle selects the left pair with ratio −handle, otherwise the right
				// pair. Example: handle −0.3 gives the left motions at ratio 0.3.
				if ( handle < 0f ) {
					_bip.base1Motion				= _hangOffLeftLegDownMotion;
					_bip.base2Motion				= _hangOffLeftMotion;
					_bip.baseMotionFrameRatio		= -handle;
				} else {
					_bip.base1Motion				= _hangOffRightLegDownMotion;
					_bip.base2Motion				= _hangOffRightMotion;
					_bip.baseMotionFrameRatio		= handle;
				}
			}
			
			// Head tilt scales with lean, with z forced to 0 or more. Example: nowRatio −0.5 gives
			// (6.145, −8.25, −5), then z becomes 5.
			_offset_BIP_HEAD_eulerAngles[0]				= LEAN_HEAD_ROTATION * _motorbike.lean.nowRatio;
			if ( _offset_BIP_HEAD_eulerAngles[0].z < 0f ) {
				_offset_BIP_HEAD_eulerAngles[0].z		= -_offset_BIP_HEAD_eulerAngles[0].z;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Scaled by accelerator input to shift the right hand in ForwardProcess.
	/// </summary>
	public static readonly Vector3 RIGHT_HAND_ACCELERATOR_POSITION	= new Vector3( 0.03f, 0.03f, 0f );
	public static readonly Vector3 LEAN_HEAD_ROTATION				= new Vector3( -12.29f, 16.5f, 10f );
	public static readonly float LEG_DOWN_SPEED						= 10f;			// 文字通り、足を下ろす速度
	
	// 前進処理
	System.Collections.IEnumerator ForwardProcess()
	{
		while ( true ) {
			if ( _reverse == false ) {
				// The right-hand, foot and finger offsets restart from zero each frame, so the
				// branches below define the whole pose.
				float AcceleratorBrake	= _acceleratorBrake.now;
				float Speed				= _motorbike.speed.now;
				_offset_BIP_R_HAND_eulerAngles.z		= 0f;
				_offset_BIP_R_HAND_position				= Vector3Tool.zero;
				_offset_BIP_R_FOOT_eulerAngles.z		= 0f;
				_offset_BIP_R_FINGER1_eulerAngles.z		= 0f;
				_offset_BIP_R_FINGER11_eulerAngles.z	= 0f;
				
				// The leg blend is Speed/10, clamped to 0..1; speed 5 gives 0.5. It lerps the
				// right thigh and calf from the stopped pose to the riding pose.
				if ( Speed > LEG_DOWN_SPEED ) {
					_bip.base1ToBase2CrossFadeRatio		= 1f;
				} else if ( Speed < 0f ) {
					_bip.base1ToBase2CrossFadeRatio		= 0f;
				} else {
					_bip.base1ToBase2CrossFadeRatio		= Speed / LEG_DOWN_SPEED;
				}
				_offset_BIP_R_THIGH_eulerAngles[0]		= Vector3Tool.Lerp( _motorbike.riderPosition.BIP_STOP_R_THIGH, _motorbike.riderPosition.BIP_R_THIGH, _bip.base1ToBase2CrossFadeRatio );
				_offset_BIP_R_CALF_eulerAngles[0]		= Vector3Tool.Lerp( _motorbike.riderPosition.BIP_STOP_R_CALF, _motorbike.riderPosition.BIP_R_CALF, _bip.base1ToBase2CrossFadeRatio );
				
				// Example: input 0.5 twists the hand 15° and shifts it by (0.015, 0.015, 0).
				if ( AcceleratorBrake >= 0f ) {
					_offset_BIP_R_HAND_eulerAngles.z	= 30f * AcceleratorBrake;
					_offset_BIP_R_HAND_position			= RIGHT_HAND_ACCELERATOR_POSITION * AcceleratorBrake;
				} else {
					// The += act on values zeroed above. Braking at −1 gives finger z values of 30
					// and 24; at −0.5 they are 30 and 39.
					_offset_BIP_R_FINGER1_eulerAngles.z	+= 30f;
					_offset_BIP_R_FINGER11_eulerAngles.z += 54f + 30f * AcceleratorBrake;
					// At speed 10 or more, the right foot presses too: input −1 gives 15°.
					if ( Speed >= LEG_DOWN_SPEED ) {
						_offset_BIP_R_FOOT_eulerAngles.z	= -15f * AcceleratorBrake;
					}
				}
			} else {
				// In reverse only the hand offsets are cleared; the fingers and foot keep their
				// last values.
				_offset_BIP_R_HAND_eulerAngles.z		= 0f;
				_offset_BIP_R_HAND_position				= Vector3Tool.zero;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Length of the blend from the captured pose into the reverse motion.
	/// </summary>
	public static readonly string REVERSE_ANIMATION						= "Reverse";
	public static readonly float REVERSE_ANIMATION_CROSS_FADE_TIME		= 0.3f;
	
	// 後退処理
	System.Collections.IEnumerator BackwardProcess()
	{
		while ( true ) {
			if ( _reverse ) {
				// Puts the bike in reverse, captures the current pose and sets the reverse motion
				// as base with both ratios 0.
				_motorbike.reverse		= true;
				_bip.MotionCapture( 0 );
				_bip.baseMotion			= _reverseMotion;
				_bip.baseMotionFrameRatio		= 0f;
				_bip.base1ToBase2CrossFadeRatio	= 0f;
				_customBipMix			= true;
				
				float t	= 0f;
				do {
					// t grows by frame time over 0.3; at about 0.0167 s per frame the blend takes
					// about 18 frames, and the last step may pass 1.
					t	+= CTime.instance.deltaTime / REVERSE_ANIMATION_CROSS_FADE_TIME;
					_bip.MixMotion( _bip.capturedMotion, 0, t );
					yield return null;
				} while ( t < 1f );
				
				// Hands over to the Reverse clip; _animationPlaying makes LateUpdate fix the
				// motion.
				_animation.CrossFade( REVERSE_ANIMATION );
				_animationPlaying		= true;
				_customBipMix			= false;
				
				// Stays in reverse until input is 0 or more, then stops the clip and clears every
				// reverse flag.
				while ( _acceleratorBrake.now < 0f ) {
					yield return null;
				}
				
				_animation.Stop();
				_animationPlaying		= false;
				_motorbike.reverse		= false;
				_reverse				= false;
			}
			yield return null;
		}
	}
	
	// 呼吸処理
	System.Collections.IEnumerator BreathMotionProcess()
	{
		// The TimeLoop is built with 3 and updated by 0.1 on each 0.1 s wait; its result is the
		// position sampled on the breath curve.
		TimeLoop timeLoop				= new TimeLoop( 3f );
		while ( true ) {
			float Breath				= GameEnvironment.instance.rider.breathGraph.Evaluate( timeLoop.Update( 0.1f ) );
			
			Vector3 v					= _motorbike.riderPosition.BIP_SPINE1;
			// The breath value is added to spine1 z and subtracted from spine2 z, bending the two
			// in opposite z directions around the riding pose.
			v.z							+= Breath;
			_offset_BIP_SPINE1_eulerAngles		= v;
			
			v							= _motorbike.riderPosition.BIP_SPINE2;
			v.z							-= Breath;
			_offset_BIP_SPINE2_eulerAngles		= v;
			
			yield return new WaitForSeconds( 0.1f );
		}
	}
	
	// 見る処理
	System.Collections.IEnumerator LookMotionProcess()
	{
		// Each box is built with a range and 50: waits of 3–10 s, head x −30..30 and z −14..11,
		// follow factor 1–3, step delay 0.01–0.05 s and a pause of 0.1–1 s.
		floatRandomBox ReadyTimeRandomBox	= new floatRandomBox( 3f, 10f, 50 );
		floatRandomBox XRandomBox			= new floatRandomBox( -30f, 30f, 50 );
		floatRandomBox ZRandomBox			= new floatRandomBox( -14f, 11f, 50 );
		floatRandomBox FollowRandomBox		= new floatRandomBox( 1f, 3f, 50 );
		floatRandomBox DelayTimeRandomBox	= new floatRandomBox( 0.01f, 0.05f, 50 );
		floatRandomBox WaitTimeRandomBox	= new floatRandomBox( 0.1f, 1f, 50 );
		
		Vector3 Follow;
		Vector3 Target;
		// y stays 0 for every cycle.
		Target.y							= 0f;
		while ( true ) {
			yield return new WaitForSeconds( ReadyTimeRandomBox.random );
			Follow							= Vector3Tool.zero;
			Target.x						= XRandomBox.random;
			Target.z						= ZRandomBox.random;
			// Two passes: first toward the random target, then, once Target x and z are zeroed,
			// back to straight ahead; each pass ends only when Follow equals Target.
			for ( int i = 0; i < 2; i ++ ) {
				while ( Follow != Target ) {
					Follow					= Vector3Tool.LerpValue( Follow, Target, FollowRandomBox.random );
					_offset_BIP_HEAD_eulerAngles[1]	= Follow;
					yield return new WaitForSeconds( DelayTimeRandomBox.random );
				}
				Target.x					= Target.z = 0f;
				yield return new WaitForSeconds( WaitTimeRandomBox.random );
			}
		}
	}
	
	// ギア変更モーション処理
	System.Collections.IEnumerator GearChangeMotionProcess()
	{
		while ( true ) {
			// Each frame's gear goes into the before/now pair to detect shifts.
			int GearPosition			= _motorbike.gearPosition;
			_gearPosition.now			= GearPosition;
			
			if ( _gearPosition.isChanged ) {
				// A downshift closes the left fingers and turns the foot +20 for 0.1 s; an upshift
				// to a gear above 1 does the same with the foot at −20. An upshift into gear 1 or
				// lower gives no motion.
				if ( GearPosition < _gearPosition.before ) {
					_offset_BIP_L_FINGER1_eulerAngles.z		= 30f;
					_offset_BIP_L_FINGER11_eulerAngles.z	= 54f;
					_offset_BIP_L_FOOT_eulerAngles.z		= 20f;
					yield return new WaitForSeconds( 0.1f );
					_offset_BIP_L_FINGER1_eulerAngles.z		= 0f;
					_offset_BIP_L_FINGER11_eulerAngles.z	= 0f;
					_offset_BIP_L_FOOT_eulerAngles.z		= 0f;
				} else if ( GearPosition > 1f ) {
					_offset_BIP_L_FINGER1_eulerAngles.z		= 30f;
					_offset_BIP_L_FINGER11_eulerAngles.z	= 54f;
					_offset_BIP_L_FOOT_eulerAngles.z		= -20f;
					yield return new WaitForSeconds( 0.1f );
					_offset_BIP_L_FINGER1_eulerAngles.z		= 0f;
					_offset_BIP_L_FINGER11_eulerAngles.z	= 0f;
					_offset_BIP_L_FOOT_eulerAngles.z		= 0f;
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Hang-off needs speed 10 or more and unsigned lean from 0.1 to 0.65, a range of 0.55.
	/// </summary>
	public static readonly float ROSSI_HANG_OFF_MIN_SPEED							= 10f;
	public static readonly float ROSSI_HANG_OFF_LEAN_MIN_RATIO						= 0.1f;
	public static readonly float ROSSI_HANG_OFF_LEAN_MAX_RATIO						= 0.65f;
	public static readonly float ROSSI_HANG_OFF_LEAN_RANGE_RATIO					= ROSSI_HANG_OFF_LEAN_MAX_RATIO - ROSSI_HANG_OFF_LEAN_MIN_RATIO;
	/// <summary>
	/// Weights of 0.6 or more snap to 1, and a lean that recovers by more than 0.1 from its peak
	/// ends the hang-off.
	/// </summary>
	public static readonly float ROSSI_HANG_OFF_IGNORE_LEAN_RATIO					= 0.6f;
	public static readonly float ROSSI_HANG_OFF_BREAK_LEAN_RANGE_RATIO				= 0.1f;
	/// <summary>
	/// Index 0 is added to the left leg's riding pose on left leans; index 1 is the right leg's
	/// extra layer on right leans.
	/// </summary>
	public static readonly Vector3[] ROSSI_HANG_OFF_THIGH							= new Vector3[] { new Vector3( 11.8f, -16.9f, 30.8f ), new Vector3( -11.8f, 16.9f, 30.8f ) };
	public static readonly Vector3[] ROSSI_HANG_OFF_CALF							= new Vector3[] { new Vector3( -7.6f, -6.8f, -59.18f ), new Vector3( 7.6f, 6.8f, -59.18f ) };
	public static readonly float ROSSI_HANG_OFF_MOTION_RETURN_TIME					= 0.3f;
	
	// ロッシハングオフモーション処理
	System.Collections.IEnumerator RossiHangOffMotionProcess()
	{
		// The gap between start checks is drawn from 1–3 s and the active time from 1–5 s.
		floatRandomBox WaitTime					= new floatRandomBox( 1f, 3f, 50 );
		RandomBoxCheck ActivateCheck			= new RandomBoxCheck( 2, 0.3f, 50 );
		floatRandomBox ActivateTime				= new floatRandomBox( 1f, 5f, 50 );
		TimeCount ActivateTimeCount				= new TimeCount();
		
		while ( true ) {
			// Holds the lean sampled at the previous check.
			float LeanRatio						= _motorbike.lean.nowRatio;
			while ( true ) {
				yield return new WaitForSeconds( WaitTime.random );
				// Starts when the random check passes, speed is 10 or more, and the lean has not
				// moved back toward zero since the last check (for a negative sample now ≤ it,
				// else now ≥ it). Unsigned lean must also be within 0.1..0.65.
				if ( ( ActivateCheck.Check() )
					&& ( _motorbike.speed.now >= ROSSI_HANG_OFF_MIN_SPEED ) && ( ( ( LeanRatio < 0f ) && ( LeanRatio >= _motorbike.lean.nowRatio ) ) || ( ( LeanRatio >= 0f ) && ( LeanRatio <= _motorbike.lean.nowRatio ) ) ) && ( ( _motorbike.lean.uNowRatio >= ROSSI_HANG_OFF_LEAN_MIN_RATIO ) && ( _motorbike.lean.uNowRatio <= ROSSI_HANG_OFF_LEAN_MAX_RATIO ) ) ) {
					break;
				}
				LeanRatio					= _motorbike.lean.nowRatio;
			}
			
			ActivateTimeCount.checkTime		= ActivateTime.random;
			ActivateTimeCount.Reset( false );
			float BeginLeanRatio			= _motorbike.lean.nowRatio;
			float MaxLeanRatio				= _motorbike.lean.nowRatio;
			// _deltaTime keeps this frame's delta for the return fade below.
			while ( ActivateTimeCount.Update( _deltaTime = CTime.instance.deltaTime ) == false ) {
				if ( ( _motorbike.lean.uNowRatio < ROSSI_HANG_OFF_LEAN_MIN_RATIO ) || ( _motorbike.lean.uNowRatio > ROSSI_HANG_OFF_LEAN_MAX_RATIO ) ) {
					break;
				}
				if ( _motorbike.speed.now < ROSSI_HANG_OFF_MIN_SPEED ) {
					break;
				}
				// Tracks the deepest lean on the starting side and stops when the lean comes back
				// more than 0.1 from it. Example: peak 0.5 and now 0.38 ends it.
				if ( BeginLeanRatio >= 0f ) {
					if ( MaxLeanRatio <= _motorbike.lean.nowRatio ) {
						MaxLeanRatio		= _motorbike.lean.nowRatio;
					} else if ( MaxLeanRatio - _motorbike.lean.nowRatio > ROSSI_HANG_OFF_BREAK_LEAN_RANGE_RATIO ) {
						break;
					}
				} else {
					if ( MaxLeanRatio >= _motorbike.lean.nowRatio ) {
						MaxLeanRatio		= _motorbike.lean.nowRatio;
					} else if ( _motorbike.lean.nowRatio - MaxLeanRatio > ROSSI_HANG_OFF_BREAK_LEAN_RANGE_RATIO ) {
						break;
					}
				}
				
				// Weight falls as lean deepens: unsigned 0.1 gives 1, 0.4 gives 1 − 0.3/0.55 ≈
				// 0.45 and 0.65 gives 0. Anything up to 0.32 reaches 0.6 and snaps to 1.
				float HangOffRatio			= 1f - ( _motorbike.lean.uNowRatio - ROSSI_HANG_OFF_LEAN_MIN_RATIO ) / ROSSI_HANG_OFF_LEAN_RANGE_RATIO;
				if ( HangOffRatio >= ROSSI_HANG_OFF_IGNORE_LEAN_RATIO ) {
					HangOffRatio			= 1f;
				}
				// A left lean replaces the left thigh and calf with the riding pose plus the
				// offset; a right lean writes only the right leg's extra layer.
				if ( _motorbike.lean.nowRatio < 0f ) {
					_offset_BIP_L_THIGH_eulerAngles	= _motorbike.riderPosition.BIP_L_THIGH + ROSSI_HANG_OFF_THIGH[0] * HangOffRatio;
					_offset_BIP_L_CALF_eulerAngles	= _motorbike.riderPosition.BIP_L_CALF + ROSSI_HANG_OFF_CALF[0] * HangOffRatio;
				} else {
					_offset_BIP_R_THIGH_eulerAngles[1]	= ROSSI_HANG_OFF_THIGH[1] * HangOffRatio;
					_offset_BIP_R_CALF_eulerAngles[1]	= ROSSI_HANG_OFF_CALF[1] * HangOffRatio;
				}
				yield return null;
			}
			
			// Fades all four leg values from where they ended back to the riding pose or zero.
			// ReturnFade steps by the last stored delta, so 0.0167 s takes about 18 frames.
			float ReturnFade						= 0f;
			Vector3 LastOffset_BIP_L_THIGH_eulerAngles	= _offset_BIP_L_THIGH_eulerAngles;
			Vector3 LastOffset_BIP_L_CALF_eulerAngles	= _offset_BIP_L_CALF_eulerAngles;
			Vector3 LastOffset_BIP_R_THIGH_eulerAngles	= _offset_BIP_R_THIGH_eulerAngles[1];
			Vector3 LastOffset_BIP_R_CALF_eulerAngles	= _offset_BIP_R_CALF_eulerAngles[1];
			while ( ReturnFade < 1f ) {
				ReturnFade							+= _deltaTime / ROSSI_HANG_OFF_MOTION_RETURN_TIME;
				_offset_BIP_L_THIGH_eulerAngles		= Vector3Tool.Lerp( LastOffset_BIP_L_THIGH_eulerAngles, _motorbike.riderPosition.BIP_L_THIGH, ReturnFade );
				_offset_BIP_L_CALF_eulerAngles		= Vector3Tool.Lerp( LastOffset_BIP_L_CALF_eulerAngles, _motorbike.riderPosition.BIP_L_CALF, ReturnFade );
				_offset_BIP_R_THIGH_eulerAngles[1]	= Vector3Tool.Lerp( LastOffset_BIP_R_THIGH_eulerAngles, Vector3Tool.zero, ReturnFade );
				_offset_BIP_R_CALF_eulerAngles[1]	= Vector3Tool.Lerp( LastOffset_BIP_R_CALF_eulerAngles, Vector3Tool.zero, ReturnFade );
				yield return null;
			}
			
			// Sets the exact rest values after the fade.
			_offset_BIP_L_THIGH_eulerAngles		= _motorbike.riderPosition.BIP_L_THIGH;
			_offset_BIP_L_CALF_eulerAngles		= _motorbike.riderPosition.BIP_L_CALF;
			_offset_BIP_R_THIGH_eulerAngles[1]	= Vector3Tool.zero;
			_offset_BIP_R_CALF_eulerAngles[1]	= Vector3Tool.zero;
			yield return null;
		}
	}
	
	#endregion
	
	protected void Awake()
	{
		// Loads the shared bip motions on the first Awake.
		InitializeAwake();
	}
	
	/// <summary>
	/// Static, so every RiderController shares these motions; only the first one is checked before
	/// all are loaded.
	/// </summary>
	private static BipManager.BipMotion _hangOffLeftLegDownMotion;
	private static BipManager.BipMotion _hangOffRightLegDownMotion;
	private static BipManager.BipMotion _hangOffLeftMotion;
	private static BipManager.BipMotion _hangOffRightMotion;
	private static BipManager.BipMotion _reverseMotion;
	
	void InitializeAwake()
	{
		if ( _hangOffLeftLegDownMotion == null ) {
			_hangOffLeftLegDownMotion				= BipDatas.instance.GetMotion( "Hang Off Left Leg Down" );
			_hangOffRightLegDownMotion				= BipDatas.instance.GetMotion( "Hang Off Right Leg Down" );
			_hangOffLeftMotion						= BipDatas.instance.GetMotion( "Hang Off Left" );
			_hangOffRightMotion						= BipDatas.instance.GetMotion( "Hang Off Right" );
			_reverseMotion							= BipDatas.instance.GetMotion( "Reverse" );
		}
	}
	
	/// <summary>
	/// One shared Quaternion, set right before its use in LateUpdate.
	/// </summary>
	private static Quaternion _q				= Quaternion.identity;	// 汎用
	
	protected void LateUpdate()
	{
		// In show mode the bip is left to the clips.
		if ( play == false ) {
			return;
		}
		
		// Copies the coroutine-written offsets into the bip. Layered arrays are summed; for
		// example head lean (6, −8, 5) plus look (10, 0, −3) gives (16, −8, 2).
		_offset_BIP_L_THIGH.eulerAngles			= _offset_BIP_L_THIGH_eulerAngles;
		_offset_BIP_L_CALF.eulerAngles			= _offset_BIP_L_CALF_eulerAngles;
		_offset_BIP_L_FOOT.eulerAngles			= _offset_BIP_L_FOOT_eulerAngles;
		_offset_BIP_R_THIGH.eulerAngles			= _offset_BIP_R_THIGH_eulerAngles[0] + _offset_BIP_R_THIGH_eulerAngles[1];
		_offset_BIP_R_CALF.eulerAngles			= _offset_BIP_R_CALF_eulerAngles[0] + _offset_BIP_R_CALF_eulerAngles[1];
		_offset_BIP_R_FOOT.eulerAngles			= _offset_BIP_R_FOOT_eulerAngles;
		_offset_BIP_SPINE1.eulerAngles			= _offset_BIP_SPINE1_eulerAngles;
		_offset_BIP_SPINE2.eulerAngles			= _offset_BIP_SPINE2_eulerAngles;
		_offset_BIP_HEAD.eulerAngles			= _offset_BIP_HEAD_eulerAngles[0] + _offset_BIP_HEAD_eulerAngles[1];
		_offset_BIP_L_FINGER1.eulerAngles		= _offset_BIP_L_FINGER1_eulerAngles;
		_offset_BIP_L_FINGER11.eulerAngles		= _offset_BIP_L_FINGER11_eulerAngles;
		_offset_BIP_R_FINGER1.eulerAngles		= _offset_BIP_R_FINGER1_eulerAngles;
		_offset_BIP_R_FINGER11.eulerAngles		= _offset_BIP_R_FINGER11_eulerAngles;
		
		// During a clip the motion is fixed. Otherwise, unless BackwardProcess is mixing,
		// MixMotion runs with the rider's motionFade times frame time.
		if ( _animationPlaying ) {
			_bip.FixMotion();
		} else if ( _customBipMix == false ) {
			_bip.MixMotion( GameEnvironment.instance.rider.motionFade * CTime.instance.deltaTime );
		}
		
		// Hands are placed after the mix, so they stay on the bike model's grip transforms
		// whatever the body pose.
		_BIP_L_HAND.position					= _motorbike.model.leftHandPosition.position;
		_BIP_L_HAND.rotation					= _motorbike.model.leftHandPosition.rotation;
		
		_BIP_R_HAND.position					= _motorbike.model.rightHandPosition.position;
		// Translate uses the hand's own axes as they stand before the rotation below is set, which
		// is Unity's default Space.Self.
		_BIP_R_HAND.Translate( _offset_BIP_R_HAND_position );
		// The twist is applied in the grip's frame, as grip rotation times the offset rotation.
		_q.eulerAngles							= _offset_BIP_R_HAND_eulerAngles;
		_BIP_R_HAND.rotation					= _motorbike.model.rightHandPosition.rotation * _q;
	}
}
