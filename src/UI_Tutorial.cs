/*
 * Runs a step-by-step guide from an array of Order entries. Each step focuses a screen rectangle
 * and shows a message bubble at a set position. It then waits for either the next button or a
 * click on a named button before moving on, and closes after the last step. Start and OnClose
 * record start and end events through IGAWorksHelper.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Tutorial : UI_BasicMonitor {
    //--------------------------------------------------
    // 설정할 수 있습니다

    public static readonly string ICON_NAME = "Image - Explain Rider (256)";
    public static readonly int ICON_HEIGHT = 80;
    
    public static UI_Tutorial Show(params Order[] orders) {
        // The orders are set after the show call returns, and Start needs them to be in place
        // before it shows the first step.
        UI_Tutorial ui = Show<UI_Tutorial>();
        ui._orders = orders;
        return ui;
    }

    protected void Awake() {
        base.Awake();

        instance = this;
    }

    protected void Start() {
        base.Start();

        IGAWorksHelper.instance.AdbrixFirstTimeExperience("start_tutorial");
        ShowNextOrder();
    }

    public override void OnBack() {
        base.OnBack();

        // Only steps without a button target advance here; the message bubble's callback also
        // routes into this method.
        if (_nextEnable) {
            ShowNextOrder();
        }
    }

    protected override void OnClose() {
        base.OnClose();

		IGAWorksHelper.instance.AdbrixFirstTimeExperience("end_tutorial");
	}

    private void ShowNextOrder() {
        Order order;
        // The index starts at -1, so the first call shows step 0; running past the end, or an
        // empty array, closes the tutorial.
        if (++_orderIndex >= _orders.Length) {
            Close();
            return;
        }
        order = _orders[_orderIndex];

        UIButton txt_uiButton = null;
        if (order.uiButton != null) {
            txt_uiButton = GameObjectTool.Find<UIButton>(order.uiButton);
            if (txt_uiButton != null) {
                UIButton requireUIButton = txt_uiButton;
                EventDelegate EventButtonClick = null;
                // The delegate is declared null first so the lambda can refer to itself. It
                // removes itself before advancing, so one click on the target button moves exactly
                // one step.
                EventButtonClick = new EventDelegate(() => {
                    EventDelegate.Remove(requireUIButton.onClick, EventButtonClick);
                    ShowNextOrder();
                });
                EventDelegate.Add(requireUIButton.onClick, EventButtonClick);
            }
        }

        UI_focus.Focus(order.focusRect, order.focusThrough);
        if (!UI.IsNullOrClose(_ui_Message)) {
            _ui_Message.Close();
        }
        _ui_Message = UI_Message.Show(this, ICON_NAME, ICON_HEIGHT, order.messageContents, order.messagePointPosition, order.messagePointPositionRatio, delegate(UI_Message ui_Message, string button) {
            OnBack();
        }, order.messageLimitWidth);
        _ui_Message.transform.localPosition = order.messagePosition;
        // A step whose button name is null or not found falls back to the next button.
        if (txt_uiButton == null) {
            _nextEnable = true;
            UI_nextButton.SetActive(true);
        } else {
            _nextEnable = false;
            UI_nextButton.SetActive(false);
        }
    }

    public class Order {
        public Rect focusRect = new Rect();
        public string uiButton;
        public bool focusThrough;
        public string messageContents;
        public int messageLimitWidth = -1;
        public UI_Message.PointPosition messagePointPosition;
        public float messagePointPositionRatio;
        public Vector3 messagePosition = Vector3Tool.zero;

        public Order(string uiButton, Rect focusRect, bool focusThrough, string messageContents, UI_Message.PointPosition messagePointPosition, float messagePointPositionRatio, int messageLimitWidth, Vector3 messagePosition) {
            this.uiButton = uiButton;
            this.focusRect = focusRect;
            this.focusThrough = focusThrough;
            this.messageContents = messageContents;
            this.messagePointPosition = messagePointPosition;
            this.messagePointPositionRatio = messagePointPositionRatio;
            this.messageLimitWidth = messageLimitWidth;
            this.messagePosition = messagePosition;
        }
    }

    //--------------------------------------------------
    // 수정금지

    public static UI_Tutorial instance;

    public UI_Focus UI_focus;
    public GameObject UI_nextButton;

    private Order[] _orders;
    /// <summary>
    /// Index of the step on screen; ShowNextOrder increments it before reading.
    /// </summary>
    private int _orderIndex = -1;
    private UI_Message _ui_Message;
    private bool _nextEnable = true;
}
