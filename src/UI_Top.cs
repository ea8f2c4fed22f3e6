/*
 * Drives a top bar that shows a title and the player's level, coin, oil and helmet counts, read
 * from GameData.instance. The Show overloads store the quit flag in a static before calling
 * UI.Show, and Awake copies it into the instance. OnEnable caches every count, and Update polls
 * the counts each frame. When a count changes, Update refreshes its label, restarts its tween,
 * plays a sound for the three currencies and flags a relayout. UpdateUIPosition lays the counters
 * out right to left and sizes the background frame to their total width.
 */
using System;
using UnityEngine;

public class UI_Top : MonoBehaviour {
    //--------------------------------------------------
    // 설정할 수 있습니다

    public Vector3 INFORMATION_BASE_POSITION = new Vector3(560, 330, 0);
    /// <summary>
    /// Added to the summed item widths to give the background frame width.
    /// </summary>
    public int INFORMATION_FRAME_WIDTH_OFFSET = 140;
    /// <summary>
    /// UpdateUIPositionItem overwrites x with the item width, so only y and z reach the collider
    /// size.
    /// </summary>
    public Vector3 INFORMATION_BUTTON_SIZE = new Vector3(0, 60, 0);
    public float INFORMATINO_CAMERA_ICON_WIDTH;
    public float INFORMATINO_QUIT_ICON_WIDTH;
    public float INFORMATION_ITEM_SORT_SECTION_SPACE = 35;
    public float INFORMATION_ITEM_SORT_SPACE = 10;
    public float INFORMATION_LEVEL_TITLE_SPACE = 5;

    public enum TitleFrameColor {
        Purple, Red, Blue
    }

    public string title {
        get { return UI_titleLabel.text; }
        set {
            // The label is assigned before the test, so a null or empty title is still written and
            // the bar shows the line frame in place of the title block.
            if (string.IsNullOrEmpty(UI_titleLabel.text = value)) {
                UI_title.SetActive(false);
                UI_lineFrame.SetActive(true);
            } else {
                UI_title.SetActive(true);
                UI_lineFrame.SetActive(false);
            }
        }
    }

    /// <summary>
    /// This overload leaves the title frame's sprite and color as they already are.
    /// </summary>
    public static UI_Top Show(string title, Action onBackClick, Action onQuitClick, MonoBehaviour parent, bool quit = true) {
        __quit = quit;

        UI_Top ui = UI.Show<UI_Top>(parent);
        ui._onBackClick = onBackClick;
        ui._onQuitClick = onQuitClick;
        ui.title = title;

        return ui;
    }

    public static UI_Top Show(string title, Color titleFrameColor, Action onBackClick, Action onQuitClick, MonoBehaviour parent, bool quit = true) {
        __quit = quit;

        UI_Top ui = UI.Show<UI_Top>(parent);
        ui.UI_titleFrame.color = titleFrameColor;
        ui._onBackClick = onBackClick;
        ui._onQuitClick = onQuitClick;
        ui.title = title;

        return ui;
    }

    public static UI_Top Show(string title, TitleFrameColor titleFrameColor, Action onBackClick, Action onQuitClick, MonoBehaviour parent, bool quit = true) {
        __quit = quit;

        UI_Top ui = UI.Show<UI_Top>(parent);
        // A value outside the three members leaves the sprite unchanged; the tint is reset to
        // white in every case.
        switch (titleFrameColor) {
            case TitleFrameColor.Purple: ui.UI_titleFrame.spriteName = "Rectangle Top Frame (Purple)"; break;
            case TitleFrameColor.Red: ui.UI_titleFrame.spriteName = "Rectangle Top Frame (Red)"; break;
            case TitleFrameColor.Blue: ui.UI_titleFrame.spriteName = "Rectangle Top Frame (Blue)"; break;
        }
        ui.UI_titleFrame.color = ColorTool.white;
        ui._onBackClick = onBackClick;
        ui._onQuitClick = onQuitClick;
        ui.title = title;

        return ui;
    }

    public void Awake() {
        // Reads the value left by the most recent Show, or the default true if no Show has run.
        _quit = __quit;
    }

