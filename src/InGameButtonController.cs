/*
 * Turns up to two touches on the lower half of the screen into smoothed steering and throttle
 * values. Initialize must run first: it fills the per-finger slots, reads the camera viewport and
 * turns both sensitivities into fade times. Each Process call copies touch phases and positions
 * into slots indexed by finger id. It then maps each still-active slot's horizontal ratio to one
 * of four regions, sets the X or Y target to -1 or 1, steps both followers and reports the pair
 * through onInput. Slots keep their last state between frames, so a finger stops counting only
 * once its stored phase is Ended or Canceled.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameButtonController
{
    [Tooltip("X 세밀도")]
    public int x_Sensitivity = 1; //X 세밀도
    [Tooltip("Y 세밀도")]
    public int y_Sensitivity = 1; //Y 세밀도
    [Tooltip("왼쪽 가로 영역 비율")]
    public floatMinMax leftAreaRatio = null;
    [Tooltip("오른쪽 가로 영역 비율")]
    public floatMinMax rightAreaRatio = null;
    [Tooltip("엑셀레이터 가로 영역 비율")]
    public floatMinMax acceleratorAreaRatio = null;
    [Tooltip("브레이크 가로 영역 비율")]
    public floatMinMax brakeAreaRatio = null;

    //----- Values -----
    public static readonly int CHECK_TOUCH_COUNT = 2; //체크 터치 갯수, 오토바이를 좌/우로 제어해야 하므로 2
    public static readonly float FADE_TIME_MIN = 0.05f; //페이드 시간 최솟값
    public static readonly float FADE_TIME_MAX = 0.5f; //페이드 시간 최댓값
    /// <summary>
    /// Divides the frame time before it is handed to the X follower in Process, so a shorter time
    /// gives a larger step per frame.
    /// </summary>
    private float _xFadeTime = 0.3f; //X 최신화 시간
    private float _yFadeTime = 0.3f; //Y 최신화 시간
    private floatFollow _x = new floatFollow(); //X
    private floatFollow _y = new floatFollow(); //Y
    private Rect _cameraRect; //카메라 영역
    /// <summary>
    /// Indexed directly by finger id. The entries stay null until Initialize fills them.
    /// </summary>
    private PointData[] _touches = new PointData[InGameButtonController.CHECK_TOUCH_COUNT];
    private int _count = 0;
    private int _f = 0;
    private Vector2 _positionRatio = Vector2Tool.zero; //위치 비율
    private Touch _touch;
    private int _fingerId = 0;
    private float _r = 0.0f;
    private float _deltaTime = 0.0f; //Time.deltaTime
    //------------------

    public event Action<float, float> onInput = null; //입력

    //초기화
    public void Initialize(Action<float, float> onInput = null)
    {
        this.onInput = onInput;
        _cameraRect = InGameCameraEffect.instance.camera.rect;
        // Sensitivity 1 gives 0.5 s and sensitivity 10 gives 0.05 s.
        _xFadeTime = this.GetFadeTime(InGameButtonController.FADE_TIME_MIN, InGameButtonController.FADE_TIME_MAX, x_Sensitivity);
        _yFadeTime = this.GetFadeTime(InGameButtonController.FADE_TIME_MIN, InGameButtonController.FADE_TIME_MAX, y_Sensitivity);
        _x.Reset();
        _y.Reset();
        _f = 0;
        while (_f < CHECK_TOUCH_COUNT)
        {
            _touches[_f] = new PointData();
            _f++;
        }
    }

    //리셋
    public void Reset()
    {
        _f = 0;
        while (_f < CHECK_TOUCH_COUNT)
        {
            // Needs Initialize to have run first, because the slots are null before that.
            _touches[_f].Reset();
            _f++;
        }
    }

    //진행
    public void Process()
    {
        // With no listener, nothing is read, so the slots and the followers keep last frame's
        // state.
        if (onInput == null) return;

        // Both targets restart at 0 each frame, so with no qualifying touch both outputs fade back
        // toward neutral.
        _x.target = 0;
        _y.target = 0;

        _count = TouchController.touchCount;

        //접촉이 있을 경우
        if (_count > 0)
        {
            //접촉 횟수만큼 반복
            for (_f = 0; _f < _count; _f++)
            {
                _touch = TouchController.touches[_f];
                _fingerId = _touch.fingerId;

                //체크 범위를 초과했을 경우 무시
                if (_fingerId >= InGameButtonController.CHECK_TOUCH_COUNT)
                    continue;

                _touches[_fingerId].phase = _touch.phase;
                _touches[_fingerId].position = _touch.position;
            }
        }

        //체크 횟수만큼 반복
        for (_f = 0; _f < InGameButtonController.CHECK_TOUCH_COUNT; _f++)
        {
            //접촉한 적이 없거나, 취소되거나, 끝났을 경우
            if (_touches[_f].phase == TouchPhase.Ended || _touches[_f].phase == TouchPhase.Canceled)
                continue;

            _positionRatio = ScreenTool.ToRatio(_touches[_f].position);

            //화면의 위쪽일 경우
            if (_positionRatio.y > 0.5f)
                continue;

            //가로 영역 비율
            _r = (_positionRatio.x - _cameraRect.xMin) / _cameraRect.width;

            //왼쪽
            if (leftAreaRatio.Contains(_r))
            {
                // Regions are tested in this order and the first match wins. A later slot
                // overwrites an earlier one's target, so with fingers 0 and 1 on left and right, X
                // ends at 1.
                _x.target = -1;
            }
            //오른쪽
            else if (rightAreaRatio.Contains(_r))
            {
                _x.target = 1;
            }
            //엑셀레이터
            else if (acceleratorAreaRatio.Contains(_r))
            {
                _y.target = 1;
            }
            //브레이크
            else if (brakeAreaRatio.Contains(_r))
            {
                _y.target = -1;
            }
        }

        //Time.deltaTime
        _deltaTime = CTime.instance.deltaTime;
        //입력
        onInput(_x.Update(_deltaTime / _xFadeTime), _y.Update(_deltaTime / _yFadeTime));
    }

    //페이드 시간 구하기
    private float GetFadeTime(float min, float max, int sensitivity)
    {
        if (sensitivity < 1)
            sensitivity = 1;
        else if (sensitivity > 10)
            sensitivity = 10;
        // Sensitivity is clamped to 1..10. For example, 4 gives 0.5 - (0.45 / 9) * 3 = 0.35 s.
        return max - (((max - min) / 9.0f) * (sensitivity - 1));
    }

    //누른 화면 정보
    public class PointData
    {
        public int id = -1; //접촉 번호
        /// <summary>
        /// Starting at Ended makes a slot that was never touched count as inactive in Process.
        /// </summary>
        public TouchPhase phase = TouchPhase.Ended; //페이즈
        public Vector2 position = Vector2Tool.zero; //위치

        //리셋
        public void Reset()
        {
            id = -1;
            phase = TouchPhase.Ended;
            position = Vector2Tool.zero;
        }
    }
}
