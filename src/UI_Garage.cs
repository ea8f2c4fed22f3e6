/*
 * Runs the garage screen, where the player picks among the motorbikes, suits and helmets they own
 * while the chosen bike and rider stand on a display stand. Start builds three scroll lists, one
 * per owned category, and each list draws its rows through a binding callback that reads GameData.
 * Clicking a category opens its inside panel through ShowInside, which also applies a matching
 * camera effect. Clicking a row's select button saves the new index and refreshes that list so the
 * highlight moves. The field _inside records which panel is open, and OnBack uses it to decide
 * between closing the panel and leaving for the lobby.
 */
using UnityEngine;

public class UI_Garage : UI_BasicMonitor {
    public Light light;
    public string audioID;
    public Transform motorbikeStand;
    AudioObject _BGM;
    public Color TITLE_FRAME_COLOR = ColorTool.IntColor(48, 143, 203);
    public int IMAGE_HEIGHT = 100;
    /// <summary>
    /// Indexed by _inside + 1, so slot 0 is used when no panel is open and slots 1 to 3 go with
    /// panels 0 to 2.
    /// </summary>
    public UI_Shop.CameraEffect[] cameraEffects = new UI_Shop.CameraEffect[4];
    public UI_Shop.Bottom[] UI_bottoms = new UI_Shop.Bottom[BOTTOM_SIZE];
    public UI_Shop.Inside[] UI_insides = new UI_Shop.Inside[INSIDE_SIZE];
    /// <summary>
    /// -1 means no inside panel is open; 0, 1 and 2 select the motorbike, suit and helmet panels.
    /// </summary>
    int _inside = -1;

    /// <summary>
    /// These are static, so C# sets them before any instance exists, which lets the array field
    /// initializers above use them as lengths.
    /// </summary>
    public static readonly int BOTTOM_SIZE = 5;
    public static readonly int INSIDE_SIZE = 3;
    public static readonly Vector3 HIDE_BOTTOM_POSITION_OFFSET = new Vector3(-142f, 0f, 0f);
    public static readonly Vector3 HIDE_INSIDE_POSITION_OFFSET = new Vector3(-700f, 0f, 0f);
    public static readonly float UI_FADE_POSITION_TIME = 0.06f;

    protected void Awake() {
        base.Awake();
        // Back goes to OnBack, which may only close a panel, while quit goes straight to the
        // lobby.
        UI_Top.Show("GARAGE", TITLE_FRAME_COLOR, OnBack, OnQuit, this, true);
    }