    public void OnEnable() {
        if (_quit == false) {
            UI_informationQuitButton.gameObject.SetActive(false);
            UI_informationQuitIcon.gameObject.SetActive(false);
        }

        _level = GameData.instance.level.value;
        UI_informationLevelLabel.text = _level.ToString("N0");
        _coin = GameData.instance.coin.value;
        UI_informationCoinLabel.text = _coin.ToString("N0");
        _oil = GameData.instance.oil.value;
        UI_informationOilLabel.text = _oil.ToString("N0");
        // The charge is refreshed before the helmet count is cached. Any change UpdateCharge makes
        // to the count is then already in _helmet, so the first Update does not replay the helmet
        // tween and sound.
        UpdateHelmetCharge(true);
        _helmet = GameData.instance.helmet.value;
        UI_informationHelmetLabel.text = _helmet.ToString("N0");

        UpdateUIPosition();
    }

    public void Update() {
        // Cleared first because the counter checks below and UpdateHelmetCharge can all set it
        // this frame; the layout then runs at most once, at the end.
        _updateUIPosition = false;

        if (_level != GameData.instance.level.value) {
            _level = GameData.instance.level.value;
            UI_informationLevelLabel.text = _level.ToString("N0");
            UI_informationUserTweener.ResetToBeginning();
            UI_informationUserTweener.PlayForward();
            _updateUIPosition = true;
        }
        
        if (_coin != GameData.instance.coin.value) {
            _coin = GameData.instance.coin.value;
            UI_informationCoinLabel.text = _coin.ToString("N0");
            UI_informationCoinTweener.ResetToBeginning();
            UI_informationCoinTweener.PlayForward();
            AudioController.instance.Play("efx_ui_coin_01");
            _updateUIPosition = true;
        }

        if (_oil != GameData.instance.oil.value) {
            _oil = GameData.instance.oil.value;
            UI_informationOilLabel.text = _oil.ToString("N0");
            UI_informationOilTweener.ResetToBeginning();
            UI_informationOilTweener.PlayForward();
            AudioController.instance.Play("efx_ui_oil_01");
            _updateUIPosition = true;
        }

        // A changed helmet count forces an immediate charge refresh; otherwise the refresh is
        // throttled by _updateHelmetChargeTimeCount.
        if (_helmet != GameData.instance.helmet.value) {
            _helmet = GameData.instance.helmet.value;
            UI_informationHelmetLabel.text = _helmet.ToString("N0");
            UI_informationHelmetTweener.ResetToBeginning();
            UI_informationHelmetTweener.PlayForward();
            AudioController.instance.Play("efx_ui_helmet_change_01");
            _updateUIPosition = true;
            UpdateHelmetCharge(true);
        } else {
            UpdateHelmetCharge();
        }

        if (_updateUIPosition) {
            UpdateUIPosition();
        }
    }

    /// <summary>
    /// Gizmo drawing runs in the editor, so ticking updateUIPosition in the Inspector reruns the
    /// layout once and clears the box.
    /// </summary>
    protected void OnDrawGizmos() {
        if (updateUIPosition) {
            updateUIPosition = false;
            UpdateUIPosition();
        }
    }

    public void UI_OnBackClick() {
        _onBackClick();
    }

    public void UI_OnUserClick() {
        UI.Show<UI_User>(null);
    }
    
    public void UI_OnCameraClick() {
        UI.Show<UI_Capture>(null);
    }
    
    public void UI_OnCoinClick() {
        UI.Show<UI_PurchaseCoin>(null);
    }
    
    public void UI_OnOilClick() {
        UI.Show<UI_PurchaseOil>(null);
    }
    
    public void UI_OnHelmetClick() {
        UI.Show<UI_PurchaseHelmet>(null);
    }

    public void UI_OnQuitClick() {
        _onQuitClick();
    }

