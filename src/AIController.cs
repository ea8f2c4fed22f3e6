using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a rider's throttle/brake and steering every LateUpdate and reports changes through
/// onInput; nothing runs until ready is set, while StartDirectProcess pumps the throttle before
/// that.
/// </summary>
public class AIController : InputController
{
    public float ACCELERATOR_FADE_TIME = 0.333f; //엑셀레이터 유지 시간 (t / 1.0)
    public float BRAKE_FADE_TIME = 0.5f; //브레이크 페달 유지 시간 (t / 1.0)
    public LayerMask raycastRoadLineLayerMask = new LayerMask(); //도로 경계선 체크 레이어 마스크
    public LayerMask raycastMotorbikeLayerMask = new LayerMask(); //오토바이 체크 레이어 마스크

    [Tooltip("커브 최대 속도 비율, 값이 클 수록 코너를 빠르고 넓게 사용, 기본: 2.42")]
    public float cornerTopSpeedRatio = 2.42f;
    [Tooltip("커브 최대 속도 보상, 값이 클 수록 코너를 빠르고 넓게 사용")]
    public float cornerTopSpeedOffset = 0.0f;
    [Tooltip("속도당 운전 지점 미리 읽는 거리 (속도 / n), 기본: 5.3")]
    public float drivingPointPreDistancePerSpeed = 5.3f;
    [Tooltip("운전 지점 각도를 핸들 각도로 변환 값, 기본: 10.0")]
    public float drivingPointAngleToHandleAngle = 10.0f;
    [Tooltip("시작 연출 엑셀레이터")]
    public AnimationCurve startDirectAcceleratorGraph = null;
    [Tooltip("따라가기 정면 데이터")]
    public FollowData followFrontData = new FollowData();
    [Tooltip("따라가기 후면 데이터")]
    public FollowData followBackwardData = new FollowData();
    public bool showGizmos = false; //기즈모 표시

    //----- Values -----
    public static readonly float MIN_SPEED = 50.0f; //브레이크 작동 시 최소 속도
    public static readonly float ROAD_LINE_SKIP_DISTANCE = 5.0f; //도로 경계선 스킵 거리
    public static readonly float MOTORBIKE_TO_MOTORBIKE_FRONT_BRAKING_SPACE = 1.5f; //오토바이 브레이킹 간격
    public static readonly float MOTORBIKE_TO_MOTORBIKE_FRONT_SPACE = 4.0f; //오토바이 앞쪽 우회 간격
    public static readonly float MOTORBIKE_TO_MOTORBIKE_SPACE = 2.5f; //오토바이 간 간격
    public static readonly floatMinMax DRIVING_POINT_PRE_DISTANCE = new floatMinMax(5.0f, 30.0f); //운전 지점 미리 읽는 거리
    public static readonly float ENABLE_HANDLE_DISTANCE = 100.0f; //핸들 기능 판별 거리
    public static readonly floatMinMax DRIVING_POINT_RIGHT_BASE_RANGE = new floatMinMax(-3.0f, 3.0f); //운전 지점 옆 범위 - 우회 시
    public static readonly floatMinMax DRIVING_POINT_RIGHT_ADD_RANGE = new floatMinMax(-3.0f, 3.0f); //운전 지점 옆 범위 추가치 - 우회 시
    public static readonly float DRIVING_POINT_RIGHT_FADE_TIME = 0.3f; //운전 지점 옆 범위 페이드 타임
    //------------------

    //----- States -----
    [NonSerialized]
    public bool ready = false; //동작 중인지 확인 변수
    //--------------

