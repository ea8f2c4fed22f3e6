/*
 * Pause screen opened through Show, which stores a callback that then receives each button press
 * as the button object's name, or "Close" on back.
 */
using UnityEngine;
using System;

public class UI_InGame_Pause :UI_BasicMonitor {

    private Action<UI_InGame_Pause, string> _onButtonClick;

    public UI_InGame_Pause()
    {
         
    }

    public static UI_InGame_Pause Show( Action<UI_InGame_Pause , string> onButtonClick )
    {
        UI_InGame_Pause ui =UI.Show<UI_InGame_Pause>(null);
        // Show is the only place the callback is set, so it must be used to open this screen.
        ui._onButtonClick = onButtonClick;
        return ui;
    }

    protected void Start()
    {
        base.Start();
    }
 

    public override void OnBack( )
    {
        base.OnBack();
        // Skip the callback once the base back handling has closed the screen.
        if( isClose )
        {
            return;
        }
        _onButtonClick.Invoke(this , "Close");
    }

    public void UI_OnButtonClick( GameObject gameObject )
    {
        _onButtonClick.Invoke( this , gameObject.name );
    }
}
