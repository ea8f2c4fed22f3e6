/*
 * Drives a lobby panel that shows the player's profile, the selected motorbike's consumables, and
 * one upgrade row for each of four stats. Show only sets target positions and colours. Update then
 * calls FadeProcess every frame to ease toward those targets, and FadeProcess deactivates the
 * object once a closing panel is near its target. ContentsRefresh polls GameData every frame and
 * compares it with cached last-seen values, so labels are rebuilt only on change; changes that
 * affect upgrades raise _upgradeUpdate, which redraws all four rows through UpdateRefresh. Upgrade
 * clicks go through UpgradeProcess, and RepairRefresh mirrors LobbyMonitor's repair state into
 * alert tweens and messages.
 */
using UnityEngine;
using System;
using System.Text;

using Random = UnityEngine.Random;

using Debug = UnityEngine.Debug;

using Object = UnityEngine.Object;

// 임시 : TotalInformation
public class UI_Lobby_TotalInformation : TuneUp_MonoBehaviour
{
    /// <summary>
    /// Holds the widgets for one stat's upgrade row, which UpdateRefresh fills. valueGroups needs
    /// at least two entries: index 0 is used while another level remains, and index 1 once the row
    /// is at max level.
    /// </summary>
    [System.Serializable]
    public class UI_Upgrade
    {
        [System.Serializable]
        public class ValueGroup
        {
            public GameObject root;
            public UILabel value1;
            public UILabel arrow;
            public UILabel value2;
            public UILabel unit;

            /// <summary>
            /// Write-only. It skips SetActive when root is already in the requested state.
            /// </summary>
            public bool show
            {
                set
                {
                    if (root.activeSelf == value) return;
                    root.SetActive(value);
                }
            }

            /// <summary>
            /// arrow and unit are optional and null-checked, but value1 and value2 must be
            /// assigned.
            /// </summary>
            public Color color
            {
                set
                {
                    value1.color = value;
                    if (arrow != null) arrow.color = value;
                    value2.color = value;
                    if (unit != null) unit.color = value;
                }
            }
        }
        public UILabel level;
        /// <summary>
        /// These three sliders stack as fractions of the stat's maximum: item is base plus upgrade
        /// plus consumables, upgrade is base plus upgrade, and Base is the base value alone.
        /// </summary>
        public UISlider item;
        public UISlider upgrade;
        public UISlider Base;
        public UISectionSlider levelSection;
        public ValueGroup[] valueGroups;
        public UIButton upgradeButton;
        public GameObject maximumLevel;
        public UILabel piece;
        public UILabel coin;
    }

    /// <summary>
    /// Distance in local units within which a closing panel is snapped to its target and
    /// deactivated, instead of waiting for the easing to finish.
    /// </summary>
    public static readonly float HIDE_GAP = 20;

    public Transform UI_shift;
    /// <summary>
    /// UI_shift moves toward SHIFT_DEFAULT_POSITION while hidden and toward SHIFT_SHIFT_POSITION
    /// while shown. The Vector2 values widen to Vector3 with z = 0 when copied into
    /// _shiftTargetPosition.
    /// </summary>
    public Vector2 SHIFT_DEFAULT_POSITION = Vector3.zero;
    public Vector2 SHIFT_SHIFT_POSITION = Vector3.zero;
    public UISprite UI_motorbikeExplain;
    public GameObject UI_userInformationOpenButton;
    public UI.TabController UI_tab;
    public UISlider UI_previewMotorbikeEngineOilCondition;
    public UISlider UI_previewMotorbikeTireCondition;
    public UISlider UI_previewUpgrade;

    // 임시 : basic
    public UILabel UI_basicUserName;
    public UILabel UI_basicUserLevel;
    public UILabel UI_basicUserMileage;
    public UISlider UI_basicUserExperienceSlider;
    public UILabel UI_basicUserExperienceValue;
    public UILabel UI_basicMotorbikeName;
    public UILabel UI_basicMotorbikeContents;
    public UILabel UI_basicMotorbikeMileage;
    public UILabel UI_basicMotorbikeEngineOil;
    public UISlider UI_basicMotorbikeEngineOilConditionSlider;
    public UISprite UI_basicMotorbikeEngineOilConditionImage;
    public UILabel UI_basicMotorbikeEngineOilConditionValue;
    public UI.TweenersController UI_basicMotorbikeEngineOilAlertTweeners;
    public UILabel UI_basicMotorbikeTire;
    public UISlider UI_basicMotorbikeTireConditionSlider;
    public UISprite UI_basicMotorbikeTireConditionImage;
    public UILabel UI_basicMotorbikeTireConditionValue;
    public UI.TweenersController UI_basicMotorbikeTireAlertTweeners;