    //----- Values -----
    private MotorbikeController _motorbike = null; //오토바이 링크
    private float _topSpeed = 0.0f; //최대 속도
    /// <summary>
    /// Scales with road width, e.g. width 10 with ratio 2.42 and offset 0 gives 24.2; read once per
    /// Initialize into _cornerTopSpeed, so later changes to road or ratio need a new Initialize.
    /// </summary>
    public float cornerTopSpeed //커브 최대 속도
    { get { return InGameManager.instance.roadData.width * cornerTopSpeedRatio + cornerTopSpeedOffset; } }
    private float _cornerTopSpeed = 0.0f; //커브 최대 속도 캐싱
    private float _raycastMaxDistance = 0.0f; //반사 체크 최대 거리
    private Vector3 _position = Vector3Tool.zero; //위치
    private Vector3 _position_y_zero = Vector3Tool.zero; //위치 y 값 0
    private Vector3 _bodyBoxColiderPosition = Vector3Tool.zero; //차체 상자 콜라이더 포지션
    private Vector3 _forward = Vector3Tool.zero; //방향
    private Vector3 _forward_y_zero = Vector3Tool.zero; //방향 y 값 0
    private float _acceleratorBrake = 0.0f; //엑셀레이터 브레이크
    private float acceleratorBrake //엑셀레이터 브레이크
    {
        get
        {
            return _acceleratorBrake;
        }
        set
        {
            // onInput fires only on a real change, so steady input raises no events; onInput must
            // be set before the first change or Invoke throws.
            if (_acceleratorBrake != value)
            {
                _acceleratorBrake = value;
                onInput.Invoke(InputController.InputCode.AcceleratorBrake, _acceleratorBrake);
            }
        }
    }
    private float _handle = 0.0f; //핸들
    private float handle //핸들
    {
        get
        {
            return _handle;
        }
        set
        {
            if (_handle != value)
            {
                _handle = value;
                onInput.Invoke(InputController.InputCode.Handle, _handle);
            }
        }
    }
    private Vector3Raycast _roadLineRaycast = new Vector3Raycast(); //도로 경계선 레이캐스트 체크
    private float _enableHandleRatio = 0.0f; //핸들 추가치 비율
    private float _totalBrakeTorque = 0.0f; //총 브레이크 토크
    private float _deltaTime = 0.0f; //DeltaTime
    private Vector3 _userPosition_y_zero = Vector3Tool.zero; //유저 위치 y 값 0
    private float _distanceFromUser = 0.0f; //유저에게서 멀어진 거리
    private float _distanceRatioFromUser = 0.0f;
    private Vector3Raycast _otherMotorbikeRaycast = new Vector3Raycast(); //다른 오토바이 레이캐스트 체크
    private float _roadLineOverBrakingDistance = 0.0f; //도로 경계선 넘는 제동 거리
    private float _otherMotorbikeBraking = 0.0f; //다른 오토바이 제동
    private LinkController _otherMotorbikeTriggered = null;
    private float _otherMotorbikeDistance = 0.0f; //다른 오토바이 체크 거리
    private Vector3 _otherMotorbikeTarget = Vector3Tool.zero; //다른 오토바이 체크 목표
    private float _otherMotorbikeTempDistance = 0.0f;
    private Vector3 _otherMotorbikeTempTarget = Vector3Tool.zero;
    private float _AIAcceleratorBrake = 0.0f; //AI 엑셀레이터 브레이크
    private LinkController _link = null;
    private bool _changeDriving = false; //운전 최신화 여부
    private floatRandomBox _changeDrivingTimeRandomBox = new floatRandomBox(0.2f, 0.6f, 50); //운전 최신화 시간 난수 상자
    private float _changeDrivingTime = 0.5f; //운전 최신화 시간
    private Vector3 _drivingPoint = Vector3Tool.zero; //운전 지점
    private float _changeDrivingRatio = 0.0f; //운전 최신화 비율
    private TimeCount _drivingUpdateTimeCount = new TimeCount(0.0f, true); //운전 최신화 횟수 시간 카운터
    private floatRandomBox _drivingUpdateTimeRandomBox = new floatRandomBox(15.0f, 60.0f, 50); //운전 최신화 시간 길이 난수 상자
    private intRandomBox _drivingIndexRandomBox = new intRandomBox(0, 1, 50); //운전 경로 난수 상자
    private int _drivingIndex = 0; //운전 경로 번호
    private float _drivingPointPreDistance = 0.0f; //운전 지점 미리 읽는 거리
    private float _drivingPointRight = 0.0f; //운전 지점 옆 범위
    private float _drivingPointRightTarget = 0.0f; //운전 지점 옆 범위 목표
    private float _drivingPointAngle = 0.0f; //운전 지점 각도
    private float _drivingPointHandleTarget = 0.0f; //핸들 각도 목표
    private float _drivingPointHandle = 0.0f; //핸들 각도
    private float _r = 0.0f;
    //------------------

