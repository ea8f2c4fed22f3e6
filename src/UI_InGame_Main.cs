/*
 * Drives the in-race HUD for the user's motorbike. Start wires the camera, minimap, AI markers,
 * lap and position labels and the input source. It then starts a coroutine that shows the
 * controller guide, and that coroutine starts the start-signal sequence, which unlocks the bikes
 * and sets _signalOff. Update refreshes gauges, minimap, behind-you markers, wrong-way warning,
 * driving arrows and race position, most of them on their own TimeCount periods. OnFinish reacts
 * to each completed lap and opens the result screen after the last one, while Pause, Resume and
 * Back share a nesting pause counter. Scratch fields such as _f, _v and _v_z_only are reused
 * across methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Overrides OnChangeCamera and OnBack from UI_BasicMonitor. Any method that loops on the shared _f
/// must not call another method that also loops on _f.
/// </summary>
public class UI_InGame_Main : UI_BasicMonitor {
    /// <summary>
    /// Added to a controller button's alpha in proportion to input strength. For example, full
    /// brake (-1) raises the brake button's alpha by 0.4, and half brake raises it by 0.2.
    /// </summary>
    public static readonly float CONTROLLER_BUTTON_PUSH_BRIGHT = 0.4F;
    public static readonly Vector2 MINI_MAP_POSITION = new Vector2(-575F, 315F);
    public static readonly int MINI_MAP_HEIGHT = 200;

    /// <summary>
    /// Only AI bikes within this distance of the camera get a behind-you marker. The marker fades
    /// linearly from fully opaque at 0 to fully transparent at this distance.
    /// </summary>
    public static readonly float BACKSIDE_CHECK_DISTANCE1 = 30F;
    /// <summary>
    /// Half-length of the lateral line through the camera, and the length of the forward ray cast
    /// from each AI bike to cross that line.
    /// </summary>
    public static readonly float BACKSIDE_CHECK_DISTANCE2 = 1000F;
    /// <summary>
    /// Converts world lateral offset to a UI x offset, which is then clamped to plus or minus
    /// BACKSIDE_X_RANGE. For example, 4 units right gives x 100, and 12 units right gives 300,
    /// clamped to 250.
    /// </summary>
    public static readonly float BACKSIDE_X_RATIO = 25F;
    public static readonly float BACKSIDE_X_RANGE = 250F;

    /// <summary>
    /// Fill amount of the dashboard inner guide at full input. An input of 0.5 gives 0.744 * 0.5 =
    /// 0.372.
    /// </summary>
    public static readonly float SPEED_DASHBOARD_INNER_GUIDE_MAX = 0.744F;

    public static readonly float SPEED_GAUGE_POINT_BASE_ANGLE = 0F;
    /// <summary>
    /// The needle angle is BASE - ratio * MAX, applied as a negative z rotation. At top speed the
    /// needle sits at -263.53 degrees, and at half speed at about -131.77.
    /// </summary>
    public static readonly float SPEED_GAUGE_POINT_MAX_ANGLE = SPEED_GAUGE_POINT_BASE_ANGLE + 263.53F;

    /// <summary>
    /// Used as deltaTime / 0.05 for the RPM needle's Lerp factor. At 60 fps that is about 0.33 of
    /// the remaining gap per frame.
    /// </summary>
    public static readonly float RPM_GAUGE_POINT_FADE_TIME = 0.05F;
    public static readonly float RPM_GAUGE_POINT_BASE_ANGLE = 26F;
    /// <summary>
    /// Because MAX already includes BASE, the angle is 26 - ratio * 181. A ratio of 0 gives 26
    /// degrees and a ratio of 1 gives -155.
    /// </summary>
    public static readonly float RPM_GAUGE_POINT_MAX_ANGLE = RPM_GAUGE_POINT_BASE_ANGLE + 155F;

    public static readonly float INPUT_X_BLINK_TIME = 0.07F;
    public static readonly Color INPUT_X_BLINK_DEFAULT_COLOR = ColorTool.IntColor(255, 147, 15, 240);
    public static readonly Color INPUT_X_BLINK_COLOR = ColorTool.IntColor(255, 0, 0, 240);

    public static readonly Color INPUT_PLUS_Y_COLOR = ColorTool.IntColor(255, 0, 0, 255);
    public static readonly Color INPUT_MINUS_Y_COLOR = ColorTool.IntColor(0, 0, 255, 255);
    public static readonly float INPUT_Y_BLINK_TIME = 0.1F;
    public static readonly Color INPUT_Y_BLINK_DEFAULT_COLOR = new Color(0F, 0F, 0F, 0F);
    public static readonly Color INPUT_PLUS_Y_BLINK_COLOR = ColorTool.IntColor(255, 90, 0);
    public static readonly Color INPUT_MINUS_Y_BLINK_COLOR = ColorTool.IntColor(0, 76, 255);

    /// <summary>
    /// Periods, in seconds, of the TimeCount throttles used in Update, so that costly or
    /// text-changing refreshes do not run every frame.
    /// </summary>
    public static readonly float UPDATE_PERIOD = 0.05F;
    public static readonly float MINIMAP_UPDATE_PERIOD = 0.1F;
    public static readonly float BACKSIDE_UPDATE_PERIOD = 0.05F;
    public static readonly float WRONG_WAY_UPDATE_PERIOD = 1F;
    public static readonly float LAP_POSITION_UPDATE_PERIOD = 0.1F;
    public static readonly float BEST_LAP_TIME_SHOW_TIME = 5F;

    public static readonly float CONTROLLER_GUIDE_DEFAULT_VIEW_TIME = 1F;
    public static readonly float CONTROLLER_GUIDE_SKIP_VIEW_TIME = 2F;
    public static readonly float CONTROLLER_GUIDE_SKIP_FADE_OUT_TIME = 0.2F;

    /// <summary>
    /// Start-sequence timings, counted from when signals begin. After 1 s all lamps show and a beep
    /// plays; 1.15 s later red goes and it beeps again. AIs become ready 0.8 s after that, and
    /// yellow goes 0.35 s later with the second beep. Bikes are unlocked 0.2 s after that, music
    /// plays 1 s later, and green goes 0.1 s after the music.
    /// </summary>
    public static readonly float START_READY_DELAY = 1F;
    public static readonly float START_SIGNAL1_DELAY = 1.15F;
    public static readonly float START_SIGNAL2_DELAY = 1.15F;
    public static readonly float START_AI_READY_DELAY = 0.8F;
    public static readonly float START_SIGNAL_RESPONSE_DELAY = 0.2F;
    public static readonly float START_AUDIO_DELAY = 1F;
    public static readonly float START_SIGNAL3_DELAY = 0.1F;
    public static readonly string START_BEEP1_AUDIO_ID = "Start Beep1";
    public static readonly string START_BEEP2_AUDIO_ID = "Start Beep2";
    public static readonly string BEST_LAP_BEEP_AUDIO_ID = "Best Beep";

    /// <summary>
    /// The engine master volume rises by deltaTime / 2 each frame until it passes 1, so a climb
    /// from 0 takes about 2 seconds.
    /// </summary>
    public static readonly float MOTORBIKE_ENGINE_AUDIO_VOLUME_FADE_TIME = 2F;
    
    public GameObject UI_Controller;
    public GameObject UI_Controller_buttonSetup;
    public GameObject UI_Controller_button;
    public UISprite UI_Controller_buttonArrowLeft;
    public UISprite UI_Controller_buttonArrowRight;
    public UISprite UI_Controller_buttonHandleGrip;
    public UISprite UI_Controller_buttonBrake;
    public UISprite UI_Controller_touch1;
    public Transform UI_Controller_touch1HandleGrip;
    public UISprite UI_Controller_touch2;
    public UISprite UI_Controller_accelerometer1;
    public Transform UI_Controller_accelerometer1HandleGrip;
    public Transform UI_Controller_accelerometer1Brake;
    public UISprite UI_Controller_accelerometer2;
    
    public GameObject UI_Default;
    public Transform UI_Default_action;
    public Transform UI_Default_actionLeft;
    public Transform UI_Default_actionRight;
    public Transform UI_Default_miniMap;
    public UISprite UI_Default_miniMapBackground;
    public Transform UI_Default_userMiniMapPoint;
    public GameObject UI_Default_AIMiniMapPoint;
    /// <summary>
    /// Built in Start with one entry per AI link, index-aligned with
    /// InGameManager.instance.AILinks.
    /// </summary>
    [System.NonSerialized] public Transform[] UI_Default_AIMiniMapPoints;
    public Transform UI_Default_miniMapFinish;
    public GameObject UI_Default_backside;
    public GameObject UI_Default_AIBacksidePoint;
    /// <summary>
    /// Index-aligned with AILinks. It is left null when there are no AI links, and every use is
    /// guarded by AILinkCount &gt; 0.
    /// </summary>
    [System.NonSerialized] public AIBacksidePoint[] UI_Default_AIBacksidePoints;
    public GameObject UI_Default_redSignal;
    public GameObject UI_Default_yellowSignal;
    public GameObject UI_Default_greenSignal;
    public GameObject UI_Default_turnLeftLong;
    public GameObject UI_Default_turnRightLong;
    public GameObject UI_Default_turnLeftShort;
    public GameObject UI_Default_turnRightShrot;
    public GameObject UI_Default_wrongWay;
    public TweenColor UI_Default_wrongWayTweenColor;
    public GameObject UI_Default_quitButton;
    public UISprite UI_Default_speedDashboardInnerGuide;
    public UISprite UI_Default_speedDashboardBlink;
    public UILabel UI_Default_speedMeter;
    public Transform UI_Default_speedGaugePoint;
    public UILabel UI_Default_speedUnit;
    public UILabel UI_Default_gearPosition;
    public UISlider UI_Default_inputMinuxXSlider;
    public UISprite UI_Default_inputMinuxXSliderForeground;
    public UISlider UI_Default_inputPlusXSlider;
    public UISprite UI_Default_inputPlusXSliderForeground;
    public Transform UI_Default_RPMGaugePoint;
    public Transform UI_Default_lapRoot;
    public UILabel UI_Default_lap;
    public GameObject UI_Default_positionRoot;
    public UILabel UI_Default_position;
    public UILabel UI_Default_positionCount;
    public Transform UI_Default_lapTimeRoot;
    public UILabel UI_Default_totalLapTime;
    public GameObject UI_Default_lapTime;
    public UILabel UI_Default_lapTimeLabel;
    public GameObject UI_Default_bestLapTime;
    public UILabel UI_Default_bestLapTimeLabel;
    public UI.TweenersController UI_Default_bestLapTimeTweeners;
    public UIToggle UI_Default_automaticDriving;

    private MotorbikeCamera _motorbikeCamera;
    private MotorbikeController _motorbike;
    private RiderController _rider;
    /// <summary>
    /// Both input fields are only set in races where automatic driving is offered. One of the two
    /// is later destroyed by HideAutomaticDriving.
    /// </summary>
    private LinkController _userLink;
    private InputController _userInput;
    private InputController _userAI;

    /// <summary>
    /// Stays false until the start-signal sequence finishes. Until then Back refuses to open the
    /// pause menu and no driving-guide arrows are shown.
    /// </summary>
    private bool _signalOff;

    private TimeCount _updateTimeCount = new TimeCount(UPDATE_PERIOD, true);
    private TimeCount _minimapUpdateTimeCount = new TimeCount(MINIMAP_UPDATE_PERIOD, true);
    private TimeCount _backsideUpdateTimeCount = new TimeCount(BACKSIDE_UPDATE_PERIOD, true);
    private TimeCount _wrongWayUpdateTimeCount = new TimeCount(WRONG_WAY_UPDATE_PERIOD, true);

    private AudioObject _BGM;

    /// <summary>
    /// Nesting counter: only the first Pause freezes the game, and only the Resume that brings it
    /// back to 0 or below unfreezes it.
    /// </summary>
    private int _pauseCount = 0;

    /// <summary>
    /// Scratch vectors for the behind-you check, all flattened to y = 0 so the test runs on the
    /// ground plane.
    /// </summary>
    private Vector3 Backside_checkPosition = Vector3Tool.zero;
    private Vector3 Backside_checkLeftPosition = Vector3Tool.zero;
    private Vector3 Backside_checkRightPosition = Vector3Tool.zero;
    private Vector3 Backside_checkForward = Vector3Tool.zero;
    private Vector3 Backside_checkAddForward = Vector3Tool.zero;
    private Vector3 Backside_checkRight = Vector3Tool.zero;
    private Vector3 Backside_otherMotorbikePosition = Vector3Tool.zero;
    private float Backside_otherMotorbikeRightDistance;

    /// <summary>
    /// Averages the last 5 forward-drive-angle samples. It is sampled once per
    /// WRONG_WAY_UPDATE_PERIOD, so it covers roughly the last 5 seconds.
    /// </summary>
    private floatAverage _forwardDriveAngleAverage = new floatAverage(5);
    /// <summary>
    /// Separate change trackers for the speed text (throttled) and the speed needle (every frame),
    /// so each sees its own previous value.
    /// </summary>
    private intBeforeNow _speed1 = new intBeforeNow();
    private intBeforeNow _speed2 = new intBeforeNow();
    private TimeCount _inputYBlinkTimeCount = new TimeCount(INPUT_Y_BLINK_TIME, false);
    private intBeforeNow _gearPosition = new intBeforeNow();
    private TimeCount _inputXBlinkTimeCount = new TimeCount(INPUT_X_BLINK_TIME, false);

    /// <summary>
    /// Last values received through OnInput, compared so that unchanged values skip redrawing. They
    /// start at 0, so an initial call with 0 does nothing.
    /// </summary>
    private float _acceleratorBrake;
    private float _handle;
    /// <summary>
    /// The controller buttons' resting colour, captured in Start before any tinting. OnInput resets
    /// buttons to it and builds the pushed brightness from it.
    /// </summary>
    private Color _buttonBaseColor;

    private RoadData.DrivingGuide _drivingGuideTemp;
    private RoadData.DrivingGuide _drivingGuide;
    /// <summary>
    /// The turn arrow now shown, or null when none is shown. It is hidden before another is shown
    /// and when the wrong-way warning appears.
    /// </summary>
    private GameObject _drivingGuideVisible;
    private float _forwardDriveAngle;
    private bool _wrongWay;

    /// <summary>
    /// Read once in Start as the denominator of the speed-needle ratio.
    /// </summary>
    private float _topSpeed;
    private float _speedRatio;
    private bool _inputYBlink;
    private float _RPMRatio;
    private bool _inputXBlink;

    private TimeCount _lapPositionUpdateTimeCount = new TimeCount(LAP_POSITION_UPDATE_PERIOD, true);
    /// <summary>
    /// _lapPosition is written by LapPositionProcess. _checkLapPosition holds the value last
    /// written to the position label.
    /// </summary>
    private int _lapPosition;
    private int _checkLapPosition;
    private float _positionValue;
    private float _AIPositionValue;
    private LinkController _link;

    /// <summary>
    /// _bestLapTime is raised by OnFinish and consumed on the next Update. _bestlapTimeShow then
    /// keeps the best-lap banner up for BEST_LAP_TIME_SHOW_TIME seconds.
    /// </summary>
    private TimeCount _bestlapTimeShowUpdateTimeCount = new TimeCount(BEST_LAP_TIME_SHOW_TIME, false);
    private bool _bestLapTime;
    private bool _bestlapTimeShow;
    
    private UI_Toast _ui_Toast;

    /// <summary>
    /// Scratch fields shared by several methods to avoid per-frame allocations. Their values carry
    /// no meaning between calls.
    /// </summary>
    private Transform _transform;
    private AIBacksidePoint _aiBacksidePoint;
    private float _float;
    private int _f;
    private float _deltaTime;
    private Color _color = ColorTool.black;
    private Vector3 _v = Vector3Tool.zero;
    private Vector3 _v_z_only = Vector3Tool.zero;

    protected void Start() {
        base.Start();

        // Takes the camera from the in-game camera effect and the bike and rider from the user's
        // link. Every later step depends on these being set.
        _motorbikeCamera = InGameCameraEffect.instance.motorbikeCamera;

        _userLink = InGameManager.instance.userLink;
        _motorbike = _userLink.motorbike;
        _rider = _userLink.rider;

        // Applies the race's time scale. Resume restores this same value after a pause.
        CTime.instance.timeScale = InGameManager.instance.timeScale;

        _motorbikeCamera.enabled = true;
        _motorbikeCamera.Initialize(_motorbike, _rider, (int)GameSetting.instance.camera, UI_Default_action, UI_Default_actionLeft, UI_Default_actionRight);

        _buttonBaseColor = UI_Controller_buttonArrowLeft.color;

        // The minimap root is the fixed HUD corner position plus the current map's own offset.
        UI_Default_miniMap.localPosition = (Vector3)(MINI_MAP_POSITION + InGameManager.instance.miniMap.positionOffset);

        // The background sprite is looked up by a name built from the map name. If the atlas has
        // no such sprite, its size is left untouched.
        UI_Default_miniMapBackground.spriteName = StringBuilderTool.empty.Append("Mini Map - ").Append(InGameManager.instance.mapName).ToString();
        UISpriteData atlasSpriteData = UI_Default_miniMapBackground.GetAtlasSprite();
        if(atlasSpriteData != null) {
            // First sets the sprite to its native atlas size with a free aspect, so the widget
            // takes the image's proportions. It then locks the aspect to the height and sets the
            // height to 200. For example, a 400x300 image ends up 200 high and about 267 wide.
            UI_Default_miniMapBackground.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            UI_Default_miniMapBackground.SetDimensions(atlasSpriteData.width, atlasSpriteData.height);
            UI_Default_miniMapBackground.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            UI_Default_miniMapBackground.SetDimensions(0, MINI_MAP_HEIGHT);
        }

        // Clones the AI minimap marker once per AI link under the same parent, then destroys the
        // template so only the clones remain.
        UI_Default_AIMiniMapPoints = new Transform[InGameManager.instance.AILinkCount];
        for(_f=0 ; _f<InGameManager.instance.AILinkCount ; ++_f) {
            _transform = GameObjectTool.Instantiate(UI_Default_AIMiniMapPoint, false).transform;
            _transform.parent = UI_Default_AIMiniMapPoint.transform.parent;
            _transform.localEulerAngles = Vector3Tool.zero;
            _transform.localScale = Vector3Tool.one;
            UI_Default_AIMiniMapPoints[_f] = _transform;
        }
        GameObjectTool.Destroy(UI_Default_AIMiniMapPoint);

        // With no AIs the whole behind-you panel is removed. Otherwise one hidden marker is cloned
        // per AI and the template is destroyed.
        if(InGameManager.instance.AILinkCount <= 0) {
            GameObjectTool.Destroy(UI_Default_backside);
        } else {
            UI_Default_AIBacksidePoints = new AIBacksidePoint[InGameManager.instance.AILinkCount];
            for(_f=0 ; _f<InGameManager.instance.AILinkCount ; ++_f) {
                _aiBacksidePoint = new AIBacksidePoint(UI_Default_AIBacksidePoint);
                _aiBacksidePoint.active = false;
                UI_Default_AIBacksidePoints[_f] = _aiBacksidePoint;
            }
            GameObjectTool.Destroy(UI_Default_AIBacksidePoint);
        }

        // The finish mark is found by the path map name + "/Finish Mark". If it is missing, the
        // minimap finish marker keeps its editor position.
        Transform _finishPosition = GameObjectTool.Find<Transform>(StringBuilderTool.empty.Append(InGameManager.instance.mapName).Append("/Finish Mark").ToString());
        if(_finishPosition != null) UI_Default_miniMapFinish.localPosition = (Vector3)(InGameManager.instance.miniMap.ToPosition(_finishPosition.localPosition) + InGameManager.instance.miniMap.finishPositionOffset);

        UI_Default_speedUnit.text = GameEnvironment.instance.localizeSpeedUnit;

        // The lap label starts at lap 1 of the race's lap count, for example "1/3".
        UI_Default_lap.text = StringBuilderTool.empty.Append(1).Append("/").Append(InGameManager.instance.lapCount).ToString();
        // In a race with AIs the position label starts at last place, for example "4" over "/4".
        // In a solo race the position block is hidden and the lap and lap-time rows are moved to
        // fill the gap.
        if(InGameManager.instance.AILinkCount > 0) {
            UI_Default_position.text = InGameManager.instance.allLinkCount.ToString();
            UI_Default_positionCount.text = StringBuilderTool.empty.Append('/').Append(InGameManager.instance.allLinkCount).ToString();
        } else {
            TransformTool.LocalPositionY(UI_Default_lapRoot, 4F);
            UI_Default_positionRoot.SetActive(false);
            TransformTool.LocalPositionY(UI_Default_lapTimeRoot, -21F);
        }
        
        // The speed needle's full scale is the bike's total top speed.
        _topSpeed = _motorbike.speed.totalTop;

        // Self-driving is offered only in practice, or in a campaign race whose real race data has
        // at least one star. Otherwise the toggle is destroyed and the field is set to null, which
        // HideAutomaticDriving checks.
        if(GamePlaying.instance.raceType == GameData.RaceType.Practice || (GamePlaying.instance.raceType == GameData.RaceType.Campaign && GamePlaying.instance.realRaceData != null && GamePlaying.instance.realRaceData.star >= 1)) {
            // The toggle shows the saved setting, and the rider's own input is kept. An AI input
            // controller is spawned so SetAutomaticDriving can switch between the two.
            UI_Default_automaticDriving.value = GameSetting.instance.automaticDriving;
            _userInput = _userLink.input;
            _userAI = GameObjectTool.Instantiate<InputController>(GameEnvironment.instance.motorbike.AIController, false);
            SetAutomaticDriving();
        } else {
            // No automatic driving here, so the toggle is removed and nulled, which
            // HideAutomaticDriving relies on. The HUD listens to the existing input directly.
            GameObjectTool.Destroy(UI_Default_automaticDriving.gameObject);
            UI_Default_automaticDriving = null;
            _userLink.input.onInput += OnInput;
            // Pushes the rider's current steering and throttle once, so the HUD matches before any
            // input event arrives.
            OnInput(InputController.InputCode.Handle, _rider.handleTarget);
            OnInput(InputController.InputCode.AcceleratorBrake, _rider.acceleratorBrake);
        }

        // OnFinish runs each time the user's result board reports a finished lap.
        _motorbike.resultBoard.onFinish += OnFinish;

        // The controller guide runs first and starts the signal sequence itself when it ends, so
        // the race cannot start while the guide is up.
        StartCoroutine(ControllerGuideDirectProcess());

        // Forces a full garbage collection once setup allocations are done.
        System.GC.Collect();
    }

    /// <summary>
    /// Mirrors one input event on the HUD. AcceleratorBrake fills the dashboard guide, red for
    /// throttle and blue for brake, scaled by its magnitude. Handle fills the left slider for
    /// negative values and the right slider for positive ones. With the Button controller the
    /// matching on-screen button is also brightened, and its opposite reset. For example, Button
    /// mode with a value of -0.5 gives a blue fill of 0.372 and a brake-button alpha 0.2 above
    /// base.
    /// </summary>
    public void OnInput(InputController.InputCode inputCode, float value) {
        switch(inputCode) {
        case InputController.InputCode.AcceleratorBrake:
            if(_acceleratorBrake == value) return;
            _acceleratorBrake = value;
            if(GameSetting.instance.controller != GameSetting.Controller.Button) {
                if(_acceleratorBrake == 0F) {
                    UI_Default_speedDashboardInnerGuide.fillAmount = 0F;
                } else if(_acceleratorBrake < 0F) {
                    UI_Default_speedDashboardInnerGuide.color = INPUT_MINUS_Y_COLOR;
                    UI_Default_speedDashboardInnerGuide.fillAmount = SPEED_DASHBOARD_INNER_GUIDE_MAX * -_acceleratorBrake;
                } else {
                    UI_Default_speedDashboardInnerGuide.color = INPUT_PLUS_Y_COLOR;
                    UI_Default_speedDashboardInnerGuide.fillAmount = SPEED_DASHBOARD_INNER_GUIDE_MAX * _acceleratorBrake;
                }
            } else {
                if(_acceleratorBrake == 0F) {
                    UI_Default_speedDashboardInnerGuide.fillAmount = 0F;
                    UI_Controller_buttonBrake.color = _buttonBaseColor;
                    UI_Controller_buttonHandleGrip.color = _buttonBaseColor;
                } else if(_acceleratorBrake < 0F) {
                    // Only one of brake and grip is lit at a time, so the other is reset to the
                    // base colour.
                    _float = -_acceleratorBrake;
                    UI_Default_speedDashboardInnerGuide.color = INPUT_MINUS_Y_COLOR;
                    UI_Default_speedDashboardInnerGuide.fillAmount = SPEED_DASHBOARD_INNER_GUIDE_MAX * _float;
                    _color = _buttonBaseColor;
                    _color.a += CONTROLLER_BUTTON_PUSH_BRIGHT * _float;
                    UI_Controller_buttonBrake.color = _color;
                    UI_Controller_buttonHandleGrip.color = _buttonBaseColor;
                } else {
                    UI_Default_speedDashboardInnerGuide.color = INPUT_PLUS_Y_COLOR;
                    UI_Default_speedDashboardInnerGuide.fillAmount = SPEED_DASHBOARD_INNER_GUIDE_MAX * _acceleratorBrake;
                    _color = _buttonBaseColor;
                    _color.a += CONTROLLER_BUTTON_PUSH_BRIGHT * _acceleratorBrake;
                    UI_Controller_buttonBrake.color = _buttonBaseColor;
                    UI_Controller_buttonHandleGrip.color = _color;
                }
            }
            break;
        case InputController.InputCode.Handle:
            if(_handle == value) return;
            _handle = value;
            if(GameSetting.instance.controller != GameSetting.Controller.Button) {
                if(_handle == 0F) {
                    UI_Default_inputMinuxXSlider.value = 0F;
                    UI_Default_inputPlusXSlider.value = 0F;
                } else if(_handle < 0F) {
                    UI_Default_inputMinuxXSlider.value = -_handle;
                    UI_Default_inputPlusXSlider.value = 0F;
                } else {
                    UI_Default_inputMinuxXSlider.value = 0F;
                    UI_Default_inputPlusXSlider.value = _handle;
                }
            } else {
                if(_handle == 0F) {
                    UI_Default_inputMinuxXSlider.value = 0F;
                    UI_Default_inputPlusXSlider.value = 0F;
                    UI_Controller_buttonArrowLeft.color = _buttonBaseColor;
                    UI_Controller_buttonArrowRight.color = _buttonBaseColor;
                } else if(_handle < 0F) {
                    // The arrow fields may have been swapped by the controller guide for a
                    // reversed layout. The sprite lit here is therefore the one on the side the
                    // player sees.
                    _float = -_handle;
                    UI_Default_inputMinuxXSlider.value = _float;
                    UI_Default_inputPlusXSlider.value = 0F;
                    _color = _buttonBaseColor;
                    _color.a += CONTROLLER_BUTTON_PUSH_BRIGHT * _float;
                    UI_Controller_buttonArrowLeft.color = _color;
                    UI_Controller_buttonArrowRight.color = _buttonBaseColor;
                } else {
                    UI_Default_inputMinuxXSlider.value = 0F;
                    UI_Default_inputPlusXSlider.value = _handle;
                    _color = _buttonBaseColor;
                    _color.a += CONTROLLER_BUTTON_PUSH_BRIGHT * _handle;
                    UI_Controller_buttonArrowLeft.color = _buttonBaseColor;
                    UI_Controller_buttonArrowRight.color = _color;
                }
            }
            break;
        }
    }

    /// <summary>
    /// A do-nothing handler. SetAutomaticDriving assigns it to the outgoing input's onInput, which
    /// replaces the whole delegate and drops OnInput from it.
    /// </summary>
    public void OnTempInput(InputController.InputCode inputCode, float value) { }

    protected void Update() {
        base.Update();

        _deltaTime = CTime.instance.deltaTime;

        // When the application was paused and no pause is open yet, this goes through Back without
        // a toast. Before the start signals end, that only clears the flag.
        if(InGameManager.instance.applicationPause && _pauseCount <= 0) Back(false);

        // Every 0.05 s the speed text is updated only if the integer speed changed, converted to
        // miles when the unit is not KPH. The running lap time is rewritten every tick.
        if(_updateTimeCount.Update(_deltaTime)) {
            _speed1.now = _motorbike.speed.int_now;
            if(_speed1.isChanged) UI_Default_speedMeter.text = (GameSetting.instance.speedUnit == GameSetting.SpeedUnit.KPH ? _speed1.now : (int)GameEnvironment.instance.fkm_to_mile(_speed1.now)).ToString();
            UI_Default_lapTimeLabel.text = _motorbike.resultBoard.CalculateNowLapTime().sTime;
        }

        // Every 0.1 s the user's and each AI's minimap marker is moved. AI markers are matched to
        // AILinks by index.
        if(_minimapUpdateTimeCount.Update(_deltaTime)) {
            SetMiniMapPoint(_motorbike, UI_Default_userMiniMapPoint);
            for(_f=0 ; _f<InGameManager.instance.AILinkCount ; ++_f) {
                SetMiniMapPoint(InGameManager.instance.AILinks[_f].motorbike, UI_Default_AIMiniMapPoints[_f]);
            }
        }

        if(InGameManager.instance.AILinkCount > 0) {
            if(_backsideUpdateTimeCount.Update(_deltaTime)) {
                // Builds a ground-plane frame at the camera: its position, its normalized
                // flattened forward, its right vector, and points 1000 units to its left and
                // right.
                Backside_checkPosition = _motorbikeCamera.transform.localPosition;
                Backside_checkPosition.y = 0F;
                Backside_checkForward = _motorbikeCamera.transform.forward;
                Backside_checkForward.y = 0F;
                Backside_checkForward = Vector3Tool.normalize(Backside_checkForward);
                Backside_checkAddForward = Backside_checkForward * BACKSIDE_CHECK_DISTANCE2;
                Backside_checkRight = Vector3Tool.forward_to_right(Backside_checkForward);
                Backside_checkLeftPosition = Backside_checkPosition + Backside_checkRight * -BACKSIDE_CHECK_DISTANCE2;
                Backside_checkRightPosition = Backside_checkPosition + Backside_checkRight * BACKSIDE_CHECK_DISTANCE2;
                _v = Vector3Tool.zero;
                for(_f=0 ; _f<InGameManager.instance.AILinkCount ; ++_f) {
                    _aiBacksidePoint = UI_Default_AIBacksidePoints[_f];
                    Backside_otherMotorbikePosition = InGameManager.instance.AILinks[_f].motorbike.model.root.localPosition;
                    Backside_otherMotorbikePosition.y = 0F;
                    // An AI bike gets a marker only when three tests all pass. IsLeftZ must report
                    // it is not left of the line from the camera to the right point, it must be
                    // within 30 units, and a 1000-unit ray from it along the camera's forward must
                    // cross the lateral line. _v receives that crossing point.
                    if(!Vector3Tool.IsLeftZ(Backside_otherMotorbikePosition, Backside_checkPosition, Backside_checkRightPosition) && Vector3Tool.Distance(Backside_checkPosition, Backside_otherMotorbikePosition) <= BACKSIDE_CHECK_DISTANCE1 && Vector3Tool.IntersectionZ(Backside_checkLeftPosition, Backside_checkRightPosition, Backside_otherMotorbikePosition, Backside_otherMotorbikePosition + Backside_checkAddForward, ref _v)) {
                        // distance is how far the bike trails the lateral line. rightDistance is
                        // its offset along that line, negated when IsLeftZ puts it left of the
                        // camera's forward line. For example, 10 behind and 2 right gives alpha
                        // 0.67 and x 50.
                        _aiBacksidePoint.distance = Vector3Tool.Distance(Backside_otherMotorbikePosition, _v);
                        Backside_otherMotorbikeRightDistance = Vector3Tool.Distance(Backside_checkPosition, _v);
                        _aiBacksidePoint.rightDistance = Vector3Tool.IsLeftZ(Backside_otherMotorbikePosition, Backside_checkPosition, Backside_checkPosition + Backside_checkForward) ? -Backside_otherMotorbikeRightDistance : Backside_otherMotorbikeRightDistance;
                        _aiBacksidePoint.active = true;
                    } else {
                        _aiBacksidePoint.active = false;
                    }
                }
            }
        }

        // Once per second the current forward drive angle is fed to the 5-sample average. Wrong
        // way is declared only when both the average and the current sample exceed 90 degrees.
        if(_wrongWayUpdateTimeCount.Update(_deltaTime)) {
            _forwardDriveAngle = _motorbike.forwardDriveAngle;
            if(_forwardDriveAngleAverage.Put(_forwardDriveAngle) > 90F && _forwardDriveAngle > 90F) {
                if(!_wrongWay) {
                    // Any turn arrow is hidden when the warning appears, and the warning's colour
                    // tween restarts from its beginning.
                    if(_drivingGuideVisible != null) {
                        _drivingGuideVisible.SetActive(false);
                        _drivingGuideVisible = null;
                    }
                    _wrongWay = true;
                    UI_Default_wrongWay.SetActive(true);
                    UI_Default_wrongWayTweenColor.ResetToBeginning();
                    UI_Default_wrongWayTweenColor.PlayForward();
                }
            } else {
                if(_wrongWay) {
                    _wrongWay = false;
                    // The average is cleared on recovery, so earlier backward samples do not count
                    // toward the next wrong-way decision.
                    _forwardDriveAngleAverage.Reset();
                    UI_Default_wrongWay.SetActive(false);
                }
            }
        }

        // Arrows need the setting on, road data present and the start signals finished. The guide
        // comes from the road segment at the bike's roadLineIndex and is acted on only when it
        // changes.
        if(GameSetting.instance.drivingGuide && InGameManager.instance.roadData != null && _signalOff) {
            _drivingGuideTemp = InGameManager.instance.roadData.datas[_motorbike.roadLineIndex].drivingGuide;
            if(_drivingGuide != _drivingGuideTemp) {
                _drivingGuide = _drivingGuideTemp;
                if(!_wrongWay) {
                    if(_drivingGuideVisible != null) {
                        _drivingGuideVisible.SetActive(false);
                        _drivingGuideVisible = null;
                    }
                    // Guide values not listed here leave no arrow shown, since the previous one
                    // was already hidden.
                    switch(_drivingGuide) {
                    case RoadData.DrivingGuide.LeftLong:
                        _drivingGuideVisible = UI_Default_turnLeftLong;
                        _drivingGuideVisible.SetActive(true);
                        break;
                    case RoadData.DrivingGuide.RightLong:
                        _drivingGuideVisible = UI_Default_turnRightLong;
                        _drivingGuideVisible.SetActive(true);
                        break;
                    case RoadData.DrivingGuide.LeftShort:
                        _drivingGuideVisible = UI_Default_turnLeftShort;
                        _drivingGuideVisible.SetActive(true);
                        break;
                    case RoadData.DrivingGuide.RightShrot:
                        _drivingGuideVisible = UI_Default_turnRightShrot;
                        _drivingGuideVisible.SetActive(true);
                        break;
                    }
                }
            }
        }
        
        // The speed needle updates whenever the integer speed changes. The int speed is divided by
        // a float, so the ratio is fractional and is not clamped. For example, 90 of a top speed
        // of 180 gives 0.5, or -131.77 degrees.
        _speed2.now = _motorbike.speed.int_now;
        if(_speed2.isChanged) {
            _speedRatio = _speed2.now / _topSpeed;
            _v_z_only.z = SPEED_GAUGE_POINT_BASE_ANGLE - (_speedRatio * SPEED_GAUGE_POINT_MAX_ANGLE);
            UI_Default_speedGaugePoint.localEulerAngles = _v_z_only;
        }

        // At full throttle or full brake the blink overlay flips every 0.1 s between the
        // direction's colour and a fully transparent colour. Below full input it stays
        // transparent.
        if(_acceleratorBrake >= 1F) {
            if(_inputYBlinkTimeCount.Update(_deltaTime)) {
                if(!_inputYBlink) {
                    _inputYBlink = true;
                    UI_Default_speedDashboardBlink.color = INPUT_PLUS_Y_BLINK_COLOR;
                } else {
                    _inputYBlink = false;
                    UI_Default_speedDashboardBlink.color = INPUT_Y_BLINK_DEFAULT_COLOR;
                }
            }
        } else if(_acceleratorBrake <= -1F) {
            if(_inputYBlinkTimeCount.Update(_deltaTime)) {
                if(!_inputYBlink) {
                    _inputYBlink = true;
                    UI_Default_speedDashboardBlink.color = INPUT_MINUS_Y_BLINK_COLOR;
                } else {
                    _inputYBlink = false;
                    UI_Default_speedDashboardBlink.color = INPUT_Y_BLINK_DEFAULT_COLOR;
                }
            }
        } else {
            UI_Default_speedDashboardBlink.color = INPUT_Y_BLINK_DEFAULT_COLOR;
        }

        // The gear number is only shown for bikes without CVT, and only rewritten when the gear
        // changes.
        if(!_motorbike.CVT) {
            _gearPosition.now = _motorbike.gearPosition;
            if(_gearPosition.isChanged) UI_Default_gearPosition.text = _gearPosition.now.ToString();
        }

        // Smooths the needle toward the bike's RPM ratio. For example, going from 0 toward 1 at a
        // 1/60 s frame moves it about a third of the way.
        _RPMRatio = SingleTool.Lerp(_RPMRatio, _motorbike.nowRPMRatio, _deltaTime / RPM_GAUGE_POINT_FADE_TIME);
        _v_z_only.z = RPM_GAUGE_POINT_BASE_ANGLE - (_RPMRatio * RPM_GAUGE_POINT_MAX_ANGLE);
        UI_Default_RPMGaugePoint.localEulerAngles = _v_z_only;

        // At full left or full right steering the matching slider foreground blinks red every 0.07
        // s. Otherwise both sliders return to the default colour.
        if(_handle <= -1F) {
            if(_inputXBlinkTimeCount.Update(_deltaTime)) {
                if(!_inputXBlink) {
                    _inputXBlink = true;
                    UI_Default_inputMinuxXSliderForeground.color = INPUT_X_BLINK_COLOR;
                } else {
                    _inputXBlink = false;
                    UI_Default_inputMinuxXSliderForeground.color = INPUT_X_BLINK_DEFAULT_COLOR;
                }
            }
        } else if(_handle >= 1F) {
            if(_inputXBlinkTimeCount.Update(_deltaTime)) {
                if(!_inputXBlink) {
                    _inputXBlink = true;
                    UI_Default_inputPlusXSliderForeground.color = INPUT_X_BLINK_COLOR;
                } else {
                    _inputXBlink = false;
                    UI_Default_inputPlusXSliderForeground.color = INPUT_X_BLINK_DEFAULT_COLOR;
                }
            }
        } else {
            UI_Default_inputMinuxXSliderForeground.color = INPUT_X_BLINK_DEFAULT_COLOR;
            UI_Default_inputPlusXSliderForeground.color = INPUT_X_BLINK_DEFAULT_COLOR;
        }

        // Every 0.1 s the race position is recomputed, and the label is rewritten only when it
        // changed.
        if(InGameManager.instance.AILinkCount > 0) {
            if(_lapPositionUpdateTimeCount.Update(_deltaTime)) {
                if(_checkLapPosition != LapPositionProcess()) {
                    _checkLapPosition = _lapPosition;
                    UI_Default_position.text = _lapPosition.ToString();
                }
            }
        }

        // Swaps the running lap time for the best-lap banner, restarts its tweens and plays the
        // best-lap beep. The banner reverts after 5 s of CTime time.
        if(_bestLapTime) {
            _bestLapTime = false;
            _bestlapTimeShow = true;
            _bestlapTimeShowUpdateTimeCount.Reset(false);
            UI_Default_lapTime.SetActive(false);
            UI_Default_bestLapTime.SetActive(true);
            UI_Default_bestLapTimeTweeners.Stop();
            UI_Default_bestLapTimeTweeners.PlayForward();
            AudioController.instance.Play(BEST_LAP_BEEP_AUDIO_ID, _motorbike.model.audioListener);
        }
        if(_bestlapTimeShow && _bestlapTimeShowUpdateTimeCount.Update(_deltaTime)) {
            _bestlapTimeShow = false;
            UI_Default_lapTime.SetActive(true);
            UI_Default_bestLapTime.SetActive(false);
        }
    }

    /// <summary>
    /// resultBoard.lap counts finished laps. Below the lap count, the total time and best-lap text
    /// are refreshed, with the difference to the best lap appended when a previous best exists. A
    /// new best also queues the banner. At exactly the lap count the HUD closes once, guarded by
    /// isClose, stores the final position and mileage, and opens the result screen with the music
    /// handle. Above the lap count nothing happens. With 3 laps, finishing lap 1 shows "2/3".
    /// </summary>
    private void OnFinish(MotorbikeController motorbike, bool bestLapTime, bool beforeBestLapTimeRecorded) {
        if(motorbike.resultBoard.lap > InGameManager.instance.lapCount) return;
        if(motorbike.resultBoard.lap < InGameManager.instance.lapCount) {
            UI_Default_totalLapTime.text = motorbike.resultBoard.totalLapTime.sTime;
            if(beforeBestLapTimeRecorded) {
                UI_Default_bestLapTimeLabel.text = StringBuilderTool.empty.Append(motorbike.resultBoard.bestLapTime.sTime).Append(' ').Append(motorbike.resultBoard.nowToBestLapDiffTime.sTime).ToString();
            } else {
                UI_Default_bestLapTimeLabel.text = motorbike.resultBoard.bestLapTime.sTime;
            }
            if(bestLapTime) _bestLapTime = true;
        } else if(!isClose) {
            Close();
            InGameManager.instance.lapPosition = LapPositionProcess();
            InGameManager.instance.mileage = _motorbike.mileage;
            UI_InGame_Result.Show(_BGM);
            return;
        }
        UI_Default_lap.text = StringBuilderTool.empty.Append(_motorbike.resultBoard.lap + 1).Append("/").Append(InGameManager.instance.lapCount).ToString();
    }

    /// <summary>
    /// Cycles the chase camera and saves the selected index as the camera setting for later races.
    /// </summary>
    public override void OnChangeCamera() {
        base.OnChangeCamera();
        _motorbikeCamera.ChangeCamera(false);
        GameSetting.instance.camera = (GameSetting.Camera)_motorbikeCamera.selectCameraIndex;
    }

    public override void OnBack() {
        base.OnBack();
        Back(true);
    }

    /// <summary>
    /// Saves the toggle's new state and switches the user's input source to match.
    /// </summary>
    public void UI_OnAutomaticDrivingClick() {
        GameSetting.instance.automaticDriving = UI_Default_automaticDriving.value;
        SetAutomaticDriving();
    }

    private IEnumerator ControllerGuideDirectProcess() {
        // With on-screen buttons, every other guide visual is destroyed and the button panel stays
        // up for the whole race.
        if(GameSetting.instance.controller == GameSetting.Controller.Button) {
            GameObjectTool.Destroy(UI_Controller_buttonSetup);
            GameObjectTool.Destroy(UI_Controller_touch1.gameObject);
            GameObjectTool.Destroy(UI_Controller_touch2.gameObject);
            GameObjectTool.Destroy(UI_Controller_accelerometer1.gameObject);
            GameObjectTool.Destroy(UI_Controller_accelerometer2.gameObject);
            UI_Controller.SetActive(true);
            UI_Controller_button.SetActive(true);
            // For a reversed layout the button panel and grip are mirrored around y. The left and
            // right arrow references are swapped so OnInput lights the sprite now on the pressed
            // side.
            if(GameSetting.instance.controllerReverse) {
                TransformTool.LocalEulerAnglesY(UI_Controller_button.transform, 180F);
                TransformTool.LocalEulerAnglesY(UI_Controller_buttonHandleGrip.transform, 180F);
                UISprite Sprite = UI_Controller_buttonArrowLeft;
                UI_Controller_buttonArrowLeft = UI_Controller_buttonArrowRight;
                UI_Controller_buttonArrowRight = Sprite;
            }
        } else {
            if(!GameSetting.instance.controllerGuide) {
                GameObjectTool.Destroy(UI_Controller);
            } else {
                UISprite FadeOut = null;
                // The guide is shown only once: the setting is cleared right away, so later races
                // skip it.
                GameSetting.instance.controllerGuide = false;
                UI_Controller.SetActive(true);
                switch(GameSetting.instance.controller) {
                case GameSetting.Controller.Touch1:
                    FadeOut = UI_Controller_touch1;
                    FadeOut.gameObject.SetActive(true);
                    if(GameSetting.instance.controllerReverse) {
                        TransformTool.LocalEulerAnglesY(UI_Controller_touch1.transform, 180F);
                        TransformTool.LocalEulerAnglesY(UI_Controller_touch1HandleGrip, 180F);
                    }
                    break;
                case GameSetting.Controller.Touch2:
                    FadeOut = UI_Controller_touch2;
                    FadeOut.gameObject.SetActive(true);
                    if(GameSetting.instance.controllerReverse) {
                        TransformTool.LocalEulerAnglesY(UI_Controller_touch2.transform, 180F);
                    }
                    break;
                case GameSetting.Controller.Accelerometer1:
                    FadeOut = UI_Controller_accelerometer1;
                    FadeOut.gameObject.SetActive(true);
                    if(GameSetting.instance.controllerReverse) {
                        // The Accelerometer1 layout is mirrored by negating the x position of its
                        // grip and brake parts rather than rotating them.
                        TransformTool.LocalPositionX(UI_Controller_accelerometer1HandleGrip.transform, -UI_Controller_accelerometer1HandleGrip.transform.localPosition.x);
                        TransformTool.LocalPositionX(UI_Controller_accelerometer1Brake.transform, -UI_Controller_accelerometer1Brake.transform.localPosition.x);
                    }
                    break;
                case GameSetting.Controller.Accelerometer2:
                    FadeOut = UI_Controller_accelerometer2;
                    FadeOut.gameObject.SetActive(true);
                    break;
                }
                if(FadeOut != null) {
                    // The guide stays for at least 1 s. It then waits until 2 more seconds pass, a
                    // touch, or the Escape button, whichever comes first.
                    yield return new WaitForSeconds(CONTROLLER_GUIDE_DEFAULT_VIEW_TIME);
                    TimeCount ViewTimeCount = new TimeCount(CONTROLLER_GUIDE_SKIP_VIEW_TIME, false);
                    while(!ViewTimeCount.Update(CTime.instance.deltaTime) && !TouchController.checkTouch && !Input.GetButtonDown("Escape")) {
                        yield return null;
                    }
                    Color color = FadeOut.color;
                    while(true) {
                        // Fades the guide's alpha to 0 over about 0.2 s, then destroys the whole
                        // guide panel. For example, from alpha 1 at 60 fps it takes about 12
                        // frames.
                        color.a -= CTime.instance.deltaTime / CONTROLLER_GUIDE_SKIP_FADE_OUT_TIME;
                        FadeOut.color = color;
                        if(color.a <= 0F) {
                            color.a = 0F;
                            FadeOut.color = color;
                            break;
                        }
                        yield return null;
                    }
                    GameObjectTool.Destroy(UI_Controller);
                }
            }
        }
        // The main HUD appears and the start signals begin only after the guide is done or
        // skipped.
        UI_Default.SetActive(true);

        StartCoroutine(SignalDirectProcess());

        yield break;
    }

    private IEnumerator SignalDirectProcess() {
        // Riders may act on throttle, brake and steering from the start of the countdown. The
        // bikes themselves are only unlocked after the last beep.
        foreach(LinkController Link in InGameManager.instance.allLinks) {
            Link.rider.accelerationBrakeHandleEnable = true;
        }

        yield return new WaitForSeconds(START_READY_DELAY);

        UI_Default_redSignal.SetActive(true);
        UI_Default_yellowSignal.SetActive(true);
        UI_Default_greenSignal.SetActive(true);
        AudioController.instance.Play(START_BEEP1_AUDIO_ID, _motorbike.model.audioListener);

        yield return new WaitForSeconds(START_SIGNAL1_DELAY);

        GameObjectTool.Destroy(UI_Default_redSignal.gameObject);

        AudioController.instance.Play(START_BEEP1_AUDIO_ID, _motorbike.model.audioListener);

        yield return new WaitForSeconds(START_AI_READY_DELAY);

        foreach(LinkController Link in InGameManager.instance.allLinks) {
            // AIs are marked ready partway through the yellow phase. At the same moment the
            // automatic-driving toggle and the unused input controller are removed, so the choice
            // is fixed from here on.
            if(Link.AI != null) Link.AI.ready = true;
        }

        HideAutomaticDriving();

        // Waits the rest of the yellow phase, so yellow is removed 1.15 s after red even though
        // 0.8 s of it was spent above.
        yield return new WaitForSeconds(START_SIGNAL2_DELAY - START_AI_READY_DELAY);

        GameObjectTool.Destroy(UI_Default_yellowSignal.gameObject);

        AudioController.instance.Play(START_BEEP2_AUDIO_ID, _motorbike.model.audioListener);

        yield return new WaitForSeconds(START_SIGNAL_RESPONSE_DELAY);

        // 0.2 s after the final beep, every bike gets its controls, leaves neutral RPM and starts
        // its result-board timing.
        foreach(LinkController Link in InGameManager.instance.allLinks) {
            Link.motorbike.accelerationBrakeHandleEnable = true;
            Link.motorbike.neutralRPMEnable = false;
            Link.motorbike.resultBoard.Start();
        }

        yield return new WaitForSeconds(START_AUDIO_DELAY);

        // Background music plays only when the race has an audio id. _BGM stays null otherwise and
        // is passed as-is to the result screen.
        if(!string.IsNullOrEmpty(InGameManager.instance.audioID)) _BGM = AudioController.instance.Play(InGameManager.instance.audioID, _motorbike.model.audioListener);

        yield return new WaitForSeconds(START_SIGNAL3_DELAY);

        GameObjectTool.Destroy(UI_Default_greenSignal.gameObject);

        // From here on Back opens the pause menu and driving-guide arrows may show.
        _signalOff = true;
        
        UI_Default_quitButton.SetActive(true);
        
        while(true) {
            // Raises the user bike's engine volume by deltaTime / 2 each frame and stops once it
            // passes 1, clamping it to exactly 1.
            _motorbike.engineAudioMasterVolume += CTime.instance.deltaTime / MOTORBIKE_ENGINE_AUDIO_VOLUME_FADE_TIME;
            if(_motorbike.engineAudioMasterVolume > 1F) {
                _motorbike.engineAudioMasterVolume = 1F;
                break;
            }
            yield return null;
        }

        yield break;
    }

    public void Pause() {
        // Only the first of nested Pause calls acts: it hides the HUD, stops CTime, turns on the
        // camera blur and mutes all audio.
        if(_pauseCount++ == 0) {
            visible = false;
            CTime.instance.timeScale = 0F;
            InGameCameraEffect.instance.blurEnable = true;
            AudioController.instance.allVolume = 0F;
        }
    }

    public void Resume() {
        // Undoes Pause once the count falls to 0 or below. The count is reset to 0 so extra Resume
        // calls cannot leave it negative. applicationPause is also cleared so Update does not
        // reopen the menu.
        if(--_pauseCount <= 0) {
            visible = true;
            CTime.instance.timeScale = InGameManager.instance.timeScale;
            InGameCameraEffect.instance.blurEnable = false;
            AudioController.instance.allVolume = 1F;
            InGameManager.instance.applicationPause = false;
            _pauseCount = 0;
        }
    }

    private void Back(bool toast) {
        // Before the start signals end, going back is refused. A toast is shown at most once,
        // since the first one is cached.
        if(!_signalOff) {
            if(toast && _ui_Toast == null) _ui_Toast = UI_Toast.Show(this, "You cannot go back at this stage.");
            InGameManager.instance.applicationPause = false;
        } else {
            // The game is paused before the menu opens. Button "1" restarts the race after a
            // skippable ad and resumes once the restart calls back. "2" resumes and closes the
            // menu. "3" resumes after the ad and loads the Lobby scene.
            Pause();
            UI_InGame_Pause.Show(delegate(UI_InGame_Pause ui_InGame_Pause, string button) {
                switch(button) {
                case "1":
                    UI_Lobby.PlaySkippableAdvertise(delegate(UI_Advertise.Result result) {
                        GamePlaying.instance.StartRace(true, delegate() {
                            Resume();
                        });
                    });
                    break;
                case "2":
                    Resume();
                    ui_InGame_Pause.Close();
                    break;
                case "3":
                    UI_Lobby.PlaySkippableAdvertise(delegate(UI_Advertise.Result result) {
                        Resume();
                        Application.LoadLevel("Lobby");
                    });
                    break;
                }
            });
        }
    }

    private void SetMiniMapPoint(MotorbikeController motorbike, Transform miniMapPoint) {
        // Maps the bike's local position through the map's minimap transform and flattens z. It
        // then rotates the marker by the negated yaw of the bike's model.
        _v = (Vector3)InGameManager.instance.miniMap.ToPosition(motorbike.model.root.localPosition);
        _v.z = 0F;
        miniMapPoint.localPosition = _v;
        _v_z_only.z = -motorbike.model.root.localEulerAngles.y;
        miniMapPoint.localEulerAngles = _v_z_only;
    }

    /// <summary>
    /// Starts at last place and moves up one place for each other bike whose positionValue is at or
    /// below the user's, so ties favour the user. For example, with 4 bikes and the user ahead of
    /// 2, the result is 2. The result is also stored in _lapPosition.
    /// </summary>
    private int LapPositionProcess() {
        _lapPosition = InGameManager.instance.allLinkCount;
        _positionValue = _motorbike.positionValue;
        for(_f=0 ; _f<InGameManager.instance.allLinkCount ; ++_f) {
            _link = InGameManager.instance.allLinks[_f];
            // Casting to object compares references directly, bypassing any overloaded equality
            // operator.
            if((object)_link != (object)_userLink) {
                _AIPositionValue = _link.motorbike.positionValue;
                if(_positionValue >= _AIPositionValue) {
                    --_lapPosition;
                }
            }
        }
        return _lapPosition;
    }

    private void SetAutomaticDriving() {
        // The outgoing controller's delegate is replaced first, so it stops reaching OnInput. Then
        // slot 0 is filled with either the rider's own input or the AI controller, and OnInput is
        // subscribed to it. The rider's current state is pushed, and only values that differ from
        // the cached ones repaint.
        _userLink.input.onInput = OnTempInput;
        _userLink.input = null;
        if(!GameSetting.instance.automaticDriving) {
            _userLink.InitializeInput(0, _userInput);
        } else {
            _userLink.InitializeInput(0, _userAI);
        }
        _userLink.input.onInput += OnInput;
        OnInput(InputController.InputCode.Handle, _rider.handleTarget);
        OnInput(InputController.InputCode.AcceleratorBrake, _rider.acceleratorBrake);
    }

    private void HideAutomaticDriving() {
        // Only races that offered automatic driving still have the toggle, so other races skip
        // this. The controller not selected by the saved setting is destroyed.
        if(UI_Default_automaticDriving != null) {
            GameObjectTool.Destroy(UI_Default_automaticDriving.gameObject);
            GameObjectTool.Destroy((!GameSetting.instance.automaticDriving ? _userAI : _userInput).gameObject);
        }
    }

    /// <summary>
    /// Wraps one cloned behind-you marker: its root sprite shows the course, and a child label
    /// shows the distance.
    /// </summary>
    public class AIBacksidePoint {

        /// <summary>
        /// A shared static colour: each distance update copies it with a new alpha into that
        /// marker's sprite.
        /// </summary>
        private static Color _color = ColorTool.IntColor(0, 114, 225);

        public UILabel UI_distance;
        public UISprite UI_course;
        public GameObject gameObject;
        public Transform transform;

        /// <summary>
        /// Starts true so that the first false assignment, done in Start, hides the clone.
        /// </summary>
        private bool _active = true;

        public AIBacksidePoint(GameObject baseGameObject) {
            // The clone is placed under the template's parent at the template's position. The
            // label is found on a child named "Distance".
            gameObject = GameObjectTool.Instantiate(baseGameObject, false);
            transform = gameObject.transform;
            transform.parent = baseGameObject.transform.parent;
            transform.localPosition = baseGameObject.transform.localPosition;
            transform.localEulerAngles = Vector3Tool.zero;
            UI_distance = transform.FindChild("Distance").GetComponent<UILabel>();
            UI_course = transform.GetComponent<UISprite>();
        }

        public bool active {
            get {
                return _active;
            }
            set {
                // Calls SetActive only when the state actually changes.
                if(_active != value) gameObject.SetActive(_active = value);
            }
        }

        /// <summary>
        /// Static scratch value shared by all instances and used only inside the setters.
        /// </summary>
        private static float _f = 0F;

        public float distance {
            set {
                // Alpha is (30 - d) / 30 clamped to 0..1, and the label shows whole meters. For
                // example, d = 12 gives alpha 0.6 and "12m".
                _f = BACKSIDE_CHECK_DISTANCE1 - value;
                if(_f < 0F) {
                    _f = 0F;
                } else if(_f > BACKSIDE_CHECK_DISTANCE1) {
                    _f = BACKSIDE_CHECK_DISTANCE1;
                }
                _color.a = _f / BACKSIDE_CHECK_DISTANCE1;
                UI_course.color = _color;
                UI_distance.text = StringBuilderTool.empty.Append(value.ToString("N0")).Append('m').ToString();
            }
        }

        public float rightDistance {
            set {
                // Scales the lateral offset by 25 and clamps it to plus or minus 250 before
                // setting the marker's local x.
                _f = value * BACKSIDE_X_RATIO;
                if(_f < -BACKSIDE_X_RANGE) {
                    _f = -BACKSIDE_X_RANGE;
                } else if(_f > BACKSIDE_X_RANGE) {
                    _f = BACKSIDE_X_RANGE;
                }
                TransformTool.LocalPositionX(transform, _f);
            }
        }
    }
}
