/*
 * Shows a text message in a padded frame with an optional icon and a pointer placed on one side of
 * the frame. Show creates the instance, sizes or removes the icon and stores the text key, pointer
 * side and ratio, width limit and callback. Start then runs ContentsRefresh, which measures the
 * label and derives the frame, collider, guide, shadow, close button and pointer positions from
 * it. OnBack either closes the message or hands "Close" to the callback.
 */
using UnityEngine;
using System;

public class UI_Message : UI
{
    //	SubClass
    public enum PointPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    //	Const
    public static readonly float DEFAULT_AUTO_CLOSE_TIME = 5.0f;
    public static readonly int ICON_HEIGHT = 35;
    public static readonly float ICON_SPACE = 20.0f;

    public float FRAME_WIDHT_SPACE = 50.0f;
    public float FRAME_HEIGHT_SPACE = 20.0f;
    public Vector2 CLOSE_BUTTON_SPACE = Vector2Tool.zero;
    public string SHOW_AUDIO_ID = "efx_ui_buy_get_10";

    //	Static
    public static UI_Message Show(Component parent, string contents, PointPosition pointPosition, float pointPositionRatio, Action<UI_Message, string> onButtonClick = null, int limitWidth = -1, float autoCloseTime = 0.0f)
    {
        return Show(parent, null, ICON_HEIGHT, contents, pointPosition, pointPositionRatio, onButtonClick, limitWidth, autoCloseTime);
    }

    public static UI_Message Show(Component parent, string icon, int iconHeight, string contents, PointPosition pointPosition, float pointPositionRatio, Action<UI_Message, string> onButtonClick = null, int limitWidth = -1, float autoCloseTime = 0.0f)
    {
        UI_Message ui_Message = UI.Show<UI_Message>(parent);
        ui_Message.UI_icon.spriteName = icon;
        ui_Message._contents = contents;
        UISpriteData atlasSprite;

        // The icon is dropped when no name is given or the atlas has no such sprite; the null
        // UI_icon is what makes ContentsRefresh choose the text-only layout.
        if (icon == null || (atlasSprite = ui_Message.UI_icon.GetAtlasSprite()) == null)
        {
            GameObjectTool.Destroy(ui_Message.UI_icon.gameObject);
            ui_Message.UI_icon = null;
        }
        else
        {
            // Native size with free aspect first fixes the widget's aspect ratio to the sprite's,
            // then BasedOnHeight lets height drive width, so a 70x50 sprite at height 35 ends up
            // about 49 wide.
            ui_Message.UI_icon.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            ui_Message.UI_icon.SetDimensions(atlasSprite.width, atlasSprite.height);
            ui_Message.UI_icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            ui_Message.UI_icon.SetDimensions(0, iconHeight);
        }

        ui_Message._pointPosition = pointPosition;
        ui_Message._pointPositionRatio = pointPositionRatio;
        ui_Message._onButtonClick = onButtonClick;
        ui_Message._limitWidth = limitWidth;

        // OnBack is invoked by name after the delay; the default 0 or any negative value leaves
        // the message open.
        if (autoCloseTime > 0.0f)
        {
            ui_Message.Invoke("OnBack", autoCloseTime);
        }

        return ui_Message;
    }

    //	Object
    public Transform UI_action;
    public UISprite UI_frame;
    public BoxCollider UI_frameBoxCollider;
    public UISprite UI_frameShadow;
    public UISprite UI_frameGuide;
    public Transform UI_point;
    public Transform UI_quitButton;
    public UISprite UI_icon;
    public UILabel UI_contents;

    //	Component
    private bool _start = false;
    private string _contents;
    private PointPosition _pointPosition;
    private float _pointPositionRatio;
    private Action<UI_Message, string> _onButtonClick;
    private int _limitWidth = -1;

    //	Unity
    protected void OnEnable()
    {
        base.OnEnable();

        if (_start)
        {
            ContentsRefresh();
        }
    }

    protected void Start()
    {
        base.Start();

        _start = true;
        ContentsRefresh();
        AudioController.instance.Play(SHOW_AUDIO_ID);
    }

    //	Interface
    public void OnBack()
    {
        if (isClose)
        {
            return;
        }

        // Without a callback the message closes itself; with one, "Close" is passed and closing is
        // left to the callback.
        if (_onButtonClick == null)
        {
            Close();
        }
        else
        {
            _onButtonClick(this, "Close");
        }
    }