    //엑셀레이터 코루틴
    IEnumerator StartDirectProcess()
    {
        //준비
        floatRandomBox AcceleratorMaintainTimeRandomBox = new floatRandomBox(0.01f, 0.1f, 10);
        floatRandomBox AcceleratorDownRandomBox = new floatRandomBox(0.1f, 0.9f, 10);
        float AcceleratorTarget = 0.0f;
        float AcceleratorCheckTarget = 0.0f;
        float AcceleratorDeadzone = 0.05f;
        //준비될 때까지 반복
        while (!ready)
        {
            // Repeats a throttle pulse until ready: ramp to full, hold 0.01 to 0.1 s, ease down to
            // a random 0.1 to 0.9, then cut to zero for one frame.
            AcceleratorTarget = 1.0f;
            AcceleratorCheckTarget = AcceleratorTarget - AcceleratorDeadzone;
            do
            {
                // The deadzone ends each ramp near its target, since the lerp only approaches it;
                // the value is then snapped.
                acceleratorBrake = SingleTool.Lerp(acceleratorBrake, AcceleratorTarget, CTime.instance.deltaTime / 0.02f);
                yield return null;
            } while (acceleratorBrake < AcceleratorCheckTarget);
            acceleratorBrake = AcceleratorTarget;
            yield return new WaitForSeconds(AcceleratorMaintainTimeRandomBox.random);
            AcceleratorTarget = AcceleratorDownRandomBox.random;
            AcceleratorCheckTarget = AcceleratorTarget + AcceleratorDeadzone;
            do
            {
                acceleratorBrake = SingleTool.Lerp(acceleratorBrake, AcceleratorTarget, CTime.instance.deltaTime / 0.1f);
                yield return null;
            } while (acceleratorBrake > AcceleratorCheckTarget);
            acceleratorBrake = 0.0f;
            yield return null;
        }
    }

    // 핸들 주행 업데이트 코루틴
    IEnumerator EnableHandleDrivingProcess()
    {
        while (true)
        {
            //핸들 기능 판별 거리까지 반복
            if (_motorbike.mileage >= AIController.ENABLE_HANDLE_DISTANCE)
                break;
            // Steering fades in with mileage, e.g. 40 of 100 gives 0.4, so riders hold their line
            // just after the start; routes also never change until this reaches 1.
            _enableHandleRatio = _motorbike.mileage / AIController.ENABLE_HANDLE_DISTANCE;
            yield return null;
        }
        _enableHandleRatio = 1.0f;
    }

    protected void LateUpdate()
    {
        if (!ready)
            return;

        //캐싱
        _deltaTime = CTime.instance.deltaTime;
        // _position is overwritten again in OnOtherMotorbikeEnterStay, so it is only meaningful
        // after this caching step within LateUpdate.
        _position = _motorbike.model.root.localPosition;
        _position_y_zero = _position;
        _position_y_zero.y = 0.0f;
        _bodyBoxColiderPosition = _motorbike.model.position.bodyBoxColiderCenter.position;
        _forward = _motorbike.model.root.forward;
        _forward_y_zero = _forward;
        _forward_y_zero.y = 0.0f;
        // Flattened and renormalized so raycasts and steering angles ignore the bike's pitch on
        // slopes.
        _forward_y_zero = Vector3Tool.normalize(_forward_y_zero);

        //총 브레이크 토크
        _totalBrakeTorque = _motorbike.TotalBrakeTorque(_motorbike.speed.now);

        //따라가기
        FollowProcess();

        //엑셀레이터 & 제동
        AcceleratorBrakeProcess();

        //핸들
        HandleProcess();
    }

