/*
 * Shows a popup with a sprite image and either a localized text or a signed number, playing a
 * sound when it starts. Show only stores the values and Start, run afterwards, applies them;
 * OnBack closes it.
 */
using UnityEngine;

public class UI_ProductPopup : UI_BasicMonitor
{
    //	Consts
    public int IMAGE_HEIGHT = 100;
    public string SHOW_AUDIO_ID = "efx_ui_buy_get_05";

    //	Static
    public static UI_ProductPopup instance = null;

    public static UI_ProductPopup Show(string image, int value)
    {
        UI_ProductPopup ui_ProductPopup = UI.Show<UI_ProductPopup>();
        ui_ProductPopup._image = image;
        ui_ProductPopup._intValue = value;
        // A null string value is what makes Start show the number instead.
        ui_ProductPopup._stringValue = null;
        return ui_ProductPopup;
    }

    public static UI_ProductPopup Show(string image, string value)
    {
        UI_ProductPopup ui_ProductPopup = UI.Show<UI_ProductPopup>();
        ui_ProductPopup._image = image;
        ui_ProductPopup._intValue = 0;
        ui_ProductPopup._stringValue = value;
        return ui_ProductPopup;
    }

    //	Object
    public UISprite UI_image;
    public UILabel UI_contents;

    //	Component
    private string _image;
    private int _intValue;
    private string _stringValue;

    //	Unity
    protected void Awake()
    {
        base.Awake();

        // instance points at the most recently awakened popup.
        instance = this;
    }

    protected void Start()
    {
        base.Start();

        UI_image.spriteName = _image;
        UISpriteData atlasSprite = UI_image.GetAtlasSprite();
        UI_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        // Free aspect at native size fixes the sprite's ratio, then IMAGE_HEIGHT sets the height
        // with width following it.
        UI_image.SetDimensions(atlasSprite.width, atlasSprite.height);
        UI_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        UI_image.SetDimensions(0, IMAGE_HEIGHT);

        // Numbers get a sign and N0 grouping, so 1500 shows as +1,500 where commas group digits,
        // and 0 shows as +0.
        UI_contents.text = _stringValue != null ? Localization.Get(_stringValue) : StringBuilderTool.empty
            .Append(_intValue >= 0 ? '+' : '-').Append(_intValue.ToString("N0")).ToString();

        AudioController.instance.Play(SHOW_AUDIO_ID);
    }

    //	Interface
    public override void OnBack()
    {
        base.OnBack();
        Close();
    }
}
