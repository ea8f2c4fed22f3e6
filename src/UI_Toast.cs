/*
 * Shows a localized message inside a frame that grows to fit the text, and closes itself after
 * DEFAULT_AUTO_CLOSE_TIME seconds.
 */
using UnityEngine;

public class UI_Toast : UI {
    //--------------------------------------------------
    // 설정할 수 있습니다

    public static readonly float DEFAULT_AUTO_CLOSE_TIME = 3.0f;

    public float FRAME_WIDTH_SPACE;
    public float FRAME_HEIGHT_SPACE;

    public static UI_Toast Show(Component parent, string contents) {
        UI_Toast ui = Show<UI_Toast>(parent);
        ui.UI_contents.text = Localization.Get(contents);
        // Invoke finds OnBack by name, so renaming that method silently stops the auto close.
        ui.Invoke("OnBack", DEFAULT_AUTO_CLOSE_TIME);
        return ui;
    }

    protected void Start() {
        base.Start();
        // Padding is added on both sides: contents of 200 by 40 with spaces of 20 and 10 give a
        // 240 by 60 frame.
        UI_frame.SetDimensions((int)(UI_contents.width + FRAME_WIDTH_SPACE * 2), (int)(UI_contents.height + FRAME_HEIGHT_SPACE * 2));
    }

    public void OnBack() {
        Close();
    }

    //--------------------------------------------------
    // 수정금지

    public UISprite UI_frame;
    public UILabel UI_contents;
}