    // 따라가기 프로세스
    void FollowProcess()
    {
        //유저이거나 플레이하는 유저가 없을 경우 취소
        if (_motorbike.user || InGameManager.instance.userLink.AI != null)
        {
            // Pace offsets are cleared for the player's own bike and whenever the player link is
            // AI-driven, so only AI riders chase a human player.
            _motorbike.speed.topOffset2 = 0.0f;
            _motorbike.torqueOffset2 = 0.0f;
            _motorbike.curveResistanceOffset2 = 0.0f;
            _motorbike.brakeTorqueOffset2 = 0.0f;
            return;
        }

        //유저 위치
        _userPosition_y_zero = InGameManager.instance.userLink.motorbike.model.root.localPosition;
        _userPosition_y_zero.y = 0.0f;

        //유저에게서 멀어진 거리
        _distanceFromUser = Vector3Tool.Distance(_position_y_zero, _userPosition_y_zero);

        //유저보다 앞설 경우
        if (_motorbike.positionValue >= InGameManager.instance.userLink.motorbike.positionValue)
        {
            // Ahead of the player, the front offsets weigh fully when level and fade to zero at
            // followFrontData.distance or beyond, e.g. distance 20 of 40 gives half.
            _distanceRatioFromUser = _distanceFromUser / followFrontData.distance;
            if (_distanceRatioFromUser > 1.0f)
                _distanceRatioFromUser = 1.0f;
            _distanceRatioFromUser = 1.0f - _distanceRatioFromUser;
            _motorbike.speed.topOffset2 = followFrontData.topSpeedOffset * _distanceRatioFromUser;
            _motorbike.torqueOffset2 = followFrontData.torqueOffset * _distanceRatioFromUser;
            _motorbike.curveResistanceOffset2 = followFrontData.curveResistanceOffset * _distanceRatioFromUser;
            _motorbike.brakeTorqueOffset2 = followFrontData.brakeTorqueOffset * _distanceRatioFromUser;
        }
        //유저보다 못할 경우
        else
        {
            _distanceRatioFromUser = _distanceFromUser / followBackwardData.distance;
            if (_distanceRatioFromUser > 1.0f)
                _distanceRatioFromUser = 1.0f;
            // Behind the player, the full front offsets always apply, with the backward offsets
            // growing toward full at followBackwardData.distance.
            _motorbike.speed.topOffset2 = followFrontData.topSpeedOffset + followBackwardData.topSpeedOffset * _distanceRatioFromUser;
            _motorbike.torqueOffset2 = followFrontData.torqueOffset + followBackwardData.torqueOffset * _distanceRatioFromUser;
            _motorbike.curveResistanceOffset2 = followFrontData.curveResistanceOffset + followBackwardData.curveResistanceOffset * _distanceRatioFromUser;
            _motorbike.brakeTorqueOffset2 = followFrontData.brakeTorqueOffset + followBackwardData.brakeTorqueOffset * _distanceRatioFromUser;
        }
    }

