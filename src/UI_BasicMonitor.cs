/*
 * Base screen that, while focused, sends Change Camera to OnChangeCamera and Escape to OnBack.
 */
using UnityEngine;

public class UI_BasicMonitor : UI
{
    protected override void OnFocusUpdate()
    {
        base.OnFocusUpdate();

        // Change Camera is checked first, so if both go down in one frame only it is handled.
        if (Input.GetButtonDown("Change Camera"))
        {
            OnChangeCamera();
        }
        else if (Input.GetButtonDown("Escape"))
        {
            OnBack();
        }
    }

    public virtual void OnChangeCamera()
    {
    }

    public virtual void OnBack()
    {
    }
}