    private void UpdateHelmetCharge(bool ignoreUpdate = false) {
        if (ignoreUpdate == false) {
            // Without ignoreUpdate, the work goes ahead only when TimeCount.Update returns true
            // for this frame's delta time.
            if (_updateHelmetChargeTimeCount.Update(CTime.instance.deltaTime) == false) {
                return;
            }
        }
        GameData.instance.helmet.UpdateDayTry();
        // When UpdateCharge returns true, the label shows viewTime in parentheses. Otherwise the
        // label is emptied and a relayout is flagged, which drops the 75-unit slot that
        // UpdateUIPosition reserves for it.
        if (GameData.instance.helmet.UpdateCharge()) {
            UI_informationHelmetChargeTimeLabel.text = StringBuilderTool.empty.Append('(').Append(GameData.instance.helmet.viewTime).Append(')').ToString();
        } else {
            UI_informationHelmetChargeTimeLabel.text = string.Empty;
            _updateUIPosition = true;
        }
    }

    private void UpdateUIPosition() {
        // For each item, its width is subtracted from x and added to frameWidth. The items
        // therefore run from the quit button leftward to the user block, and the quit slot is
        // skipped when _quit is false.
        Vector3 basePosition = INFORMATION_BASE_POSITION;
        float itemWidth;
        float frameWidth = 0;
        if (_quit) {
            itemWidth = UpdateUIPositionItem(basePosition, UI_informationQuitButton, 0, UI_informationQuitIcon, INFORMATINO_QUIT_ICON_WIDTH, 0, null, 0);
            frameWidth += itemWidth;
            basePosition.x -= itemWidth;
        }
        itemWidth = UpdateUIPositionItem(basePosition, UI_informationCameraButton, 0, UI_informationCameraIcon, INFORMATINO_CAMERA_ICON_WIDTH, 0, null, 0);
        frameWidth += itemWidth;
        basePosition.x -= itemWidth;
        // The charge label gets a fixed 75-unit slot. That width is passed to the helmet item as
        // buttonWidthOffset, which widens the helmet collider over the label.
        if (string.IsNullOrEmpty(UI_informationHelmetChargeTimeLabel.text) == false) {
            UI_informationHelmetChargeTimeLabel.transform.localPosition = basePosition;
            itemWidth = 75;
            frameWidth += itemWidth;
            basePosition.x -= itemWidth;
        } else {
            itemWidth = 0;
        }
        itemWidth = UpdateUIPositionItem(basePosition, UI_informationHelmetButton, itemWidth, UI_informationHelmetIcon, UI_informationHelmetIcon.width, 0, UI_informationHelmetLabel, 0);
        frameWidth += itemWidth;
        basePosition.x -= itemWidth;
        // Oil and coin use the helmet icon's width rather than their own, and oil's slot is 7
        // units narrower through iconWidthOffset.
        itemWidth = UpdateUIPositionItem(basePosition, UI_informationOilButton, 0, UI_informationOilIcon, UI_informationHelmetIcon.width, -7, UI_informationOilLabel, 0);
        frameWidth += itemWidth;
        basePosition.x -= itemWidth;
        itemWidth = UpdateUIPositionItem(basePosition, UI_informationCoinButton, 0, UI_informationCoinIcon, UI_informationHelmetIcon.width, 0, UI_informationCoinLabel, 0);
        frameWidth += itemWidth;
        basePosition.x -= itemWidth;
        // The level title's width plus INFORMATION_LEVEL_TITLE_SPACE is reserved as
        // labelWidthOffset, so the title fits inside the user item; the next statement places the
        // title that far left of the level label.
        itemWidth = UpdateUIPositionItem(basePosition, UI_informationUserButton, 0, UI_informationUserIcon, UI_informationUserIcon.width, 0, UI_informationLevelLabel, UI_informationLevelTitle.width + INFORMATION_LEVEL_TITLE_SPACE);
        frameWidth += itemWidth;
        basePosition.x -= itemWidth;
        TransformTool.LocalPositionX(UI_informationLevelTitle.transform, UI_informationLevelLabel.transform.localPosition.x - (UI_informationLevelLabel.width + INFORMATION_LEVEL_TITLE_SPACE));
        UI_informationFrame.width = (int)frameWidth + INFORMATION_FRAME_WIDTH_OFFSET;
    }