    // 엑셀레이터 & 제동 프로세스
    void AcceleratorBrakeProcess()
    {
        _roadLineRaycast.before = _bodyBoxColiderPosition;
        // The ray length is the braking distance from top speed to a stop, so any edge that
        // matters is within reach.
        _roadLineRaycast.now = _bodyBoxColiderPosition + _forward_y_zero * _raycastMaxDistance;
        _roadLineRaycast.Calculate(0.0f);

        //아무것도 없을 경우
        if (!_roadLineRaycast.Raycast((int)raycastRoadLineLayerMask))
        {
            _roadLineOverBrakingDistance = 0.0f;
        }
        //경계선이 너무 가까울 경우
        else if (_roadLineRaycast.hit.distance < ROAD_LINE_SKIP_DISTANCE)
        {
            _roadLineOverBrakingDistance = 0.0f;
        }
        //경계선이 있을 경우
        else
        {
            //경계선 넘는 제동 거리
            _roadLineOverBrakingDistance = _roadLineRaycast.hit.distance - (GameEnvironment.instance.GetBrakingDistance(_motorbike.speed.now, _cornerTopSpeed * ((180.0f - Vector3.Angle(_roadLineRaycast.hit.normal, _forward_y_zero)) / 90.0f), _totalBrakeTorque) + InGameManager.instance.roadData.halfWidth);
        }

        _otherMotorbikeRaycast.before = _roadLineRaycast.before;
        _otherMotorbikeRaycast.now = _roadLineRaycast.now;
        _otherMotorbikeRaycast.Calculate(0.0f);
        _otherMotorbikeBraking = 0.0f;
        //아무것도 없을 경우
        if (!_otherMotorbikeRaycast.Raycast((int)raycastMotorbikeLayerMask))
        {
            _otherMotorbikeDistance = 0.0f;
        }
        else
        {
            _otherMotorbikeDistance = _otherMotorbikeRaycast.hit.distance;
            //오토바이가 너무 가까울 경우
            if (_otherMotorbikeDistance <= AIController.MOTORBIKE_TO_MOTORBIKE_FRONT_BRAKING_SPACE)
            {
                // Within 1.5 units a rider ahead forces full braking, even when it is too far to
                // count as a swerve target.
                _otherMotorbikeBraking = -1.0f;
            }
            //오토바이가 있을 경우
            if (_otherMotorbikeDistance > AIController.MOTORBIKE_TO_MOTORBIKE_FRONT_SPACE || (_link = InGameManager.instance.MotorbikePhysicsRootToLink(_otherMotorbikeRaycast.hit.transform)) == null)
            {
                _otherMotorbikeDistance = 0.0f;
            }
            else
            {
                _otherMotorbikeTarget = _link.motorbike.model.position.bodyBoxColiderCenter.position;
            }
        }

        //다른 오토바이 충돌체 확인
        if (_otherMotorbikeTriggered != null)
        {
            //다른 오토바이에게 추월
            if (_motorbike.positionValue > _otherMotorbikeTriggered.motorbike.positionValue)
            {
                if (_otherMotorbikeTriggered.AI != null)
                {
                    _link = _otherMotorbikeTriggered;
                    _otherMotorbikeTriggered = null;
                    _link.AI.OnOtherMotorbikeEnterStay(_motorbike.model.root);
                }
                else
                {
                    _otherMotorbikeTriggered = null;
                }
                return;
            }
            else
            {
                _otherMotorbikeTempTarget = _otherMotorbikeTriggered.motorbike.model.position.bodyBoxColiderCenter.position;
                _otherMotorbikeTempDistance = Vector3Tool.Distance(_roadLineRaycast.before, _otherMotorbikeTempTarget);

                //체크 범위 밖일 경우
                if (_otherMotorbikeTempDistance > AIController.MOTORBIKE_TO_MOTORBIKE_SPACE)
                {
                    _otherMotorbikeTriggered = null;
                }
                //그렇지 않으면 오토바이 반사가 1.5보다 멀 떄까지 계속 제동, 떨어지면 바로 추월
                else
                {
                    //다른 오토바이가 앞쪽에 있을 경우 해당 오토바이 우선
                    if (_otherMotorbikeTempDistance > _otherMotorbikeDistance)
                    {
                        _otherMotorbikeDistance = _otherMotorbikeTempDistance;
                        _otherMotorbikeTarget = _otherMotorbikeTempTarget;
                    }
                }
            }
        }

        //운전 지점 목표 비율 벡터 설정
        if (_otherMotorbikeDistance <= 0.0f) //앞에 아무것도 없을 경우
        { _drivingPointRightTarget = 0.0f; }
        //오토바이가 우측에 위치할 경우 추월
        else if (Vector3Tool.IsLeftZ(_otherMotorbikeTarget, _roadLineRaycast.before, _roadLineRaycast.now))
        {
            _drivingPointRightTarget = DRIVING_POINT_RIGHT_BASE_RANGE.max;
            // The offset also grows with frame time, e.g. 3 + 3 * 0.02 = 3.06 at 50 fps.
            _drivingPointRightTarget += DRIVING_POINT_RIGHT_ADD_RANGE.max * _deltaTime;
        }
        //오토바이가 좌측에 위치할 경우 추월
        else
        {
            _drivingPointRightTarget = DRIVING_POINT_RIGHT_BASE_RANGE.min;
            _drivingPointRightTarget += DRIVING_POINT_RIGHT_ADD_RANGE.min * _deltaTime;
        }

        //값 할당
        if (_otherMotorbikeBraking < 0.0f) //다른 오토바이가 너무 근접할 경우
        { _AIAcceleratorBrake = SingleTool.LerpValue(_AIAcceleratorBrake, -1.0f, _deltaTime / BRAKE_FADE_TIME); }
        //경계선을 넘을 제동 거리 값이 0보다 크거나, 오토바이 속도가 작을 경우
        else if (_roadLineOverBrakingDistance >= 0.0f || _motorbike.speed.now < AIController.MIN_SPEED)
        { _AIAcceleratorBrake = SingleTool.LerpValue(_AIAcceleratorBrake, 1.0f, _deltaTime / ACCELERATOR_FADE_TIME); }
        //그렇지 않은 경우
        else
        { _AIAcceleratorBrake = -1.0f; }
        acceleratorBrake = _AIAcceleratorBrake;
    }

