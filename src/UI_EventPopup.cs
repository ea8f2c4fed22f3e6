/*
 * Announces one event by showing its localized title and playing a sound on start. Show must
 * supply the event, because Start reads it. Claiming closes this popup and opens the event list in
 * popup mode, starting on All.
 */
using UnityEngine;

public class UI_EventPopup : UI_BasicMonitor
{
    public static UI_EventPopup instance = null;
    GameData.EventData _data;
    public static UI_EventPopup Show(GameData.EventData data)
    {
        UI_EventPopup Popup = UI.Show<UI_EventPopup>(null);

        Popup._data = data;

        return Popup;
    }
    public UILabel UI_contents;
    public string SHOW_AUDIO_ID = "efx_ui_buy_get_05";
    protected new void Awake()
    {
        base.Awake();

        instance = this;
    }
    protected new void Start()
    {
        base.Start();

        UI_contents.text = _data.localizeTitle;

        AudioController.instance.Play(SHOW_AUDIO_ID);
    }
    public override void OnBack()
    {
        base.OnBack();

        Close();
    }
    public void UI_OnGetRewardClick()
    {
        Close();

        UI_Event.Show(true);
    }
}