    protected void Start() {
        base.Start();
        GameEnvironment.instance.light = light;
        // Applies the no-panel camera effect first; UI_OnMotorbikeClick at the end of Start then
        // switches to slot 1.
        cameraEffects[0].Update();
        if (!string.IsNullOrEmpty(audioID)) {
            _BGM = AudioController.instance.Play(audioID);
        }

        MotorbikeController motorbike = GameData.instance.selectMotorbike;
        motorbike.InitializeShow(Vector3Tool.zero, Vector3Tool.zero, true);
        UI_Lobby.SetMotorbikeStand(motorbike, motorbikeStand, -0.1f, 0.03f, -0.063f, 3.347f);
        // The rider is set up after the bike because it is handed the bike to show with.
        GameData.instance.selectRider.InitializeShow(motorbike, RiderController.ShowType.IdleOnly);

        foreach (UI_Shop.Bottom bottom in UI_bottoms) {
            bottom.Initialize(false);
        }
        foreach (UI_Shop.Inside inside in UI_insides) {
            inside.Initialize(false);
        }

        // Each category button shows its localized name and the number owned, e.g. "(3)" for three
        // purchased motorbikes.
        UI_bottoms[2].label.text = StringBuilderTool.empty.Append(Localization.Get("MOTORBIKE")).Append(" (").Append(GameData.instance.purchaseMotorbikes.Count).Append(')').ToString();
        UI_bottoms[3].label.text = StringBuilderTool.empty.Append(Localization.Get("SUIT")).Append(" (").Append(GameData.instance.purchaseSuits.Count).Append(')').ToString();
        UI_bottoms[4].label.text = StringBuilderTool.empty.Append(Localization.Get("HELMET")).Append(" (").Append(GameData.instance.purchaseHelmets.Count).Append(')').ToString();

        // The callback runs for each row the list fills; linker.itemIndex picks the purchased
        // entry, so it must stay below the count passed here.
        UI_insides[0].uiScrollViewHelper.Initialize(GameData.instance.purchaseMotorbikes.Count, (UIScrollViewHelperUILinker uiLinker) => {
            UI_Shop_MotorbikeUILinker linker = uiLinker as UI_Shop_MotorbikeUILinker;
            GameData.PurchaseMotorbike purchase = GameData.instance.purchaseMotorbikes[linker.itemIndex];
            MotorbikeData data = purchase.data;

            // Only the saved selection gets the highlight, and its image and select buttons are
            // disabled so it cannot be picked again.
            bool selected = GameData.instance.selectPurchaseMotorbikeIndex == linker.itemIndex;
            linker.select.SetActive(selected);
            linker.imageButton.isEnabled = !selected;
            linker.selectButton.isEnabled = !selected;

            linker.title.text = data.fullName;
            linker.contents.text = StringBuilderTool.empty.Append(data.engineType).Append("   Front Tire ").Append(data.frontTireType).Append("   Rear Tire ").Append(data.rearTireType).ToString();
            SetPreshotImage(linker.image, data.preshotSpriteName);

            linker.classGuide.color = UI_Shop.GetMotorbikeClassColor(data.class_);
            linker.class_.color = linker.classGuide.color;
            linker.class_.text = data.class_;

            float oilRatio = purchase.engineOilConditionRatio;
            float tireRatio = purchase.tireConditionRatio;
            // Each item stat is the oil bonus scaled by oil condition plus the tire bonus scaled
            // by tire condition; e.g. oil speed 10 at ratio 0.5 and tire speed 4 at ratio 1 give
            // 9.
            float itemSpeed = purchase.engineOilData.speed * oilRatio + purchase.tireData.speed * tireRatio;
            float itemTorque = purchase.engineOilData.torque * oilRatio + purchase.tireData.torque * tireRatio;
            float itemCurve = purchase.engineOilData.curve * oilRatio + purchase.tireData.curve * tireRatio;
            float itemBrake = purchase.engineOilData.brake * oilRatio + purchase.tireData.brake * tireRatio;

            float baseValue = data.speed;
            float nowValue = baseValue + data.GetUpgradeValue(data.upgradeSpeed, purchase.upgradeSpeedLevel, true);
            float nowRealValue = nowValue + itemSpeed;
            // Three sliders are stacked: base, base plus upgrade, and base plus upgrade plus
            // items, each divided by the shared maximum; e.g. base 200, upgrade 20, items 9 fill
            // 200, 220 and 229 of MAX_SPEED.
            linker.speedItem.value = nowRealValue / UI_Shop.MAX_SPEED;
            linker.speedUpgrade.value = nowValue / UI_Shop.MAX_SPEED;
            linker.speed.value = baseValue / UI_Shop.MAX_SPEED;
            UI_Shop.SetMotorbikePerformanceSlider(linker.speed);
            // The mile conversion comes after the sliders are set, so the bars always use the
            // source unit and only the printed number changes.
            if (GameSetting.instance.speedUnit == GameSetting.SpeedUnit.MPH) {
                nowValue = GameEnvironment.instance.fkm_to_mile(nowValue);
                nowRealValue = GameEnvironment.instance.fkm_to_mile(nowRealValue);
            }
            linker.speedValue.text = SingleTool.ToStringN_(nowRealValue);
            linker.speedUnit.text = GameEnvironment.instance.localizeSpeedUnit;

            baseValue = data.torque;
            nowValue = baseValue + data.GetUpgradeValue(data.upgradeTorque, purchase.upgradeTorqueLevel, true);
            nowRealValue = nowValue + itemTorque;
            linker.torqueItem.value = nowRealValue / UI_Shop.MAX_TORQUE;
            linker.torqueUpgrade.value = nowValue / UI_Shop.MAX_TORQUE;
            linker.torque.value = baseValue / UI_Shop.MAX_TORQUE;
            UI_Shop.SetMotorbikePerformanceSlider(linker.torque);
            linker.torqueValue.text = SingleTool.ToStringN_(nowRealValue);

            // Curve values, including the item part, are divided by SHOW_CURVE_DIV before being
            // scaled by MAX_CURVE and printed.
            baseValue = data.curve / UI_Shop.SHOW_CURVE_DIV;
            nowValue = baseValue + data.GetUpgradeValue(data.upgradeCurve, purchase.upgradeCurveLevel, true) / UI_Shop.SHOW_CURVE_DIV;
            nowRealValue = nowValue + itemCurve / UI_Shop.SHOW_CURVE_DIV;
            linker.curveItem.value = nowRealValue / UI_Shop.MAX_CURVE;
            linker.curveUpgrade.value = nowValue / UI_Shop.MAX_CURVE;
            linker.curve.value = baseValue / UI_Shop.MAX_CURVE;
            UI_Shop.SetMotorbikePerformanceSlider(linker.curve);
            linker.curveValue.text = SingleTool.ToStringN_(nowRealValue);

            baseValue = data.brake;
            nowValue = baseValue + data.GetUpgradeValue(data.upgradeBrake, purchase.upgradeBrakeLevel, true);
            nowRealValue = nowValue + itemBrake;
            linker.brakeItem.value = nowRealValue / UI_Shop.MAX_BRAKE;
            linker.brakeUpgrade.value = nowValue / UI_Shop.MAX_BRAKE;
            linker.brake.value = baseValue / UI_Shop.MAX_BRAKE;
            UI_Shop.SetMotorbikePerformanceSlider(linker.brake);
            linker.brakeValue.text = SingleTool.ToStringN_(nowRealValue);
        }, GameData.instance.selectPurchaseMotorbikeIndex <= 0 ? 0 : GameData.instance.selectPurchaseMotorbikeIndex - 1);

        UI_insides[1].uiScrollViewHelper.Initialize(GameData.instance.purchaseSuits.Count, (UIScrollViewHelperUILinker uiLinker) => {
            UI_Shop_UILinker linker = uiLinker as UI_Shop_UILinker;
            SuitData data = GameData.instance.suitDatas[GameData.instance.purchaseSuits[linker.itemIndex].dataIndex];

            bool selected = GameData.instance.selectPurchaseSuitIndex == linker.itemIndex;
            linker.select.SetActive(selected);
            linker.imageButton.isEnabled = !selected;
            linker.selectButton.isEnabled = !selected;

            linker.title.text = data.fullName;
            linker.contents.text = data.contents1;
            SetPreshotImage(linker.image, data.preshotSpriteName);
        }, GameData.instance.selectPurchaseSuitIndex <= 0 ? 0 : GameData.instance.selectPurchaseSuitIndex - 1);

        UI_insides[2].uiScrollViewHelper.Initialize(GameData.instance.purchaseHelmets.Count, (UIScrollViewHelperUILinker uiLinker) => {
            UI_Shop_UILinker linker = uiLinker as UI_Shop_UILinker;
            HelmetData data = GameData.instance.helmetDatas[GameData.instance.purchaseHelmets[linker.itemIndex].dataIndex];

            bool selected = GameData.instance.selectPurchaseHelmetIndex == linker.itemIndex;
            linker.select.SetActive(selected);
            linker.imageButton.isEnabled = !selected;
            linker.selectButton.isEnabled = !selected;

            linker.title.text = data.fullName;
            linker.contents.text = data.contents1;
            SetPreshotImage(linker.image, data.preshotSpriteName);
        }, GameData.instance.selectPurchaseHelmetIndex <= 0 ? 0 : GameData.instance.selectPurchaseHelmetIndex - 1);

        // Starts with the motorbike panel open.
        UI_OnMotorbikeClick();
    }