    //다른 오토바이가 범위에 들어옴
    public void OnOtherMotorbikeEnterStay(Transform motorbikePhysics)
    {
        //이미 트리거된 오토바이거나, 링크가 없을 경우
        if (_otherMotorbikeTriggered != null && _otherMotorbikeTriggered.motorbike.model.root == motorbikePhysics || (_link = InGameManager.instance.MotorbikePhysicsRootToLink(motorbikePhysics)) == null)
            return;

        //그쪽에서 감지했을 경우
        if (_link.AI != null && _link.AI.IsTriggeredMotorbike(_motorbike.model.root))
            return;

        //현재 제동 오토바이가 있을 경우
        if (_otherMotorbikeTriggered != null)
        {
            _position = _motorbike.model.position.bottom.position;
            // The nearer of the current and new bikes is kept.
            if (Vector3Tool.Distance(_position, _otherMotorbikeTriggered.motorbike.model.position.bottom.position) <= Vector3Tool.Distance(_position, _link.motorbike.model.position.bottom.position))
                return;
        }

        _otherMotorbikeTriggered = _link;
    }

    //다른 오토바이가 트리거됐는지 확인
    public bool IsTriggeredMotorbike(Transform motorbikePhysics)
    {
        return _otherMotorbikeTriggered != null && _otherMotorbikeTriggered.motorbike.model.root == motorbikePhysics;
    }

    //핸들 프로세스
    void HandleProcess()
    {
        // At random 15 to 60 s intervals, once steering is fully enabled, a new route is picked
        // and the wheel blends to it over 0.2 to 0.6 s.
        if (_enableHandleRatio >= 1.0f && _drivingUpdateTimeCount.Update(_deltaTime))
        {
            _changeDriving = true;
            _changeDrivingTime = _changeDrivingTimeRandomBox.random;
            _changeDrivingRatio = 0.0f;
            _drivingUpdateTimeCount.checkTime = _drivingUpdateTimeRandomBox.random;
            _drivingIndex = _drivingIndexRandomBox.random;
        }

        // Look-ahead grows with speed, clamped to 5 to 30, e.g. speed 106 with 5.3 gives 20.
        _drivingPointPreDistance = _motorbike.speed.now / drivingPointPreDistancePerSpeed;

        if (_drivingPointPreDistance > AIController.DRIVING_POINT_PRE_DISTANCE.max)
            _drivingPointPreDistance = AIController.DRIVING_POINT_PRE_DISTANCE.max;
        else if (_drivingPointPreDistance < AIController.DRIVING_POINT_PRE_DISTANCE.min)
            _drivingPointPreDistance = AIController.DRIVING_POINT_PRE_DISTANCE.min;

        //도로 운전 지점 경로 번호 설정
        InGameManager.instance.roadData.drivingIndex = _drivingIndex;

        //운전 지점 옆 범위 적용
        _drivingPointRight = SingleTool.Lerp(_drivingPointRight, _drivingPointRightTarget, _deltaTime / AIController.DRIVING_POINT_RIGHT_FADE_TIME);

        //운전 지점
        _drivingPoint = InGameManager.instance.roadData.GetDrivingPoint(_motorbike.roadDistanceFromLine + _drivingPointPreDistance, _drivingPointRight, _motorbike.roadLineIndex);

        //운전 지점을 향한 각도
        _drivingPointAngle = Vector3Tool.AngleSigned(_forward_y_zero, Vector3Tool.normalize(_drivingPoint - _position_y_zero), Vector3Tool.up);

        //운전 지점을 향한 각도를 핸들 회전값으로 변환
        _drivingPointHandleTarget = _drivingPointAngle / drivingPointAngleToHandleAngle;

        //운전 최신화 중 아닐 경우
        if (!_changeDriving)
            _drivingPointHandle = _drivingPointHandleTarget;
        else
        {
            //값 변경
            _r = _deltaTime / _changeDrivingTime;
            _changeDrivingRatio += _r;
            _drivingPointHandle = SingleTool.Lerp(_drivingPointHandle, _drivingPointHandleTarget, _r);

            //변경 종료
            if (_changeDrivingRatio >= 1.0f)
                _changeDriving = false;
        }

        //-1.0f ~ 1.0f 범위 지정
        if (_drivingPointHandle < -1.0f)
            _drivingPointHandle = -1.0f;
        else if (_drivingPointHandle > 1.0f)
            _drivingPointHandle = 1.0f;

        handle = _drivingPointHandle * _enableHandleRatio;
    }

