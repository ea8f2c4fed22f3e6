/*
 * Runs the shop screen where the player browses and buys motorbikes, suits and helmets while a
 * preview bike and rider stand on a display stand. Start builds the preview from GameData's
 * selected purchase items, sets up three scroll lists whose row callbacks fill each row from
 * GameData, and opens the motorbike list; Update then slides the bottom tabs and lists toward
 * their targets each frame. ShowInside switches which list is open and which CameraEffect preset
 * drives the lobby camera. Every buy button leads into BuyProcess, which checks level and balance,
 * asks for confirmation, charges the currency, records the purchase through the caller's delegates
 * and then offers to equip the item.
 */
using System;
using UnityEngine;

public class UI_Shop : UI_BasicMonitor {

    /// <summary>
    /// Camera preset for one shop state. Update copies every field onto the LobbyCameraEffect
    /// singleton, so a preset takes effect only when its Update is called, as Start and ShowInside
    /// do.
    /// </summary>
    [Serializable]
    public class CameraEffect {

        #region Variables (Public)

        public float cameraFieldOfView = 30.0f;
        public Vector3 cameraBasePosition = Vector3Tool.zero;
        public Vector3 cameraBaseRotation = Vector3Tool.zero;
        public float cameraBeginRotationAngle = 45.0f;
        public Vector3 cameratouchZoomPositionOffset = new Vector3(-0.215f, 0, 0);
        /// <summary>
        /// Despite its name this is assigned as the local position of the lobby camera's touch
        /// rotation area.
        /// </summary>
        public Vector3 touchRotationAreaX = new Vector3(0.812f, -0.008f, 1.300f);

        #endregion

        #region Functions

        /// <summary>
        /// Pushes all six values at once and overwrites whatever the previous preset set; nothing
        /// is interpolated here.
        /// </summary>
        public void Update() {
            LobbyCameraEffect.instance.fieldOfView = cameraFieldOfView;
            LobbyCameraEffect.instance.basePosition = cameraBasePosition;
            LobbyCameraEffect.instance.baseRotation = cameraBaseRotation;
            LobbyCameraEffect.instance.beginRotationAngle = cameraBeginRotationAngle;
            LobbyCameraEffect.instance.touchRotationArea.localPosition = touchRotationAreaX;
            LobbyCameraEffect.instance.touchZoomPositionOffset = cameratouchZoomPositionOffset;
        }

        #endregion

    }

    /// <summary>
    /// Bottom tab that slides between a shown position and an offset hidden position, and
    /// deactivates its GameObject once it has fully slid out.
    /// </summary>
    [Serializable]
    public class Bottom {

        #region Variables (Public)

        public Transform transform;
        public UIToggle uiToggle;
        public GameObject newBadge;
        public UILabel label;
        public Vector3 hidePositionOffset = Vector3Tool.zero;

        #endregion

        #region Variables (Private)

        /// <summary>
        /// _show is the requested state. _visible stays true after a hide request until the
        /// slide-out finishes, so the object stays active while it moves away.
        /// </summary>
        private bool _show;
        private bool _visible;