    // 임시 : upgrade
    public UI_Upgrade UI_upgradeSpeed;
    public UI_Upgrade UI_upgradeTorque;
    public UI_Upgrade UI_upgradeCurve;
    public UI_Upgrade UI_upgradeBrake;
    public UILabel UI_upgradeSpeedPiece;
    public UILabel UI_upgradeTorquePiece;
    public UILabel UI_upgradeCurvePiece;
    public UILabel UI_upgradeBrakePiece;

    private GameEnvironment _gameEnvironment;
    private GameSetting _gameSetting;
    private GameData _gameData;
    private LobbyMonitor _lobbyMonitor;

    /// <summary>
    /// _show is the requested state set by Show, and _visible tracks whether SetActive last
    /// activated the object. FadeProcess uses the pair to detect a panel that is closing but still
    /// active.
    /// </summary>
    private bool _show;
    private bool _visible;
    private Vector3 _shiftTargetPosition = Vector3.zero;
    private Color _motorbikeExplainTrgetColor = ColorTool.zero;
    PerformanceData _motorbikeEngineOilData = null;
    PerformanceData _motorbikeTireData = null;
    private bool _upgradeUpdate = false;
    
    // 임시 : basic
    private int _level = -1;
    /// <summary>
    /// Like _level, these caches start at -1 so the first comparison with real data differs and
    /// every label gets drawn once.
    /// </summary>
    private int _coin = -1;
    private int _localizeMileage = -1;
    private int _mileage = -1;
    private int _experience = -1;
    private int _motorbikeID = -1;
    private int _motorbikeMileage = -1;
    private int _motorbikeLocalizeMileage = -1;
    private int _motorbikeEngineOilID = -1;
    private int _motorbikeMileageAfterEngineOilChange = -1;
    /// <summary>
    /// Condition ratios are multiplied into the consumable stat totals, so 1 counts a part at full
    /// strength.
    /// </summary>
    private float _motorbikeEngineOilConditionRatio = 1f;
    private int _motorbikeTireID = -1;
    private int _motorbikeMileageAfterTireChange = -1;
    private float _motorbikeTireConditionRatio = 1f;
    /// <summary>
    /// Compared each frame with GameSetting.speedUnit. A change invalidates the mileage caches and
    /// the speed row.
    /// </summary>
    GameSetting.SpeedUnit _speedUnit;

    // 임시 : upgrade
    private int _upgradeSpeedPiece = -1;
    private int _upgradeTorquePiece = -1;
    private int _upgradeCurvePiece = -1;
    private int _upgradeBrakePiece = -1;

    /// <summary>
    /// Index 0 is attached to the basic tab's content and index 1 to the upgrade tab's content;
    /// RepairRefresh creates and positions both.
    /// </summary>
    private UI_Message[] _ui_RepairMessages = new UI_Message[2];