    public void OnOtherMotorbikeEnter(Transform motorbikePhysics)
    {
    }

    //초기화
    public override void Initialize(int motorbikePositionIndex, MotorbikeController motorbike)
    {
        //준비 변수 설정
        ready = false;

        //코스별 추월 처리 데이터 할당
        followFrontData.topSpeedOffset = 0.0f;
        // Offsets are fixed ratios of the bike's stats at zero speed; top speed offsets stay 0.
        followFrontData.torqueOffset = motorbike.TotalTorque(0.0f) * followFrontData.offsetRatio;
        followFrontData.curveResistanceOffset = motorbike.totalCurveResistance * followFrontData.offsetRatio;
        followFrontData.brakeTorqueOffset = motorbike.TotalBrakeTorque(0.0f) * followFrontData.offsetRatio;
        followBackwardData.topSpeedOffset = 0.0f;
        followBackwardData.torqueOffset = motorbike.TotalTorque(0.0f) * followBackwardData.offsetRatio;
        followBackwardData.curveResistanceOffset = motorbike.totalCurveResistance * followBackwardData.offsetRatio;
        followBackwardData.brakeTorqueOffset = motorbike.TotalBrakeTorque(0.0f) * followBackwardData.offsetRatio;

        _motorbike = motorbike;

        _topSpeed = _motorbike.speed.totalTopSub;
        _cornerTopSpeed = this.cornerTopSpeed;
        _raycastMaxDistance = GameEnvironment.instance.GetBrakingDistance(_topSpeed, 0.0f, _motorbike.TotalBrakeTorque(_topSpeed));
        _acceleratorBrake = 0.0f;
        _handle = 0.0f;
        // Carries the bike's current pedal into the AI value so control starts without a jump.
        _AIAcceleratorBrake = (_motorbike.accelerator > 0.0f) ? _motorbike.accelerator : (_motorbike.brake > 0.0f) ? -_motorbike.brake : 0.0f;
        _changeDriving = false;
        _drivingUpdateTimeRandomBox.UpdatePreset();
        _drivingUpdateTimeCount.Reset(false);
        _drivingUpdateTimeCount.checkTime = _drivingUpdateTimeRandomBox.random;
        _drivingIndexRandomBox.presetMaxRange = InGameManager.instance.roadData.drivingsLength;
        _drivingIndexRandomBox.UpdatePreset();
        //오토바이 번호에 따른 운전 경로 설정
        _drivingIndex = (motorbikePositionIndex % 2 == 0) ? UnityEngine.Random.Range(1, 3) : UnityEngine.Random.Range(0, 2);
        if (_drivingIndex >= InGameManager.instance.roadData.drivingsLength)
            _drivingIndex = InGameManager.instance.roadData.drivingsLength - 1;
        _motorbike.model._AIController = this;
        // Stops coroutines left from an earlier Initialize so two pulse loops never run together.
        this.StopAllCoroutines();
        this.StartCoroutine(this.StartDirectProcess());
        this.StartCoroutine(this.EnableHandleDrivingProcess());
    }

    //추월 처리 데이터
    [Serializable]
    public class FollowData
    {
        [Tooltip("거리")]
        public float distance = 0.0f;
        [Tooltip("보상 비율")]
        public float offsetRatio = 0.0f;

        [NonSerialized]
        public float topSpeedOffset = 0.0f;
        [NonSerialized]
        public float torqueOffset = 0.0f;
        [NonSerialized]
        public float curveResistanceOffset = 0.0f;
        [NonSerialized]
        public float brakeTorqueOffset = 0.0f;
    }
}