        private Vector3 _hidePosition = Vector3Tool.zero;
        private Vector3 _showPosition = Vector3Tool.zero;
        private Vector3 _targetPosition = Vector3Tool.zero;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only switch. Showing activates the GameObject at once and retargets the slide,
        /// while hiding only retargets it and leaves deactivation to Update or EndUpdate.
        /// </summary>
        public bool show {
            set {
                if(value == false) {
                    _show = false;
                    _targetPosition = _hidePosition;
                }
                else {
                    _show = true;
                    _visible = true;
                    _targetPosition = _showPosition;
                    transform.gameObject.SetActive(true);
                }
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Records the transform's current local position as the shown position, so it must run
        /// before anything moves the tab; the hidden position is that plus hidePositionOffset. The
        /// tab then jumps straight to its target without sliding. With the default false the tab
        /// starts hidden with _visible false, so it is not deactivated until it has been shown
        /// once.
        /// </summary>
        public void Initialize(bool show = false) {
            _showPosition = transform.localPosition;
            _hidePosition = _showPosition + hidePositionOffset;
            this.show = show;
            transform.localPosition = _targetPosition;
        }

        /// <summary>
        /// Eases toward the target by deltaTime / UI_FADE_POSITION_TIME of the remaining distance
        /// each frame; at 60 frames per second that is about 0.0167 / 0.06, roughly 0.28. Once
        /// within 1 unit it snaps to the target and, if a hide was requested, deactivates the
        /// object.
        /// </summary>
        public void Update() {
            if(Vector3Tool.Distance(transform.localPosition, _targetPosition) > 1.0f) {
                transform.localPosition = Vector3Tool.Lerp(transform.localPosition, _targetPosition, CTime.instance.deltaTime / UI_FADE_POSITION_TIME);
            }
            else {
                transform.localPosition = _targetPosition;
                if(_visible && !_show) {
                    _visible = false;
                    transform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Finishes any slide at once: jumps to the target and deactivates the object if it was
        /// being hidden.
        /// </summary>
        public void EndUpdate() {
            transform.localPosition = _targetPosition;
            if(_visible && !_show) {
                _visible = false;
                transform.gameObject.SetActive(false);
            }
        }

        #endregion

    }

    /// <summary>
    /// Content list panel with the same slide and deactivate behavior as Bottom, plus a scroll view
    /// whose panel is refreshed whenever the position changes.
    /// </summary>
    [Serializable]
    public class Inside {

        #region Variables (Public)

        public Transform transform;
        public UIScrollViewHelper uiScrollViewHelper;

        public Vector3 hidePositionOffset = Vector3Tool.zero;

        #endregion

        #region Variables (Private)

        private bool _show;
        private bool _visible;

        private Vector3 _hidePosition = Vector3Tool.zero;
        private Vector3 _showPosition = Vector3Tool.zero;
        private Vector3 _targetPosition = Vector3Tool.zero;

        #endregion

        #region Properties

        public bool show {
            get { return _show; }
            set {
                if(value == false) {
                    _show = false;
                    _targetPosition = _hidePosition;
                }
                else {
                    _show = true;
                    _visible = true;
                    _targetPosition = _showPosition;
                    transform.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// True from the moment show is set true until a slide-out has finished, not only while the
        /// target is the shown position.
        /// </summary>
        public bool visible {
            get { return _visible; }
        }

        #endregion

        #region Functions

        /// <summary>
        /// As with Bottom, this must run while the panel sits at its shown position, because that
        /// position is captured as the base for both targets.
        /// </summary>
        public void Initialize(bool show = false) {
            _showPosition = transform.localPosition;
            _hidePosition = _showPosition + hidePositionOffset;
            this.show = show;
            transform.localPosition = _targetPosition;
        }

        public void Update() {

            // 타겟 포지션과 거리가 멀면
            if(Vector3Tool.Distance(transform.localPosition, _targetPosition) > 1.0f) {

                // 보간 처리
                transform.localPosition = Vector3Tool.Lerp(transform.localPosition, _targetPosition, CTime.instance.deltaTime / UI_FADE_POSITION_TIME);
                // The panel is refreshed on every frame it moves so the scroll view's contents
                // follow the new position.
                uiScrollViewHelper.uiPanel.Refresh();

            }
            // 타겟 포지션과 거리가 가까우면
            else {

                // 타겟 포지션으로 설정
                if(transform.localPosition != _targetPosition) {
                    // The position differs only on the first settled frame, so the snap and
                    // refresh run once per arrival rather than on every idle frame.
                    transform.localPosition = _targetPosition;
                    uiScrollViewHelper.uiPanel.Refresh();
                }

                // Deactivation waits until the panel has reached the hidden position.
                if(_visible && !_show) {
                    _visible = false;
                    transform.gameObject.SetActive(false);
                }

            }

        }

        /// <summary>
        /// Unlike Update this always refreshes the panel, even when it is already at the target.
        /// </summary>
        public void EndUpdate() {

            // 타겟 포지션으로 설정
            transform.localPosition = _targetPosition;
            uiScrollViewHelper.uiPanel.Refresh();

            if(_visible && !_show) {
                _visible = false;
                transform.gameObject.SetActive(false);
            }

        }

        #endregion

    }

    /// <summary>
    /// Number of bottom tabs. Index 0 is handled apart from the others; ShowInside and Update loop
    /// over indices 1 to 4 only.
    /// </summary>
    public static readonly int BOTTOM_SIZE = 5;

    /// <summary>
    /// Number of content lists; indices 0, 1 and 2 are motorbikes, suits and helmets, matching the
    /// three tab click handlers.
    /// </summary>
    public static readonly int INSIDE_SIZE = 3;

    /// <summary>
    /// Divisor for the per-frame slide fraction in Bottom and Inside; a larger value gives a slower
    /// slide.
    /// </summary>
    public static readonly float                    UI_FADE_POSITION_TIME               = 0.06F;
    public static readonly Color                    MOTORBIKE_C_CLASS_COLOR             = ColorTool.IntColor(178, 223, 255);
    public static readonly Color                    MOTORBIKE_B_CLASS_COLOR             = ColorTool.IntColor(255, 160, 0);
    public static readonly Color                    MOTORBIKE_A_CLASS_COLOR             = ColorTool.IntColor(178, 255, 0);
    public static readonly Color                    MOTORBIKE_S_CLASS_COLOR             = ColorTool.IntColor(0, 255, 255);
    public static readonly Color                    MOTORBIKE_SS_CLASS_COLOR            = ColorTool.IntColor(255, 216, 0);
    /// <summary>
    /// Offset and scale that map a performance slider's value onto MOTORBIKE_PERFORMANCE_COLOR; see
    /// SetMotorbikePerformanceSlider.
    /// </summary>
    public static readonly float                    MOTORBIKE_PERFORMANCE_COLOR_BEGIN	= 0.0F;
    public static readonly float                    MOTORBIKE_PERFORMANCE_COLOR_DIV     = 1.4F;
    public static readonly ColorMinMax              MOTORBIKE_PERFORMANCE_COLOR         = new ColorMinMax(ColorTool.IntColor(0, 131, 255), ColorTool.IntColor(255, 0, 0));

    /// <summary>
    /// Height every row preview image is scaled to; its width follows the sprite's aspect ratio.
    /// </summary>
    public static readonly int IMAGE_HEIGHT = 100;

    /// <summary>
    /// Divisors that turn raw motorbike stats into slider fractions; curve is compared only after
    /// dividing by SHOW_CURVE_DIV.
    /// </summary>
    public static readonly float MAX_SPEED = 435.22223F;
    public static readonly float MAX_TORQUE = 77.66667F;
    public static readonly float MAX_CURVE = 87.666664F;
    public static readonly float MAX_BRAKE = 77.888885F;
    public static readonly float SHOW_CURVE_DIV = 10.0F;

    #region Variables (Public)

    public Color TITLE_FRAME_COLOR = ColorTool.IntColor(48, 143, 203);

    public string PURCHASE_AUDIO_ID = "efx_ui_buy_get_11";

    /// <summary>
    /// Preset 0 is used when no list is open and presets 1 to 3 for lists 0 to 2, because
    /// ShowInside indexes by _inside + 1.
    /// </summary>
    public CameraEffect[] cameraEffects = new CameraEffect[4];
    /// <summary>
    /// Index 0 is the tab reselected by OnBack; indices 2, 3 and 4 carry the new-product badges for
    /// motorbikes, suits and helmets.
    /// </summary>
    public Bottom[] UI_bottoms = new Bottom[BOTTOM_SIZE];
    public Inside[] UI_insides = new Inside[INSIDE_SIZE];

    /// <summary>
    /// `new` hides an inherited member named light; Start hands this light to GameEnvironment.
    /// </summary>
    public new Light light;
    /// <summary>
    /// BGM clip ID; when empty no BGM is started and _BGM stays null, and that null is what OnQuit
    /// passes on.
    /// </summary>
    public string audioID;
    public Transform motorbikeStand;

    #endregion

    #region Variables (Private)

    /// <summary>
    /// Handle of the playing BGM, handed to UI_Lobby.LoadLevel on quit.
    /// </summary>
    private AudioObject _BGM;

    /// <summary>
    /// Preview bike currently on the stand; destroyed and replaced whenever another model is
    /// chosen.
    /// </summary>
    private MotorbikeController _motorbike;
    /// <summary>
    /// ID of the preview bike, used to tell whether a row click picks a new model or cycles the
    /// variant of the model already shown.
    /// </summary>
    private int _motorbikeID = -1;

    /// <summary>
    /// Chosen variant, 0 to 2, for each motorbike row; every row starts at 0.
    /// </summary>
    private int[] _motorbikePages;

    private RiderController _rider;

    /// <summary>
    /// Index of the open content list, or -1 when none is open.
    /// </summary>
    private int _inside = -1;

    #endregion

    #region Unity Functions

    /// <summary>
    /// Sets up the shared top bar with the title, frame color and the back and quit handlers before
    /// Start runs.
    /// </summary>
    protected new void Awake() {
        base.Awake();

        // UI 상단 초기화
        UI_Top.Show(
            "SHOP",
            TITLE_FRAME_COLOR,
            OnBack,
            OnQuit,
            this,
            true
        );
    }

    /// <summary>
    /// Tabs and lists must be initialized before UI_OnMotorbikeClick opens the first list at the
    /// end, because Initialize captures their shown positions.
    /// </summary>
    protected new void Start() {
        base.Start();

        GameEnvironment.instance.light = light;

        // 카메라 효과 갱신
        cameraEffects[0].Update();

        // BGM 연결
        if(string.IsNullOrEmpty(audioID) == false) {
            _BGM = AudioController.instance.Play(audioID);
        }

        // 선택 게임 객체 임시 비활성화
        GameData.instance.selectMotorbike.gameObject.SetActive(false);
        GameData.instance.selectRider.gameObject.SetActive(false);

        // 모터바이크, 라이더 초기화
        _motorbikeID = GameData.instance.selectPurchaseMotorbike.ID;
        // The preview starts from the selected purchased bike with its tire, and the rider from
        // the selected purchased rider, suit and helmet.
        _motorbike = GameData.instance.CreateMotorbike(_motorbikeID, GameData.instance.selectPurchaseMotorbike.tireID);
        _rider = GameData.instance.CreateRider(GameData.instance.selectPurchaseRider.ID, GameData.instance.selectPurchaseSuit.ID, GameData.instance.selectPurchaseHelmet.ID);

        // The bike is placed at the origin and then moved onto the stand; the rider is seated
        // afterwards, so whenever the bike changes the rider must be re-seated, as
        // MotorbikeSelectColorChange does.
        _motorbike.InitializeShow(Vector3Tool.zero, Vector3Tool.zero, true);
        UI_Lobby.SetMotorbikeStand(_motorbike, motorbikeStand, -0.1F, 0.03F, -0.063F, 3.347F);
        _rider.InitializeShow(_motorbike, RiderController.ShowType.IdleOnly);

        // UI 하단 모두 초기화
        foreach(Bottom bottom in UI_bottoms) {
            // With the default false every tab and list starts snapped to its hidden position.
            bottom.Initialize();
        }
        foreach(Inside inside in UI_insides) {
            inside.Initialize();
        }

        // Tabs 2, 3 and 4 show a new badge when GameData flags new products of their kind; the
        // label moves to x 16 to make room.
        if(GameData.instance.isNewMotorbikeProduct) {
            UI_bottoms[2].newBadge.SetActive(true);
            TransformTool.LocalPositionX(UI_bottoms[2].label.transform, 16);
        }
        if(GameData.instance.isNewSuitProduct) {
            UI_bottoms[3].newBadge.SetActive(true);
            TransformTool.LocalPositionX(UI_bottoms[3].label.transform, 16);
        }
        if(GameData.instance.isNewHelmetProduct) {
            UI_bottoms[4].newBadge.SetActive(true);
            TransformTool.LocalPositionX(UI_bottoms[4].label.transform, 16);
        }

        // 파운드리 모터바이크
        {
            // Motorbike data is stored in groups of three variants per list row, so the row count
            // is the data length divided by 3 with integer division; 31 entries give 10 rows.
            _motorbikePages = new int[GameData.instance.motorbikeDatas.Length / 3];

            // The callback fills one row when the scroll view asks for it. The stats always come
            // from the group's first entry at itemIndex * 3, while RefreshMotorbikeItem shows
            // badges, image, page dots and prices for the chosen variant.
            UI_insides[0].uiScrollViewHelper.Initialize(_motorbikePages.Length, delegate (UIScrollViewHelperUILinker uiLinker) {
                UI_Shop_MotorbikeUILinker UILinker = uiLinker as UI_Shop_MotorbikeUILinker;

                MotorbikeData Data = GameData.instance.motorbikeDatas[UILinker.itemIndex * 3];

                UILinker.title.text = Data.companyModelName;
                UILinker.contents.text = UILinker.contents.text = StringBuilderTool.empty.Append(Data.engineType).Append("  Front Tire ").Append(Data.frontTireType).Append("  Rear Tire ").Append(Data.rearTireType).ToString();

                // The class label shares the guide's color, picked by class letter in
                // GetMotorbikeClassColor.
                UILinker.classGuide.color = GetMotorbikeClassColor(Data.class_);
                UILinker.class_.color = UILinker.classGuide.color;
                UILinker.class_.text = Data.class_;

                // Each stat becomes a fraction of its MAX constant, which also sets the bar color;
                // a speed of 217.61 gives about 0.5.
                UILinker.speed.value = Data.speed / MAX_SPEED;
                SetMotorbikePerformanceSlider(UILinker.speed);
                UILinker.speedValue.text = GameEnvironment.instance.ToLocalizeSpeedString(Data.speed, false);
                UILinker.speedUnit.text = GameEnvironment.instance.localizeSpeedUnit;

                UILinker.torque.value = Data.torque / MAX_TORQUE;
                SetMotorbikePerformanceSlider(UILinker.torque);
                UILinker.torqueValue.text = SingleTool.ToStringN_(Data.torque);

                // Curve is scaled down by 10 for both the label and the bar; a raw curve of 438.33
                // shows as 43.83 and fills about half the bar.
                float Curve = Data.curve / SHOW_CURVE_DIV;
                UILinker.curve.value = Curve / MAX_CURVE;
                SetMotorbikePerformanceSlider(UILinker.curve);
                UILinker.curveValue.text = SingleTool.ToStringN_(Curve);

                UILinker.brake.value = Data.brake / MAX_BRAKE;
                SetMotorbikePerformanceSlider(UILinker.brake);
                UILinker.brakeValue.text = SingleTool.ToStringN_(Data.brake);

                RefreshMotorbikeItem(UILinker);
            });
        }

        // 수트
        {
            // Suit rows map one to one onto suitDatas; the data is stored on the row so the select
            // and buy handlers can read it back.
            UI_insides[1].uiScrollViewHelper.Initialize(GameData.instance.suitDatas.Length, delegate (UIScrollViewHelperUILinker uiLinker) {
                UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

                SuitData Data = GameData.instance.suitDatas[UILinker.itemIndex];

                UILinker.data = Data;

                // Exactly one badge is active: the combined badge when both flags are set,
                // otherwise the matching single badge, or none.
                if(Data.newProduct && Data.hitProduct) {
                    UILinker.newHitBadge.SetActive(true);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(false);
                }
                else if(Data.newProduct) {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(true);
                    UILinker.hitBadge.SetActive(false);
                }
                else if(Data.hitProduct) {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(true);
                }
                else {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(false);
                }

                UILinker.title.text = Data.fullName;

                // A level of 0 or less means no requirement, so lock and level marker are hidden;
                // otherwise the lock shows while the player's level is below the item's.
                if(Data.level <= 0) {
                    UILinker._lock.SetActive(false);
                    UILinker.level.SetActive(false);
                }
                else {
                    UILinker._lock.SetActive(GameData.instance.level.value < Data.level);
                    UILinker.levelLabel.text = StringBuilderTool.empty.Append("LV ").Append(Data.level).ToString();
                }

                UILinker.contents.text = Data.contents1;

                // The sprite is first sized to its atlas size with a free aspect, which sets the
                // widget's aspect ratio, then fixed to IMAGE_HEIGHT with width following that
                // ratio; a 300 by 150 sprite ends at 200 by 100.
                UILinker.image.spriteName = Data.preshotSpriteName;
                UISpriteData uiSpriteData = UILinker.image.GetAtlasSprite();
                UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                UILinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
                UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                UILinker.image.SetDimensions(0, IMAGE_HEIGHT);

                // Owned items show only the purchased marker, free items only the free button, and
                // all other items both price buttons.
                if(GameData.instance.ContainsPurchaseSuit(Data.ID)) {
                    UILinker.coinButton.gameObject.SetActive(false);
                    UILinker.oilButton.gameObject.SetActive(false);
                    UILinker.freeButton.SetActive(false);
                    UILinker.purchaseProduct.SetActive(true);
                }
                else if(Data.free) {
                    UILinker.coinButton.gameObject.SetActive(false);
                    UILinker.oilButton.gameObject.SetActive(false);
                    UILinker.freeButton.SetActive(true);
                    UILinker.purchaseProduct.SetActive(false);
                }
                else {

                    // A price of 0 or less disables that currency's button and blanks its amount,
                    // so an item priced only in oil still shows an inactive coin button. "N0" adds
                    // group separators without decimals, so 12500 shows as 12,500 in English
                    // cultures.
                    if(Data.coin <= 0) {
                        UILinker.coinButton.isEnabled = false;
                        UILinker.coinIcon.SetActive(false);
                        UILinker.coin.text = null;
                    }
                    else {
                        UILinker.coinButton.isEnabled = true;
                        UILinker.coinIcon.SetActive(true);
                        UILinker.coin.text = Data.coin.ToString("N0");
                    }

                    if(Data.oil <= 0) {
                        UILinker.oilButton.isEnabled = false;
                        UILinker.oilIcon.SetActive(false);
                        UILinker.oil.text = null;
                    }
                    else {
                        UILinker.oilButton.isEnabled = true;
                        UILinker.oilIcon.SetActive(true);
                        UILinker.oil.text = Data.oil.ToString("N0");
                    }

                    UILinker.coinButton.gameObject.SetActive(true);
                    UILinker.oilButton.gameObject.SetActive(true);
                    UILinker.freeButton.SetActive(false);
                    UILinker.purchaseProduct.SetActive(false);

                }

            });
        }

        // helmet
        {
            // Same row filling as the suit list, over platformHelmetDatas and checked against
            // owned helmets.
            UI_insides[2].uiScrollViewHelper.Initialize(GameData.instance.platformHelmetDatas.Count, delegate (UIScrollViewHelperUILinker uiLinker) {
                UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

                HelmetData Data = GameData.instance.platformHelmetDatas[UILinker.itemIndex];

                UILinker.data = Data;

                if(Data.newProduct && Data.hitProduct) {
                    UILinker.newHitBadge.SetActive(true);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(false);
                }
                else if(Data.newProduct) {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(true);
                    UILinker.hitBadge.SetActive(false);
                }
                else if(Data.hitProduct) {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(true);
                }
                else {
                    UILinker.newHitBadge.SetActive(false);
                    UILinker.newBadge.SetActive(false);
                    UILinker.hitBadge.SetActive(false);
                }

                UILinker.title.text = Data.fullName;

                if(Data.level <= 0) {
                    UILinker._lock.SetActive(false);
                    UILinker.level.SetActive(false);
                }
                else {
                    UILinker._lock.SetActive(GameData.instance.level.value < Data.level);
                    UILinker.levelLabel.text = StringBuilderTool.empty.Append("LV ").Append(Data.level).ToString();
                }

                UILinker.contents.text = Data.contents1;

                UILinker.image.spriteName = Data.preshotSpriteName;
                UISpriteData uiSpriteData = UILinker.image.GetAtlasSprite();
                UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                UILinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
                UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                UILinker.image.SetDimensions(0, IMAGE_HEIGHT);

                if(GameData.instance.ContainsPurchaseHelmet(Data.ID)) {
                    UILinker.coinButton.gameObject.SetActive(false);
                    UILinker.oilButton.gameObject.SetActive(false);
                    UILinker.freeButton.SetActive(false);
                    UILinker.purchaseProduct.SetActive(true);
                }
                else if(Data.free) {
                    UILinker.coinButton.gameObject.SetActive(false);
                    UILinker.oilButton.gameObject.SetActive(false);
                    UILinker.freeButton.SetActive(true);
                    UILinker.purchaseProduct.SetActive(false);
                }
                else {

                    if(Data.coin <= 0) {
                        UILinker.coinButton.isEnabled = false;
                        UILinker.coinIcon.SetActive(false);
                        UILinker.coin.text = null;
                    }
                    else {
                        UILinker.coinButton.isEnabled = true;
                        UILinker.coinIcon.SetActive(true);
                        UILinker.coin.text = Data.coin.ToString("N0");
                    }

                    if(Data.oil <= 0) {
                        UILinker.oilButton.isEnabled = false;
                        UILinker.oilIcon.SetActive(false);
                        UILinker.oil.text = null;
                    }
                    else {
                        UILinker.oilButton.isEnabled = true;
                        UILinker.oilIcon.SetActive(true);
                        UILinker.oil.text = Data.oil.ToString("N0");
                    }

                    UILinker.coinButton.gameObject.SetActive(true);
                    UILinker.oilButton.gameObject.SetActive(true);
                    UILinker.freeButton.SetActive(false);
                    UILinker.purchaseProduct.SetActive(false);

                }
            });
        }

        // Opens the motorbike list, which also shows tabs 1 to 4 and applies camera preset 1.
        UI_OnMotorbikeClick();
    }

    /// <summary>
    /// Tab 0 is never animated here, matching ShowInside, which never moves it.
    /// </summary>
    protected new void Update() {
        base.Update();

        for(int i = 1; i < BOTTOM_SIZE; i++) {
            UI_bottoms[i].Update();
        }
        for(int i = 0; i < INSIDE_SIZE; i++) {
            UI_insides[i].Update();
        }
    }
    #endregion

    #region Functions (Private)

    /// <summary>
    /// Turns off touch rotation of the lobby camera while this screen is left; OnReturn turns it
    /// back on.
    /// </summary>
    protected override void OnLeave() {
        base.OnLeave();

        LobbyCameraEffect.instance.touchRotation = false;

    }

    protected override void OnReturn() {
        base.OnReturn();

        LobbyCameraEffect.instance.touchRotation = true;

    }

    /// <summary>
    /// A back with a list open closes it, reselects tab 0 and resets the camera zoom; a back with
    /// no list open leaves for the lobby. Since Start opens the motorbike list, two backs are
    /// needed to leave.
    /// </summary>
    public override void OnBack() {
        base.OnBack();

        // 서브 항목이 있으면
        if(_inside != -1) {

            ShowInside(-1);
            UI_bottoms[0].uiToggle.value = true;

            LobbyCameraEffect.instance.autoTouchRotationZoom.touchZoomRatio = 0.0F;

        }
        else {
            OnQuit();
        }

    }

    /// <summary>
    /// Loads the lobby scene and passes the BGM handle along.
    /// </summary>
    public void OnQuit() {
        // 로비로 돌아감
        UI_Lobby.LoadLevel("Lobby", _BGM);
    }

    /// <summary>
    /// The three tab handlers differ only in the list index they open.
    /// </summary>
    public void UI_OnMotorbikeClick() {
        ShowInside(0);
    }

    public void UI_OnSuitClick() {
        ShowInside(1);
    }

    public void UI_OnHelmetClick() {
        ShowInside(2);
    }

    /// <summary>
    /// The row index and its current page select the data entry itemIndex * 3 + page; row 2 on page
    /// 1 reads entry 7. With page true, clicking a row whose shown variant is already on the stand
    /// advances its page 0, 1, 2, 0 and refreshes the row, so the first click shows a row's bike
    /// and later clicks cycle its variants. With page false the page stays and only the preview is
    /// switched.
    /// </summary>
    public void MotorbikeSelectColorChange(GameObject gameObject, bool page = true) {

        UI_Shop_MotorbikeUILinker uiLinker = gameObject.GetComponent<UI_Shop_MotorbikeUILinker>();

        int page_ = _motorbikePages[uiLinker.itemIndex];

        int dataIndex = uiLinker.itemIndex * 3;

        MotorbikeData data = GameData.instance.motorbikeDatas[dataIndex + page_];
        if(page && data.ID == _motorbikeID) {

            page_++;
            if(page_ >= 3) {
                page_ = 0;
            }

            _motorbikePages[uiLinker.itemIndex] = page_;

            RefreshMotorbikeItem(uiLinker);

            data = GameData.instance.motorbikeDatas[dataIndex + page_];

        }

        // A different ID replaces the preview: the old bike is destroyed, the new one is created
        // with its default tire and placed on the stand, and the rider is re-seated on it.
        if(_motorbikeID != data.ID) {

            // 모터바이크 파괴
            GameObjectTool.Destroy(_motorbike.gameObject);

            _motorbikeID = data.ID;

            _motorbike = GameData.instance.CreateMotorbike(_motorbikeID, data.defaultTireID);

            _motorbike.InitializeShow(Vector3Tool.zero, Vector3Tool.zero, true);
            UI_Lobby.SetMotorbikeStand(_motorbike, motorbikeStand, -0.1F, 0.03F, -0.063F, 3.347f);
            _rider.InitializeShow(_motorbike, RiderController.ShowType.IdleOnly);

        }

    }

    public void UI_OnMotorbikeSelectColorChangeClick(GameObject gameObject) {
        MotorbikeSelectColorChange(gameObject);
    }

    /// <summary>
    /// The bought entry is the row's current variant. The first delegate records the purchase,
    /// keeping its index in PurchaseIndex for the equip delegate, and refreshes the list so the row
    /// shows as owned.
    /// </summary>
    public void UI_OnMotorbikeBuyClick(GameObject gameObject, GameObject button) {

        UI_Shop_MotorbikeUILinker uiLinker = gameObject.GetComponent<UI_Shop_MotorbikeUILinker>();

        int page = _motorbikePages[uiLinker.itemIndex];

        int dataIndex = uiLinker.itemIndex * 3;

        MotorbikeData data = GameData.instance.motorbikeDatas[dataIndex + page];

        int PurchaseIndex = 0;

        BuyProcess("Motorbike", data, button.name, delegate () {

            // The event name joins player level and lower-cased class; level 7 and class "SS" give
            // "lv7_buy_bike_ss".
            IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("lv").Append(GameData.instance.level.value).Append("_buy_bike_").Append(data.class_.ToLower()).ToString());

            PurchaseIndex = GameData.instance.AddPurchaseMotorbike(data.ID, data.defaultEngineOilID, data.defaultTireID);
            UI_insides[0].uiScrollViewHelper.Refresh();

        }, GameData.instance.SavePurchaseMotorbikes, GameData.instance.SaveSelectPurchaseMotorbikeIndex, delegate () {

            // If the player chooses to use the bike, the preview switches to it without cycling
            // the page, and the new purchase index becomes the selected bike and is saved.
            MotorbikeSelectColorChange(gameObject, false);

            GameData.instance.selectPurchaseMotorbikeIndex = -1;

            GameData.instance.selectPurchaseMotorbikeIndex = PurchaseIndex;

            GameData.instance.selectMotorbike.gameObject.SetActive(false);
            GameData.instance.SaveSelectPurchaseMotorbikeIndex();

            AudioController.instance.Play("efx_ui_model_change_01");

        });

    }

    /// <summary>
    /// Rebuilds the rider's suit from the data stored on the clicked row; this changes only the
    /// preview, not the saved selection.
    /// </summary>
    public void UI_OnSuitSelectClick(GameObject gameObject) {

        GameObjectData data = (GameObjectData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        GameData.instance.SetSuitToRider(_rider, GameData.instance.CreateSuit(data.ID));

    }

    /// <summary>
    /// Same flow as the motorbike buy, with AddPurchaseSuit supplying the index and the suit
    /// applied to the preview on equip.
    /// </summary>
    public void UI_OnSuitBuyClick(GameObject gameObject, GameObject button) {

        SuitData data = gameObject.GetComponent<UI_Shop_UILinker>().data as SuitData;

        int PurchaseIndex = 0;

        BuyProcess("Suit", data, button.name, delegate () {

            PurchaseIndex = GameData.instance.AddPurchaseSuit(data.ID);
            UI_insides[1].uiScrollViewHelper.Refresh();

        }, GameData.instance.SavePurchaseSuits, GameData.instance.SaveSelectPurchaseSuitIndex, delegate () {

            UI_OnSuitSelectClick(gameObject);

            GameData.instance.selectPurchaseSuitIndex = -1;

            GameData.instance.selectPurchaseSuitIndex = PurchaseIndex;
            GameData.instance.SaveSelectPurchaseSuitIndex();

            AudioController.instance.Play("efx_ui_suit_change_01");

        });

    }

    /// <summary>
    /// The current helmet object is destroyed before the new one is created and attached to the
    /// preview rider.
    /// </summary>
    public void UI_OnHelmetSelectClick(GameObject gameObject) {

        GameObjectTool.Destroy(_rider.modelOriginal.helmet.gameObject);

        GameObjectData data = (GameObjectData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        GameData.instance.SetHelmetToRider(_rider, GameData.instance.CreateHelmet(data.ID));

    }

    /// <summary>
    /// Same flow as the suit buy, for helmets.
    /// </summary>
    public void UI_OnHelmetBuyClick(GameObject gameObject, GameObject button) {

        HelmetData data = gameObject.GetComponent<UI_Shop_UILinker>().data as HelmetData;

        int PurchaseIndex = 0;

        BuyProcess("Helmet", data, button.name, delegate () {

            PurchaseIndex = GameData.instance.AddPurchaseHelmet(data.ID);
            UI_insides[2].uiScrollViewHelper.Refresh();

        }, GameData.instance.SavePurchaseHelmets, GameData.instance.SaveSelectPurchaseHelmetIndex, delegate () {

            UI_OnHelmetSelectClick(gameObject);

            GameData.instance.selectPurchaseHelmetIndex = -1;

            GameData.instance.selectPurchaseHelmetIndex = PurchaseIndex;
            GameData.instance.SaveSelectPurchaseHelmetIndex();

            AudioController.instance.Play("efx_ui_helmet_change_01");

        });

    }

    /// <summary>
    /// Sets the open list and applies camera preset _inside + 1, then hides every list; with -1
    /// tabs 1 to 4 are hidden too, otherwise they and the chosen list are shown. Hiding all lists
    /// first leaves only one targeted as shown, so the previous list slides out while the new one
    /// slides in.
    /// </summary>
    public void ShowInside(int index) {

        _inside = index;

        cameraEffects[_inside + 1].Update();

        for(int i = 0; i < INSIDE_SIZE; i++) {
            UI_insides[i].show = false;
        }

        if(_inside == -1) {
            for(int i = 1; i < BOTTOM_SIZE; i++) {
                UI_bottoms[i].show = false;
            }
        }
        else {
            for(int i = 1; i < BOTTOM_SIZE; i++) {
                UI_bottoms[i].show = true;
            }
            UI_insides[_inside].show = true;
        }

    }

    /// <summary>
    /// Refreshes the parts of a motorbike row that depend on the chosen variant, read at itemIndex
    /// * 3 + page.
    /// </summary>
    public void RefreshMotorbikeItem(UI_Shop_MotorbikeUILinker uiLinker) {

        int page = _motorbikePages[uiLinker.itemIndex];

        MotorbikeData data = GameData.instance.motorbikeDatas[uiLinker.itemIndex * 3 + page];

        // Title and contents shift by badge width: x -213 with the combined badge, -233 with one
        // badge, -285 with none.
        if(data.newProduct && data.hitProduct) {
            uiLinker.newHitBadge.SetActive(true);
            uiLinker.newBadge.SetActive(false);
            uiLinker.hitBadge.SetActive(false);
            TransformTool.LocalPositionX(uiLinker.title.transform, -213);
            TransformTool.LocalPositionX(uiLinker.contents.transform, -213);
        }
        else if(data.newProduct) {
            uiLinker.newHitBadge.SetActive(false);
            uiLinker.newBadge.SetActive(true);
            uiLinker.hitBadge.SetActive(false);
            TransformTool.LocalPositionX(uiLinker.title.transform, -233);
            TransformTool.LocalPositionX(uiLinker.contents.transform, -233);
        }
        else if(data.hitProduct) {
            uiLinker.newHitBadge.SetActive(false);
            uiLinker.newBadge.SetActive(false);
            uiLinker.hitBadge.SetActive(true);
            TransformTool.LocalPositionX(uiLinker.title.transform, -233);
            TransformTool.LocalPositionX(uiLinker.contents.transform, -233);
        }
        else {
            uiLinker.newHitBadge.SetActive(false);
            uiLinker.newBadge.SetActive(false);
            uiLinker.hitBadge.SetActive(false);
            TransformTool.LocalPositionX(uiLinker.title.transform, -285);
            TransformTool.LocalPositionX(uiLinker.contents.transform, -285);
        }

        if(data.level <= 0) {
            uiLinker.lock_.SetActive(false);
            uiLinker.level.SetActive(false);
        }
        else {
            uiLinker.lock_.SetActive(GameData.instance.level.value < data.level);
            uiLinker.levelLabel.text = StringBuilderTool.empty.Append("LV ").Append(data.level).ToString();
        }

        uiLinker.image.spriteName = data.preshotSpriteName;
        UISpriteData uiSpriteData = uiLinker.image.GetAtlasSprite();
        uiLinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        uiLinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
        uiLinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        uiLinker.image.SetDimensions(0, IMAGE_HEIGHT);

        // The current page's dot is moved to the middle at x 0, with the other two at -16 and 16.
        switch(page) {
            case 0: {
                TransformTool.LocalPositionX(uiLinker.pageNumbers[0], -16);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[1], 0);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[2], 16);
                break;
            }
            case 1: {
                TransformTool.LocalPositionX(uiLinker.pageNumbers[1], -16);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[0], 0);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[2], 16);
                break;
            }
            case 2: {
                TransformTool.LocalPositionX(uiLinker.pageNumbers[1], -16);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[2], 0);
                TransformTool.LocalPositionX(uiLinker.pageNumbers[0], 16);
                break;
            }
        }

        // Owned, free and paid states work as in the suit list, with the advertise button hidden
        // in all three.
        if(GameData.instance.ContainsPurchaseMotorbike(data.ID)) {
            uiLinker.advertiseButton.SetActive(false);
            uiLinker.coinButton.gameObject.SetActive(false);
            uiLinker.oilButton.gameObject.SetActive(false);
            uiLinker.freeButton.SetActive(false);
            uiLinker.purchaseProduct.SetActive(true);
        }
        else if(data.free) {
            uiLinker.advertiseButton.SetActive(false);
            uiLinker.coinButton.gameObject.SetActive(false);
            uiLinker.oilButton.gameObject.SetActive(false);
            uiLinker.freeButton.SetActive(true);
            uiLinker.purchaseProduct.SetActive(false);
        }
        else {

            if(data.coin <= 0) {
                uiLinker.coinButton.isEnabled = false;
                uiLinker.coinIcon.SetActive(false);
                uiLinker.coin.text = null;
            }
            else {
                uiLinker.coinButton.isEnabled = true;
                uiLinker.coinIcon.SetActive(true);
                uiLinker.coin.text = data.coin.ToString("N0");
            }

            if(data.oil <= 0) {
                uiLinker.oilButton.isEnabled = false;
                uiLinker.oilIcon.SetActive(false);
                uiLinker.oil.text = null;
            }
            else {
                uiLinker.oilButton.isEnabled = true;
                uiLinker.oilIcon.SetActive(true);
                uiLinker.oil.text = data.oil.ToString("N0");
            }

            uiLinker.advertiseButton.SetActive(false);
            uiLinker.coinButton.gameObject.SetActive(true);
            uiLinker.oilButton.gameObject.SetActive(true);
            uiLinker.freeButton.SetActive(false);
            uiLinker.purchaseProduct.SetActive(false);

        }

    }

    // data가 구매 대상 데이터
    private void BuyProcess(string eventName, GameObjectData data, string buttonName, Action addPurchaseFunction, Action savePurchaseFunction, Action saveSelectPurchaseIndexFunction, Action selectPurchaseFunction) {

        // The clicked button's GameObject name picks the payment: advertise, oil or free; any
        // other name means coin.
        bool Advertise = false;
        bool Oil = false;
        bool Free = false;

        switch(buttonName) {
            case "Advertise Button": { Advertise = true; break; }
            case "Oil Button": { Oil = true; break; }
            case "Free Button": { Free = true; break; }
        }

        // 해당 항목의 레벨보다 낮으면
        if(GameData.instance.level.value < data.level) {
            // A level requirement above the player's level stops the purchase for every payment
            // type, free and advertise included.
            UI_Popup.ShowOK(
                UI_Popup.DEFAULT_TITLE,
                string.Format(Localization.Get("This product can be purchased from more than {0} levels."), data.level),
                true,
                UI_Popup.DEFAULT_AUTO_CLOSE_TIME
            );
            return;
        }

        // 광고, 무료 구매가 아니면
        if(Advertise == false && Free == false) {

            // 비용 재화 보유량이 부족하면
            if(Oil == false) {
                // Balances are only compared with the price here; nothing is deducted until the
                // player confirms.
                if(GameData.instance.coin.value < data.coin) {
                    UI_Popup.ShowOK(
                        UI_Popup.DEFAULT_TITLE,
                        "Coin is low.", delegate () {

                            // 코인 구매 UI 출력
                            UI.Show<UI_PurchaseCoin>();

                        },
                        true,
                        UI_Popup.DEFAULT_AUTO_CLOSE_TIME
                    );
                    return;
                }
            }
            else {
                if(GameData.instance.oil.value < data.oil) {
                    UI_Popup.ShowOK(
                        UI_Popup.DEFAULT_TITLE,
                        "Oil is low.", delegate () {

                            // 오일 구매 UI 출력
                            UI.Show<UI_PurchaseOil>();

                        },
                        true,
                        UI_Popup.DEFAULT_AUTO_CLOSE_TIME
                    );
                    return;
                }
            }

        }

        // In this popup button "2" is the yes answer; either answer closes the popup.
        UI_Popup.ShowNoYES(
            UI_Popup.DEFAULT_TITLE,
            "Would you like to buy the product?", delegate (UI_Popup ui_Popup1, string button1) {
                if(button1 == "2") {

                    // Purchase runs its work inside PlayerPrefsTool.Save, so the currency
                    // deduction, the purchase record and both saves happen in one save callback,
                    // with the delegates called in the order add, save purchases, save selection
                    // index.
                    Action Purchase = delegate () {

                        PlayerPrefsTool.Save(delegate () {

                            // 광고를 통해서 구입하면
                            if(Advertise) {
                                GameSetting.instance.purchaseMotorbikeAdvertise = true;
                                GameSetting.instance.Save();
                            }
                            // 무료가 아니면
                            else if(Free == false) {
                                // 코인 구입을 통해서 구입하면
                                if(Oil == false) {
                                    IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("use_coin_buy_").Append(eventName.ToLower()).ToString());

                                    GameData.instance.coin.value -= data.coin;
                                }
                                // 오일 구입을 통해서 구입하면
                                else {
                                    IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("use_oil_buy_").Append(eventName.ToLower()).ToString());

                                    GameData.instance.oil.value -= data.oil;
                                }
                            }

                            addPurchaseFunction();
                            savePurchaseFunction();
                            saveSelectPurchaseIndexFunction();

                            return true;
                        });

                        // The sound and completion popup follow the save; the equip question
                        // appears only after the completion popup is confirmed.
                        AudioController.instance.Play(PURCHASE_AUDIO_ID);

                        UI_Popup.ShowOK(
                            UI_Popup.DEFAULT_TITLE,
                            "Products have completed the purchase.", delegate () {
                                UI_Popup.ShowNoYES(
                                    UI_Popup.DEFAULT_TITLE,
                                    "Would you like to use this product, right?", delegate (UI_Popup ui_Popup2, string button2) {
                                        if(button2 == "2") {
                                            // 선택 항목을 변경한다.
                                            selectPurchaseFunction();
                                        }
                                        ui_Popup2.Close();

                                        // The reward event is set whether or not the player equips
                                        // the item; motorbikes use their class, as in "S class
                                        // motorbike first purchase", other items give "Suit first
                                        // purchase" or "Helmet first purchase".
                                        GameData.instance.SetRewardEvent(eventName == "Motorbike" ? string.Format("{0} class motorbike first purchase", data.class_) : string.Format("{0} first purchase", eventName));
                                    },
                                    true
                                );
                            },
                            true,
                            UI_Popup.DEFAULT_AUTO_CLOSE_TIME
                        );

                    };

                    // Picks the security sum data by event name; any name not matched falls
                    // through to the helmet data.
                    SecurityManager.SumData sumData = null;

                    if(eventName == "Motorbike") {
                        sumData = SecurityManager.motorbikeSumData;
                    }
                    else if(eventName == "Rider") {
                        sumData = SecurityManager.riderSumData;
                    }
                    else if(eventName == "Suit") {
                        sumData = SecurityManager.suitSumData;
                    }
                    else {
                        sumData = SecurityManager.helmetSumData;
                    }

                    // A raised warning shows the warning popup instead of buying.
                    if(sumData.warning) {
                        SecurityManager.ShowWarningPopup();
                    }
                    else if(Advertise) {

                        IGAWorksHelper.instance.AdbrixRetention("ad_touch_enter_shop_motorbike");

                        // For advertise purchases the item is granted only when the rewarded video
                        // reports Complete; any other result ends without buying.
                        UI_Advertise.Show(UI_Advertise.Type.UnityAds, "rewardedVideo", false, delegate (UI_Advertise.Result result) {

                            if(result != UI_Advertise.Result.Complete) return;

                            PlayerPrefsTool.Save(delegate () {

                                Purchase();

                                return true;
                            });

                        });
                    }
                    else {
                        Purchase();
                    }
                }
                ui_Popup1.Close();
            },
            true
        );

    }

    #endregion

    #region Static Functions (Public)

    /// <summary>
    /// Maps the slider value onto MOTORBIKE_PERFORMANCE_COLOR at (value - 0) / 1.4, so a full bar
    /// uses about 0.71 of the range and a half bar about 0.36.
    /// </summary>
    public static void SetMotorbikePerformanceSlider(UISlider slider) {
        slider.foregroundWidget.color = MOTORBIKE_PERFORMANCE_COLOR.Lerp((slider.value - MOTORBIKE_PERFORMANCE_COLOR_BEGIN) / MOTORBIKE_PERFORMANCE_COLOR_DIV);
    }

    /// <summary>
    /// "C" and any unrecognized class, null included, share the C class color.
    /// </summary>
    public static Color GetMotorbikeClassColor(string class_) {
        switch(class_) {
            case "C": default: return MOTORBIKE_C_CLASS_COLOR;
            case "B": return MOTORBIKE_B_CLASS_COLOR;
            case "A": return MOTORBIKE_A_CLASS_COLOR;
            case "S": return MOTORBIKE_S_CLASS_COLOR;
            case "SS": return MOTORBIKE_SS_CLASS_COLOR;
        }
    }

    #endregion

}