    public void ContentsRefresh()
    {
        Vector2 frame_size = Vector2Tool.zero;
        Vector2 frame_half_size;
        Vector2 contents_size = Vector2Tool.zero;

        //	Content
        UI_contents.overflowMethod = UILabel.Overflow.ResizeFreely;
        UI_contents.text = Localization.Get(_contents);
        UI_contents.AssumeNaturalSize();

        // When the natural width exceeds the limit, the label is fixed to that width and grows in
        // height, so a 480-wide text with limit 300 wraps at 300 and gets taller.
        if (_limitWidth != -1 && UI_contents.width > _limitWidth)
        {
            UI_contents.overflowMethod = UILabel.Overflow.ResizeHeight;
            UI_contents.SetDimensions(_limitWidth, 0);
            UI_contents.AssumeNaturalSize();
        }

        contents_size.x = UI_contents.width;
        contents_size.y = UI_contents.height;

        if (UI_icon == null)
        {
            frame_size = contents_size;
            // With no icon the frame matches the text and the label's x is minus half its width,
            // e.g. -100 for a 200-wide label.
            TransformTool.LocalPositionX(UI_contents.transform, -contents_size.x / 2);
        }
        else
        {
            float icon_width = UI_icon.width + ICON_SPACE;
            float icon_height = UI_icon.height;

            // frame_half_size is scratch here, and ICON_SPACE counts as icon width. A 200-wide
            // label with a 35-wide icon gives icon_width 55, label x -72.5, icon x -92.5 and frame
            // width 255.
            frame_half_size.x = -contents_size.x / 2 + (icon_width) / 2;
            TransformTool.LocalPositionX(UI_contents.transform, frame_half_size.x);
            TransformTool.LocalPositionX(UI_icon.transform, frame_half_size.x - ICON_SPACE);

            frame_size.x = icon_width + contents_size.x;
            frame_size.y = (contents_size.y > icon_height) ? contents_size.y : icon_height;
        }

        // Padding goes on both sides, e.g. 255 + 2*50 = 355 with the default width space; the
        // guide is 2 larger each way and the int casts drop fractions.
        frame_size.x += FRAME_WIDHT_SPACE * 2;
        frame_size.y += FRAME_HEIGHT_SPACE * 2;
        UI_frame.SetDimensions((int)frame_size.x, (int)frame_size.y);
        UI_frameBoxCollider.size = frame_size;
        UI_frameGuide.SetDimensions((int)(frame_size.x + 2), (int)(frame_size.y + 2));
        UI_frameShadow.SetDimensions((int)frame_size.x, (int)frame_size.y);

        frame_half_size = frame_size / 2;
        UI_quitButton.localPosition = frame_half_size + CLOSE_BUTTON_SPACE;

        TransformTool.LocalScaleY(UI_point, 1);
        TransformTool.LocalEulerAnglesZ(UI_point, 0);
        switch (_pointPosition)
        {
            case PointPosition.Top:
                // The ratio runs along the edge from the left: 0 is the left corner, 1 the right,
                // and a 355-wide frame at 0.25 gives x -88.75; the pointer sits 11 outside the
                // edge.
                frame_half_size.x = -frame_half_size.x + frame_size.x * _pointPositionRatio;
                frame_half_size.y += 11;
                UI_point.localPosition = frame_half_size;
                break;
            case PointPosition.Bottom:
                frame_half_size.x = -frame_half_size.x + frame_size.x * _pointPositionRatio;
                frame_half_size.y = -frame_half_size.y - 11;
                UI_point.localPosition = frame_half_size;
                TransformTool.LocalScaleY(UI_point, -1);
                break;
            case PointPosition.Left:
                frame_half_size.x = -frame_half_size.x - 11;
                // On the sides the ratio runs from the top, 0 at the top corner and 1 at the
                // bottom, and the pointer is turned 90 degrees.
                frame_half_size.y = frame_half_size.y - frame_size.y * _pointPositionRatio;
                UI_point.localPosition = frame_half_size;
                TransformTool.LocalEulerAnglesZ(UI_point, 90);
                break;
            case PointPosition.Right:
                frame_half_size.x += 11;
                frame_half_size.y = frame_half_size.y - frame_size.y * _pointPositionRatio;
                UI_point.localPosition = frame_half_size;
                TransformTool.LocalEulerAnglesZ(UI_point, -90);
                break;
        }

        // UI_action takes the opposite of the pointer offset, e.g. (88.75, -46) for a Top pointer
        // at (-88.75, 46) on a 70-high frame.
        UI_action.localPosition = -frame_half_size;
    }

    public void ContentsRefresh(PointPosition pointPosition, float pointPositionRatio)
    {
        _pointPosition = pointPosition;
        _pointPositionRatio = pointPositionRatio;
        ContentsRefresh();
    }
}
