/*
 * Simulates one motorbike by moving a cloned model's root transform directly each frame and
 * zeroing its rigidbody velocities, so Unity physics never moves it. InitializePlay resets state,
 * clones modelOriginal, drops the clone onto the ground with long downward rays, builds the shadow
 * and audio, runs Process once and starts RoadProcess. Each Update then runs four steps.
 * MoveProcess handles forces, speed, gearing, RPM, sound and travel. GroundProcess handles wheel
 * rays, gravity, snapping and surface type. ForwardProcess sweeps the front for walls and the
 * finish. PostProcess builds the visual pose, shadow, suspension and race position. Surface
 * coroutines pass resistance offsets through the shared ProcessVariable into the next frame's
 * MoveProcess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Public fields hold both Inspector tuning values and live readouts. Speeds are converted to
/// per-second values by KPH_to_msec in Speed.SetNow. Every *_mms value is the distance covered in
/// the current frame.
/// </summary>
public class MotorbikeController : MonoBehaviour {
    public bool viewDefaultInspector = false;
    public MotorbikeData data = null;
    /// <summary>
    /// Template model kept in the scene. InitializePlay hides it and works on a clone stored in
    /// model. InitializeShow shows it again, and OnDrawGizmos reads its reference points.
    /// </summary>
    public MotorbikeModel modelOriginal = null;
    /// <summary>
    /// Per-run clone that all processes drive. InitializeShow and InitializePlay both destroy the
    /// previous clone and its render, and InitializePlay then creates a fresh one.
    /// </summary>
    public MotorbikeModel model = null;
    public bool showGizmos = false;
    /// <summary>
    /// Each ground ray in GroundProcess starts this far above the higher of last frame's and this
    /// frame's wheel point, so the ray still begins above the wheel when the wheel moved up. The
    /// value is also drawn as the body line in the gizmos.
    /// </summary>
    public float bodyHeight = 0.0f;
    /// <summary>
    /// Used as the fixed side of the turning triangle in MoveProcess: pivot distance = tan(90 -
    /// curve angle) × wheelBase. For example, 1.4 at a 30° curve angle gives about 2.42.
    /// </summary>
    public float wheelBase = 0.0f;//차륜간 거리
    /// <summary>
    /// Contact bitmask: 1 is the front wheel, 2 the rear wheel, 3 both and 0 airborne.
    /// GroundProcess sets it each frame. RoadLimitProcess demotes any contact to 1, which for the
    /// next MoveProcess removes rear-wheel drive and applies the front brake ratio.
    /// </summary>
    public int wheelOnGround = 0;
    /// <summary>
    /// Degrees of wheel spin per unit of distance travelled. PostProcess multiplies it by this
    /// frame's distance and by v.m_tireLockElse, so a fully locked wheel stops turning.
    /// </summary>
    public float speedToFrontWheelRotateAngle = 0.0f;
    public float speedToFrontWheelRotateAngleOffset = 0.0f;
    public float speedToRearWheelRotateAngle = 0.0f;
    public float speedToRearWheelRotateAngleOffset = 0.0f;
    public RiderPosition riderPosition = null;
    public bool user = false;
    public bool play = false;
    /// <summary>
    /// Sum of the signed per-frame distance while speed is non-zero, capped at 9,000,000. Reverse
    /// travel lowers it.
    /// </summary>
    public float mileage = 0.0f;
    public int otherMotorbikeHitCount = 0;
    /// <summary>
    /// roadLineIndex, roadDistanceFromLine and roadLineForwardDirection are filled by the road data
    /// lookup in PostProcess. They are combined into positionValue = (lap - wrongLap) × 1,000,000 +
    /// index × 100 + distance. For example, lap 2 with no wrong laps, index 35 and distance 12.5
    /// gives 2,003,512.5.
    /// </summary>
    public int roadLineIndex = 0;
    public float roadDistanceFromLine = 0.0f;
    public float positionValue = 0.0f;
    /// <summary>
    /// Surface under the bike, derived in GroundProcess from the hit collider's layer. The four
    /// surface coroutines watch it to start and stop their effects.
    /// </summary>
    public RoadType road = RoadType.None;
    /// <summary>
    /// Tilt in degrees per unit of fall distance. GroundProcess applies it when only one wheel
    /// touches, so the other wheel rotates down to the ground.
    /// </summary>
    public float gravityToAngle = 0.0f;
    /// <summary>
    /// Accumulated fall speed. It grows by gravityAcceleration × deltaTime each frame that both
    /// wheels are not down, is cleared when both are, and is halved by RoadLimitProcess.
    /// </summary>
    public float gravity = 0.0f;
    /// <summary>
    /// Per-frame working state, grouped by a prefix matching the #region of the process that uses
    /// it. The unprefixed a, a2, v, f and angle are scratch values shared by many methods,
    /// including TotalTorque and TotalBrakeTorque, which write a. A value in them is only valid
    /// until the next call that writes it.
    /// </summary>
    private class ProcessVariable {
        /// <summary>
        /// Frame time copied from CTime before each Process; every rate in the processes is scaled
        /// by it.
        /// </summary>
        public float deltaTime = 0.0f;
        public int Count = 0;

        public int f = 0;

        public float a = 0.0f;
        public float a2 = 0.0f;

        public Vector3 angle = Vector3.zero;
        #region ForwardProcess
        /// <summary>
        /// Swept ray from last frame's front point to this frame's, so a wall passed between two
        /// frames is still caught.
        /// </summary>
        public Vector3Raycast f_v3rForward = new Vector3Raycast();
        #endregion

        #region GroundProcess
        /// <summary>
        /// Ground rays under the front wheel bottom and under the root. The root is placed on the
        /// rear hit point in cases 2 and 3 of GroundProcess, so the second ray stands for the rear
        /// wheel.
        /// </summary>
        public Vector3Raycast g_v3rFrontWheel = new Vector3Raycast();
        public Vector3Raycast g_v3rRearWheel = new Vector3Raycast();
        /// <summary>
        /// Bit 1 is set when the front ray hit anything within reach and bit 2 for the rear ray.
        /// Unlike wheelOnGround, this mask ignores whether the hit is close enough to count as
        /// contact.
        /// </summary>
        public int g_hitMask = 0;
        public int g_hitLayer = 0;
        public Vector3 g_forward = Vector3Tool.zero;
        public Vector3 g_right = Vector3Tool.zero;
        public Vector3 g_right_y_zero = Vector3Tool.zero;
        /// <summary>
        /// Signed ground camber in degrees: the angle between the flat right vector and the right
        /// vector of the ground plane. It is negative when the ground-plane right vector points
        /// down or is level.
        /// </summary>
        public float g_zAngle = 0.0f;
        public float g_frontWheelBottomToGroundDistance = 0.0f;
        public float g_rearWheelBottomToGroundDistance = 0.0f;
        /// <summary>
        /// Fall distance this frame (gravity × deltaTime), compared with each wheel's height above
        /// its ground point to decide landing.
        /// </summary>
        public float g_gravityDistance = 0.0f;
        /// <summary>
        /// Shadow height: the rear ground height plus shadowHeight.
        /// </summary>
        public float g_shadowDepth = 0.0f;
        public Vector3 g_shadowForward = Vector3Tool.zero;
        public float g_shadowZAngle = 0.0f;
        public Vector3 g_angle = Vector3Tool.zero;
        public Vector3 g_v = Vector3Tool.zero;
        #endregion

        #region MoveProcess
        public Vector3 forward_y_zero = Vector3.zero;
        /// <summary>
        /// Reused: holds totalTopSub while speed is clamped, then totalTop for the gear and RPM
        /// math.
        /// </summary>
        public float m_topSpeed = 0.0f;
        public float m_nowSpeed = 0.0f;
        public bool m_0to100TimeMark = false;
        public bool m_0to150TimeMark = false;
        public bool m_0to200TimeMark = false;
        public bool m_0to250TimeMark = false;
        public bool m_0to290TimeMark = false;
        public bool m_0toTopTimeMark = false;
        public float m_0toNTime = 0.0f;
        public float m_nto0StoppingDistance = 0.0f;
        public float m_curveMaxAngle = 0.0f;
        /// <summary>
        /// Signed once the handle sign is applied; this is the radius of the circle the root
        /// travels around.
        /// </summary>
        public float m_curvePivotPointWidth = 0.0f;//회전축과의 거리
        /// <summary>
        /// Degrees of turn per unit of distance: 57.29578 (degrees per radian) divided by the
        /// radius. For example, 0.5 travelled on a 2.42 radius turns about 11.8°.
        /// </summary>
        public float m_speedToCurvePivotPointAngle = 0.0f;
        public Vector3 v = Vector3.zero;
        public Vector3 m_translateForwardTarget = Vector3.zero;
        public Vector3 m_translateUpTarget = Vector3.zero;
        /// <summary>
        /// Pivot point and axis of this frame's turning rotation. The axis is perpendicular to both
        /// the travel direction and the ground-level right vector.
        /// </summary>
        public Vector3 m_curvePivotPoint = Vector3.zero;
        public Vector3 m_curvePivotAxis = Vector3.zero;
        public Vector3 m_groud_right = Vector3.zero;
        /// <summary>
        /// True while the post-shift clutch dip is running.
        /// </summary>
        public bool m_clutch = false;
        /// <summary>
        /// 1 - speed / totalTop at the moment throttle is reapplied: 1 from standstill, 0 at top
        /// speed.
        /// </summary>
        public float m_reverseSpeedRatio = 0.0f;
        /// <summary>
        /// Re-armed whenever drive force is zero or the engine is off. Each new application of
        /// drive consumes it to start one slip burst.
        /// </summary>
        public bool m_CVTSpinReady = true;
        public bool m_CVTSpin = false;
        public float m_CVTTopSpinTime = 0.0f;
        public float m_CVTFadeSpinTime = 0.0f;
        public float m_CVTSpinTargetRatio = 0.0f;
        public float m_CVTSpinRatio = 0.0f;
        /// <summary>
        /// fuelInjection × m_CVTSpinRatio: the part of the CVT RPM that follows throttle rather
        /// than road speed.
        /// </summary>
        public float m_CVTSpinFuelInjectionRatio = 0.0f;
        /// <summary>
        /// Speed at which each gear starts: totalTop × changeGearSpeedRatios[i], so gear i+1 begins
        /// at entry i. With the default ratios and a totalTop of 300 the thresholds are 0, 51, 99,
        /// 150, 201 and 249.
        /// </summary>
        public float[] m_changeGearSpeeds = null;
        public int m_changeGearSpeedsLastIndex = 0;
        public bool m_changeGear = false;
        /// <summary>
        /// Last gear seen by MoveProcess. Comparing it with gearPosition detects a shift, and
        /// m_DiffGearPosition keeps its sign (negative for a downshift).
        /// </summary>
        public int m_gearPosition = 0;
        public int m_newGearPosition = 0;
        public int m_DiffGearPosition = 0;
        public float m_beforeChangeGearSpeed = 0.0f;
        public float m_checkChangeGearSpeed = 0.0f;
        /// <summary>
        /// Random gate that decides whether an upshift plays its sound.
        /// </summary>
        public RandomBoxCheck m_gearUpRandomCheck = null;
        /// <summary>
        /// Limiter flag. Once RPM reaches 1, the value alternates each frame between OVER_RPM_RATIO
        /// (on the first frame) and 1.0, so RPM, pitch and muffler shake bounce while held at the
        /// limit.
        /// </summary>
        public bool m_overRPM = false;
        public float m_tireSlip = 0.0f;
        /// <summary>
        /// Brake pressure above the lock threshold, before it is normalised into tireLock.
        /// </summary>
        public float m_tireLock = 0.0f;
        /// <summary>
        /// 1 - tireLock. It scales wheel spin in PostProcess and how fast off-road resistance wears
        /// off after the bike leaves a dirty surface.
        /// </summary>
        public float m_tireLockElse = 0.0f;
        /// <summary>
        /// Blend between the ground mix (1) and the air mix (0) of the engine sound, eased toward
        /// the current contact state over ENGINE_AUDIO_RATIO_FADE_TIME.
        /// </summary>
        public float m_engineAudioRatio = 0.0f;
        /// <summary>
        /// Combined throttle and RPM value that drives the engine volume and pitch curves and the
        /// muffler shake.
        /// </summary>
        public float m_engineAudioPitch = 0.0f;

        #endregion

        #region RoadProcess
        /// <summary>
        /// Bounce timer shared by all four surface coroutines; each entry to a surface restarts it.
        /// </summary>
        public TimeCount r_timeCount = new TimeCount();
        /// <summary>
        /// Sum of the four surfaces' offsets, rebuilt every frame by RoadProcess and read by
        /// MoveProcess for braking, steering, drag and grip.
        /// </summary>
        public FlagResistance r_roadResistance = new FlagResistance();
        /// <summary>
        /// Resistance total of the distance-based surfaces only, with the curb excluded. Any
        /// positive value silences the brake skid sound and shifts the turning pivot toward the
        /// front wheel.
        /// </summary>
        public float r_roadResistanceSubRoadCurb = 0.0f;
        public Color r_wheelColor = Color.black;
        public Color r_wheelColorTarget = Color.black;
        public float r_volume = 0.0f;
        public float r_particle = 0.0f;
        public Material r_wheelMaterial = null;
        /// <summary>
        /// Vertical wheel bounce added to the fork and swing arm positions in
        /// SuspensionHeightProcess; its sign follows r_sign.
        /// </summary>
        public float r_wheelPosition = 0.0f;
        public float r_sign = 0.0f;
        #endregion

        #region RoadLimitProcess
        /// <summary>
        /// (angle between forward and the wall normal - 90) / 90. A head-on hit gives 1 and a
        /// parallel scrape gives 0.
        /// </summary>
        public float rl_frontHitAngleRatio = 0.0f;
        public float rl_reduceSpeed = 0.0f;
        public Vector3 rl_right_y_zero = Vector3.zero;
        public float rl_jackknifeRatio = 0.0f;
        public float rl_audioVolume = 0.0f;
        /// <summary>
        /// Real time of the last crash sound, used to space crash sounds at least
        /// ROAD_LIMIT_CRASH_AUDIO_DELAY apart.
        /// </summary>
        public float rl_realtimeSinceStartup = 0.0f;
        #endregion

        #region PostProcess
        public floatMinMax pt_zLimitAngleOnEnv = new floatMinMax();
        public float pt_forkAngle = 0.0f;
        public float pt_handleShowAngle = 0.0f;
        /// <summary>
        /// Local scale of the model's shadow before it is replaced; both half shadows are sized
        /// from it.
        /// </summary>
        public Vector3 pt_baseShadowScale = Vector3.one;
        public Transform pt_shadow = null;
        public Transform pt_leftHalfShadow = null;
        public Transform pt_rightHalfShadow = null;
        /// <summary>
        /// Eased copy of the root rotation whose x angle is used for the render pitch.
        /// </summary>
        public Quaternion pt_renderRotation = Quaternion.identity;
        #endregion

        #region NeutralRPMTurnOffProcess
        /// <summary>
        /// RPM ratio when neutral was released, capped at 1. It sets the slip duration and the RPM
        /// the slip loop must stay at or above.
        /// </summary>
        public float nrpmto_beginRPMRatio = 0.0f;
        public TimeCount nrpmto_timeCount = new TimeCount();
        #endregion

        #region SuspensionHeightProcess
        public float sh_frontWheelBottomToGroundDistance = 0.0f;
        /// <summary>
        /// sh_position is the last body offset written and sh_positionTarget the new one. The body
        /// transform is only touched when they differ.
        /// </summary>
        public float sh_rearWheelBottomToGroundDistance = 0.0f;
        public float sh_positionTarget = 0.0f;
        public float sh_position = 0.0f;
        #endregion

        #region SuspensionRollProcess
        /// <summary>
        /// Target body pitch from acceleration or deceleration, eased into suspensionAngle.
        /// </summary>
        public float sr_angleTarget = 0.0f;
        #endregion

        #region MufflerProcess
        /// <summary>
        /// Muffler shake amplitude and per-frame step both grow with m_engineAudioPitch. The x and
        /// y swings share the step, with y at 0.8 of the x amplitude.
        /// </summary>
        public float mf_pingPongRange = 0.0f;
        public floatPingPong mf_xPingPong = new floatPingPong();
        public floatPingPong mf_yPingPong = new floatPingPong();
        public float mf_pingPongFrequency = 0.0f;
        public Vector3 mf_v = Vector3.zero;
        #endregion

        #region BackfireProcess
        public RandomBoxCheck bf_activateRandomCheck = null;
        #endregion

        #region WillyProcess
        /// <summary>
        /// Extra torque at a full wheelie, fixed by Reset from torque and torqueOffset1.
        /// MoveProcess scales it by willy.nowRatio into torqueOffset3.
        /// </summary>
        public float w_torque = 0.0f;
        /// <summary>
        /// Highest willy.nowRatio reached in the current wheelie. When the front comes back down,
        /// it scales the landing push into the suspension.
        /// </summary>
        public float w_maxNowRatio = 0.0f;
        #endregion

        #region TireSkidProcess
        public float ts_brake = 0.0f;
        #endregion

        /// <summary>
        /// Creates the two random gates. Reset calls Reset and UpdatePreset on them, so this must
        /// run (from Awake) before the first InitializePlay.
        /// </summary>
        public void InitializeAwake() {
            m_gearUpRandomCheck = new RandomBoxCheck(GEAR_UP_AUDIO_RANDOM_COUNT, GEAR_UP_AUDIO_RANDOM_PERCENT, 50);
            bf_activateRandomCheck = new RandomBoxCheck(BACKFIRE_RANDOM_COUNT, BACKFIRE_RANDOM_PERCENT, 50);
        }

        /// <summary>
        /// Returns per-run state to its starting values and rebuilds the gear table from the
        /// current totalTop and changeGearSpeedRatios. Top speed offsets must therefore be set
        /// before this runs.
        /// </summary>
        public void Reset(MotorbikeController motorbike) {
            #region MoveProcess
            m_0to100TimeMark = false;
            m_0to150TimeMark = false;
            m_0to200TimeMark = false;
            m_0to250TimeMark = false;
            m_0to290TimeMark = false;
            m_0toTopTimeMark = false;
            m_0toNTime = 0.0f;
            m_nto0StoppingDistance = 0.0f;

            m_translateForwardTarget = Vector3.forward;
            m_translateUpTarget = Vector3.up;
            m_curvePivotAxis = Vector3.up;

            m_clutch = false;

            m_CVTSpinReady = true;
            m_CVTSpin = false;
            m_CVTSpinRatio = 0.0f;

            Count = motorbike.changeGearSpeedRatios.Length;
            m_changeGearSpeeds = new float[Count];
            for (f = 0; f < Count; f++) {
                // Each threshold scales the total top speed; for example, ratio 0.33 of 300 gives
                // 99.
                m_changeGearSpeeds[f] = motorbike.speed.totalTop * motorbike.changeGearSpeedRatios[f];
            }
            m_changeGearSpeedsLastIndex = Count - 1;
            m_changeGear = false;
            // Matches the gearPosition of 1 set in InitializePlay, so no shift event fires on the
            // first frame.
            m_gearPosition = 1;

            m_gearUpRandomCheck.Reset();
            m_gearUpRandomCheck.UpdatePreset();

            m_overRPM = false;

            // Wheels spin fully, and off-road resistance wears off at the full rate, until the
            // brakes are first applied.
            m_tireLockElse = 1.0f;

            // Start with the on-ground engine sound mix.
            m_engineAudioRatio = 1.0f;
            m_engineAudioPitch = 0.0f;
            #endregion

            #region GroundProcess
            g_v3rFrontWheel.Reset();
            g_v3rRearWheel.Reset();
            #endregion

            #region ForwardProcess
            f_v3rForward.Reset();
            #endregion

            #region RoadProcess
            // The first wheel bounce uses a positive offset.
            r_sign = 1.0f;
            r_roadResistance.Reset();
            r_roadResistanceSubRoadCurb = 0.0f;
            r_wheelPosition = 0.0f;
            #endregion

            #region RoadLimitProcess
            // The first crash sound can play once realtimeSinceStartup exceeds the delay.
            rl_realtimeSinceStartup = 0.0f;
            #endregion

            #region SuspensionHeightProcess
            sh_frontWheelBottomToGroundDistance = 0.0f;
            sh_rearWheelBottomToGroundDistance = 0.0f;
            sh_positionTarget = 0.0f;
            sh_position = 0.0f;
            #endregion

            #region BackfireProcess
            bf_activateRandomCheck.Reset();
            bf_activateRandomCheck.UpdatePreset();
            #endregion

            #region WillyProcess
            // Computed once per run; for example, torque 40 and torqueOffset1 10 give 2.5. Later
            // changes to torque only reach this value at the next Reset.
            w_torque = (motorbike.torque + motorbike.torqueOffset1) * WILLY_ACTION_TORQUE_RATIO;
            #endregion

            #region TireSkidProcess
            ts_brake = 0.0f;
            #endregion
        }
    }
    private ProcessVariable v = new ProcessVariable();
    public Vector3 frontWheelPosition = Vector3Tool.zero;
    public Vector3 rearWheelPosition = Vector3Tool.zero;
    public Vector3 leftBankSensorPosition = Vector3Tool.zero;
    public Vector3 rightBankSensorPosition = Vector3Tool.zero;
    public Vector3 roadLineForwardDirection = Vector3Tool.zero;
    public LayerMask checkLayerMask = default(LayerMask);
    public LayerMask limitLayerMask = default(LayerMask);
    public LayerMask forwardLayerMask = default(LayerMask);
    public LayerMask groundLayerMask = default(LayerMask);
    /// <summary>
    /// PostProcess clamps the root pitch to this range after normalising it to -180..180.
    /// </summary>
    public floatMinMax xLimitAngleOnEnv = new floatMinMax(-80.0f, 80.0f);
    public floatMinMax zLimitAngleOnEnv = new floatMinMax(-60.0f, 60.0f);

    //Model 초기화
    public static readonly float INIT_HEIGHT_POSITION = 2000.0f;
    /// <summary>
    /// Starting value of the tracked wheel tint. RoadProcess writes the material color only when
    /// the target tint differs from the last one written.
    /// </summary>
    public static readonly Color WHEEL_DEFAULT_COLOR = ColorTool.IntColor(000, 000, 000, 000);
    protected void Awake() {
        // Copies tuning constants into the resistance and audio objects and builds the random
        // gates before any initialisation call.
        InitializeAwake();
    }
    /// <summary>
    /// Editor view of the reference points of modelOriginal; it needs modelOriginal assigned while
    /// gizmos are on.
    /// </summary>
    protected void OnDrawGizmos() {
        if (!showGizmos) {
            return;
        }
        Vector3[] points = {
            modelOriginal.position.front.position,
            modelOriginal.position.frontWheel.position,
            modelOriginal.position.frontWheelBottom.position,
            modelOriginal.position.rearWheel.position,
            modelOriginal.position.rearWheelBottom.position
        };
        Gizmos.color = ColorTool.red;
        foreach (Vector3 point in points) {
            Gizmos.DrawSphere(point, 0.01f);
        }
        //뒷바퀴 기준 위치
        Vector3 basePosition = modelOriginal.root.position + modelOriginal.root.forward * -rearWheelPosition.z;
        // Bank sensor offsets are drawn relative to a point moved back from the root by
        // rearWheelPosition.z along the root forward.
        Gizmos.DrawSphere(basePosition + leftBankSensorPosition, 0.01f);
        Gizmos.DrawSphere(basePosition + rightBankSensorPosition, 0.01f);
        Gizmos.DrawLine(
            basePosition + new Vector3(0.0f, bodyHeight, frontWheelPosition.z),
            basePosition + new Vector3(0.0f, bodyHeight, rearWheelPosition.z)
        );
    }
    /// <summary>
    /// Copies static tuning constants into the resistance objects and sets the audio IDs. The curb
    /// uses FlagResistance, which has no distance or reduce settings, so it only gets the five
    /// resistance factors.
    /// </summary>
    private void InitializeAwake() {
        // 일반도로 방해물 초기화
        roadNormalDirtResistance.overflowDistance = ROAD_NORMAL_DIRT_RESISTANCE_OVERFLOW_DISTANCE;
        roadNormalDirtResistance.limitDistance = ROAD_NORMAL_DIRT_RESISTANCE_LIMIT_DISTANCE;
        roadNormalDirtResistance.reduce = ROAD_NORMAL_DIRT_RESISTANCE_REDUCE;
        roadNormalDirtResistance.brakeResistance = ROAD_NORMAL_DIRT_RESISTANCE_BRAKE_RESISTANCE;
        roadNormalDirtResistance.handleResistance = ROAD_NORMAL_DIRT_RESISTANCE_HANDLE_RESISTANCE;
        roadNormalDirtResistance.moveResistance = ROAD_NORMAL_DIRT_RESISTANCE_MOVE_RESISTANCE;
        roadNormalDirtResistance.curveMoveResistance = ROAD_NORMAL_DIRT_RESISTANCE_CURVE_MOVE_RESISTANCE;
        roadNormalDirtResistance.curveResistance = ROAD_NORMAL_DIRT_RESISTANCE_CURVE_RESISTANCE;
        roadNormalDirtAudio.ID = ROAD_NORMAL_DIRT_AUDIO_ID;
        // 연석 방해물 초기화
        roadCurbResistance.brakeResistance = ROAD_CURB_RESISTANCE_BRAKE_RESISTANCE;
        roadCurbResistance.handleResistance = ROAD_CURB_RESISTANCE_HANDLE_RESISTANCE;
        roadCurbResistance.moveResistance = ROAD_CURB_RESISTANCE_MOVE_RESISTANCE;
        roadCurbResistance.curveMoveResistance = ROAD_CURB_RESISTANCE_CURVE_MOVE_RESISTANCE;
        roadCurbResistance.curveResistance = ROAD_CURB_RESISTANCE_CURVE_RESISTANCE;
        roadCurbAudio.ID = ROAD_CURB_AUDIO_ID;
        // 비포장도로 방해물 초기화
        roadDirtResistance.overflowDistance = ROAD_DIRT_RESISTANCE_OVERFLOW_DISTANCE;
		roadDirtResistance.limitDistance = ROAD_DIRT_RESISTANCE_LIMIT_DISTANCE;
		roadDirtResistance.reduce = ROAD_DIRT_RESISTANCE_REDUCE;
        roadDirtResistance.brakeResistance = ROAD_DIRT_RESISTANCE_BRAKE_RESISTANCE;
		roadDirtResistance.handleResistance = ROAD_DIRT_RESISTANCE_HANDLE_RESISTANCE;
		roadDirtResistance.moveResistance = ROAD_DIRT_RESISTANCE_MOVE_RESISTANCE;
		roadDirtResistance.curveMoveResistance = ROAD_DIRT_RESISTANCE_CURVE_MOVE_RESISTANCE;
        roadDirtResistance.curveResistance = ROAD_DIRT_RESISTANCE_CURVE_RESISTANCE;
        roadDirtAudio.ID = ROAD_DIRT_AUDIO_ID;
        // 풀밭 방해물 초기화
        roadGrassResistance.overflowDistance = ROAD_GRASS_RESISTANCE_OVERFLOW_DISTANCE;
		roadGrassResistance.limitDistance = ROAD_GRASS_RESISTANCE_LIMIT_DISTANCE;
		roadGrassResistance.reduce = ROAD_GRASS_RESISTANCE_REDUCE;
        roadGrassResistance.brakeResistance = ROAD_GRASS_RESISTANCE_BRAKE_RESISTANCE;
		roadGrassResistance.handleResistance = ROAD_GRASS_RESISTANCE_HANDLE_RESISTANCE;
		roadGrassResistance.moveResistance = ROAD_GRASS_RESISTANCE_MOVE_RESISTANCE;
		roadGrassResistance.curveMoveResistance = ROAD_GRASS_RESISTANCE_CURVE_MOVE_RESISTANCE;
        roadGrassResistance.curveResistance = ROAD_GRASS_RESISTANCE_CURVE_RESISTANCE;
        roadGrassAudio.ID = ROAD_GRASS_AUDIO_ID;
        // 캐릭터 충돌 사운드 초기화
        roadLimitCrashAudio.ID = ROAD_LIMIT_CRASH_AUDIO_ID;
        // 바람 사운드 초기화
        windAudio.ID = WIND_AUDIO_ID;
        // 배기구 역화 사운드 초기화
        backfireAudio.ID = BACKFIRE_AUDIO_ID;
        // Runs last so that the process variables get their random gates here.
        v.InitializeAwake();
    }
    /// <summary>
    /// Puts the bike in display mode. play is false, so Update and FixedUpdate do nothing. The
    /// previous clone and shadow are destroyed, and modelOriginal is shown and posed instead.
    /// </summary>
    public void InitializeShow(Vector3 position, Vector3 eulerAngles, bool user) {
        this.user = user;
        this.play = false;

        #region PostProcess
        // Set on the field rather than through turnOn, so no engine audio object is touched.
        _turnOn = false;
        #endregion

        // 사용된 모델들 제거.
        if (model != null) {
            GameObjectTool.Destroy(model.render.gameObject);
            GameObjectTool.Destroy(model.gameObject);
        }

        if (v.pt_shadow != null) {
            GameObjectTool.Destroy(v.pt_shadow.gameObject);
            v.pt_shadow = null;
        }

        // 현재 위치
        transform.localPosition = position;
        transform.localEulerAngles = eulerAngles;

        //본래 모델
        modelOriginal.gameObject.SetActive(true);

        //본래 모델 몸체.
        modelOriginal.body.SetMemoryToDefaultPosition();
        // The template body is lowered by SEAT_SUSPENSION_POSITION_OFFSET from its stored default,
        // and the swing arm returns to its default.
        modelOriginal.body.PositionFixed(SEAT_SUSPENSION_POSITION_OFFSET);
        modelOriginal.body.SetMemoryToDefaultRotation();
        modelOriginal.body.RotateFixed(SEAT_SUSPENSION_ROTATION_OFFSET);

        //본래 모델 스윙암.
        modelOriginal.swingArm.SetMemoryToDefaultPosition();
        modelOriginal.swingArm.DefaultPosition();
        modelOriginal.swingArm.SetMemoryToDefaultRotation();
        modelOriginal.swingArm.DefaultRotation();

        // Ends any coroutines of a previous run, including RoadProcess and its surface loops.
        StopAllCoroutines();
    }

    /// <summary>
    /// Starts a run, and the order matters. Controller state is reset before v.Reset, which reads
    /// speed.totalTop and changeGearSpeedRatios. The clone must exist before the ground rays, which
    /// read its wheel points. The single Process call needs the shadow transforms and audio objects
    /// it writes to.
    /// </summary>
    public void InitializePlay(Vector3 position, Vector3 forward, bool user) {
        this.user = user;
        this.play = true;

        #region MoveProcess
        mileage = 0.0f;
        otherMotorbikeHitCount = 0;
        roadLineIndex = 0;
        roadLineForwardDirection = Vector3Tool.zero;
        roadDistanceFromLine = 0.0f;
        positionValue = 0.0f;

        road = RoadType.None;
        roadDirtEnterCount = 0;

        _turnOn = false;

        // Clears any pending speed reduce and sets every speed form to zero.
        speed.Reset();

        accelerationBrakeHandleEnable = false;
        accelerator = 0.0f;
        // Full clutch, so throttle reaches the wheel from the first frame.
        clutch = 1.0f;

        followSpeed.Reset();

        tireSlip = 0.0f;

        handle.Reset();
        curve.Reset();

        gearPosition = 1;
        _neutralRPMEnable = false;
        nowRPMRatio = 0.0f;

        lean.Reset();

        suspensionHeightForce = 0.0f;
        suspensionHeightCompressSpring = 0.0f;
        suspensionAngle = 0.0f;

        willy.Reset();
        #endregion

        #region RoadProcess
        roadNormalDirtResistance.Reset();
        roadCurbResistance.Reset();
        roadDirtResistance.Reset();
        roadGrassResistance.Reset();
        #endregion

        #region PostProcess
        resultBoard.Reset();
        resultBoard.onFinish = null;
        #endregion

        // Must follow speed.Reset and come before the ground rays set up below, because it resets
        // those rays.
        v.Reset(this);

        // 사용된 모델들 제거.
        if (model != null) {
            GameObjectTool.Destroy(model.render.gameObject);
            GameObjectTool.Destroy(model.gameObject);
        }

        // 현재 위치
        transform.localPosition = position;
        transform.forward = forward;

        //모델 이름 변경을 위해 이름 백업
        string name = gameObject.name;

        // The template is hidden for the run; the clone is enabled separately once its root has
        // been placed.
        modelOriginal.gameObject.SetActive(false);
            
        //생성
        model = GameObjectTool.Instantiate<MotorbikeModel>(modelOriginal.gameObject, false);
        // The clone and its detached render are both renamed using the bike's own name, captured
        // above.
        model.name = StringBuilderTool.empty.Append("<Model> ").Append(name).ToString();//이름 변경

        //루트 포지션/로테이션
        model.root.localPosition = modelOriginal.transform.position;
        // The clone root starts at the template's world position and rotation and is lowered onto
        // the ground below.
        model.root.localRotation = modelOriginal.transform.rotation;
        model.gameObject.SetActive(true);//활성화

        //렌더 루트 포지션/로테이션 초기화
        model.render.parent = null;
        // render was unparented on the line above, so PostProcess can ease it toward the root
        // instead of it following the root rigidly.
        model.render.name = StringBuilderTool.empty.Append("<Render> ").Append(name).ToString();//이름 변경
            
        // One new material instance is shared by both dirt renderers. RoadProcess can therefore
        // tint both wheels of this bike without changing the template material.
        model.frontWheelDirt.sharedMaterial = new Material(model.frontWheelDirt.renderer.sharedMaterial);
        model.rearWheelDirt.sharedMaterial = model.frontWheelDirt.renderer.sharedMaterial;

        //몸체.
        model.body.SetMemoryToDefaultPosition();
        // The same seat offset as in InitializeShow, then stored as the clone's new default
        // position and rotation.
        model.body.PositionFixed(SEAT_SUSPENSION_POSITION_OFFSET);
        model.body.SetDefaultPosition();
        model.body.SetMemoryToDefaultRotation();
        model.body.RotateFixed(SEAT_SUSPENSION_ROTATION_OFFSET);
        model.body.SetDefaultRotation();

        //스윙암.
        model.swingArm.SetMemoryToDefaultPosition();
        model.swingArm.DefaultPosition();
        model.swingArm.SetMemoryToDefaultRotation();
        model.swingArm.DefaultRotation();

        //기본 레이캐스트 거리값 최대로 설정.
        v.g_v3rFrontWheel.before = model.position.frontWheelBottom.position;
        // Front ground ray from the wheel bottom's x and z at height 2000 down to -2000, so ground
        // anywhere in that span under the wheel is found.
        v.g_v3rFrontWheel.before.y = MotorbikeController.INIT_HEIGHT_POSITION;
        v.g_v3rFrontWheel.now = v.g_v3rFrontWheel.before;
		v.g_v3rFrontWheel.now.y -= MotorbikeController.INIT_HEIGHT_POSITION * 2.0f;
        v.g_v3rFrontWheel.Calculate(0.0f);
        v.g_v3rFrontWheel.Raycast(groundLayerMask);
        v.g_v3rFrontWheel.now = v.g_v3rFrontWheel.hit.point;
		
        // The rear ray uses the clone root's x and z in the same way.
        v.g_v3rRearWheel.before = model.root.localPosition;
        v.g_v3rRearWheel.before.y = MotorbikeController.INIT_HEIGHT_POSITION;
        v.g_v3rRearWheel.now = v.g_v3rRearWheel.before;
		v.g_v3rRearWheel.now.y -= MotorbikeController.INIT_HEIGHT_POSITION * 2.0f;
        v.g_v3rRearWheel.Calculate(0.0f);
        v.g_v3rRearWheel.Raycast(groundLayerMask);
        v.g_v3rRearWheel.now = v.g_v3rRearWheel.hit.point;

        //루트 오브젝트 기준으로 높은 레이캐스트 위치 사용.
    	v.v = v.g_v3rRearWheel.now;
        // The root takes the rear hit's x and z with the lower of the two ground heights; for
        // example, rear 1.2 and front 1.0 give a y of 1.0. The forward sweep is then seeded at the
        // front point, so the first ForwardProcess ray does not start from the origin.
        if (v.g_v3rRearWheel.now.y >= v.g_v3rFrontWheel.now.y) {
            v.v.y = v.g_v3rFrontWheel.now.y;
        }
        model.root.localPosition = v.v;

        //포워드 값 설정 용
        v.f_v3rForward.now = model.position.front.position;

        //충돌체 활성화.
        model.bodyBoxColider.enabled = true;

        //타이어 타흔 초기화.
        model.frontRearTireSkid.Initialize(model);

        //그림자...
        v.pt_baseShadowScale = model.shadow.localScale;
        // The model's own shadow is replaced by a standalone transform holding two half-shadow
        // copies. The left half gets a negated x scale so it mirrors the right. Both halves sit
        // shadowHeight up and rearWheelPosition.z back.
        GameObjectTool.Destroy(model.shadow.gameObject);
        if (v.pt_shadow != null) {
            GameObjectTool.Destroy(v.pt_shadow.gameObject);
        }
        v.pt_shadow = new GameObject(model.shadow.name).transform;
        v.pt_shadow.localPosition = model.root.position;
        v.pt_shadow.localRotation = model.root.rotation;

        v.pt_leftHalfShadow = GameObjectTool.Instantiate<Transform>(GameEnvironment.instance.motorbike.halfShadow, false);
        v.pt_leftHalfShadow.parent = v.pt_shadow;
        v.pt_leftHalfShadow.localPosition = new Vector3(
            0.0f, GameEnvironment.instance.shadowHeight, -rearWheelPosition.z
        );
        v.pt_leftHalfShadow.localEulerAngles = Vector3Tool.zero;
        v.v = v.pt_baseShadowScale;
        v.v.x = -v.v.x;
        v.pt_leftHalfShadow.localScale = v.v;

        v.pt_rightHalfShadow = GameObjectTool.Instantiate<Transform>(GameEnvironment.instance.motorbike.halfShadow, false);
        v.pt_rightHalfShadow.parent = v.pt_shadow;
        v.pt_rightHalfShadow.localPosition = v.pt_leftHalfShadow.localPosition;
        v.pt_rightHalfShadow.localEulerAngles = Vector3Tool.zero;
        v.pt_rightHalfShadow.localScale = v.pt_baseShadowScale;

        //포워드 방향 값 설정
        translateForward = model.root.forward;

        //사운드.
        if (user) {
            // Only the player's bike carries the AudioListener and plays wind. Every bike starts
            // its engine and skid loops at zero volume, for MoveProcess to raise.
            ComponentTool.AddComponent<AudioListener>(model.audioListener);//사용자일 경우 리스너 추가...
            windAudio.Play(model.audioListener, 0.0f);
        }
        engineAudio1.Play(model.audioListener, 0.0f);
        engineAudio2.Play(model.audioListener, 0.0f);
        tireBrakeSkidAudio.Play(model.audioListener, 0.0f);
        tireCurveSkidAudio.Play(model.audioListener, 0.0f);

        //현재 위치 초기화를 위해...
        v.deltaTime = CTime.instance.deltaTime;
        // One Process with the current frame time snaps the clone to the ground and fills derived
        // state. The render transform and its eased rotation then copy the root, so no easing from
        // the spawn pose occurs.
        Process();
        //모델을 렌더에 갱신
        model.render.localPosition = model.root.localPosition;
        model.render.localRotation = model.root.localRotation;
        v.pt_renderRotation = model.root.localRotation;

        StopAllCoroutines();
        // Restarts road handling; RoadProcess launches the four surface loops.
        StartCoroutine(RoadProcess());
    }
    /// <summary>
    /// Zeroes the rigidbody's velocities so collisions or gravity in Unity physics cannot move the
    /// root. It runs in FixedUpdate and at the start of every Process.
    /// </summary>
    private void UnityPhysicsOff() {
        model.rigidbody.velocity = Vector3.zero;
        model.rigidbody.angularVelocity = Vector3.zero;
    }

    protected void FixedUpdate() {
        if (play) {
            UnityPhysicsOff();
        }
    }
    protected void Update() {
        if (play) {
            v.deltaTime = CTime.instance.deltaTime;
            Process();
        }
    }

    /// <summary>
    /// Fixed order. Movement uses last frame's contact and surface results, GroundProcess then
    /// snaps the bike to the ground, ForwardProcess pushes it back from walls, and PostProcess
    /// builds the visual pose.
    /// </summary>
    private void Process() {
        UnityPhysicsOff();

        //기본적인 관리
        v.angle = model.root.localEulerAngles;
        // Roll is stripped from the root at the start of each frame, and PostProcess writes the
        // lean back as z at the end. Movement and ground math therefore always see an unleaned
        // root.
        v.angle.z = 0.0f;
        model.root.localEulerAngles = v.angle;

        MoveProcess();
        GroundProcess();
        ForwardProcess();
			
        PostProcess();
    }
    /// <summary>
    /// Integrates speed for the frame. Drive force needs the engine on, the rear wheel down (bit 2)
    /// and throttle, and equals TotalTorque(speed) × fuelInjection × clutch, so the clutch dip
    /// after a shift cuts drive. Reverse needs any wheel down. Brakes, drag, slope and turning
    /// resistance then oppose motion, and the result moves the root straight or around a turning
    /// pivot.
    /// </summary>
    private void MoveProcess() {
        //엑셀에 대한 전진 가속력.
        accelerationForce = 0.0f;
        //후진에 대한 감속력.
        reverseForce = 0.0f;

        //전진 후진이 가능할 때.
        if (accelerationBrakeHandleEnable) {
            //엑셀 전체 가속력은 시동이 켜져있고 뒷바퀴가 땅에 닿아있을 때.
            if (turnOn && (wheelOnGround & 2) != 0 && fuelInjection > 0.0f) {
                //현재 엑셀 값에 따라 최종 변화 가속력을 수정함.
                accelerationForce = TotalTorque(speed.now) * (fuelInjection * clutch);
            }
            
            //후진 중
            if (reverse && wheelOnGround != 0) {
                // Reverse torque is subtracted from speed below, down to reverseTopSpeed.
                reverseForce = reverseTorque;
            }
        }
            
        //감속력은 각 브레이크 스틱은 분리되어 각각 전달해야함...
        brakeForce = 0.0f;
        // Both are recomputed from zero each frame, so they only hold a value while brake pressure
        // is applied.
        tireLock = 0.0f;

        //브레이크 라이트...
        if (model.brakeLightOff != null) {
            //브레이크 스틱을 강하게 작용할 때.
            if (brakeOilPressure > 0.0f) {
                // The brake light follows brake pressure when the model has brake lights.
                model.brakeLightOff.active = false;
                model.brakeLightOn.active = true;
            }
            else {
                model.brakeLightOff.active = true;
                model.brakeLightOn.active = false;
            }
        }
            
        //브레이크 값을 산정.
        if (accelerationBrakeHandleEnable && brakeOilPressure > 0.0f) {
            //계산...
            brakeForce = TotalBrakeTorque(speed.uNow) * brakeOilPressure;

            //도로 상태에 따른 최종값 수정
            switch (wheelOnGround) {
            // Case 3 has no entry, so with both wheels down the full force is kept, while one
            // wheel down uses its ratio (0.9 front, 0.1 rear by default). The summed surface brake
            // offset then removes that fraction of the force, or all of it when above 1. For
            // example, 50 on full dirt (offset 0.8) leaves 10.
            case 0:
                //땅에 닿지 않을 때...
                brakeForce = 0.0f;
                break;
            case 1:
                //앞쪽
                brakeForce *= frontBrakePerformanceRatio;
                break;
            case 2:
                //뒤
                brakeForce *= rearBrakePerformanceRatio;
                break;
            }

            //도로 구별에 따른 수정 값...
            if (v.r_roadResistance.brakeResistanceOffset > 1.0f) {
                //완전히 멈춤...
                brakeForce = 0.0f;
            }
            else {
                //저항 계수...
                brakeForce -= brakeForce * v.r_roadResistance.brakeResistanceOffset;
            }

            //타이어 잠김 여부 확인.
            v.m_tireLock = brakeOilPressure - tireLockBrakeOilPressure;
            // Pressure above tireLockBrakeOilPressure is mapped over tireLockBrakeOilPressureElse
            // to 0..1. With the defaults, 0.85 gives 0.15 / 0.3 = 0.5 and full pressure gives 1.
            tireLock = v.m_tireLock < 0.0f ? 0.0f : v.m_tireLock / tireLockBrakeOilPressureElse;
            // Skid volume priority: neutral-release slip comes first. Next, the sound is silent on
            // dirt, grass or dirty road. Otherwise it follows tire lock, unless the bike is
            // stopped or airborne. Dust follows the same value.
            if (tireSlip > 0.0f) {
				tireBrakeSkidAudio.obj.volume = tireSlip;
                model.roadSkidDust.quantity = tireSlip;
            }
            else if (v.r_roadResistanceSubRoadCurb > 0.0f) {
                tireBrakeSkidAudio.obj.volume = 0.0f;
                model.roadSkidDust.quantity = 0.0f;
            }
            else {
				tireBrakeSkidAudio.obj.volume = speed.uNow == 0.0f || wheelOnGround == 0 ? 0.0f : tireLock;
                model.roadSkidDust.quantity = tireBrakeSkidAudio.obj.volume;
            }
        }
        else {
            // Without braking, only neutral-release slip makes skid sound and dust.
            if (tireSlip > 0.0f) {
                tireBrakeSkidAudio.obj.volume = tireSlip;
                model.roadSkidDust.quantity = tireSlip;
            }
            else {
                tireBrakeSkidAudio.obj.volume = 0.0f;
                model.roadSkidDust.quantity = 0.0f;
            }
        }

        v.m_tireLockElse = 1.0f - tireLock;

        // Steering eases toward its target at fade plus the surface handle offset, so full dirt
        // (offset -0.5) slows the rate from 3 to 2.5.
        handle.Update(v.r_roadResistance.handleResistanceOffset, v.deltaTime);
		#region 코너링값
        // At standstill all drag is zero and the full steering angle is allowed.
        // curveResistanceForce keeps its previous value for the lean step.
        if (speed.uNow == 0.0f) {
            moveResistanceForce = 0.0f;
            angleMoveResistanceForce = 0.0f;
            curveMoveResistanceForce = 0.0f;

            v.m_curveMaxAngle = handle.maxAngle;
        }
        else {
            // Drag grows linearly with speed, with moveResistanceMinForce as a floor; surface
            // offsets add to the base factor.
            moveResistanceForce = speed.uNow * (GameEnvironment.instance.motorbike.moveResistance + v.r_roadResistance.moveResistanceOffset);
            if (moveResistanceForce < GameEnvironment.instance.motorbike.moveResistanceMinForce) {
                moveResistanceForce = GameEnvironment.instance.motorbike.moveResistanceMinForce;
            }

            // Slope drag is the pitch in -180..180 divided by -90, clamped to ±1, times speed.
            // Nose up (negative x) gives positive drag, e.g. 0.33 at -30°, while downhill gives
            // negative drag, which adds speed.
            angleMoveResistanceForce = SingleTool.To180Angle(model.root.localEulerAngles.x) / -90.0f;
            if (angleMoveResistanceForce > 1.0f) {
                angleMoveResistanceForce = 1.0f;
            }
            else if (angleMoveResistanceForce < -1.0f) {
                angleMoveResistanceForce = -1.0f;
            }
            angleMoveResistanceForce *= speed.uNow * GameEnvironment.instance.motorbike.angleMoveResistance;
            // Turning drag grows with speed and with how far the handle is turned.
            curveMoveResistanceForce = speed.uNow * (curveMoveResistance + v.r_roadResistance.curveMoveResistanceOffset) * handle.uNow;

            // The grip limit falls with the square of speed. totalCurveResistance 600 at speed 100
            // gives 0.06, so the curve is capped at 0.06 × 45 = 2.7°. At speed 20 it gives 1.5 and
            // the cap is the full 45°. Negative surface offsets lower the limit.
            curveResistanceForce = (totalCurveResistance + v.r_roadResistance.curveResistanceOffset) / (speed.uNow * speed.uNow);
            v.m_curveMaxAngle = curveResistanceForce * handle.maxAngle;
            if (v.m_curveMaxAngle > handle.maxAngle) {
                v.m_curveMaxAngle = handle.maxAngle;
            }
        }
        #endregion
        #region 커브 기울임
        // The starting lean ratio comes from a speed graph. At 1 or above it switches to
        // curveResistanceForce / limitAngleRatio capped at 1, e.g. 0.06 / 0.015 = 4 gives 1. The
        // lean target is ratio × maxAngle × handle, and the lean eases toward it.
        v.a = GameEnvironment.instance.motorbike.beginLeanAngleRatioGraph.Evaluate(speed.now);
        //시작 기울어짐 비율이 1보다 크면 일반 계산식 사용.
        if (v.a >= 1.0f) {
            v.a = curveResistanceForce / lean.limitAngleRatio;
            if (v.a > 1.0f) {
                v.a = 1.0f;
            }
        }

        lean.targetAngle = v.a * lean.maxAngle * handle.now;
        lean.SetNowAngle(SingleTool.Lerp(lean.nowAngle, lean.targetAngle, lean.fade * v.deltaTime));
        #endregion
        #region 윌리
        // With no wheelie target, the front drops at a growing rate: offReduceAngle rises by 400
        // per second and the angle falls by it per second. On reaching zero, a landing push scaled
        // by the peak ratio goes into the suspension.
        if (willy.targetAngle == 0.0f) {
            if (willy.nowAngle > 0.0f) {
                willy.offReduceAngle += WILLY_OFF_ADD_OUT * v.deltaTime;
                willy.nowAngle -= willy.offReduceAngle * v.deltaTime;
                if (willy.nowAngle <= 0.0f) {
                    suspensionHeightForce += GameEnvironment.instance.GravityToMotorbikeSuspensionHeightForce(v.w_maxNowRatio * WILLY_OFF_SUSPENSION_HEIGHT_FORCE, speed.now);
                    willy.nowAngle = 0.0f;
                    willy.offReduceAngle = 0.0f;
                }
                willy.nowRatio = willy.nowAngle / willy.maxAngle;
            }
        }
        else {
            // While a wheelie is active, the angle eases toward the target and the peak ratio is
            // tracked for the landing.
            willy.nowAngle = SingleTool.Lerp(willy.nowAngle, willy.targetAngle, WILLY_ACTION_FADE * v.deltaTime);
            //max/now
            willy.nowRatio = willy.nowAngle / willy.maxAngle;
            willy.offReduceAngle = 0.0f;

            // The peak ratio feeds the landing push. The torqueOffset3 line after this block adds
            // v.w_torque × ratio to drive while the front is up.
            if (v.w_maxNowRatio < willy.nowRatio) {
                v.w_maxNowRatio = willy.nowRatio;
            }
        }
        //오프셋
        torqueOffset3 = v.w_torque * willy.nowRatio;
        #endregion

        //커브 각도 설정
        curve.SetNowAngle(handle.nowAngle, handle.now * v.m_curveMaxAngle);

        //속도 계산.
        v.m_nowSpeed = speed.now;
        // Speed integration: drive adds and reverse subtracts, then speed is floored at
        // reverseTopSpeed.
        v.m_nowSpeed += (accelerationForce - reverseForce) * v.deltaTime;
        //후진 제한.
        if (v.m_nowSpeed < reverseTopSpeed) {
            v.m_nowSpeed = reverseTopSpeed;
        }
        //이동 저항력 계산.
        totalMoveResistanceForce = moveResistanceForce + angleMoveResistanceForce + curveMoveResistanceForce;
        //속도에 감소시키는 것들을 처리
        //전진시
        if (v.m_nowSpeed >= 0.0f) {
            // Brake and drag always act toward zero and stop there, so they can end motion but
            // never reverse it.
            v.m_nowSpeed -= (brakeForce + totalMoveResistanceForce) * v.deltaTime;
            if (v.m_nowSpeed < 0.0f) {
                v.m_nowSpeed = 0.0f;
            }
        }
        //후진시
        else {
            v.m_nowSpeed += (brakeForce + totalMoveResistanceForce) * v.deltaTime;
            if (v.m_nowSpeed > 0.0f) {
                v.m_nowSpeed = 0.0f;
            }
        }
        //최대 값 제한.
        {
            // Capped at totalTopSub, which adds topSubOffset1 to the normal top speed.
            v.m_topSpeed = speed.totalTopSub;
            if (v.m_nowSpeed > v.m_topSpeed) {
                v.m_nowSpeed = v.m_topSpeed;
            }
        }
        //수정 사항 설정.
        speed.SetNow(v.m_nowSpeed, v.deltaTime);
        //속도 따라가기 변수 연산
        followSpeed.SetNow(speed.now, v.deltaTime);

        //기어 또는 CVT 수동
        v.m_topSpeed = speed.totalTop;
        // CVT: each fresh application of drive starts a slip burst sized by how slow the bike is.
        // For example, top 200 and speed 50 give ratio 0.75: hold 1.875 s, fade 2.25 s, target
        // min(1.75 × 0.75, 1) = 1. The target is held, then falls by deltaTime / fade time, and
        // the slip ratio eases toward it.
        if (CVT) {
            if (turnOn) {
                if (accelerationForce <= 0.0f) {
                    v.m_CVTSpinReady = true;
                    v.m_CVTSpin = false;
                }
                else if (v.m_CVTSpinReady) {
                    v.m_CVTSpinReady = false;
                    v.m_CVTSpin = true;

                    v.m_reverseSpeedRatio = 1.0f - speed.now / v.m_topSpeed;
                        
                    v.m_CVTTopSpinTime = CVT_TOP_SPIN_TIME * v.m_reverseSpeedRatio;
                    v.m_CVTFadeSpinTime = CVT_FADE_SPIN_TIME * v.m_reverseSpeedRatio;

                    v.m_CVTSpinTargetRatio = CVT_SPIN_RATIO * v.m_reverseSpeedRatio;
                    if (v.m_CVTSpinTargetRatio > 1.0f) {
                        v.m_CVTSpinTargetRatio = 1.0f;
                    }
                }

                if (v.m_CVTSpin) {
                    v.m_CVTTopSpinTime -= v.deltaTime;
                    if (v.m_CVTTopSpinTime <= 0.0f) {
                        v.m_CVTTopSpinTime = 0.0f;
                        v.m_CVTSpinTargetRatio -= v.deltaTime / v.m_CVTFadeSpinTime;
                        if (v.m_CVTSpinTargetRatio <= 0.0f) {
                            v.m_CVTSpinTargetRatio = 0.0f;
                            v.m_CVTSpin = false;
                        }
                    }
                }
                else {
                    v.m_CVTSpinTargetRatio = 0.0f;
                }

                v.m_CVTSpinRatio = SingleTool.Lerp(v.m_CVTSpinRatio, v.m_CVTSpinTargetRatio, v.deltaTime / ENGINE_AUDIO_RATIO_FADE_TIME);
            }
            else {
                v.m_CVTSpinReady = true;
                v.m_CVTSpin = false;
                v.m_CVTSpinRatio = 0.0f;
            }
        }
        else {
            // Manual gearbox, checked only when the whole-number part of speed changes. The scan
            // runs from the highest threshold down and takes the first one at or below speed.
            // Upshifts apply at once; a downshift needs speed at or below the next threshold minus
            // downGearSpeedGap. With thresholds 150 and 201, gear 5 at 195 finds gear 4, but 195 >
            // 191, so gear 5 stays until 191. Negative speed matches nothing and keeps the gear.
            v.m_changeGear = false;//기어 업다운 여부
            //현재 속도가 변할 때...
            if (speed.int_isDiff) {
				//최고 기어의 기어 값부터 체크해서 가장 가까운 기어 찾기.
				for (v.f = v.m_changeGearSpeedsLastIndex; v.f >= 0; v.f--) {
					if (speed.now >= v.m_changeGearSpeeds[v.f]) {
						v.m_newGearPosition = v.f + 1;
                        //현재 기어보다 높은 기어로 넘어가려는 경우
						if (gearPosition <= v.m_newGearPosition) {
							//바로 수정.
							gearPosition = v.m_newGearPosition;
						}
						else {
							//낮은 기어로 내리는 경우, 일정 속도 이상 낮추어야 수정
							if (speed.now <= v.m_changeGearSpeeds[v.f + 1] - downGearSpeedGap) {
								gearPosition = v.m_newGearPosition;
							}
						}
						break;
					}
				}

                //기어 값 변화...
                if (v.m_gearPosition != gearPosition) {
                    // A shift sets full clutch and starts the timed dip.
                    clutch = 1.0f;
                    v.m_clutch = true;
                    v.m_changeGear = true;
                    v.m_DiffGearPosition = gearPosition - v.m_gearPosition;
                    v.m_gearPosition = gearPosition;
                }
			}

            //시간 클러치...
            if (v.m_clutch) {
                // Clutch falls by deltaTime / 0.3 and snaps back to 1 at 0.45. Drive is therefore
                // scaled from 1 down to 0.45 over about 0.165 s after each shift.
                clutch -= v.deltaTime / CHANGE_GEAR_CLUTCH_TIME;
                if (clutch <= CHANGE_GEAR_CLUTCH_RATIO) {
                    clutch = 1.0f;
                    v.m_clutch = false;
                }
            }
        }

        //RPM 비율
        if (!turnOn) {
            // RPM ratio is 0 with the engine off. In neutral it follows throttle, with idle as the
            // floor.
            nowRPMRatio = 0.0f;
        }
        else if (neutralRPMEnable) {
            //중립일 때 RPM
            nowRPMRatio = fuelInjection;
            //원래 RPM보다 낮으면 기본RPM으로 설정.
            if (nowRPMRatio < idleRPMRatio) {
                nowRPMRatio = idleRPMRatio;
            }

            //RPM은 최대 RPM보다 낮음.
            if (nowRPMRatio < 1.0f) {
                // Reaching 1 starts the alternating limiter described at m_overRPM.
                v.m_overRPM = false;
            }
            else if (!v.m_overRPM) {
                v.m_overRPM = true;
                nowRPMRatio = OVER_RPM_RATIO;//오버되도 이 RPM이상은 증가하지 않음.
            }
            else {
                v.m_overRPM = false;
                nowRPMRatio = 1.0f;
            }
        }
        else if (CVT) {
            //후진
            if (speed.now < 0.0f) {
                // CVT RPM is idle in reverse. Going forward it is idle plus a slip-driven part and
                // a speed-driven part. With idleRPMRatio 0.1, idleRPMRatioElse 0.9, throttle 1,
                // slip 0.5 and speed at 20% of top: 0.1 + 0.45 + 0.9 × 0.5 × 0.2 = 0.64.
                nowRPMRatio = idleRPMRatio;
            }
            else {
                v.m_CVTSpinFuelInjectionRatio = fuelInjection * v.m_CVTSpinRatio;
                nowRPMRatio =
                    idleRPMRatio + idleRPMRatioElse * v.m_CVTSpinFuelInjectionRatio +//미끌어짐
                    idleRPMRatioElse * (1.0f - v.m_CVTSpinFuelInjectionRatio) * (speed.now / v.m_topSpeed);//정상

                //RPM은 최대 RPM보다 낮음.
                if (nowRPMRatio < 1.0f) {
                    v.m_overRPM = false;
                }
                else if (!v.m_overRPM) {
                    v.m_overRPM = true;
                    nowRPMRatio = OVER_RPM_RATIO;//오버되도 이 RPM이상은 증가하지 않음.
                }
                else {
                    v.m_overRPM = false;
                    nowRPMRatio = 1.0f;
                }
            }
        }
        else {
            //평상시에 정지해 있을 때.
            if (speed.now <= 0.0f) {
                // Geared RPM at standstill or in reverse is idle.
                nowRPMRatio = idleRPMRatio;
            }
            else if (gearPosition == 1) {
                // Gear 1 rises from idle over the span up to the gear 2 threshold.
                nowRPMRatio = idleRPMRatio;
                nowRPMRatio += speed.now / v.m_changeGearSpeeds[gearPosition] * idleRPMRatioElse;
            }
            else if (gearPosition < v.m_changeGearSpeeds.Length) {
                //현재 기어 값의 이전 기어, 현재 기어 값의 기어 변경 시점 속도
                v.m_beforeChangeGearSpeed = v.m_changeGearSpeeds[gearPosition - 1];
                // Middle gears rise linearly within their band, starting from
                // begin2ToNGearRPMRatio. Gear 4 between 150 and 201 at 175.5 is halfway, giving
                // 0.75 + 0.5 × begin2ToNGearRPMRatioElse.
                v.m_checkChangeGearSpeed = v.m_changeGearSpeeds[gearPosition];
                nowRPMRatio = begin2ToNGearRPMRatio;
                nowRPMRatio += (speed.now - v.m_beforeChangeGearSpeed) / (v.m_checkChangeGearSpeed - v.m_beforeChangeGearSpeed) * begin2ToNGearRPMRatioElse;
            }
            else {
                //최고 기어는 최고 속도까지
                v.m_beforeChangeGearSpeed = v.m_changeGearSpeeds[gearPosition - 1];
                // The top gear's band ends at totalTop, and among geared states only this one can
                // reach the limiter.
                v.m_checkChangeGearSpeed = v.m_topSpeed;
                nowRPMRatio = begin2ToNGearRPMRatio;
                nowRPMRatio += (speed.now - v.m_beforeChangeGearSpeed) / (v.m_checkChangeGearSpeed - v.m_beforeChangeGearSpeed) * begin2ToNGearRPMRatioElse;

                //RPM은 최대 RPM보다 낮음.
                if (nowRPMRatio < 1.0f) {
                    v.m_overRPM = false;
                }
                else if (!v.m_overRPM) {
                    v.m_overRPM = true;
                    nowRPMRatio = OVER_RPM_RATIO;//오버되도 이 RPM이상은 증가하지 않음.
                }
                else {
                    v.m_overRPM = false;
                    nowRPMRatio = 1.0f;
                }
            }
        }

        //엔진 소리들...
        if (turnOn) {
            // A downshift always plays its sound; an upshift plays only if its random gate passes.
            // Both then try BackfireProcess, which has its own gate.
            if (v.m_changeGear) {
                if (v.m_DiffGearPosition < 0) {
                    gearDownAudio.Play(model.audioListener, 1.0f);
                    BackfireProcess();
                }
                else {
                    if (v.m_gearUpRandomCheck.Check()) {
                        gearUpAudio.Play(model.audioListener, 1.0f);
                    }
                    BackfireProcess();
                }
            }

            //땅에 닿음 여부
            v.m_engineAudioRatio = SingleTool.LerpValue(v.m_engineAudioRatio, wheelOnGround != 0 ? 1.0f : 0.0f, v.deltaTime / ENGINE_AUDIO_RATIO_FADE_TIME);
            //땅에 닿아 있을 때와 날아갈 때...
            v.m_engineAudioPitch =
                (fuelInjection * ENGINE_AUDIO_PITCH_RATIO_BY_FUEL_INJECTION_ON_GROUND + nowRPMRatio * ENGINE_AUDIO_PITCH_RATIO_BY_RPM_ON_GROUND) * v.m_engineAudioRatio +
                (fuelInjection * ENGINE_AUDIO_PITCH_RATIO_BY_FUEL_INJECTION_ON_FLY + nowRPMRatio * ENGINE_AUDIO_PITCH_RATIO_BY_RPM_ON_FLY) * (1.0f - v.m_engineAudioRatio);
            // Pitch mixes throttle and RPM: 0.1 throttle + 0.9 RPM on the ground, and 0.77
            // throttle + 0.23 RPM in the air, so revving in flight follows the throttle. The first
            // engine loop's volume comes from a curve, and the second gets the remainder scaled by
            // master volume.
            engineAudio1.obj.volume = engineCrossAudioVolumeGraph.Evaluate(v.m_engineAudioPitch);
            engineAudio2.obj.volume = (1.0f - engineAudio1.obj.volume) * engineAudioMasterVolume;
            engineAudio2.obj.pitch = enginePitchGraph.Evaluate(v.m_engineAudioPitch);
        }

        //바람 소리...
        if (user) {
            // Wind plays for the player only, with volume speed / 200 and pitch speed / 300, e.g.
            // 0.5 and 0.33 at speed 100.
            if (speed.now <= 0.0f) {
                windAudio.obj.volume = 0.0f;
                windAudio.obj.pitch = 0.0f;
            }
            else {
                windAudio.obj.volume = speed.now / WIND_AUDIO_VOLUME_VALUE;
                windAudio.obj.pitch = speed.now / WIND_AUDIO_PITCH_VALUE;
            }
        }

        //포워드 벡터 변경 처리...
        translateForward.x = v.m_translateForwardTarget.x;
        // Travel direction takes the ground target's x and z at once. Its y jumps up at once but
        // eases down over translateVectorFadeTime, so leaving a crest keeps the bike moving upward
        // briefly.
        translateForward.y = translateForward.y <= v.m_translateForwardTarget.y ?
            v.m_translateForwardTarget.y :
            SingleTool.Lerp(translateForward.y, v.m_translateForwardTarget.y, v.deltaTime / GameEnvironment.instance.motorbike.translateVectorFadeTime);
        translateForward.z = v.m_translateForwardTarget.z;

        //커브 스키드 소리 초기화...
		tireCurveSkidAudio.obj.volume = 0.0f;

        //포워드 방향을 이용한 이동...
        if (speed.now != 0.0f) {
            // Turning radius = wheelBase / tan(curve angle). Straight motion is used for a zero
            // angle, a negative radius, or a radius of 5000 or more. Otherwise the root rotates
            // around a pivot beside it by distance × 57.29578 / radius degrees.
            v.m_curvePivotPointWidth = Mathf.Tan((90.0f - curve.uNowAngle) * Mathf.Deg2Rad) * wheelBase;
            if (curve.uNowAngle == 0.0f || v.m_curvePivotPointWidth < 0.0f || v.m_curvePivotPointWidth >= CURVE_PIVOT_POINT_MAX_WIDTH) {
				model.root.Translate(translateForward * speed.now_mms, Space.World);
			}
			else {
				v.m_curvePivotPointWidth *= handle.sign;

                v.m_speedToCurvePivotPointAngle = (57.29578f) / v.m_curvePivotPointWidth;

                //회전축을 찾기 위해 만든 땅에 수직한 벡터
                v.m_groud_right = Vector3Tool.normalize(Vector3Tool.Cross(v.m_translateUpTarget, translateForward));
                //회전축을 찾기 위해 만든 회전축 벡터
                v.m_curvePivotAxis = Vector3Tool.normalize(Vector3Tool.Cross(translateForward, v.m_groud_right));
                //회전축을 찾기 위해 만든 회전축의 위치
                v.m_tireSlip = tireSlip + v.r_roadResistanceSubRoadCurb;
                // The pivot starts at the root and moves toward the front wheel bottom by tireSlip
                // plus off-road resistance, so slipping or dirt swings the rear out. It then lies
                // the signed radius away along the ground right vector.
                v.m_curvePivotPoint =
                    (v.m_tireSlip <= 0.0f ? model.root.localPosition : Vector3Tool.Lerp(model.root.localPosition, model.position.frontWheelBottom.position, v.m_tireSlip)) +
                    v.m_groud_right * v.m_curvePivotPointWidth;

                //회전축을 기준으로 몸체 회전 이동.
                model.root.RotateAround(v.m_curvePivotPoint, v.m_curvePivotAxis, speed.now_mms * v.m_speedToCurvePivotPointAngle);

                //스키드 타흔 발생...
                if (wheelOnGround == 0 || v.r_roadResistanceSubRoadCurb > 0.0f) {
					// Curve skid volume is the steering angle beyond grip divided by the max
					// angle. It is silent in the air or off-road.
					tireCurveSkidAudio.obj.volume = 0.0f;
				}
				else {
					tireCurveSkidAudio.obj.volume = curve.uLosingAngle / handle.maxAngle;
				}
			}

            mileage += speed.now_mms;
            if (mileage >= 9000000.0f) {
                mileage = 9000000.0f;
            }
        }
    }
    /// <summary>
    /// Easing time for the ground/air engine mix; the CVT slip ratio also eases with it.
    /// </summary>
    public static readonly float ENGINE_AUDIO_RATIO_FADE_TIME = 0.1f;
    public static readonly float ENGINE_AUDIO_PITCH_RATIO_BY_FUEL_INJECTION_ON_GROUND = 0.1f;
    public static readonly float ENGINE_AUDIO_PITCH_RATIO_BY_RPM_ON_GROUND = 0.9f;
    public static readonly float ENGINE_AUDIO_PITCH_RATIO_BY_FUEL_INJECTION_ON_FLY = 0.77f;
    public static readonly float ENGINE_AUDIO_PITCH_RATIO_BY_RPM_ON_FLY = 0.23f;
    /// <summary>
    /// Finds ground under both wheels and settles the bike on it. Each ray starts bodyHeight above
    /// the higher of the last and current wheel heights and ends at the current bottom, extended by
    /// the raycast gaps. A hit within the ray's own length counts as contact; a farther hit only
    /// supplies height and normal. An airborne bike falls by accumulated gravity and landing wheels
    /// pivot it down. The root is then placed on the contact point, and the surface is read from
    /// the hit layer.
    /// </summary>
    private void GroundProcess() {//땅체크
        v.g_v3rFrontWheel.before = v.g_v3rFrontWheel.now;
        v.g_v3rFrontWheel.now = model.position.frontWheelBottom.position;
        v.g_v3rFrontWheel.before.x = v.g_v3rFrontWheel.now.x;
        v.g_v3rFrontWheel.before.y = (v.g_v3rFrontWheel.before.y >= v.g_v3rFrontWheel.now.y ? v.g_v3rFrontWheel.before.y : v.g_v3rFrontWheel.now.y) + bodyHeight;
        v.g_v3rFrontWheel.before.z = v.g_v3rFrontWheel.now.z;
		v.g_v3rFrontWheel.Calculate(GameEnvironment.instance.physicsRaycastGap + GameEnvironment.instance.motorbike.physicsRaycastGroundCheckGap);
			
        v.g_v3rRearWheel.before = v.g_v3rRearWheel.now;
        v.g_v3rRearWheel.now = model.root.localPosition;
        v.g_v3rRearWheel.before.x = v.g_v3rRearWheel.now.x;
        v.g_v3rRearWheel.before.y = (v.g_v3rRearWheel.before.y >= v.g_v3rRearWheel.now.y ? v.g_v3rRearWheel.before.y : v.g_v3rRearWheel.now.y) + bodyHeight;
        v.g_v3rRearWheel.before.z = v.g_v3rRearWheel.now.z;
		v.g_v3rRearWheel.Calculate(GameEnvironment.instance.physicsRaycastGap + GameEnvironment.instance.motorbike.physicsRaycastGroundCheckGap);

        //땅 체크
        v.g_hitMask = v.g_v3rFrontWheel.Raycast(GameEnvironment.instance.shadowDepth, groundLayerMask) ? 1 : 0;
        if (v.g_v3rRearWheel.Raycast(GameEnvironment.instance.shadowDepth, groundLayerMask)) {
            v.g_hitMask |= 2;
        }
        // Hit points keep only their height; x and z come from the wheel, so snapping never shifts
        // the bike sideways.
        v.g_v.x = v.g_v3rFrontWheel.now.x;
        v.g_v.y = v.g_v3rFrontWheel.hit.point.y;
        v.g_v.z = v.g_v3rFrontWheel.now.z;
        v.g_v3rFrontWheel.hit.point = v.g_v;
        v.g_v.x = v.g_v3rRearWheel.now.x;
        v.g_v.y = v.g_v3rRearWheel.hit.point.y;
        v.g_v.z = v.g_v3rRearWheel.now.z;
        v.g_v3rRearWheel.hit.point = v.g_v;
        switch (v.g_hitMask) {
        //땅 체크 안함
        case 0:
            // No hit: flat normals, with the ground assumed to be shadowDepth below each wheel.
            wheelOnGround = 0;
            v.g_v3rFrontWheel.hit.normal = Vector3Tool.up;
            v.g_v.x = v.g_v3rFrontWheel.now.x;
            v.g_v.y = v.g_v3rFrontWheel.now.y - GameEnvironment.instance.shadowDepth;
            v.g_v.z = v.g_v3rFrontWheel.now.z;
            v.g_v3rFrontWheel.hit.point = v.g_v;
            v.g_v3rRearWheel.hit.normal = Vector3Tool.up;
            v.g_v.x = v.g_v3rRearWheel.now.x;
            v.g_v.y = v.g_v3rRearWheel.now.y - GameEnvironment.instance.shadowDepth;
            v.g_v.z = v.g_v3rRearWheel.now.z;
            v.g_v3rRearWheel.hit.point = v.g_v;
            break;
        //앞쪽이 땅 체크
        case 1:
            // Only the front ray hit, so the rear borrows its normal and height.
            wheelOnGround = v.g_v3rFrontWheel.hit.distance <= v.g_v3rFrontWheel.distance ? 1 : 0;					
            v.g_v3rRearWheel.hit.normal = v.g_v3rFrontWheel.hit.normal;
            v.g_v.x = v.g_v3rRearWheel.now.x;
            v.g_v.y = v.g_v3rFrontWheel.hit.point.y;
            v.g_v.z = v.g_v3rRearWheel.now.z;
            v.g_v3rRearWheel.hit.point = v.g_v;
            break;
        //뒤쪽이 땅 체크
        case 2:
            wheelOnGround = v.g_v3rRearWheel.hit.distance <= v.g_v3rRearWheel.distance ? 2 : 0;					
            v.g_v3rFrontWheel.hit.normal = v.g_v3rRearWheel.hit.normal;
            v.g_v.x = v.g_v3rFrontWheel.now.x;
            v.g_v.y = v.g_v3rRearWheel.hit.point.y;
            v.g_v.z = v.g_v3rFrontWheel.now.z;
            v.g_v3rFrontWheel.hit.point = v.g_v;
            break;
        //양쪽이 땅 체크
        case 3:
            // Both rays hit; each contact bit is set only for a hit within that ray's own length.
            wheelOnGround = v.g_v3rFrontWheel.hit.distance <= v.g_v3rFrontWheel.distance ? 1 : 0;
            if (v.g_v3rRearWheel.hit.distance <= v.g_v3rRearWheel.distance) {
                wheelOnGround |= 2;
            }
            break;
        }
        //땅에 있으면 중력 없음.
        if (wheelOnGround == 3) {
            // Gravity is cleared only with both wheels down. In any other state,
            // gravityAcceleration × deltaTime is added, and a suspension push derived from that
            // increment is added too.
            gravity = 0.0f;
        }
        //땅에 닿아 있지 않으므로
        else {
            v.a = GameEnvironment.instance.gravityAcceleration * v.deltaTime;
            gravity += v.a;
            suspensionHeightForce += GameEnvironment.instance.GravityToMotorbikeSuspensionHeightForce(v.a, speed.now);

            // This frame's fall distance is compared with each wheel's height above its ground
            // point.
            v.g_gravityDistance = gravity * v.deltaTime;

            v.g_frontWheelBottomToGroundDistance = v.g_v3rFrontWheel.now.y - v.g_v3rFrontWheel.hit.point.y;
            v.g_rearWheelBottomToGroundDistance = v.g_v3rRearWheel.now.y - v.g_v3rRearWheel.hit.point.y;
            switch (wheelOnGround) {
            case 0:
                // Airborne handling. If the fall reaches both wheels, both land. If it reaches
                // only the rear, that wheel lands and the front keeps its remaining height; the
                // front case mirrors this. Otherwise the bike pitches toward xAngleOnFly and drops
                // by the fall distance.
                if (v.g_gravityDistance >= v.g_frontWheelBottomToGroundDistance &&
                    v.g_gravityDistance >= v.g_rearWheelBottomToGroundDistance) {
                    //땅...
                    wheelOnGround = 3;
                }
                else if (v.g_gravityDistance >= v.g_rearWheelBottomToGroundDistance) {//뒷바퀴가 먼저 땅에 닿음
                    wheelOnGround = 2;
                    v.g_frontWheelBottomToGroundDistance -= v.g_rearWheelBottomToGroundDistance;
                    v.g_rearWheelBottomToGroundDistance = 0.0f;
                }
                else if (v.g_gravityDistance >= v.g_frontWheelBottomToGroundDistance) {//앞바퀴가 먼저 땅에 닿음
                    wheelOnGround = 1;
                    v.g_rearWheelBottomToGroundDistance -= v.g_frontWheelBottomToGroundDistance;
                    v.g_frontWheelBottomToGroundDistance = 0.0f;
                }
                else {
                    v.g_angle = model.root.localEulerAngles;
					v.g_angle.x = SingleTool.LerpValue(SingleTool.To180Angle(v.g_angle.x), GameEnvironment.instance.motorbike.xAngleOnFly, v.deltaTime * GameEnvironment.instance.motorbike.xAngleOnFlyFade);
                    model.root.localEulerAngles = v.g_angle;
                    model.root.Translate(0.0f, -v.g_gravityDistance, 0.0f);
                }
                break;
            }
            // Runs after the switch above, so a wheel that just landed this frame starts pivoting
            // at once. With one wheel down, the bike rotates about that contact by fall ×
            // gravityToAngle degrees until the other wheel's height is covered, e.g. 0.02 × 100 =
            // 2°.
            switch (wheelOnGround) {
            case 1:
                //기울어지는 중일 때...
                if (v.g_gravityDistance >= v.g_rearWheelBottomToGroundDistance) {
                    //땅...
                    wheelOnGround = 3;
                }
                else {
                    //모델의 오른쪽 방향 벡터.
                    v.g_right_y_zero = model.root.right;
                    v.g_right_y_zero.y = 0.0f;
                    v.g_right_y_zero = Vector3Tool.normalize(v.g_right_y_zero);
                    model.root.RotateAround(model.position.frontWheelBottom.position, v.g_right_y_zero, v.g_gravityDistance * -gravityToAngle);
                }
                break;
            case 2:
                if (v.g_gravityDistance >= v.g_frontWheelBottomToGroundDistance) {
                    //땅...
                    wheelOnGround = 3;
                }
                else {
                    //모델의 오른쪽 방향 벡터.
                    v.g_right_y_zero = model.root.right;
                    v.g_right_y_zero.y = 0.0f;
                    v.g_right_y_zero = Vector3Tool.normalize(v.g_right_y_zero);
                    model.root.RotateAround(model.root.localPosition, v.g_right_y_zero, v.g_gravityDistance * gravityToAngle);
                }
                break;
            }
        }

        // Targets for MoveProcess: forward comes from the root, and up from the average of both
        // ground normals.
        v.m_translateForwardTarget = model.root.forward;
        v.m_translateUpTarget = Vector3Tool.normalize(v.g_v3rFrontWheel.hit.normal + v.g_v3rRearWheel.hit.normal);

        v.g_forward = v.m_translateForwardTarget;
        // Slope forward is the root forward with its y replaced by that of the direction from the
        // rear ground point to the front one, then renormalised.
        v.g_forward.y = Vector3Tool.normalize(v.g_v3rFrontWheel.hit.point - v.g_v3rRearWheel.hit.point).y;
        v.g_forward = Vector3Tool.normalize(v.g_forward);
        v.g_right_y_zero = model.root.right;
        v.g_right_y_zero.y = 0;
        v.g_right_y_zero = Vector3Tool.normalize(v.g_right_y_zero);
        v.g_right = Vector3Tool.Cross(v.m_translateUpTarget, v.g_forward);
        v.g_zAngle = Vector3.Angle(v.g_right_y_zero, v.g_right) * (v.g_right.y <= 0 ? -1.0f : 1.0f);

        v.g_shadowDepth = v.g_v3rRearWheel.hit.point.y + GameEnvironment.instance.shadowHeight;
        v.g_shadowForward = v.g_forward;
        // The shadow copies slope and camber here, before the airborne case below resets g_zAngle,
        // so the shadow keeps following the ground while the bike is in the air.
        v.g_shadowZAngle = v.g_zAngle;
        //땅에 근거해서 위치 설정...
        switch (wheelOnGround) {
        case 0:
            // Airborne: up follows the root, and there is no surface layer.
            v.m_translateUpTarget = model.root.up;
            v.g_zAngle = 0.0f;
            v.g_hitLayer = 0;
            break;
        case 1:
            v.m_translateForwardTarget = v.g_forward;
            // Front only: the root is placed so the front bottom sits on the front hit, keeping
            // the rear-to-front offset.
            model.root.localPosition = v.g_v3rFrontWheel.hit.point + (v.g_v3rRearWheel.now - v.g_v3rFrontWheel.now);
            v.g_hitLayer = v.g_v3rFrontWheel.hit.transform == null ? 0 : v.g_v3rFrontWheel.hit.transform.gameObject.layer;
            break;
        case 2:
            v.m_translateForwardTarget = v.g_forward;
            model.root.localPosition = v.g_v3rRearWheel.hit.point;
            v.g_hitLayer = v.g_v3rRearWheel.hit.transform == null ? 0 : v.g_v3rRearWheel.hit.transform.gameObject.layer;
            break;
        case 3:
            v.m_translateForwardTarget = v.g_forward;
            // Both down: the root sits on the rear hit and is turned to the slope forward, and the
            // surface comes from the front hit.
            model.root.localPosition = v.g_v3rRearWheel.hit.point;
            model.root.forward = v.g_forward;
            v.g_hitLayer = v.g_v3rFrontWheel.hit.transform == null ? 0 : v.g_v3rFrontWheel.hit.transform.gameObject.layer;
            break;
        }

        //현재 주행중인 도로의 도로 정보
        switch (v.g_hitLayer) {
        // Any other layer, or no hit, gives None, which keeps a running surface effect alive in
        // RoadDirtProcess.
        default:
            road = RoadType.None;
            break;
        case (int)GameEnvironment.Layer.RoadNormal:
            road = RoadType.Normal;
            break;
        case (int)GameEnvironment.Layer.RoadNormalDirt:
            road = RoadType.NormalDirt;
            break;
        case (int)GameEnvironment.Layer.RoadCurb:
            road = RoadType.Curb;
            break;
        case (int)GameEnvironment.Layer.RoadDirt:
            road = RoadType.Dirt;
            break;
        case (int)GameEnvironment.Layer.RoadGrass:
            road = RoadType.Grass;
            break;
        }
    }
    /// <summary>
    /// Sweeps from last frame's front point to this frame's. A RoadLimit hit is pushed out by the
    /// overlap (ray length minus hit distance). A ResultTrigger hit goes to the result board. Other
    /// layers are ignored.
    /// </summary>
    private void ForwardProcess() {
        v.f_v3rForward.before = v.f_v3rForward.now;
        v.f_v3rForward.now = model.position.front.position;
        v.f_v3rForward.Calculate(GameEnvironment.instance.physicsRaycastGap);
        if (v.f_v3rForward.Raycast(forwardLayerMask)) {
            GameEnvironment.Layer hitLayer = (GameEnvironment.Layer)v.f_v3rForward.hit.transform.gameObject.layer;
            switch (hitLayer) {
            case GameEnvironment.Layer.RoadLimit:
                RoadLimitProcess(v.f_v3rForward.hit.normal, v.f_v3rForward.hit.point, v.f_v3rForward.distance - v.f_v3rForward.hit.distance, true);
                break;
            case GameEnvironment.Layer.ResultTrigger:
                resultBoard.CheckFinish(v.f_v3rForward.hit, v.f_v3rForward.distance, v.deltaTime);
                break;
            }
        }
    }

    //도로
    public static readonly float ROAD_AUDIO_FADE_OUT_SPEED = 10.0f;
    /// <summary>
    /// Surface sound reaches full volume at speed 10 and dust at speed 50; both scale linearly
    /// below that.
    /// </summary>
    public static readonly float ROAD_EFFECT_FADE_OUT_SPEED = 50.0f;
    /// <summary>
    /// Bounce height is speed / bounce factor, capped at the limit: 10000 reaches 0.01 at speed
    /// 100, and the curb's 15000 reaches it at 150. Bounce speed / speed gives the flip period.
    /// </summary>
    public static readonly float ROAD_NORMAL_DIRT_WHEEL_BOUNCE = 10000.0f;
    public static readonly float ROAD_NORMAL_DIRT_WHEEL_BOUNCE_SPEED = 2.5f;
    public static readonly float ROAD_NORMAL_DIRT_WHEEL_BOUNCE_POSITION_LIMIT = 0.01f;
    /// <summary>
    /// Distance-based surfaces use resistance = distance covered / overflow distance, capped at 1,
    /// and the distance itself is capped at the limit. Normal dirt reaches 1 after 20 and stores up
    /// to 30. After leaving, distance falls twice as fast as travel (reduce 2, tires rolling
    /// freely), so full effect lasts 5 more units and fades over the next 10.
    /// </summary>
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_OVERFLOW_DISTANCE = 20.0f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_LIMIT_DISTANCE = 30.0f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_REDUCE = 2.0f;
    public static readonly Color ROAD_NORMAL_DIRT_RESISTANCE_WHEEL_COLOR = ColorTool.IntColor(167, 167, 167, 100);
    /// <summary>
    /// Each factor times resistance becomes an offset. Brake removes a fraction of braking, handle
    /// changes the steering rate, move and curve-move add drag, and negative curve values cut grip.
    /// </summary>
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_BRAKE_RESISTANCE = 0.05f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_HANDLE_RESISTANCE = -0.5f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_MOVE_RESISTANCE = 0.2f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_CURVE_MOVE_RESISTANCE = 0.0026316f;
    public static readonly float ROAD_NORMAL_DIRT_RESISTANCE_CURVE_RESISTANCE = -100.0f;
    public static readonly string ROAD_NORMAL_DIRT_AUDIO_ID = "Road Normal Dirt";
    public static readonly float ROAD_CURB_WHEEL_BOUNCE = 15000.0f;
    public static readonly float ROAD_CURB_WHEEL_BOUNCE_SPEED = 2.5f;
    public static readonly float ROAD_CURB_WHEEL_BOUNCE_POSITION_LIMIT = 0.01f;
    public static readonly float ROAD_CURB_RESISTANCE_BRAKE_RESISTANCE = 0.1f;
    public static readonly float ROAD_CURB_RESISTANCE_HANDLE_RESISTANCE = 0.0f;
    public static readonly float ROAD_CURB_RESISTANCE_MOVE_RESISTANCE = 0.03f;
    public static readonly float ROAD_CURB_RESISTANCE_CURVE_MOVE_RESISTANCE = 0.0026316f;
    public static readonly float ROAD_CURB_RESISTANCE_CURVE_RESISTANCE = -50.0f;
    public static readonly string ROAD_CURB_AUDIO_ID = "Road Curb";
    public static readonly float ROAD_DIRT_WHEEL_BOUNCE = 10000.0f;
    public static readonly float ROAD_DIRT_WHEEL_BOUNCE_SPEED = 2.5f;
    public static readonly float ROAD_DIRT_WHEEL_BOUNCE_POSITION_LIMIT = 0.01f;
    public static readonly float ROAD_DIRT_RESISTANCE_OVERFLOW_DISTANCE = 30.0f;
    public static readonly float ROAD_DIRT_RESISTANCE_LIMIT_DISTANCE = 100.0f;
    public static readonly float ROAD_DIRT_RESISTANCE_REDUCE = 2.0f;
    public static readonly Color ROAD_DIRT_RESISTANCE_WHEEL_COLOR = ColorTool.IntColor(255, 255, 255, 178);
    public static readonly float ROAD_DIRT_RESISTANCE_BRAKE_RESISTANCE = 0.8f;
    public static readonly float ROAD_DIRT_RESISTANCE_HANDLE_RESISTANCE = -0.5f;
    public static readonly float ROAD_DIRT_RESISTANCE_MOVE_RESISTANCE = 0.5f;
    public static readonly float ROAD_DIRT_RESISTANCE_CURVE_MOVE_RESISTANCE = 0.0026316f;
    public static readonly float ROAD_DIRT_RESISTANCE_CURVE_RESISTANCE = -100.0f;
    public static readonly string ROAD_DIRT_AUDIO_ID = "Road Dirt";
    public static readonly float ROAD_GRASS_WHEEL_BOUNCE = 10000.0f;
    public static readonly float ROAD_GRASS_WHEEL_BOUNCE_SPEED = 2.5f;
    public static readonly float ROAD_GRASS_WHEEL_BOUNCE_POSITION_LIMIT = 0.01f;
    public static readonly float ROAD_GRASS_RESISTANCE_OVERFLOW_DISTANCE = 30.0f;
    public static readonly float ROAD_GRASS_RESISTANCE_LIMIT_DISTANCE = 100.0f;
    public static readonly float ROAD_GRASS_RESISTANCE_REDUCE = 2.0f;
    public static readonly Color ROAD_GRASS_RESISTANCE_WHEEL_COLOR = ColorTool.IntColor(152, 131, 117, 178);
    public static readonly float ROAD_GRASS_RESISTANCE_BRAKE_RESISTANCE = 0.8f;
    public static readonly float ROAD_GRASS_RESISTANCE_HANDLE_RESISTANCE = -0.5f;
    public static readonly float ROAD_GRASS_RESISTANCE_MOVE_RESISTANCE = 0.5f;
    public static readonly float ROAD_GRASS_RESISTANCE_CURVE_MOVE_RESISTANCE = 0.0026316f;
    public static readonly float ROAD_GRASS_RESISTANCE_CURVE_RESISTANCE = -100.0f;
    public static readonly string ROAD_GRASS_AUDIO_ID = "Road Grass";
    /// <summary>
    /// Starts one loop per surface. Each frame it then sums their offsets into v.r_roadResistance
    /// for MoveProcess and tints both wheels by the sum of the surface colors weighted by
    /// resistance. The curb adds resistance but no tint.
    /// </summary>
    private IEnumerator RoadProcess() {
        v.r_wheelMaterial = model.rearWheelDirt.renderer.sharedMaterial;
        v.r_wheelColor = WHEEL_DEFAULT_COLOR;
        StartCoroutine(RoadDirtProcess(RoadType.NormalDirt, roadNormalDirtAudio, model.roadNormalDirtDust, ROAD_NORMAL_DIRT_WHEEL_BOUNCE, ROAD_NORMAL_DIRT_WHEEL_BOUNCE_POSITION_LIMIT, ROAD_NORMAL_DIRT_WHEEL_BOUNCE_SPEED, null, roadNormalDirtResistance));
        StartCoroutine(RoadDirtProcess(RoadType.Curb, roadCurbAudio, null, ROAD_CURB_WHEEL_BOUNCE, ROAD_CURB_WHEEL_BOUNCE_POSITION_LIMIT, ROAD_CURB_WHEEL_BOUNCE_SPEED, roadCurbResistance, null));
        StartCoroutine(RoadDirtProcess(RoadType.Dirt, roadDirtAudio, model.roadDirtDust, ROAD_DIRT_WHEEL_BOUNCE, ROAD_DIRT_WHEEL_BOUNCE_POSITION_LIMIT, ROAD_DIRT_WHEEL_BOUNCE_SPEED, null, roadDirtResistance));
        StartCoroutine(RoadDirtProcess(RoadType.Grass, roadGrassAudio, model.roadGrassDust, ROAD_GRASS_WHEEL_BOUNCE, ROAD_GRASS_WHEEL_BOUNCE_POSITION_LIMIT, ROAD_GRASS_WHEEL_BOUNCE_SPEED, null, roadGrassResistance));
        while (true) {
            v.r_roadResistanceSubRoadCurb = roadNormalDirtResistance.resistance + roadDirtResistance.resistance + roadGrassResistance.resistance;
            v.r_roadResistance.resistance = v.r_roadResistanceSubRoadCurb + roadCurbResistance.resistance;
            v.r_roadResistance.brakeResistanceOffset =
                roadNormalDirtResistance.brakeResistanceOffset + roadCurbResistance.brakeResistanceOffset + roadDirtResistance.brakeResistanceOffset + roadGrassResistance.brakeResistanceOffset;
            v.r_roadResistance.handleResistanceOffset =
                roadNormalDirtResistance.handleResistanceOffset + roadCurbResistance.handleResistanceOffset + roadDirtResistance.handleResistanceOffset + roadGrassResistance.handleResistanceOffset;
            v.r_roadResistance.moveResistanceOffset =
                roadNormalDirtResistance.moveResistanceOffset + roadCurbResistance.moveResistanceOffset + roadDirtResistance.moveResistanceOffset + roadGrassResistance.moveResistanceOffset;
            v.r_roadResistance.curveMoveResistanceOffset =
                roadNormalDirtResistance.curveMoveResistanceOffset + roadCurbResistance.curveMoveResistanceOffset + roadDirtResistance.curveMoveResistanceOffset + roadGrassResistance.curveMoveResistanceOffset;
            v.r_roadResistance.curveResistanceOffset =
                roadNormalDirtResistance.curveResistanceOffset + roadCurbResistance.curveResistanceOffset + roadDirtResistance.curveResistanceOffset + roadGrassResistance.curveResistanceOffset;
            v.r_wheelColorTarget = ROAD_NORMAL_DIRT_RESISTANCE_WHEEL_COLOR * roadNormalDirtResistance.resistance;
            v.r_wheelColorTarget += ROAD_DIRT_RESISTANCE_WHEEL_COLOR * roadDirtResistance.resistance;
            v.r_wheelColorTarget += ROAD_GRASS_RESISTANCE_WHEEL_COLOR * roadGrassResistance.resistance;
            // The material is written only when the target differs from the last color written.
            if (v.r_wheelColor != v.r_wheelColorTarget) {
                v.r_wheelMaterial.color = v.r_wheelColor = v.r_wheelColorTarget;
            }
            yield return null;
        }
    }
    /// <summary>
    /// One loop per surface. It idles until the bike is on its surface. While on that surface or on
    /// None, it sets sound and dust from speed, bounces the wheels and raises resistance. On
    /// leaving, it stops the sound and dust, zeroes the bounce, then wears resistance off each
    /// frame.
    /// </summary>
    private IEnumerator RoadDirtProcess(
		RoadType road, 
		Audio audio, ParticleController particle, 
		float wheelBounce, float wheelBouncePositionLimit, float wheelBounceSpeed, 
		FlagResistance flagResistance, RoadDistanceResistance roadDistanceResistance) {
        while (true) {
            if (this.road == road) {
				// Counts every entry to any of the four surfaces, the curb included.
				roadDirtEnterCount++;
                audio.Play(model.audioListener);
                // r_timeCount is shared; each entry restarts it.
                v.r_timeCount.Reset(false);
                do {
                    v.r_volume = speed.uNow / ROAD_AUDIO_FADE_OUT_SPEED;
                    if (v.r_volume > 1.0f) {
                        v.r_volume = 1.0f;
                    }
                    audio.obj.volume = v.r_volume;

                    if (particle != null) {
                        v.r_particle = speed.uNow / ROAD_EFFECT_FADE_OUT_SPEED;
                        if (v.r_particle > 1.0f) {
                            v.r_particle = 1.0f;
                        }
                        particle.quantity = v.r_particle;
                    }
                    
                    v.r_wheelPosition = speed.uNow / wheelBounce;
                    if (v.r_wheelPosition > wheelBouncePositionLimit) {
                        v.r_wheelPosition = wheelBouncePositionLimit;
                    }
                    v.r_wheelPosition *= v.r_sign;

                    // The flip period is bounce speed / speed, e.g. 2.5 / 50 = 0.05 s. Flips only
                    // happen for periods under 1 s, i.e. above speed 2.5; zero speed gives
                    // infinity, so there are no flips.
                    v.r_timeCount.checkTime = wheelBounceSpeed / speed.uNow;
                    if (v.r_timeCount.checkTime < 1.0f && v.r_timeCount.Update(v.deltaTime)) {
                        v.r_sign = -v.r_sign;
                    }

                    //저항치 수정.
                    if (flagResistance != null) {
                        // The curb is all or nothing: Update() with the default 1 applies the full
                        // offsets at once.
                        flagResistance.Update();
                    }
                    else {
                        // Off-road resistance grows with distance covered.
                        roadDistanceResistance.Update(speed);
                    }

                    yield return null;
                } while (this.road == road || this.road == RoadType.None);
				
                //오디오 끄기
                audio.Stop();

                //파티클 끄기
                if (particle != null) {
                    particle.quantity = 0.0f;
                }

                //바퀴 관련
                v.r_wheelPosition = 0.0f;
            }

            if (flagResistance != null) {
                if (flagResistance.resistance > 0.0f) {
                    // After the bike leaves, the curb effect clears at once.
                    flagResistance.Update(0.0f);
                }
            }
            else {
                if (roadDistanceResistance.resistance > 0.0f) {
                    // Off-road resistance shrinks by travel × reduce × m_tireLockElse, so locked
                    // wheels keep the dirt effect longer.
                    roadDistanceResistance.Update(speed, v.m_tireLockElse, true);
                }
            }
            yield return null;
        }
    }

    //도로 한계 충돌
    public static readonly float ROAD_LIMIT_REDUCE_GRAVITY_DIV = 2.0f;
    /// <summary>
    /// A speed loss of 100 or more gives the full 45° jackknife.
    /// </summary>
    public static readonly float ROAD_LIMIT_JACKKNIFE_SPEED = 100.0f;
    public static readonly float ROAD_LIMIT_JACKKNIFE_ANGLE = 45.0f;
    public static readonly string ROAD_LIMIT_CRASH_AUDIO_ID = "Crash";
    public static readonly float ROAD_LIMIT_CRASH_AUDIO_DELAY = 0.5f;
    /// <summary>
    /// Wall hit response, with ForwardProcess passing the wall normal, hit point and overlap. Speed
    /// loss is speed × head-on ratio, queued through AddReduce for the next SetNow. The bike is
    /// pushed out along the normal and pitched about the front contact by 45° × min(loss / 100, 1).
    /// For example, speed 80 at 120° from the normal gives ratio 0.33, a loss of 26.7 and about
    /// 12°.
    /// </summary>
    public void RoadLimitProcess(Vector3 hitNormal, Vector3 hitPoint, float pushDistance, bool raycast) {
        v.rl_frontHitAngleRatio = (Vector3.Angle(model.root.forward, hitNormal) - 90.0f) / 90.0f;
        v.rl_reduceSpeed = speed.now * v.rl_frontHitAngleRatio;
        speed.AddReduce(v.rl_reduceSpeed);
        model.root.Translate(hitNormal * pushDistance, Space.World);
        if (raycast) {
            // Moving the sweep start to the pushed front point stops the next sweep from hitting
            // the same wall again.
            v.f_v3rForward.now = model.position.front.position;
        }

        v.rl_jackknifeRatio = v.rl_reduceSpeed / ROAD_LIMIT_JACKKNIFE_SPEED;
        if (v.rl_jackknifeRatio > 1.0f) {
            v.rl_jackknifeRatio = 1.0f;
        }
        v.rl_right_y_zero = model.root.right;
        v.rl_right_y_zero.y = 0.0f;
        v.rl_right_y_zero = Vector3Tool.normalize(v.rl_right_y_zero);
        model.root.RotateAround(model.position.frontWheelBottom.position, v.rl_right_y_zero, ROAD_LIMIT_JACKKNIFE_ANGLE * v.rl_jackknifeRatio);
        
        //소리
        v.rl_audioVolume = GameEnvironment.instance.motorbike.roadLimitCrashAudioVolumeGraph.Evaluate(v.rl_reduceSpeed);
		// The crash sound plays only when the volume curve gives a positive volume and at least
		// 0.5 s of real time has passed since the last one.
		if (v.rl_audioVolume > 0.0f && CTime.instance.realtimeSinceStartup - v.rl_realtimeSinceStartup > ROAD_LIMIT_CRASH_AUDIO_DELAY) {
			v.rl_realtimeSinceStartup = CTime.instance.realtimeSinceStartup;
            roadLimitCrashAudio.Play(model.audioListener, v.rl_audioVolume);
		}

        //중력 가속도 감소.
        gravity /= ROAD_LIMIT_REDUCE_GRAVITY_DIV;
        // Any contact becomes front-only until the next GroundProcess; gravity was halved just
        // before.
        if (wheelOnGround != 0) {
            wheelOnGround = 1;
        }
    }

    /// <summary>
    /// Turning radii this large or larger are handled as straight motion.
    /// </summary>
    public static readonly float CURVE_PIVOT_POINT_MAX_WIDTH = 5000.0f;
    /// <summary>
    /// Builds the visual pose from the simulated root. Pitch is clamped to xLimitAngleOnEnv and the
    /// lean is written as roll. The wheels spin, the fork and handlebar turn, the shadow is placed,
    /// and the suspension, muffler and skid steps run. The detached render then eases toward the
    /// root, and race position is computed.
    /// </summary>
    private void PostProcess() {
        //여기로 기본 각도 초기화 처리...
        v.angle = Vector3Tool.To180Angle(model.root.localEulerAngles);
        v.angle.x = xLimitAngleOnEnv.Clamp(v.angle.x);
        v.angle.z = -lean.nowAngle;
        model.root.localEulerAngles = v.angle;

        //바퀴 회전
        if (speed.now != 0.0f) {
            model.frontWheel.Rotate(speed.now_mms * (speedToFrontWheelRotateAngle * v.m_tireLockElse), 0.0f, 0.0f);
            model.rearWheel.Rotate(speed.now_mms * (speedToRearWheelRotateAngle * v.m_tireLockElse), 0.0f, 0.0f);
        }

        //핸들 포크 회전...
		//각도를 핸들에 의해서 기울어진 정도 만큼만 계산함.
        v.pt_forkAngle = curve.uNowAngle - lean.uNowAngle;
        // Only steering beyond the lean shows on the fork. Curve 20° with lean 12° gives 8°,
        // showNow 8 / 45 = 0.18, and a handlebar angle of about 3.9° with the default 22°.
        if (v.pt_forkAngle <= 0.0f) {
            v.pt_forkAngle = 0.0f;
            handle.showNow = 0.0f;

            v.pt_handleShowAngle = 0.0f;
        }
        else {
            v.pt_forkAngle *= handle.sign;
            handle.showNow = v.pt_forkAngle / handle.maxAngle;

            v.pt_handleShowAngle = handle.showMaxAngle * handle.showNow;
        }
        model.frontFork.RotateFixed(0.0f, v.pt_forkAngle, 0.0f);
        model.handle.RotateFixed(0.0f, v.pt_handleShowAngle, 0.0f);

        //그림자...
        v.v = model.root.localPosition;
        // The shadow sits under the root at the ground shadow height, aligned to slope and camber,
        // with its yaw forced to the root's yaw.
        v.v.y = v.g_shadowDepth;
        v.pt_shadow.localPosition = v.v;
        v.pt_shadow.forward = v.g_shadowForward;
        v.pt_shadow.Rotate(0.0f, 0.0f, v.g_shadowZAngle);
        v.v = v.pt_shadow.localEulerAngles;
        v.v.y = model.root.localEulerAngles.y;
        v.pt_shadow.localEulerAngles = v.v;

        // Leaning grows one half shadow and shrinks the other. With base x 1 and lean ratio 0.5,
        // the short side gets 1 - 0.3 = 0.7 and the long side 1 + 1.25 = 2.25. The short side
        // never drops below zero.
        v.a = shortShadowAddLength * lean.uNowRatio;
        v.a2 = longShadowAddLength * lean.uNowRatio;
        if (v.pt_baseShadowScale.x + v.a < 0) {
            v.a = -v.pt_baseShadowScale.x;
        }

        // A lean ratio of 0 or above shortens the left half; a negative one shortens the right.
        // The left half keeps a negative x scale so it stays mirrored.
        if (lean.nowRatio >= 0) {
            v.v.x = -(v.pt_baseShadowScale.x + v.a);
            v.v.y = v.pt_baseShadowScale.y;
            v.v.z = v.pt_baseShadowScale.z;
            v.pt_leftHalfShadow.localScale = v.v;

            v.v.x = v.pt_baseShadowScale.x + v.a2;
            v.pt_rightHalfShadow.localScale = v.v;
        }
        else {
            v.v.x = -(v.pt_baseShadowScale.x + v.a2);
            v.v.y = v.pt_baseShadowScale.y;
            v.v.z = v.pt_baseShadowScale.z;
            v.pt_leftHalfShadow.localScale = v.v;

            v.v.x = v.pt_baseShadowScale.x + v.a;
            v.pt_rightHalfShadow.localScale = v.v;
        }

        SuspensionHeightProcess();
        SuspensionRollProcess();
        MufflerProcess();
        TireSkidProcess();

        // 바이크 몸체의 회전축은 차의 중심에 위치하고 있어 기울어질 경우 앞바퀴가 뜸...
        // 몸체를 올려주면서 화면 위치를 조정해줌.
        v.v = model.root.localPosition;
        // Render height adds tireHeightOffset × |lean ratio| and eases toward the result over
        // rednerPositionFadeTime, while x and z follow the root at once.
        v.v.y += lean.tireHeightOffset * lean.uNowRatio;
        v.v.y = SingleTool.Lerp(model.render.localPosition.y, v.v.y, v.deltaTime / GameEnvironment.instance.motorbike.rednerPositionFadeTime);
        model.render.localPosition = v.v;

        // Render pitch comes from the eased rotation minus the wheelie angle; yaw and roll follow
        // the root directly.
        v.pt_renderRotation = QuaternionTool.Lerp(v.pt_renderRotation, model.root.localRotation, v.deltaTime / GameEnvironment.instance.motorbike.renderRotationFadeTime);
        v.v = model.root.localEulerAngles;
        v.v.x = v.pt_renderRotation.eulerAngles.x;
        v.v.x -= willy.nowAngle;
        model.render.localEulerAngles = v.v;

        if (InGameManager.instance.roadData != null) {
            InGameManager.instance.roadData.GetData(model.position.front.position, ref roadLineIndex, ref roadLineForwardDirection, ref roadDistanceFromLine);
            // Computed only when road data exists; otherwise the previous values remain.
            positionValue =
                ((resultBoard.lap - resultBoard.wrongLap) * 1000000.0f) +
                (roadLineIndex * 100.0f) + roadDistanceFromLine;
        }
    }
    #region 중립 RPM 해제 시 타이어 미끄러짐
    /// <summary>
    /// Longest slip time, reached when neutral is released at full RPM.
    /// </summary>
    public static readonly float NEUTRAL_RPM_TURN_OFF_TIRE_SLIP_MAX_TIME = 1.0f;
    /// <summary>
    /// Started each time neutralRPMEnable is set false. If the engine is off or RPM is at idle or
    /// below, neutral ends at once. Otherwise neutral stays on for up to begin ratio × 1 s while
    /// RPM, which still follows throttle, stays at or above its starting value. tireSlip follows a
    /// fade graph over the elapsed fraction and is zero while airborne. At the end, neutral and
    /// slip are cleared; release at 0.8 gives up to 0.8 s of slip.
    /// </summary>
    private IEnumerator NeutralRPMTurnOffProcess() {
        if (!turnOn || nowRPMRatio <= idleRPMRatio) {
            _neutralRPMEnable = false;
            yield break;
        }
        v.nrpmto_beginRPMRatio = nowRPMRatio;
        if (v.nrpmto_beginRPMRatio > 1.0f) {
            v.nrpmto_beginRPMRatio = 1.0f;
        }
        v.nrpmto_timeCount.checkTime = v.nrpmto_beginRPMRatio * NEUTRAL_RPM_TURN_OFF_TIRE_SLIP_MAX_TIME;
        v.nrpmto_timeCount.Reset(false);

        while (_turnOn && v.nrpmto_beginRPMRatio <= nowRPMRatio) {
            if (v.nrpmto_timeCount.Update(v.deltaTime)) {
                break;
            }
            tireSlip = wheelOnGround == 0 ? 0.0f : GameEnvironment.instance.motorbike.neutralRPMTurnOffFadeGraph.Evaluate(v.nrpmto_timeCount.elapsedTime / v.nrpmto_timeCount.checkTime);
            yield return null;
        }
        _neutralRPMEnable = false;
        tireSlip = 0.0f;
    }
    #endregion

    //서스펜션
    public static readonly Vector3 SEAT_SUSPENSION_POSITION_OFFSET = new Vector3(0.0f, -0.055f, 0.0f);
    public static readonly Vector3 SEAT_SUSPENSION_ROTATION_OFFSET = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Extends the fork and swing arm down by the gap between each wheel and its ground point,
    /// clamped to 0..max length (0.04 by default), plus the road bounce. A push from gravity or
    /// landing compresses the body spring only while a wheel is down. The spring returns toward
    /// zero at suspensionHeightSpringReturn per second.
    /// </summary>
    private void SuspensionHeightProcess() {
        //착지한 바퀴 높이 찾기...
        v.sh_frontWheelBottomToGroundDistance = model.position.frontWheelBottom.position.y - v.g_v3rFrontWheel.hit.point.y;
        if (v.sh_frontWheelBottomToGroundDistance < 0.0f) {
            v.sh_frontWheelBottomToGroundDistance = 0.0f;
        }
        else if (v.sh_frontWheelBottomToGroundDistance > frontSuspensionMaxLength) {
            v.sh_frontWheelBottomToGroundDistance = frontSuspensionMaxLength;
        }

        v.sh_rearWheelBottomToGroundDistance = model.root.localPosition.y - v.g_v3rRearWheel.hit.point.y;
        if (v.sh_rearWheelBottomToGroundDistance < 0.0f) {
            v.sh_rearWheelBottomToGroundDistance = 0.0f;
        }
        else if (v.sh_rearWheelBottomToGroundDistance > rearSuspensionMaxLength) {
            v.sh_rearWheelBottomToGroundDistance = rearSuspensionMaxLength;
        }

        model.frontFork.PositionFixed(0.0f, v.r_wheelPosition - v.sh_frontWheelBottomToGroundDistance, 0.0f);
        model.swingArm.PositionFixed(0.0f, v.r_wheelPosition - v.sh_rearWheelBottomToGroundDistance, 0.0f);

        //땅에 닿아 있을 때만...
        if (wheelOnGround != 0 && suspensionHeightForce > 0.0f) {
            //중력 + 각종 상황의 아래 방향 쏠림들.
            suspensionHeightCompressSpring -= suspensionHeightForce * v.deltaTime;
            // Compression feeds back into the push through the damping factor, and the push never
            // goes below zero. Any push stored while airborne is released on landing.
            suspensionHeightForce += suspensionHeightCompressSpring * suspensionHeightDamping * v.deltaTime;
            if (suspensionHeightForce < 0.0f) {
                suspensionHeightForce = 0.0f;
            }

            // Body offset is compression × spring length, floored at the down limit: -0.2 × 0.4 =
            // -0.08, while -0.5 × 0.4 = -0.2 is held at -0.15.
            v.sh_positionTarget = suspensionHeightCompressSpring * suspensionHeightSpringLength;
            //최대 내려가는 길이.
            if (v.sh_positionTarget < suspensionHeightDownLimit) {
                v.sh_positionTarget = suspensionHeightDownLimit;
            }
        }
        //눌린 높이는 지속적으로 돌아감.
        if (suspensionHeightCompressSpring < 0.0f) {
            suspensionHeightCompressSpring += suspensionHeightSpringReturn * v.deltaTime;
            if (suspensionHeightCompressSpring > 0.0f) {
                suspensionHeightCompressSpring = 0.0f;
            }

            v.sh_positionTarget = suspensionHeightCompressSpring * suspensionHeightSpringLength;
            //최대 내려가는 길이.
            if (v.sh_positionTarget < suspensionHeightDownLimit) {
                v.sh_positionTarget = suspensionHeightDownLimit;
            }
        }
        if (v.sh_position != v.sh_positionTarget) {
            // The body is moved only when the offset changed.
            model.body.PositionFixed(0.0f, v.sh_position = v.sh_positionTarget, 0.0f);
        }
    }

    // 굴림(roll-center)
    public static readonly float SUSPENSION_ROLL_FADE = 20.0f;
    /// <summary>
    /// Pitches the body from the rate of change of the trailing speed. Accelerating tips it back,
    /// e.g. diff 40 gives -4 × 40 / 80 = -2°. Braking tips it forward, e.g. diff -120 gives 8°,
    /// capped at 4°. The angle eases at 20 per second.
    /// </summary>
    private void SuspensionRollProcess() {
        if (followSpeed.diff > 0.0f) {
            //가속하면서 후륜이 내려감.
            v.sr_angleTarget = rearSuspensionMaxAngle * (followSpeed.diff / rearSuspensionDamping);
            if (v.sr_angleTarget > rearSuspensionMaxAngle) {
                v.sr_angleTarget = rearSuspensionMaxAngle;
            }
            v.sr_angleTarget = -v.sr_angleTarget;
        }
        else if (followSpeed.diff < 0.0f) {
            //감속하면서 전륜이 내려감.
            v.sr_angleTarget = -frontSuspensionMaxAngle * (followSpeed.diff / frontSuspensionDamping);
            if (v.sr_angleTarget > frontSuspensionMaxAngle) {
                v.sr_angleTarget = frontSuspensionMaxAngle;
            }
        }
        else {
            v.sr_angleTarget = 0.0f;
        }

        suspensionAngle = SingleTool.LerpValue(suspensionAngle, v.sr_angleTarget, SUSPENSION_ROLL_FADE * v.deltaTime);
        model.body.RotateFixed(suspensionAngle, 0.0f, 0.0f);
    }

    //머플러 파형
    public static readonly float MUFFLER_WAVE_BASE_AMPLITUDE = 0.1f;
    public static readonly float MUFFLER_WAVE_AMPLITUDE_BY_RPM = 0.12f;
    public static readonly float MUFFLER_WAVE_AMPLITUDE_X_TO_Y_RATIO = 0.8f;
    public static readonly float MUFFLER_WAVE_BASE_FREQUENCY = 9.0f;
    public static readonly float MUFFLER_WAVE_FREQUENCY = 20.0f;
    /// <summary>
    /// Shakes the muffler with two ping-pongs: amplitude 0.1 + 0.12 × pitch, step (9 + 20 × pitch)
    /// × deltaTime, with y at 0.8 of x. For example, pitch 0.5 gives 0.16, 0.128 and 19 ×
    /// deltaTime. Skipped when the model has no muffler.
    /// </summary>
    private void MufflerProcess() {
        if (model.muffler != null) {
            v.mf_pingPongRange = MUFFLER_WAVE_AMPLITUDE_BY_RPM * v.m_engineAudioPitch + MUFFLER_WAVE_BASE_AMPLITUDE;
            v.mf_pingPongFrequency = (MUFFLER_WAVE_FREQUENCY * v.m_engineAudioPitch + MUFFLER_WAVE_BASE_FREQUENCY) * v.deltaTime;
            v.mf_xPingPong.range = v.mf_pingPongRange;
            v.mf_yPingPong.range = v.mf_pingPongRange * MUFFLER_WAVE_AMPLITUDE_X_TO_Y_RATIO;

            v.mf_v.x = v.mf_xPingPong.Update(v.mf_pingPongFrequency);
            v.mf_v.y = v.mf_yPingPong.Update(v.mf_pingPongFrequency);

            model.muffler.localEulerAngles = v.mf_v;
        }
    }
    #region 배기와 역화
    public static readonly int BACKFIRE_RANDOM_COUNT = 4;
    public static readonly float BACKFIRE_RANDOM_PERCENT = 0.3f;
    public static readonly string BACKFIRE_AUDIO_ID = "Backfire";
    /// <summary>
    /// Plays the backfire sound and activates every backfire object when its random gate passes and
    /// the model has at least one.
    /// </summary>
    private void BackfireProcess() {
        if (v.bf_activateRandomCheck.Check() && model.backfires.Length > 0) {
            backfireAudio.Play(model.audioListener);
            for (v.f = 0; v.f < model.backfires.Length; v.f++) {
                model.backfires[v.f].active = true;
            }
        }
    }
    #endregion

    #region 윌리
    public static readonly floatMinMax WILLY_READY_TIME = new floatMinMax(1.0f, 3.0f);
    public static readonly float WILLY_READY_MIN_SPEED = 10.0f;
    public static readonly float WILLY_READY_LEAN_RATIO = 0.4f;
    public static readonly int WILLY_READY_RANDOM_COUNT = 5;
    public static readonly float WILLY_READY_RANDOM_PERCENT = 0.1f;
	public static readonly floatMinMax WILLY_ACTION_TIME = new floatMinMax(2.0f, 4.0f);
    public static readonly float WILLY_ACTION_TORQUE_RATIO = 0.05f;
    public static readonly float WILLY_ACTION_FADE = 3.0f;
    public static readonly float WILLY_OFF_ADD_OUT = 400.0f;
    public static readonly float WILLY_OFF_SUSPENSION_HEIGHT_FORCE = 15.0f;
    /// <summary>
    /// Repeats a cycle. It waits a random 1 to 3 s and must pass a random gate. It then waits until
    /// both wheels are down on road or curb, speed is over 10, throttle is on, the lean ratio is
    /// under 0.4 and no wheelie is running. It then sets a random target between willy.minAngle and
    /// willy.maxAngle. The target holds until a condition fails or a random 2 to 4 s passes, then
    /// clears so MoveProcess lowers the front.
    /// </summary>
    private IEnumerator WillyProcess() {
        floatRandomBox ReadyTimeRandomBox = new floatRandomBox(WILLY_READY_TIME.min, WILLY_READY_TIME.max, 10);
        RandomBoxCheck ReadyRandomCheck = new RandomBoxCheck(WILLY_READY_RANDOM_COUNT, WILLY_READY_RANDOM_PERCENT, 50);
        floatRandomBox ActionTimeRandomBox = new floatRandomBox(WILLY_ACTION_TIME.min, WILLY_ACTION_TIME.max, 10);
        TimeCount ActionTimeCount = new TimeCount();
        floatRandomBox ActionAngleRandomBox = new floatRandomBox(willy.minAngle, willy.maxAngle, 10);
		while (true) {
            yield return new WaitForSeconds(ReadyTimeRandomBox.random);

			if (!ReadyRandomCheck.Check()) {
                continue;
            }
			while (
				wheelOnGround != 3 ||
                (road != RoadType.Normal && road != RoadType.Curb) ||
				speed.now <= WILLY_READY_MIN_SPEED ||
                fuelInjection <= 0.0f ||
                lean.uNowRatio >= WILLY_READY_LEAN_RATIO ||
                willy.nowRatio > 0.0f) {
				yield return null;
			}
            willy.targetAngle = ActionAngleRandomBox.random;
            v.w_maxNowRatio = 0.0f;
            ActionTimeCount.checkTime = ActionTimeRandomBox.random;
            ActionTimeCount.Reset(false);
			while (wheelOnGround == 3 &&
                (road == RoadType.Normal || road == RoadType.Curb) &&
                speed.now > WILLY_READY_MIN_SPEED &&
                fuelInjection > 0.0f &&
                lean.uNowRatio < WILLY_READY_LEAN_RATIO &&
                !ActionTimeCount.Update(CTime.instance.deltaTime)) {
				yield return null;
			}

            willy.targetAngle = 0.0f;
        }
    }
    #endregion

    // 타이어 자국
    public static readonly float TIRE_BRAKE_SKID_RIGHT_OFFSET = 0.1f;
    public static readonly float TIRE_BRAKE_SKID_WIDTH = 0.03f;
    /// <summary>
    /// The brake skid sound volume also drives tire marks: offset sideways by lean ratio × 0.1,
    /// with width volume × 0.03. During a wheelie only the rear tire marks.
    /// </summary>
    private void TireSkidProcess() {
        if ((v.ts_brake = tireBrakeSkidAudio.obj.volume) > 0.0f) {
            model.frontRearTireSkid.brakeRightOffset = lean.nowRatio * TIRE_BRAKE_SKID_RIGHT_OFFSET;
            model.frontRearTireSkid.brakeWidth = v.ts_brake * TIRE_BRAKE_SKID_WIDTH;
            if (willy.nowRatio == 0.0f) {
                model.frontRearTireSkid.AddBrake();
            }
            else {
                model.frontRearTireSkid.rearTireBrakeSkid.AddSkid();
            }
        }
        else {
            model.frontRearTireSkid.UnactiveBrake();
        }
    }

    #region inspector 함수
    [System.Serializable]
    public class RiderPosition {
        public Vector3 BIP_SPINE1 = Vector3Tool.zero;
        public Vector3 BIP_SPINE2 = Vector3Tool.zero;
        public Vector3 BIP_L_UPPERARM = Vector3Tool.zero;
        public Vector3 BIP_L_FOREARM = Vector3Tool.zero;
        public Vector3 BIP_R_UPPERARM = Vector3Tool.zero;
        public Vector3 BIP_R_FOREARM = Vector3Tool.zero;
        public Vector3 BIP_L_THIGH = Vector3Tool.zero;
        public Vector3 BIP_L_CALF = Vector3Tool.zero;
        public Vector3 BIP_R_THIGH = Vector3Tool.zero;
        public Vector3 BIP_R_CALF = Vector3Tool.zero;
        public Vector3 BIP_STOP_R_THIGH = Vector3Tool.zero;
        public Vector3 BIP_STOP_R_CALF = Vector3Tool.zero;
    }
    #endregion
    /// <summary>
    /// None covers airborne states and unmapped layers.
    /// </summary>
    public enum RoadType {
        None, Normal, NormalDirt, Curb, Dirt, Grass
    }
    public bool informationView = true;
    /// <summary>
    /// Sets the template rigidbody's mass to 300 and its drag to 0.
    /// </summary>
    public static void ModifyMotorbikeVariable(MotorbikeController motorbike) {
        motorbike.modelOriginal.rigidbody.mass = 300.0f;
		motorbike.modelOriginal.rigidbody.drag = 0.0f;
    }
    //엔진 시동 여부.
    private bool _turnOn = false;
    /// <summary>
    /// Counts surface entries; reset to zero by InitializePlay.
    /// </summary>
    public int roadDirtEnterCount = 0;
    /// <summary>
    /// Master gate for drive, reverse and braking. While it is false, brake force and tire lock
    /// stay zero.
    /// </summary>
    public bool accelerationBrakeHandleEnable = false;
    /// <summary>
    /// Switching off mutes both engine loops once. Switching on only sets the flag, and MoveProcess
    /// raises the volumes again on the following frames.
    /// </summary>
    public bool turnOn {
        get {
            return _turnOn;
        }
        set {
            if (!value) {
                if (_turnOn) {
                    _turnOn = false;
                    engineAudio1.obj.volume = 0.0f;
                    engineAudio2.obj.volume = 0.0f;
                }
            }
            else if (!_turnOn) {
                _turnOn = true;
            }
        }
    }
        
    /// <summary>
    /// Speed readouts. now is signed and the u forms are absolute. The _ms forms are converted by
    /// KPH_to_msec, and the _mms forms are the distance for this frame. reduce is a pending loss
    /// that the next SetNow subtracts and clears. The whole-number copies let the gearbox run only
    /// when the integer part changes.
    /// </summary>
    [System.Serializable]
    public class Speed {
        public float top = 0.0f;//최대 속도(km)
        public float topOffset1 = 0.0f;
        public float topOffset2 = 0.0f;
        public float topSubOffset1 = 0.0f;//FreeRoad 사용...
        public float before = 0.0f;
        public float now = 0.0f;
        public float uNow = 0.0f;
        public float now_ms = 0.0f;
        public float uNow_ms = 0.0f;
        public float now_mms = 0.0f;
        public float uNow_mms = 0.0f;
        public float reduce = 0.0f;
        public int int_before = 0;//정수 검사를 이용한 기어 변경 때 이용...
        public int int_now = 0;
        public int int_uNow = 0;
        public bool int_isDiff = false;
        /// <summary>
        /// Top speed used for the gears and RPM; totalTopSub adds topSubOffset1 and caps speed.
        /// </summary>
        public float totalTop {
            get {
                return top + topOffset1 + topOffset2;
            }
        }
        public float totalTopSub {
            get {
                return top + topOffset1 + topOffset2 + topSubOffset1;//FreeRoad 사용...
            }
        }
        /// <summary>
        /// SetNow(0) with deltaTime 0, so every form, including the per-frame distance, is zero.
        /// </summary>
        public void Reset() {
            reduce = 0.0f;
            SetNow(0.0f);

            int_isDiff = false;
        }
        public void AddReduce(float reduce) {
            this.reduce += reduce;
        }
        /// <summary>
        /// Value 100 with reduce 20 gives now 80. The int cast truncates toward zero, so -0.5
        /// becomes 0.
        /// </summary>
        public void SetNow(float value, float deltaTime = 0.0f) {
            before = now;
            now = value - reduce;
            uNow = MathfTool.Abs(now);
            now_ms = GameEnvironment.instance.KPH_to_msec(now);
            uNow_ms = MathfTool.Abs(now_ms);
            now_mms = now_ms * deltaTime;
            uNow_mms = uNow_ms * deltaTime;
            reduce = 0.0f;

            int_before = int_now;
            int_now = (int)now;
            int_uNow = MathfTool.Abs(int_now);
            int_isDiff = int_before != int_now;
        }
    }
    /// <summary>
    /// Unsigned 0 to 180° angle between the flat heading and the road line direction; it writes
    /// v.forward_y_zero.
    /// </summary>
    public float forwardDriveAngle {
        get {
            v.forward_y_zero = model.root.forward;
            v.forward_y_zero.y = 0.0f;
            v.forward_y_zero = Vector3Tool.normalize(v.forward_y_zero);
            return Vector3.Angle(v.forward_y_zero, roadLineForwardDirection);
        }
    }
    public Speed speed = new Speed();
    public float torque = 0.0f;
    public float torqueResistance = 0.0f;
    public float torqueOffset1 = 0.0f;
    public float torqueOffset2 = 0.0f;
    public float torqueOffset3 = 0.0f;
    /// <summary>
    /// Torque loss grows with speed × torqueResistance / 100.
    /// </summary>
    public float TotalLocalTorque(float speed) {
        return torque + torqueOffset1 + torqueOffset2 + torqueOffset3 - speed * 0.01f * torqueResistance;
    }
    /// <summary>
    /// The loss is relative to total torque: T × (1 - speed × R / 10000), with the global R. For
    /// example, T 50, R 20 and speed 100 give 40. This writes v.a.
    /// </summary>
    public float TotalTorque(float speed) {
        v.a = torque + torqueOffset1 + torqueOffset2 + torqueOffset3;
        return v.a - speed * 0.01f * (v.a * 0.01f * GameEnvironment.instance.motorbike.torqueResistance);
    }
    private float _accelerator = 0.0f;
    public float fuelInjection = 0.0f;
    //값 0 ~ 1
    public float clutch = 0.0f;
    /// <summary>
    /// Drive force for this frame; clutch scales it.
    /// </summary>
    public float accelerationForce = 0.0f;
    public float accelerator {
        get {
            return _accelerator;
        }
        // The throttle, reverse and brake setters each clear the other two, so the last input set
        // wins. Throttle also sets fuelInjection.
        set {
            _accelerator = value;
            fuelInjection = _accelerator;
            _reverse = false;
            _brake = 0.0f;
            brakeOilPressure = 0.0f;
        }
    }
    /// <summary>
    /// Follows speed upward at once but falls back toward it at most force per second; diff is the
    /// change rate against the previous follow value. For example, follow 100, speed 80 and
    /// deltaTime 0.02 give diff -1000 and follow 90. Negative speeds mirror this.
    /// </summary>
    [System.Serializable]
    public class FollowSpeed {
        public float now = 0.0f;
        public float diff = 0.0f;
        public float force = 500.0f;
        public void Reset() {
            now = 0.0f;
            diff = 0.0f;
        }
        public void SetNow(float speed, float deltaTime = 0.0f) {
            diff = (speed - now) / deltaTime;
            if (speed >= 0.0f) {
                if (speed > now) {
                    now = speed;
                }
                else if (speed < now) {
                    now -= force * deltaTime;
                    if (now < speed) {
                        now = speed;
                    }
                }
            }
            else {
                if (speed < now) {
                    now = speed;
                }
                else if (speed > now) {
                    now += force * deltaTime;
                    if (now > speed) {
                        now = speed;
                    }
                }
            }
        }
    }
    public FollowSpeed followSpeed = new FollowSpeed();
    public bool reverse {
        get {
            return _reverse;
        }
        set {
            _accelerator = 0.0f;
            fuelInjection = 0.0f;
            _reverse = value;
            _brake = 0.0f;
            brakeOilPressure = 0.0f;
        }
    }
    private bool _reverse = false;
    public float reverseForce = 0.0f;
    /// <summary>
    /// Reverse subtracts reverseTorque per second, down to reverseTopSpeed.
    /// </summary>
    public float reverseTorque = 5.0f;
    public float reverseTopSpeed = -1.2f;
    public float brakeTorque = 0.0f;
    public float brakeTorqueResistance = 0.0f;
    public float brakeTorqueOffset1 = 0.0f;
    public float brakeTorqueOffset2 = 0.0f;
    public float TotalLocalBrakeTorque(float speed) {
        return brakeTorque + brakeTorqueOffset1 + brakeTorqueOffset2 - speed * 0.01f * brakeTorqueResistance;
    }
    /// <summary>
    /// Same shape as TotalTorque, using the global brake resistance; it writes v.a.
    /// </summary>
    public float TotalBrakeTorque(float speed) {
        v.a = brakeTorque + brakeTorqueOffset1 + brakeTorqueOffset2;
        return v.a - speed * 0.01f * (v.a * 0.01f * GameEnvironment.instance.motorbike.brakeTorqueResistance);
    }

    public float _brake = 0.0f;
    public float brake {
        get {
            return _brake;
        }
        // Brake input is copied to brakeOilPressure, which MoveProcess reads.
        set {
            _accelerator = 0.0f;
            fuelInjection = 0.0f;
            _reverse = false;
            _brake = value;
            brakeOilPressure = _brake;
        }
    }

    public float brakeOilPressure = 0.0f;
    public float brakeForce = 0.0f;

    /// <summary>
    /// Brake share when only one wheel is down; with both down the full force is used.
    /// </summary>
    public float frontBrakePerformanceRatio = 0.9f;
    public float rearBrakePerformanceRatio = 0.1f;
    public float tireSlip = 0.0f;
    public float tireLock = 0.0f;
    /// <summary>
    /// Pressure above this locks the tires; the Else value is the range up to full lock.
    /// </summary>
    public float tireLockBrakeOilPressure = 0.7f;
    public float tireLockBrakeOilPressureElse = 0.3f;
    /// <summary>
    /// Steering state. target is the input and now eases toward it. nowAngle = now × maxAngle, and
    /// sign is +1 at zero.
    /// </summary>
    [System.Serializable]
    public class Handle {
        public float target;
        public float now;
        public float uNow;
        public float showNow;
        public float nowAngle;
        public float fade = 3.0f;
        public float maxAngle = 45.0f;
        public float showMaxAngle = 22.0f;
        public float sign = 1.0f;
        public void Reset() {
            target = 0.0f;
            SetNow(0.0f);
            showNow = 0.0f;
        }
        public void SetNow(float value) {
            now = value;
            uNow = MathfTool.Abs(now);
            nowAngle = now * maxAngle;
            sign = now >= 0.0f ? 1.0f : -1.0f;
        }
        public void Update(float fadeOffset, float deltaTime) {
            SetNow(SingleTool.LerpValue(now, target, (fade + fadeOffset) * deltaTime));
        }
    }
    public Handle handle = new Handle();
    /// <summary>
    /// nowAngle is the curve actually turned after the grip cap. losingAngle is how far steering
    /// exceeds it, which drives the curve skid sound.
    /// </summary>
    [System.Serializable]
    public class Curve {
        public float nowAngle = 0.0f;
        public float uNowAngle = 0.0f;
        public float losingAngle = 0.0f;
        public float uLosingAngle = 0.0f;
        public void Reset() {
            SetNowAngle(0.0f, 0.0f);
        }
        public void SetNowAngle(float handleAngle, float curveAngle) {
            nowAngle = curveAngle;
            uNowAngle = MathfTool.Abs(nowAngle);
            losingAngle = handleAngle - nowAngle;
            uLosingAngle = MathfTool.Abs(losingAngle);
        }
    }
    public Curve curve = new Curve();
    public bool CVT = false;
    /// <summary>
    /// Enabling takes effect at once. Disabling restarts NeutralRPMTurnOffProcess by name, and that
    /// coroutine clears the flag itself.
    /// </summary>
    public bool neutralRPMEnable {
        get {
            return _neutralRPMEnable;
        }
        set {
            if (_neutralRPMEnable != value) {
                if (value) {
                    //바로 적용해야함.
                    _neutralRPMEnable = true;
                }
                else {
                    StopCoroutine("NeutralRPMTurnOffProcess");
                    StartCoroutine("NeutralRPMTurnOffProcess");
                }
            }
        }
    }
    private bool _neutralRPMEnable = false;
    public float nowRPMRatio = 0.0f;
    public float idleRPMRatioElse = 0.0f;
    public float begin2ToNGearRPMRatioElse = 0.0f;
    /// <summary>
    /// nowRatio = nowAngle / maxAngle, signed, and the u forms are absolute. limitAngleRatio
    /// divides the grip value for lean, and tireHeightOffset lifts the render while leaning.
    /// </summary>
    [System.Serializable]
    public class Lean {
        public float targetAngle = 0.0f;
        public float nowAngle = 0.0f;
        public float nowRatio = 0.0f;
        public float uNowAngle = 0.0f;
        public float uNowRatio = 0.0f;
        public float fade = 4.0f;
        public float maxAngle = 60.0f;
        public float limitAngleRatio = 0.015f;
        public float tireHeightOffset = 0.045f;
        public void Reset() {
            nowAngle = 0.0f;
            nowRatio = 0.0f;
            uNowAngle = 0.0f;
            uNowRatio = 0.0f;
        }
        public void SetNowAngle(float value) {
            nowAngle = value;
            nowRatio = nowAngle / maxAngle;
            if (nowAngle >= 0.0f) {
                uNowAngle = nowAngle;
                uNowRatio = nowRatio;
            }
            else {
                uNowAngle = -nowAngle;
                uNowRatio = -nowRatio;
            }
        }
    }
    public Lean lean = new Lean();
    public float suspensionHeightForce = 0.0f;
    public float suspensionHeightCompressSpring = 0.0f;
    public float suspensionAngle = 0.0f;
    /// <summary>
    /// nowRatio = nowAngle / maxAngle, so targets between minAngle 20 and maxAngle 30 give ratios
    /// of about 0.67 to 1.
    /// </summary>
    [System.Serializable]
    public class Willy {
        public float targetAngle = 0.0f;
        public float nowAngle = 0.0f;
        public float nowRatio = 0.0f;
        public float offReduceAngle = 0.0f;
        public float minAngle = 20.0f;
        public float maxAngle = 30.0f;
        public void Reset() {
            targetAngle = 0.0f;
            nowAngle = 0.0f;
            nowRatio = 0.0f;
            offReduceAngle = 0.0f;
        }
    }
    public Willy willy = new Willy();
    public float totalMoveResistanceForce = 0.0f;
    public float moveResistanceForce = 0.0f;
    public float angleMoveResistanceForce = 0.0f;
    public float curveMoveResistanceForce = 0.0f;
    public float curveResistanceOffset1 = 0.0f;
    public float curveResistanceOffset2 = 0.0f;
    public float curveResistanceForce = 0.0f;
    /// <summary>
    /// Grip numerator in MoveProcess, divided by speed squared.
    /// </summary>
    public float totalCurveResistance {
        get {
            return curveResistance + curveResistanceOffset1 + curveResistanceOffset2;
        }
    }
    /// <summary>
    /// All-or-nothing surface effect. Update stores the argument as given but scales the offsets by
    /// it, capped at 1. A value of zero or less clears the offsets and returns false.
    /// </summary>
    [System.Serializable]
    public class FlagResistance {
        public float resistance = 0.0f;
        public float brakeResistanceOffset = 0.0f;
        public float handleResistanceOffset = 0.0f;
        public float moveResistanceOffset = 0.0f;
        public float curveMoveResistanceOffset = 0.0f;
        public float curveResistanceOffset = 0.0f;
        public float brakeResistance = 0.3f;
        public float handleResistance = -0.3f;
        public float moveResistance = 0.01f;
        public float curveMoveResistance = 0.0026316f;
        public float curveResistance = 150.0f;
        public void Reset() {
            resistance = 0.0f;
            brakeResistanceOffset = 0.0f;
            handleResistanceOffset = 0.0f;
            moveResistanceOffset = 0.0f;
            curveMoveResistanceOffset = 0.0f;
            curveResistanceOffset = 0.0f;
        }
        public bool Update(float resistance = 1.0f) {
            this.resistance = resistance;
            if (resistance <= 0.0f) {
                resistance = 0.0f;

                brakeResistanceOffset = 0.0f;
                handleResistanceOffset = 0.0f;
                moveResistanceOffset = 0.0f;
                curveMoveResistanceOffset = 0.0f;
                curveResistanceOffset = 0.0f;
                return false;
            }
            if (resistance > 1.0f) {
                resistance = 1.0f;
            }

            brakeResistanceOffset = brakeResistance * resistance;
            handleResistanceOffset = handleResistance * resistance;
            moveResistanceOffset = moveResistance * resistance;
            curveMoveResistanceOffset = curveMoveResistance * resistance;
            curveResistanceOffset = curveResistance * resistance;
            return true;
        }
    }
    /// <summary>
    /// Surface effect that builds with distance covered on the surface and wears off with distance
    /// travelled after leaving it.
    /// </summary>
    [System.Serializable]
    public class RoadDistanceResistance {
        public float resistance = 0.0f;
        public float distance = 0.0f;
        public float brakeResistanceOffset = 0.0f;
        public float handleResistanceOffset = 0.0f;
        public float moveResistanceOffset = 0.0f;
        public float curveMoveResistanceOffset = 0.0f;
        public float curveResistanceOffset = 0.0f;
        public float overflowDistance = 5.0f;
        public float limitDistance = 10.0f;
        public float reduce = 1.0f;
        public float brakeResistance = 0.3f;
        public float handleResistance = -0.3f;
        public float moveResistance = 0.01f;
        public float curveMoveResistance = 0.0026316f;
        public float curveResistance = 150.0f;
        public void Reset() {
            resistance = 0.0f;
            distance = 0.0f;
            brakeResistanceOffset = 0.0f;
            handleResistanceOffset = 0.0f;
            moveResistanceOffset = 0.0f;
            curveMoveResistanceOffset = 0.0f;
            curveResistanceOffset = 0.0f;
        }
        public void Update(Speed speed, float distanceRatio = 1.0f, bool reduce = false) {
            if (!reduce) {
                distance += speed.uNow_mms * distanceRatio;
            }
            else {
                distance -= speed.uNow_mms * distanceRatio * this.reduce;
            }

            if (distance <= 0.0f) {
                resistance = 0.0f;
                distance = 0.0f;

                brakeResistanceOffset = 0.0f;
                handleResistanceOffset = 0.0f;
                moveResistanceOffset = 0.0f;
                curveMoveResistanceOffset = 0.0f;
                curveResistanceOffset = 0.0f;
            }
            else {
                if (distance > limitDistance) {
                    distance = limitDistance;
                }
                resistance = distance / overflowDistance;
                if (resistance > 1.0f) {
                    resistance = 1.0f;
                }

                brakeResistanceOffset = brakeResistance * resistance;
                handleResistanceOffset = handleResistance * resistance;
                moveResistanceOffset = moveResistance * resistance;
                curveMoveResistanceOffset = curveMoveResistance * resistance;
                curveResistanceOffset = curveResistance * resistance;
            }
        }
    }
    /// <summary>
    /// The curb uses the all-or-nothing type; the three dirty surfaces build up with distance.
    /// </summary>
    public RoadDistanceResistance roadNormalDirtResistance = new RoadDistanceResistance();
    public FlagResistance roadCurbResistance = new FlagResistance();
    public RoadDistanceResistance roadDirtResistance = new RoadDistanceResistance();
    public RoadDistanceResistance roadGrassResistance = new RoadDistanceResistance();

    public Audio engineAudio1 = null;
    public Audio engineAudio2 = null;
    public AnimationCurve engineCrossAudioVolumeGraph = null;
    public AnimationCurve enginePitchGraph = null;
    public float engineAudioMasterVolume = 1.0f;

    public Audio gearUpAudio = null;
    public Audio gearDownAudio = null;
    public Audio tireBrakeSkidAudio = null;
    public Audio tireCurveSkidAudio = null;
    public Audio roadNormalDirtAudio = null;
    public Audio roadCurbAudio = null;
    public Audio roadDirtAudio = null;
    public Audio roadGrassAudio = null;
    public Audio roadLimitCrashAudio = null;
    public Audio windAudio = null;
    public Audio backfireAudio = null;

	public ResultBoard resultBoard = null;
    /// <summary>
    /// Sound handle. Play asks AudioController for a new object on each call and keeps it in obj,
    /// while Stop stops it and clears obj. The base item is looked up once.
    /// </summary>
    [System.Serializable]
    public class Audio {
        public string ID;
        public AudioObject obj = null;
        private AudioController.Item _baseItem = null;
        public void Play(Transform parentObj, float volume = 1.0f) {
            if (_baseItem == null) {
                _baseItem = AudioController.instance.IDToBaseItem(ID);
            }
            obj = AudioController.instance.Play(ID, parentObj, volume, 0.0f);
        }
        public void Stop() {
            if (obj != null) {
                obj.Stop();
                obj = null;
            }
        }
    }
    /// <summary>
    /// Wind volume and pitch divisors applied to speed.
    /// </summary>
    public static readonly float WIND_AUDIO_VOLUME_VALUE = 200.0f;
    public static readonly string WIND_AUDIO_ID = "Wind";
    public static readonly float WIND_AUDIO_PITCH_VALUE = 300.0f;
    public static readonly int GEAR_UP_AUDIO_RANDOM_COUNT = 3;
    public static readonly float GEAR_UP_AUDIO_RANDOM_PERCENT = 0.5f;
    public static readonly float CHANGE_GEAR_CLUTCH_TIME = 0.3f;//클러치 조이는 시간.
    public static readonly float CHANGE_GEAR_CLUTCH_RATIO = 0.45f;
    public static readonly float CVT_TOP_SPIN_TIME = 2.5f;
    public static readonly float CVT_FADE_SPIN_TIME = 3.0f;
    /// <summary>
    /// CVT slip burst settings: hold 2.5 s, fade 3 s, and a peak of 1.75 × speed deficit, capped at
    /// 1.
    /// </summary>
    public static readonly float CVT_SPIN_RATIO = 1.75f;
    public Vector3 translateForward = Vector3Tool.forward;
    /// <summary>
    /// RPM shown on the first limiter frame.
    /// </summary>
    public static readonly float OVER_RPM_RATIO = 1.04f;
    /// <summary>
    /// One gear per entry, six by default. With the first entry at 0, gear 1 covers standstill.
    /// </summary>
    public float[] changeGearSpeedRatios = { 0.0f, 0.17f, 0.33f, 0.5f, 0.67f, 0.83f };
    /// <summary>
    /// Downshift hysteresis, in speed units.
    /// </summary>
    public float downGearSpeedGap = 10.0f;
    public int gearPosition = 1;
    /// <summary>
    /// Idle RPM ratio. begin2ToNGearRPMRatio is where gears 2 and up start their RPM band.
    /// </summary>
    public float idleRPMRatio = 0.1f;
    public float begin2ToNGearRPMRatio = 0.75f;
    /// <summary>
    /// Body spring settings. Damping scales feedback into the push, spring length converts
    /// compression to offset, return is the recovery per second, and down limit is the lowest
    /// offset.
    /// </summary>
    public float suspensionHeightDamping = 1000.0f;
    public float suspensionHeightSpringLength = 0.4f;
    public float suspensionHeightSpringReturn = 2.5f;
    public float suspensionHeightDownLimit = -0.15f;
    public float frontSuspensionDamping = 60.0f;
    public float frontSuspensionMaxAngle = 4.0f;
    public float frontSuspensionMaxLength = 0.04f;
    public float rearSuspensionDamping = 80.0f;
    public float rearSuspensionMaxAngle = 4.0f;
    public float rearSuspensionMaxLength = 0.04f;
    /// <summary>
    /// Half-shadow scale added per unit of lean ratio: the negative value shrinks one half and the
    /// positive value stretches the other.
    /// </summary>
    public float shortShadowAddLength = -0.6f;
    public float longShadowAddLength = 2.5f;
    /// <summary>
    /// Turning drag per unit of speed and handle.
    /// </summary>
    public float curveMoveResistance = 0.026316f;
    public float curveAccelerationResistance = 50.0f;
    /// <summary>
    /// Base grip numerator, combined with the offsets in totalCurveResistance.
    /// </summary>
    public float curveResistance = 600.0f;
}
