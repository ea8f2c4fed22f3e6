/*
 * A message whose display can be suppressed per index. Show stores the index. On close, a ticked
 * toggle writes today's day of the month into that index of GameSetting's list. The help button
 * opens an external help page.
 */
using System;
using UnityEngine;

public class UI_SetWorldRecordPublicProfileMessage : UI_BasicMonitor
{
    public static readonly string HELP_URL = "https://support.google.com/googleplay/answer/2954594?hl=en&ref_topic=3114802";

    public UIToggle UI_doNotShowThisMessageAgainForDay;

    private int _index;



    public static UI_SetWorldRecordPublicProfileMessage Show(int index)
    {
        var ui = UI.Show<UI_SetWorldRecordPublicProfileMessage>(null);
        ui._index = index;
        return ui;
    }
    public override void OnBack()
    {
        base.OnBack();
        Close();
    }
    protected override void OnClose()
    {
        base.OnClose();

        // Only the day of the month (1 to 31) is stored, not the full date.
        if (UI_doNotShowThisMessageAgainForDay.value == true)
            GameSetting.instance.setWorldRecordPublicProfileMessages[_index] = DateTime.Now.Day;
    }
    public void UI_OnHelpClick()
    {
        Application.OpenURL(HELP_URL);
    }
}