    /// <summary>
    /// Sizes the sprite to its atlas size first, then switches to height-based aspect and sets the
    /// height, so the width follows the sprite's own ratio; a 300 by 150 sprite at height 100 ends
    /// up 200 wide.
    /// </summary>
    void SetPreshotImage(UISprite image, string spriteName) {
        image.spriteName = spriteName;
        UISpriteData uiSpriteData = image.GetAtlasSprite();
        image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
        image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        image.SetDimensions(0, IMAGE_HEIGHT);
    }

    protected void Update() {
        base.Update();
        // Bottom 0 is skipped here and in ShowInside; only bottoms 1 to 4 and every inside panel
        // are updated each frame.
        for (int i = 1; i < BOTTOM_SIZE; i++) {
            UI_bottoms[i].Update();
        }
        for (int i = 0; i < INSIDE_SIZE; i++) {
            UI_insides[i].Update();
        }
    }

    protected override void OnLeave() {
        base.OnLeave();
        // Touch rotation is turned off while this monitor is left and turned back on when it
        // returns.
        LobbyCameraEffect.instance.touchRotation = false;
    }

    protected override void OnReturn() {
        base.OnReturn();
        LobbyCameraEffect.instance.touchRotation = true;
    }

    public override void OnBack() {
        base.OnBack();
        // With a panel open, back only closes it, turns bottom 0's toggle back on and resets the
        // touch zoom; a second back then quits.
        if (_inside != -1) {
            ShowInside(-1);
            UI_bottoms[0].uiToggle.value = true;
            LobbyCameraEffect.instance.autoTouchRotationZoom.touchZoomRatio = 0f;
        } else {
            OnQuit();
        }
    }