    /// <summary>
    /// The panel's own transform eases to SHIFT_POSITION when shown and to DEFAULT_POSITION when
    /// hidden.
    /// </summary>
    private Vector3 _targetPosition = Vector3.zero;
    public Vector2 DEFAULT_POSITION = Vector3.zero;
    public Vector2 SHIFT_POSITION = Vector3.zero;
    /// <summary>
    /// Each ColorMinMax is sampled with Lerp at a condition ratio to tint that part's condition
    /// image.
    /// </summary>
    public static readonly ColorMinMax MOTORBIKE_ENGINE_OIL_CONDITION_COLOR = new ColorMinMax(new Color(0, 0, 0, 255 / 255f), new Color(255 / 255f, 185 / 255f, 0, 255 / 255f));
    public static readonly ColorMinMax MOTORBIKE_TIRE_CONDITION_COLOR = new ColorMinMax(new Color(255 / 255f, 255 / 255f, 255 / 255f, 100 / 255f), new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f));
    public static readonly ColorMinMax MOTORBIKE_PERFORMANCE_COLOR = new ColorMinMax(new Color(255 / 255f, 255 / 255f, 255 / 255f), new Color(167 / 255f, 255 / 255f, 0));
    /// <summary>
    /// UpdateRefresh passes one of these to UI.SetButtonColor, depending on whether both the coin
    /// and piece costs are met.
    /// </summary>
    public static readonly int UPGRADE_BUTTON_ENABLE_ALPHA = 240;
    public static readonly int UPGRADE_BUTTON_DISABLE_ALPHA = 85;

    /// <summary>
    /// Played after UpgradeProcess has queued a successful upgrade.
    /// </summary>
    public string UPGRADE_AUDIO_ID = "efx_ui_up_05";
    static Action rb;
    static Action rd;

    /// <summary>
    /// Stores the state in GameSetting and picks new targets. With animation, Update eases toward
    /// the targets over several frames. Without it, FadeProcess(1) lerps with t = 1, which lands
    /// exactly on the targets in one call; when hiding, the distance is then 0, which is within
    /// HIDE_GAP, so the panel deactivates at once.
    /// </summary>
    public void Show(bool show, bool animation = true)
    {
        _show = show;
        GameSetting.instance.showTotalInformation = _show;
        if (!_show)
        {
            _shiftTargetPosition = SHIFT_DEFAULT_POSITION;
            // While closing, the explain sprite fades back to white and the panel returns to its
            // default position.
            _motorbikeExplainTrgetColor = Color.white;
            _targetPosition = DEFAULT_POSITION;
        }
        else
        {
            // Opening must activate the object first; otherwise Update, and so the easing, would
            // never run. The open button stays hidden until FadeProcess finishes a close.
            UI_userInformationOpenButton.SetActive(false);
            SetActive(true);
            _shiftTargetPosition = SHIFT_SHIFT_POSITION;
            _motorbikeExplainTrgetColor = ColorTool.zero;
            _targetPosition = SHIFT_POSITION;
        }

        if (!animation)
        {
            FadeProcess(1);
        }
    }

    /// <summary>
    /// Singletons are cached here because OnEnable, which Unity calls after Awake, immediately uses
    /// them in ContentsRefresh.
    /// </summary>
    protected void Awake()
    {
        _gameEnvironment = GameEnvironment.instance;
        _gameSetting = GameSetting.instance;
        _gameData = GameData.instance;
        _lobbyMonitor = LobbyMonitor.instance;
    }

    /// <summary>
    /// Fills every label as soon as the panel becomes active, before its first Update.
    /// </summary>
    protected void OnEnable()
    {
        ContentsRefresh();
    }

    protected void Start()
    {
        // Reopens whichever tab index was last saved in GameSetting.
        UI_tab.Initialize(_gameSetting.showTotalInformationTab);
    }

    protected void Update()
    {
        // Each frame the fraction r = deltaTime / UI_FADE_POSITION_TIME of the remaining gap is
        // closed, giving an ease-out; for example, r = 0.1 moves 10% of what is left. After that,
        // contents and repair alerts are re-polled.
        FadeProcess(CTime.instance.deltaTime / UI_Shop.UI_FADE_POSITION_TIME);
        ContentsRefresh();
        RepairRefresh();
    }

    public void UI_OnTabBasicClick()
    {
        // The assignment expression saves the tab index in GameSetting and also passes it to
        // UpdateContents.
        UI_tab.UpdateContents(_gameSetting.showTotalInformationTab = 0);
    }

    public void UI_OnTabUpgradeClick()
    {
        UI_tab.UpdateContents(_gameSetting.showTotalInformationTab = 1);
    }

    public void UI_OnBasicMotorbikeEngineOilRepairClick()
    {
        // No manual refresh follows, because ContentsRefresh picks up the new part by polling its
        // ID and mileage.
        UI.Show<UI_PurchaseEngineOil>();
    }

    public void UI_OnBasicMotorbikeTireRepairClick()
    {
        UI.Show<UI_PurchaseTire>();
    }

    public void UI_OnUpgradeSpeedClick()
    {
        // Each stat button passes its current piece count, its current level, a delegate that
        // subtracts the spent pieces, and the GameData method that raises that level.
        UpgradeProcess("speed", _gameData.upgradeSpeedPiece.value, _gameData.selectPurchaseMotorbike.upgradeSpeedLevel, delegate (int upgradeRequiredPiece) { _gameData.upgradeSpeedPiece.value -= upgradeRequiredPiece; }, _gameData.AddUpgradeSpeedLevel);
    }

    public void UI_OnUpgradeTorqueClick()
    {
        UpgradeProcess("torque", _gameData.upgradeTorquePiece.value, _gameData.selectPurchaseMotorbike.upgradeTorqueLevel, delegate (int upgradeRequiredPiece) { _gameData.upgradeTorquePiece.value -= upgradeRequiredPiece; }, _gameData.AddUpgradeTorqueLevel);
    }

    public void UI_OnUpgradeCurveClick()
    {
        UpgradeProcess("curve", _gameData.upgradeCurvePiece.value, _gameData.selectPurchaseMotorbike.upgradeCurveLevel, delegate (int upgradeRequiredPiece) { _gameData.upgradeCurvePiece.value -= upgradeRequiredPiece; }, _gameData.AddUpgradeCurveLevel);
    }

    public void UI_OnUpgradeBrakeClick()
    {
        UpgradeProcess("brake", _gameData.upgradeBrakePiece.value, _gameData.selectPurchaseMotorbike.upgradeBrakeLevel, delegate (int upgradeRequiredPiece) { _gameData.upgradeBrakePiece.value -= upgradeRequiredPiece; }, _gameData.AddUpgradeBrakeLevel);
    }

    public void UI_OnUpgradePieceAddClick()
    {
        UI_PurchaseUpgradePiece.Show(true);
    }

    public void UI_OnCloseClick()
    {
        Show(false);
    }

    /// <summary>
    /// Keeps _visible in step with the GameObject's active state; FadeProcess relies on this when
    /// deciding to hide.
    /// </summary>
    private void SetActive(bool value)
    {
        _visible = value;
        gameObject.SetActive(value);
    }

    /// <summary>
    /// r is the Lerp fraction. Each of the three targets follows the same pattern: lerp while
    /// farther than a threshold, then snap exactly, because repeated Lerp steps approach a target
    /// without ever reaching it.
    /// </summary>
    private void FadeProcess(float r)
    {
        if (UI_shift != null)
        {
            // shift position이 명시되어있고 해당 위치와 다를경우 위치시킨다.
            if (Vector3.Distance(UI_shift.localPosition, _shiftTargetPosition) > 1)
            {
                // Vector3.Lerp clamps r to [0, 1], so a large deltaTime cannot overshoot.
                UI_shift.localPosition = Vector3.Lerp(UI_shift.localPosition, _shiftTargetPosition, r);
            }
            else
            {
                // The inequality guard avoids rewriting localPosition every frame once the target
                // is reached.
                if (UI_shift.localPosition != _shiftTargetPosition)
                {
                    UI_shift.localPosition = _shiftTargetPosition;
                }
            }
        }

        // Only alpha is tested against the 0.01 threshold. Any remaining RGB difference is removed
        // by the snap in the else branch.
        if (Mathf.Abs(UI_motorbikeExplain.color.a - _motorbikeExplainTrgetColor.a) > 0.01f)
        {
            UI_motorbikeExplain.color = Color.Lerp(UI_motorbikeExplain.color, _motorbikeExplainTrgetColor, r);
        }
        else
        {
            if (UI_motorbikeExplain.color != _motorbikeExplainTrgetColor)
            {
                UI_motorbikeExplain.color = _motorbikeExplainTrgetColor;
            }
        }

        // 혹시몰라 기존 a 스크롤에 대한 position만 계산
        if (Vector3.Distance(transform.localPosition, _targetPosition) > 1)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPosition, r);
        }
        else
        {
            if (transform.localPosition != _targetPosition)
            {
                transform.localPosition = _targetPosition;
            }
        }

        // 보이면 안되는데 타겟위치와 HIDE_GAP 이내로 가까워진 경우 강제로 비출력
        if (_visible && !_show && Vector3.Distance(transform.localPosition, _targetPosition) <= HIDE_GAP)
        {
            // shift position이 명시되어있는경우 강제로 이동시킨다.
            if (UI_shift != null) UI_shift.localPosition = _shiftTargetPosition;
            // Snaps every animated value to its final state so the next open starts from a clean
            // position.
            UI_motorbikeExplain.color = _motorbikeExplainTrgetColor;
            transform.localPosition = _targetPosition;
            // Deactivation stops Update, so this is the last FadeProcess call until Show(true)
            // reactivates the panel.
            UI_userInformationOpenButton.SetActive(true);
            SetActive(false);
        }
    }

    /// <summary>
    /// Each block compares a cached field with GameData and touches widgets only on change. Block
    /// order matters: _level is refreshed before the experience math uses it, and the consumable
    /// blocks fill _motorbikeEngineOilData and _motorbikeTireData before the upgrade block reads
    /// them.
    /// </summary>
    private void ContentsRefresh()
    {
        // The user name is assigned unconditionally every call.
        UI_basicUserName.text = GameData.userName;
        if (_level != _gameData.level.value)
        {
            _level = _gameData.level.value;
            UI_basicUserLevel.text = _level.ToString("N0");
        }

        if (_coin != _gameData.coin.value)
        {
            _coin = _gameData.coin.value;
            // Coin affects only whether the upgrade buttons look affordable, so a change here just
            // flags the upgrade rows.
            _upgradeUpdate = true;
        }

        if (_experience != _gameData.experience.value)
        {
            _experience = _gameData.experience.value;

            // levelExperienceDatas[_level - 1] is the experience where the current level begins,
            // so _level must be at least 1. For example, with thresholds {0, 100, 250}, level 2
            // and 175 experience, the slider is (175 - 100) / (250 - 100) = 0.5 and the label
            // reads 175/250. At the last level there is no next threshold, so the slider is full
            // and both sides of the label show the experience.
            int levelExperience = _gameData.levelExperienceDatas[_level - 1];
            int maxLevelExperience;
            if (_level < _gameData.levelExperienceDatas.Length)
            {
                maxLevelExperience = _gameData.levelExperienceDatas[_level];
                UI_basicUserExperienceSlider.value = ((float)(_experience - levelExperience)) / (maxLevelExperience - levelExperience);
            }
            else
            {
                maxLevelExperience = _experience;
                UI_basicUserExperienceSlider.value = 1;
            }
            UI_basicUserExperienceValue.text = new StringBuilder().Append(_experience.ToString("N0")).Append('/').Append(maxLevelExperience.ToString("N0")).ToString();
        }

        // Resetting the mileage caches to -1 forces both mileage labels to redraw in the new unit,
        // and the speed row is flagged because its numbers are converted.
        if (_speedUnit != _gameSetting.speedUnit)
        {
            _speedUnit = _gameSetting.speedUnit;
            _mileage = -1;
            _motorbikeMileage = -1;
            _upgradeUpdate = true;
        }
        // The compare values are computed every frame in the chosen unit and truncated to int, so
        // a label redraws only when the whole-number value changes. The text itself is built from
        // the raw stored mileage.
        if (_speedUnit == GameSetting.SpeedUnit.KPH)
        {
            _localizeMileage = _gameData.mileage.value;
            _motorbikeLocalizeMileage = _gameData.selectPurchaseMotorbike.mileage;
        }
        else
        {
            _localizeMileage = (int)_gameEnvironment.km_to_mile(_gameData.mileage.value);
            _motorbikeLocalizeMileage = (int)_gameEnvironment.km_to_mile(_gameData.selectPurchaseMotorbike.mileage);
        }

        if (_mileage != _localizeMileage)
        {
            _mileage = _localizeMileage;
            UI_basicUserMileage.text = _gameEnvironment.ToLocalizeDistanceString(_gameData.mileage.value);
        }
        if (_motorbikeMileage != _motorbikeLocalizeMileage)
        {
            _motorbikeMileage = _motorbikeLocalizeMileage;
            UI_basicMotorbikeMileage.text = _gameEnvironment.ToLocalizeDistanceString(_gameData.selectPurchaseMotorbike.mileage);
        }

        // _motorbikeID is deliberately not updated here. The upgrade block below also checks it
        // and updates it, so both blocks react to a bike change in the same frame.
        if (_motorbikeID != _gameData.selectPurchaseMotorbike.ID)
        {
            UI_basicMotorbikeName.text = _gameData.selectPurchaseMotorbike.data.fullName;
            UI_basicMotorbikeContents.text = new StringBuilder().Append(_gameData.selectPurchaseMotorbike.data.engineType).Append("   Front Tire ").Append(_gameData.selectPurchaseMotorbike.data.frontTireType).Append("   Rear Tire ").Append(_gameData.selectPurchaseMotorbike.data.rearTireType).ToString();
        }

        // Reacts to either a new oil or new mileage since the last change, because both alter the
        // condition ratio that drives the slider, colour and item totals.
        if (_motorbikeEngineOilID != _gameData.selectPurchaseMotorbike.engineOilID || _motorbikeMileageAfterEngineOilChange != _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange)
        {
            // Assumes the third alert tweener is a TweenColor. Its from colour is set to the
            // current condition tint, so the alert animation starts from what is shown.
            TweenColor motorbikeEngineOilConditionColorTween = UI_basicMotorbikeEngineOilAlertTweeners.tweeners[2] as TweenColor;

            _motorbikeEngineOilID = _gameData.selectPurchaseMotorbike.engineOilID;
            _motorbikeEngineOilData = _gameData.selectPurchaseMotorbike.engineOilData;
            _motorbikeMileageAfterEngineOilChange = _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange;
            _motorbikeEngineOilConditionRatio = _gameData.selectPurchaseMotorbike.engineOilConditionRatio;
            UI_basicMotorbikeEngineOil.text = _motorbikeEngineOilData.fullName;
            UI_previewMotorbikeEngineOilCondition.value = _motorbikeEngineOilConditionRatio;
            UI_basicMotorbikeEngineOilConditionSlider.value = _motorbikeEngineOilConditionRatio;
            UI_basicMotorbikeEngineOilConditionImage.color = MOTORBIKE_ENGINE_OIL_CONDITION_COLOR.Lerp(_motorbikeEngineOilConditionRatio);
            motorbikeEngineOilConditionColorTween.from = UI_basicMotorbikeEngineOilConditionImage.color;
            // A ratio of 0.75 becomes 75, which is formatted and followed by '%'.
            UI_basicMotorbikeEngineOilConditionValue.text = new StringBuilder().Append((_motorbikeEngineOilConditionRatio * 100f).ToStringN_()).Append('%').ToString();
            _upgradeUpdate = true;
        }

        if (_motorbikeTireID != _gameData.selectPurchaseMotorbike.tireID || _motorbikeMileageAfterTireChange != _gameData.selectPurchaseMotorbike.mileageAfterTireChange)
        {
            TweenColor motorbikeTireConditionColorTween = UI_basicMotorbikeTireAlertTweeners.tweeners[2] as TweenColor;

            _motorbikeTireID = _gameData.selectPurchaseMotorbike.tireID;
            _motorbikeTireData = _gameData.selectPurchaseMotorbike.tireData;
            _motorbikeMileageAfterTireChange = _gameData.selectPurchaseMotorbike.mileageAfterTireChange;
            _motorbikeTireConditionRatio = _gameData.selectPurchaseMotorbike.tireConditionRatio;
            UI_basicMotorbikeTire.text = _motorbikeTireData.fullName;
            UI_previewMotorbikeTireCondition.value = _motorbikeTireConditionRatio;
            UI_basicMotorbikeTireConditionSlider.value = _motorbikeTireConditionRatio;
            UI_basicMotorbikeTireConditionImage.color = MOTORBIKE_TIRE_CONDITION_COLOR.Lerp(_motorbikeTireConditionRatio);
            motorbikeTireConditionColorTween.from = UI_basicMotorbikeTireConditionImage.color;
            UI_basicMotorbikeTireConditionValue.text = new StringBuilder().Append((_motorbikeTireConditionRatio * 100f).ToStringN_()).Append('%').ToString();
            _upgradeUpdate = true;
        }

        // Piece counts change whether an upgrade button looks affordable, so each count flags the
        // upgrade rows as well as updating its own label.
        if (_upgradeSpeedPiece != _gameData.upgradeSpeedPiece.value)
        {
            _upgradeSpeedPiece = _gameData.upgradeSpeedPiece.value;
            UI_upgradeSpeedPiece.text = _gameData.upgradeSpeedPiece.value.ToString("N0");
            _upgradeUpdate = true;
        }
        if (_upgradeTorquePiece != _gameData.upgradeTorquePiece.value)
        {
            _upgradeTorquePiece = _gameData.upgradeTorquePiece.value;
            UI_upgradeTorquePiece.text = _gameData.upgradeTorquePiece.value.ToString("N0");
            _upgradeUpdate = true;
        }
        if (_upgradeCurvePiece != _gameData.upgradeCurvePiece.value)
        {
            _upgradeCurvePiece = _gameData.upgradeCurvePiece.value;
            UI_upgradeCurvePiece.text = _gameData.upgradeCurvePiece.value.ToString("N0");
            _upgradeUpdate = true;
        }
        if (_upgradeBrakePiece != _gameData.upgradeBrakePiece.value)
        {
            _upgradeBrakePiece = _gameData.upgradeBrakePiece.value;
            UI_upgradeBrakePiece.text = _gameData.upgradeBrakePiece.value.ToString("N0");
            _upgradeUpdate = true;
        }

        // Runs when the bike changes or when any earlier block, an upgrade, or a unit change
        // raised _upgradeUpdate. The flag is cleared here after use.
        if (_motorbikeID != _gameData.selectPurchaseMotorbike.ID || _upgradeUpdate)
        {
            // 정보
            GameData.PurchaseMotorbike purchase = _gameData.selectPurchaseMotorbike;
            MotorbikeData data = purchase.data;

            // Each consumable's stat contribution is scaled by its condition. For example, oil
            // speed 10 at ratio 0.5 plus tire speed 4 at ratio 1 gives 9.
            float itemTotalSpeed = _motorbikeEngineOilData.speed * _motorbikeEngineOilConditionRatio + _motorbikeTireData.speed * _motorbikeTireConditionRatio;
            float itemTotalTorque = _motorbikeEngineOilData.torque * _motorbikeEngineOilConditionRatio + _motorbikeTireData.torque * _motorbikeTireConditionRatio;
            float itemTotalCurve = _motorbikeEngineOilData.curve * _motorbikeEngineOilConditionRatio + _motorbikeTireData.curve * _motorbikeTireConditionRatio;
            float itemTotalBrake = _motorbikeEngineOilData.brake * _motorbikeEngineOilConditionRatio + _motorbikeTireData.brake * _motorbikeTireConditionRatio;

            _motorbikeID = purchase.ID;
            _upgradeUpdate = false;
            // Overall upgrade progress is the sum of the four levels over four times the level
            // count. For example, with 5 levels and stat levels 2, 1, 0 and 3, the slider is 6 /
            // 20 = 0.3.
            UI_previewUpgrade.value = (purchase.upgradeSpeedLevel + purchase.upgradeTorqueLevel + purchase.upgradeCurveLevel + purchase.upgradeBrakeLevel) / ((float)data.upgradeRequireds.Length * 4);

            // Only the speed row gets the mile flag, so only its displayed numbers are converted;
            // its sliders still use the unconverted values. Both unit labels are then set to the
            // localized speed unit.
            UpdateRefresh(UI_upgradeSpeed, _gameData.upgradeSpeedPiece.value, data.speed, data.upgradeSpeed, purchase.upgradeSpeedLevel, itemTotalSpeed, UI_Shop.MAX_SPEED, _speedUnit == GameSetting.SpeedUnit.MPH);
            UI_upgradeSpeed.valueGroups[0].unit.text = _gameEnvironment.localizeSpeedUnit;
            UI_upgradeSpeed.valueGroups[1].unit.text = UI_upgradeSpeed.valueGroups[0].unit.text;
            UpdateRefresh(UI_upgradeTorque, _gameData.upgradeTorquePiece.value, data.torque, data.upgradeTorque, purchase.upgradeTorqueLevel, itemTotalTorque, UI_Shop.MAX_TORQUE);
            // Every curve input, including the item total, is divided by SHOW_CURVE_DIV before
            // being passed in.
            UpdateRefresh(UI_upgradeCurve, _gameData.upgradeCurvePiece.value, data.curve / UI_Shop.SHOW_CURVE_DIV, data.upgradeCurve / UI_Shop.SHOW_CURVE_DIV, purchase.upgradeCurveLevel, itemTotalCurve / UI_Shop.SHOW_CURVE_DIV, UI_Shop.MAX_CURVE);
            UpdateRefresh(UI_upgradeBrake, _gameData.upgradeBrakePiece.value, data.brake, data.upgradeBrake, purchase.upgradeBrakeLevel, itemTotalBrake, UI_Shop.MAX_BRAKE);
        }
    }

    /// <summary>
    /// Called every frame, so the alert tweens are played or stopped to match LobbyMonitor's
    /// current flags.
    /// </summary>
    public void RepairRefresh()
    {
        if (_lobbyMonitor.isMotorbikeEngineOilRepair)
        {
            UI_basicMotorbikeEngineOilAlertTweeners.PlayForward();
        }
        else
        {
            UI_basicMotorbikeEngineOilAlertTweeners.Stop();
        }

        if (_lobbyMonitor.isMotorbikeTireRepair)
        {
            UI_basicMotorbikeTireAlertTweeners.PlayForward();
        }
        else
        {
            UI_basicMotorbikeTireAlertTweeners.Stop();
        }

        // For repair states 1 to 3, messages are shown unless the user closed them. Both are
        // created together when message 0 is missing or closed, and are then reused. Only message
        // 0 is repositioned each frame, with a different y for state 2.
        switch (_lobbyMonitor.repair)
        {
            case 1:
            case 2:
            case 3:
                if (!_lobbyMonitor.isRepairMessageUserClose)
                {
                    if (UI.IsNullOrClose(_ui_RepairMessages[0]))
                    {
                        _ui_RepairMessages[0] = _lobbyMonitor.ShowRepairMessage(UI_tab.contents[0].transform, UI_Message.PointPosition.Bottom);
                        _ui_RepairMessages[1] = _lobbyMonitor.ShowRepairMessage(UI_tab.contents[1].transform, UI_Message.PointPosition.Top);
                        _ui_RepairMessages[1].transform.LocalPosition(56, 40, 0);
                    }

                    // position
                    _ui_RepairMessages[0].transform.LocalPosition(198, _lobbyMonitor.repair == 2 ? -472.5f : -385, 0);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The current value is base plus the upgrade bonus at upgradeLevel, and the next value uses
    /// upgradeLevel + 1; each adds the consumable total. Sliders are set before the optional mile
    /// conversion, so only the text is converted.
    /// </summary>
    private void UpdateRefresh(UI_Upgrade ui_Upgrade, int upgradePieceValue, float baseValue, float upgradeValue, int upgradeLevel, float itemValue, float maxValue, bool mile = false)
    {
        float itemUpgradeValue = baseValue + _gameData.selectPurchaseMotorbike.data.GetUpgradeValue(upgradeValue, upgradeLevel);
        float itemUpgradeItemValue = itemUpgradeValue + itemValue;
        float itemUpgradeNextValue = baseValue + _gameData.selectPurchaseMotorbike.data.GetUpgradeValue(upgradeValue, upgradeLevel + 1);
        float itemUpgradeNextItemValue = itemUpgradeNextValue + itemValue;

        ui_Upgrade.level.text = new StringBuilder().Append("LV ").Append(upgradeLevel.ToString()).ToString();
        ui_Upgrade.item.value = itemUpgradeItemValue / maxValue;
        ui_Upgrade.upgrade.value = itemUpgradeValue / maxValue;
        ui_Upgrade.Base.value = baseValue / maxValue;
        UI_Shop.SetMotorbikePerformanceSlider(ui_Upgrade.Base);
        ui_Upgrade.levelSection.value = upgradeLevel;

        if (mile)
        {
            itemValue = _gameEnvironment.fkm_to_mile(itemValue);
            itemUpgradeValue = _gameEnvironment.fkm_to_mile(itemUpgradeValue);
            itemUpgradeItemValue = _gameEnvironment.fkm_to_mile(itemUpgradeItemValue);
            itemUpgradeNextValue = _gameEnvironment.fkm_to_mile(itemUpgradeNextValue);
            itemUpgradeNextItemValue = _gameEnvironment.fkm_to_mile(itemUpgradeNextItemValue);
        }

        // The length of upgradeRequireds is the maximum level, and the entry at upgradeLevel is
        // the cost of reaching the next level.
        if (upgradeLevel < _gameData.selectPurchaseMotorbike.data.upgradeRequireds.Length)
        {
            MotorbikeData.UpgradeRequired upgradeRequired = _gameData.selectPurchaseMotorbike.data.upgradeRequireds[upgradeLevel];
            ui_Upgrade.valueGroups[0].show = true;
            ui_Upgrade.valueGroups[1].show = false;
            // Shows the consumable bonus in parentheses followed by the current total, for example
            // "(+<item>) <total>", with the next level's total in value2.
            ui_Upgrade.valueGroups[0].value1.text = new StringBuilder().Append(itemValue == 0 ? "(" : itemValue > 0 ? "(+" : "(-").Append(itemValue.ToStringN_()).Append(") ").Append(itemUpgradeItemValue.ToStringN_()).ToString();
            ui_Upgrade.valueGroups[0].value2.text = itemUpgradeNextItemValue.ToStringN_();
            ui_Upgrade.upgradeButton.gameObject.SetActive(true);
            // The button stays clickable even when shown as unaffordable; UpgradeProcess repeats
            // the cost check and explains what is missing.
            UI.SetButtonColor(ui_Upgrade.upgradeButton, upgradeRequired.coin <= _gameData.coin.value && upgradeRequired.piece <= upgradePieceValue ? UPGRADE_BUTTON_ENABLE_ALPHA : UPGRADE_BUTTON_DISABLE_ALPHA);
            ui_Upgrade.maximumLevel.SetActive(false);
            ui_Upgrade.piece.text = upgradeRequired.piece.ToString("N0");
            ui_Upgrade.coin.text = upgradeRequired.coin.ToString("N0");
        }
        else
        {
            ui_Upgrade.valueGroups[0].show = false;
            ui_Upgrade.valueGroups[1].show = true;
            // At max level, group 1 shows no before value, only the current total.
            ui_Upgrade.valueGroups[1].value1.text = null;
            ui_Upgrade.valueGroups[1].value2.text = new StringBuilder().Append(itemValue == 0 ? "(" : itemValue > 0 ? "(+" : "(-").Append(itemValue.ToStringN_()).Append(") ").Append(itemUpgradeItemValue.ToStringN_()).ToString();
            ui_Upgrade.upgradeButton.gameObject.SetActive(false);
            ui_Upgrade.maximumLevel.SetActive(true);
        }
    }

    /// <summary>
    /// upgradeLevel must be below upgradeRequireds.Length, or the cost lookup indexes past the
    /// array; at max level UpdateRefresh hides the button that leads here. Pieces are checked
    /// before coin, so when both are short only the piece popup appears.
    /// </summary>
    private void UpgradeProcess(string eventName, int upgradePiece, int upgradeLevel, Action<int> addUpgradePieceFunction, Action<int> addUpgradeLevelFunction)
    {
        GameData.PurchaseMotorbike Purchase = _gameData.selectPurchaseMotorbike;
        MotorbikeData.UpgradeRequired upgradeRequired = Purchase.data.upgradeRequireds[upgradeLevel];
        if (upgradePiece < upgradeRequired.piece)
        {
            // Confirming the popup opens the matching purchase screen.
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Upgrade piece is low.", () => UI.Show<UI_PurchaseUpgradePiece>());
        }
        else if (_gameData.coin.value < upgradeRequired.coin)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Coin is low.", () => UI.Show<UI_PurchaseCoin>());
        }
        else
        {
            // The spending, level increase and reward events run inside the callback given to
            // PlayerPrefsTool.Save.
            PlayerPrefsTool.Save(delegate
            {
                IGAWorksHelper.instance.AdbrixRetention(new StringBuilder().Append("use_piece_upgrade_").Append(eventName).ToString());
                IGAWorksHelper.instance.AdbrixRetention(new StringBuilder().Append("use_coin_upgrade_").Append(eventName).ToString());
                addUpgradePieceFunction(upgradeRequired.piece);
                _gameData.coin.value -= upgradeRequired.coin;
                addUpgradeLevelFunction(1);
                _gameData.SetRewardEvent(string.Format("{0} class motorbike first upgrade", Purchase.data.class_));
                // upgradeLevel is a local copy, so incrementing it changes no stored data. For
                // example, with 5 levels, upgrading from level 4 gives 5, which is at least 5, so
                // the full-upgrade event is set.
                if (++upgradeLevel >= Purchase.data.upgradeRequireds.Length)
                {
                    _gameData.SetRewardEvent(string.Format("{0} class motorbike {1} full upgrade", Purchase.data.class_, eventName));
                }
                return true;
            });
            AudioController.instance.Play(UPGRADE_AUDIO_ID);

            // Forces the next ContentsRefresh to rebuild the rows at the new level.
            _upgradeUpdate = true;
        }
    }
}