    /// <summary>
    /// Places one item leftward from basePosition and returns its width; the icon is always
    /// required and the button must carry a BoxCollider. Example with a label 50 wide, an icon 40
    /// wide, zero offsets and the default spaces of 10 and 35: the label sits at the base and the
    /// width becomes 60. The icon centre goes 80 to the left, then the width grows by 75 to 135.
    /// The button sits 135 to the left, with a collider 135 wide.
    /// </summary>
    private float UpdateUIPositionItem(Vector3 basePosition, Transform button, float buttonWidthOffset, UISprite icon, float iconWidth, float iconWidthOffset, UILabel label, float labelWidthOffset) {
        float sortWidth;
        float itemWidth = 0;
        Vector3 position;
        if (label == null) {
            position = basePosition;
            position.x -= iconWidth / 2;
            icon.transform.localPosition = position;
        } else {
            label.transform.localPosition = basePosition;
            sortWidth = INFORMATION_ITEM_SORT_SPACE + label.width + labelWidthOffset;
            itemWidth = sortWidth;
            position = basePosition;
            position.x -= itemWidth + iconWidth / 2;
            icon.transform.localPosition = position;
        }
        sortWidth = INFORMATION_ITEM_SORT_SECTION_SPACE + iconWidth + iconWidthOffset;
        itemWidth += sortWidth;
        position = basePosition;
        position.x -= itemWidth;
        button.localPosition = position;
        // The cast yields null unless the button has a BoxCollider, and the lines below depend on
        // it.
        BoxCollider collider = button.collider as BoxCollider;
        position = INFORMATION_BUTTON_SIZE;
        position.x = itemWidth + buttonWidthOffset;
        collider.size = position;
        // The centre sits half the width plus half of INFORMATION_ITEM_SORT_SECTION_SPACE to the
        // right of the button, so a width of 135 puts it at 85. The centre's y and z are reset to
        // zero.
        position.x = position.x / 2 + INFORMATION_ITEM_SORT_SECTION_SPACE / 2;
        position.y = 0;
        position.z = 0;
        collider.center = position;
        return itemWidth;
    }

    //--------------------------------------------------
    // 수정금지

    public GameObject UI_title;
    public UISprite UI_titleFrame;
    public UILabel UI_titleLabel;
    public GameObject UI_lineFrame;
    public UISprite UI_informationFrame;
    public UITweener UI_informationUserTweener;
    public Transform UI_informationUserButton;
    public UISprite UI_informationUserIcon;
    public UILabel UI_informationLevelTitle;
    public UILabel UI_informationLevelLabel;
    public UITweener UI_informationCoinTweener;
    public Transform UI_informationCoinButton;
    public UISprite UI_informationCoinIcon;
    public UILabel UI_informationCoinLabel;
    public UITweener UI_informationOilTweener;
    public Transform UI_informationOilButton;
    public UISprite UI_informationOilIcon;
    public UILabel UI_informationOilLabel;
    public UITweener UI_informationHelmetTweener;
    public Transform UI_informationHelmetButton;
    public UISprite UI_informationHelmetIcon;
    public UILabel UI_informationHelmetLabel;
    public UILabel UI_informationHelmetChargeTimeLabel;
    public Transform UI_informationCameraButton;
    public UISprite UI_informationCameraIcon;
    public Transform UI_informationQuitButton;
    public UISprite UI_informationQuitIcon;
    public bool updateUIPosition = false;

    private Action _onBackClick;
    private Action _onQuitClick;
    private bool _quit = true;
    private int _level = -1;
    private int _coin = -1;
    private int _oil = -1;
    private int _helmet = -1;
    private bool _updateUIPosition = false;
    /// <summary>
    /// Created with an interval of 0.5 and advanced by CTime's delta time in UpdateHelmetCharge.
    /// </summary>
    private TimeCount _updateHelmetChargeTimeCount = new TimeCount(0.5f);

    /// <summary>
    /// Carries the quit flag from the static Show overloads to Awake; it is shared by all
    /// instances.
    /// </summary>
    private static bool __quit = true;
}