    public void OnQuit() {
        // Passes the music started in Start, which stays null when audioID was empty.
        UI_Lobby.LoadLevel("Lobby", _BGM);
    }

    public void UI_OnMotorbikeClick() {
        ShowInside(0);
    }

    public void UI_OnSuitClick() {
        ShowInside(1);
    }

    public void UI_OnHelmetClick() {
        ShowInside(2);
    }

    public void UI_OnMotorbikeSelectClick(GameObject gameObject) {
        UI_Shop_MotorbikeUILinker linker = gameObject.GetComponent<UI_Shop_MotorbikeUILinker>();
        // The index is saved immediately, then the bike and rider are rebuilt on the stand with
        // the same steps as Start.
        GameData.instance.selectPurchaseMotorbikeIndex = linker.itemIndex;
        GameData.instance.SaveSelectPurchaseMotorbikeIndex();
        MotorbikeController motorbike = GameData.instance.selectMotorbike;
        motorbike.InitializeShow(Vector3Tool.zero, Vector3Tool.zero, true);
        UI_Lobby.SetMotorbikeStand(motorbike, motorbikeStand, -0.1f, 0.03f, -0.063f, 3.347f);
        GameData.instance.selectRider.InitializeShow(motorbike, RiderController.ShowType.IdleOnly);
        // Refresh makes the list run the binding callback again, so the highlight and disabled
        // buttons follow the new selection.
        UI_insides[0].uiScrollViewHelper.Refresh();
    }

    public void UI_OnSuitSelectClick(GameObject gameObject) {
        UI_Shop_UILinker linker = gameObject.GetComponent<UI_Shop_UILinker>();
        GameData.instance.selectPurchaseSuitIndex = linker.itemIndex;
        GameData.instance.SaveSelectPurchaseSuitIndex();
        UI_insides[1].uiScrollViewHelper.Refresh();
    }

    public void UI_OnHelmetSelectClick(GameObject gameObject) {
        UI_Shop_UILinker linker = gameObject.GetComponent<UI_Shop_UILinker>();
        GameData.instance.selectPurchaseHelmetIndex = linker.itemIndex;
        GameData.instance.SaveSelectPurchaseHelmetIndex();
        UI_insides[2].uiScrollViewHelper.Refresh();
    }

    /// <summary>
    /// Accepts -1 to close all panels or 0 to 2 to open one; any other value goes past the camera
    /// effect or panel arrays.
    /// </summary>
    public void ShowInside(int index) {
        _inside = index;
        // Every inside panel is hidden first, so at most one is shown after the call.
        cameraEffects[_inside + 1].Update();
        for (int i = 0; i < INSIDE_SIZE; i++) {
            UI_insides[i].show = false;
        }
        if (_inside == -1) {
            for (int i = 1; i < BOTTOM_SIZE; i++) {
                UI_bottoms[i].show = false;
            }
        }
        if (_inside != -1) {
            for (int i = 1; i < BOTTOM_SIZE; i++) {
                UI_bottoms[i].show = true;
            }
            UI_insides[_inside].show = true;
        }
    }
}
