/*
 * Shows a modal popup with an optional title, localized contents and a row of buttons, then calls
 * back with a button name or "Close". Show does the per-call setup: it can collapse the backdrop
 * shadow, fills the texts, activates and styles one button slot per non-null label, stores the
 * callback and can schedule an auto close. Start runs afterwards and does all layout from the
 * measured label sizes, stacking title, title line, contents and buttons from the top, then sizing
 * the frame, guide, shadow and button frame around them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Popup : UI_BasicMonitor
{
    //	Const
    public static readonly string DEFAULT_TITLE = "REAL MOTO";
    public static readonly float DEFAULT_AUTO_CLOSE_TIME = 5.0f;
    public static readonly Color DEFAULT_BUTTON_COLOR = ColorTool.IntColor(255, 255, 255, 240);
    public static readonly Color DEFAULT_BUTTON_HIGHLIGHT1_COLOR = ColorTool.IntColor(255, 181, 0, 255);
    public static readonly Color DEFAULT_BUTTON_HIGHLIGHT2_COLOR = ColorTool.IntColor(73, 210, 255, 240);
    public static readonly Color DEFAULT_BUTTON_HIGHLIGHT3_COLOR = ColorTool.IntColor(95, 190, 10, 240);
    public static readonly Color DEFAULT_BUTTON_LABLE_BLACK_COLOR = ColorTool.IntColor(0, 0, 0, 179);
    public static readonly Color DEFAULT_BUTTON_LABLE_WHITE_COLOR = ColorTool.IntColor(255, 255, 255, 240);

    public Vector2 CONTENTS_MAX_SIZE = new Vector2(1100, 310);

    public float FRAME_MIN_WIDTH;
    public float FRAME_WIDTH_SPACE;
    public float TITLE_TOP_SPACE;
    public float TITLE_BOTTOM_SPACE;
    public float TITLE_LINE_TOP_SPACE;
    public float TITLE_LINE_BOTTOM_SPACE;
    public float CONTENTS_TOP_SPACE;
    public float CONTENTS_BOTTOM_SPACE;
    public float BUTTON_FRAME_HEIGHT_OFFSET;
    public float BUTTON_TOP_SPACE;
    public Vector2 BUTTON_SIZE = Vector2Tool.zero;
    public float BUTTON_WIDTH_SPACE;
    public float BUTTON_BOTTOM_SPACE;

    //	Static
    public static UI_Popup ShowOK(string title, string contents, bool shadow, float autoCloseTime = 0)
    {
        return Show(title, contents, new string[1] { "OK" }, new Color[1] { DEFAULT_BUTTON_HIGHLIGHT1_COLOR }, new Color[] { DEFAULT_BUTTON_LABLE_WHITE_COLOR }, delegate (UI_Popup ui_Popup, string button)
        {
            // Buttons report by name, so only a click reported as "1", or a back or auto close,
            // closes this popup.
            if (button == "1" || button == "Close")
            {
                ui_Popup.Close();
            }
        },
        shadow, autoCloseTime);
    }

    public static UI_Popup ShowOK(string title, string contents, Action onClose, bool shadow, float autoCloseTime = 0)
    {
        return Show(title, contents, new string[1] { "OK" }, new Color[1] { DEFAULT_BUTTON_HIGHLIGHT1_COLOR }, new Color[] { DEFAULT_BUTTON_LABLE_WHITE_COLOR }, delegate (UI_Popup ui_Popup, string button)
        {
            if (button == "1" || button == "Close")
            {
                ui_Popup.Close();
                onClose();
            }
        },
        shadow, autoCloseTime);
    }

    // The forms without shadow show it, as every caller that names it does.
    public static UI_Popup ShowOK(string title, string contents, float autoCloseTime)
    {
        return ShowOK(title, contents, true, autoCloseTime);
    }

    public static UI_Popup ShowOK(string title, string contents, Action onClose, float autoCloseTime = 0)
    {
        return ShowOK(title, contents, onClose, true, autoCloseTime);
    }

    /// <summary>
    /// Unlike the other OK forms, closing is left to onButtonClick.
    /// </summary>
    public static UI_Popup ShowOK(string title, string contents, Action<UI_Popup, string> onButtonClick, bool shadow, float autoCloseTime = 0)
    {
        return Show(title, contents, new string[1] { "OK" }, new Color[1] { DEFAULT_BUTTON_HIGHLIGHT1_COLOR }, new Color[] { DEFAULT_BUTTON_LABLE_WHITE_COLOR }, onButtonClick, shadow, autoCloseTime);
    }

    /// <summary>
    /// In the No/Yes forms "No" takes slot 0 and "Yes" slot 1, and the capitalized word marks the
    /// highlighted button: ShowNoYES highlights Yes, ShowNOYes highlights No, ShowNoYes neither;
    /// highlighted buttons get a white label, the rest a black one.
    /// </summary>
    public static UI_Popup ShowNoYes(string title, string contents, Action<UI_Popup, string> onButtonClick, bool shadow)
    {
        return Show(title, contents, new string[2] { "No", "Yes" }, new Color[2] { DEFAULT_BUTTON_COLOR, DEFAULT_BUTTON_COLOR }, new Color[2] { DEFAULT_BUTTON_LABLE_BLACK_COLOR, DEFAULT_BUTTON_LABLE_BLACK_COLOR }, onButtonClick, shadow, 0);
    }

    public static UI_Popup ShowNoYES(string title, string contents, Action<UI_Popup, string> onButtonClick, bool shadow = true)
    {
        return Show(title, contents, new string[2] { "No", "Yes" }, new Color[2] { DEFAULT_BUTTON_COLOR, DEFAULT_BUTTON_HIGHLIGHT1_COLOR }, new Color[2] { DEFAULT_BUTTON_LABLE_BLACK_COLOR, DEFAULT_BUTTON_LABLE_WHITE_COLOR }, onButtonClick, shadow, 0);
    }

    public static UI_Popup ShowNOYes(string title, string contents, Action<UI_Popup, string> onButtonClick, bool shadow)
    {
        return Show(title, contents, new string[2] { "No", "Yes" }, new Color[2] { DEFAULT_BUTTON_HIGHLIGHT1_COLOR, DEFAULT_BUTTON_COLOR }, new Color[2] { DEFAULT_BUTTON_LABLE_WHITE_COLOR, DEFAULT_BUTTON_LABLE_BLACK_COLOR }, onButtonClick, shadow, 0);
    }

    public static UI_Popup Show(string title, string contents, string[] buttons, Color[] buttonColors, Color[] buttonLabelColors, Action<UI_Popup, string> onButtonClick, bool shadow, float autoCloseTime)
    {
        UI_Popup ui_Popup = UI.Show<UI_Popup>();

        if (!shadow)
        {
            // The sprite is shrunk to nothing and moved left by its width while its collider's
            // center moves right by the same width, so the collider stays where it was.
            Vector3 v = new Vector3(ui_Popup.UI_shadow.width, 0, 0);
            TransformTool.LocalPositionX(ui_Popup.UI_shadow.transform, -v.x);
            ui_Popup.UI_shadow.SetDimensions(0, 0);
            (ui_Popup.UI_shadow.collider as BoxCollider).center = v;
        }

        ui_Popup.UI_title.text = title;

        // Only the contents go through Localization; the title is shown as given. This natural
        // size is what Start compares with CONTENTS_MAX_SIZE.
        ui_Popup.UI_contents.text = Localization.Get(contents);
        ui_Popup.UI_contents.AssumeNaturalSize();

        ui_Popup._useButtons.Clear();

        if (buttons != null)
        {
            {
                string button;
                MonoBehaviourLinker uiButton;
                UILabel uiButtonLabel;
                int i = 0, length = buttons.Length;

                // Each label goes to the slot with its own index, so buttons must not outnumber
                // UI_buttons and both color arrays need an entry at every used index. A null label
                // skips its slot without activating it, so {"A", null, "C"} fills slots 0 and 2,
                // which Start places side by side.
                for (; i < length; ++i)
                {
                    button = buttons[i];

                    if (button == null)
                    {
                        continue;
                    }

                    // Each slot links the UIButton at 0, the background UISprite at 1 and the
                    // UILabel at 2.
                    uiButton = ui_Popup.UI_buttons[i];
                    uiButton.monoBehaviours[0].gameObject.SetActive(true);

                    // The first highlight color is shown by swapping to a gradient sprite rather
                    // than tinting, and normalSprite is changed too so the button's states return
                    // to that sprite.
                    if (buttonColors[i] == DEFAULT_BUTTON_HIGHLIGHT1_COLOR)
                    {
                        UIButton button_collider = uiButton.monoBehaviours[0] as UIButton;
                        string button_image_name = "Frame - Round Rectangle Orange Gradient (128)";
                        (uiButton.monoBehaviours[1] as UISprite).spriteName = button_image_name;
                        button_collider.normalSprite = button_image_name;
                    }
                    else
                    {
                        UIButton button_collider = uiButton.monoBehaviours[0] as UIButton;
                        Color button_image_color = buttonColors[i];
                        (uiButton.monoBehaviours[1] as UISprite).color = button_image_color;
                        button_collider.defaultColor = button_image_color;
                    }

                    uiButtonLabel = uiButton.monoBehaviours[2] as UILabel;
                    uiButtonLabel.text = button;
                    uiButtonLabel.color = buttonLabelColors[i];

                    ui_Popup._useButtons.Add(uiButton);
                }
            }
        }

        ui_Popup._onButtonClick = onButtonClick;

        if (autoCloseTime > 0)
        {
            // OnBack runs after the delay and reaches the callback as "Close"; 0 or less disables
            // it.
            ui_Popup.Invoke("OnBack", autoCloseTime);
        }

        return ui_Popup;
    }

    //	Object
    public UISprite UI_shadow;
    public UISprite UI_frame;
    public UISprite UI_frameShadow;
    public UISprite UI_frameGuide;
    public Transform UI_quitButton;

    public UILabel UI_title;
    public UISprite UI_titleLine;
    public UILabel UI_contents;
    public UISprite UI_buttonFrame;
    public MonoBehaviourLinker[] UI_buttons;

    //	Value
    private List<MonoBehaviourLinker> _useButtons = new List<MonoBehaviourLinker>();

    //	Component
    private Action<UI_Popup, string> _onButtonClick;

    //	Unity
    protected void Start()
    {
        base.Start();

        // Width starts at FRAME_MIN_WIDTH and only grows to the widest of title, contents and
        // button row. oversize holds the bottom gap of the last block laid out, added only when
        // another block follows or when the frame is closed off.
        Vector2 size = new Vector2(FRAME_MIN_WIDTH, 0);
        float oversize = 0.0f;
        bool useTitle = !string.IsNullOrEmpty(UI_title.text);
        int useButtonCount = _useButtons.Count;
        int contents_height;
        float width = 0.0f;

        {
            // Contents wider than CONTENTS_MAX_SIZE.x wrap at that width, so a natural 1500
            // becomes 1100 wide and taller; if still taller than CONTENTS_MAX_SIZE.y, the label is
            // fixed to the whole box and the text shrinks to fit.
            if (UI_contents.width > CONTENTS_MAX_SIZE.x)
            {
                UI_contents.overflowMethod = UILabel.Overflow.ResizeHeight;
                UI_contents.SetDimensions((int)CONTENTS_MAX_SIZE.x, 0);
                UI_contents.AssumeNaturalSize();
            }

            if (UI_contents.height > CONTENTS_MAX_SIZE.y)
            {
                UI_contents.overflowMethod = UILabel.Overflow.ShrinkContent;
                UI_contents.SetDimensions((int)CONTENTS_MAX_SIZE.x, (int)CONTENTS_MAX_SIZE.y);
                UI_contents.AssumeNaturalSize();
            }

            contents_height = UI_contents.height - UI_contents.spacingY;

            if (useTitle)
            {
                if (size.x < UI_title.width)
                {
                    size.x = UI_title.width;
                }

                if (size.x < UI_contents.width)
                {
                    size.x = UI_contents.width;
                }

                size.y = UI_title.height + TITLE_BOTTOM_SPACE + TITLE_LINE_TOP_SPACE + UI_titleLine.height + TITLE_LINE_BOTTOM_SPACE + CONTENTS_TOP_SPACE + contents_height;
                oversize = CONTENTS_BOTTOM_SPACE;
            }
            else
            {
                if (size.x < UI_contents.width)
                {
                    size.x = UI_contents.width;
                }

                size.y = contents_height;
                oversize = TITLE_BOTTOM_SPACE;
            }

            if (useButtonCount > 0)
            {
                // A row of n buttons has n-1 gaps: two 200-wide buttons with a 20 gap give 420.
                width = (BUTTON_SIZE.x + BUTTON_WIDTH_SPACE) * useButtonCount - BUTTON_WIDTH_SPACE;

                if (size.x < width)
                {
                    size.x = width;
                }

                size.y += oversize + BUTTON_TOP_SPACE + BUTTON_SIZE.y;
                oversize = BUTTON_BOTTOM_SPACE;
            }
        }

        // Layout walks down from the top edge at half the total height, lowering y by each block's
        // height and gaps in the same order they were summed above.
        Vector2 position = new Vector3(0, size.y / 2);

        {
            if (useTitle)
            {
                UI_title.transform.localPosition = position;
                position.y -= UI_title.height + TITLE_BOTTOM_SPACE + TITLE_LINE_TOP_SPACE;
                UI_titleLine.transform.localPosition = position;
                position.y -= UI_titleLine.height + TITLE_LINE_BOTTOM_SPACE + CONTENTS_TOP_SPACE;
                UI_contents.transform.localPosition = position;
                position.y -= contents_height + CONTENTS_BOTTOM_SPACE;
            }
            else
            {
                UI_contents.transform.localPosition = position;
                position.y -= contents_height + TITLE_BOTTOM_SPACE;
                UI_titleLine.gameObject.SetActive(false);
            }
        }

        Vector2 buttonHalfSize;

        {
            if (useButtonCount > 0)
            {
                // Buttons start at the row's left end, -210 for a 420 row, and step right by width
                // plus gap, to 10 for the second.
                position.x = -width / 2;
                position.y -= BUTTON_TOP_SPACE;

                buttonHalfSize.x = BUTTON_SIZE.x / 2;
                // The collider center and label sit at (half width, minus half height) from the
                // button's position, the middle of a box reaching right and down from that point;
                // the label is 10 smaller each way.
                buttonHalfSize.y = -BUTTON_SIZE.y / 2;

                foreach (MonoBehaviourLinker button in _useButtons)
                {
                    button.monoBehaviours[0].transform.localPosition = position;
                    BoxCollider button_collider = button.monoBehaviours[0].collider as BoxCollider;
                    button_collider.center = buttonHalfSize;
                    button_collider.size = BUTTON_SIZE;
                    (button.monoBehaviours[1] as UISprite).SetDimensions((int)BUTTON_SIZE.x, (int)BUTTON_SIZE.y);
                    button.monoBehaviours[2].transform.localPosition = buttonHalfSize;
                    (button.monoBehaviours[2] as UILabel).SetDimensions((int)(BUTTON_SIZE.x - 10), (int)(BUTTON_SIZE.y - 10));

                    position.x += BUTTON_SIZE.x + BUTTON_WIDTH_SPACE;
                }
            }
            else
            {
                UI_buttonFrame.gameObject.SetActive(false);
            }
        }

        if (size.x < FRAME_MIN_WIDTH)
        {
            size.x = FRAME_MIN_WIDTH;
        }

        {
            // buttonHalfSize is reused for half the content size; the quit button goes to the
            // content area's top-right corner before padding is added.
            position = size / 2;
            buttonHalfSize = position;
            UI_quitButton.localPosition = position;

            size.x += FRAME_WIDTH_SPACE * 2;
            // The frame adds side padding and, vertically, TITLE_TOP_SPACE above plus the last
            // block's bottom gap below.
            size.y += TITLE_TOP_SPACE + oversize;

            if (useTitle)
            {
                UI_titleLine.SetDimensions((int)size.x, UI_titleLine.height);
            }

            position.x = 0;
            // The frame's y is the content top plus TITLE_TOP_SPACE; the guide sits 1 higher and 2
            // larger, and the shadow is offset 5 right and 5 down from the frame.
            position.y += TITLE_TOP_SPACE;
            UI_frame.transform.localPosition = position;
            UI_frame.SetDimensions((int)size.x, (int)size.y);
            position.y += 1;
            UI_frameGuide.transform.localPosition = position;
            UI_frameGuide.SetDimensions((int)(size.x + 2), (int)(size.y + 2));
            position.y -= 1;
            position.x += 5;
            position.y -= 5;
            UI_frameShadow.transform.localPosition = position;
            UI_frameShadow.SetDimensions((int)size.x, (int)size.y);

            if (useButtonCount > 0)
            {
                position.x = 0;
                // This y equals the frame's y minus its height, -(half content height + oversize);
                // the button frame's height covers the row, its top gap, the bottom gap and
                // BUTTON_FRAME_HEIGHT_OFFSET.
                position.y = -(buttonHalfSize.y + oversize);
                UI_buttonFrame.transform.localPosition = position;
                UI_buttonFrame.SetDimensions((int)size.x, (int)(BUTTON_FRAME_HEIGHT_OFFSET + BUTTON_TOP_SPACE + BUTTON_SIZE.y + oversize));
            }
        }
    }

    //	Interface
    public override void OnBack()
    {
        base.OnBack();

        // Once closing, later back presses and a pending auto close are ignored; otherwise the
        // callback gets "Close" and decides whether to close.
        if (isClose)
        {
            return;
        }

        _onButtonClick(this, "Close");
    }

    public void UI_OnButtonClick(GameObject gameObject)
    {
        // The reported object's name is the id the callbacks compare, such as "1" in the OK forms.
        _onButtonClick(this, gameObject.name);
    }

    public void SetContentsColor(Color color)
    {
        UI_contents.color = color;
    }
}
