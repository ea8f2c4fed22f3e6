/*
 * Shows a waiting overlay with its progress bar turned on, optionally closing itself after a
 * delay.
 */
using UnityEngine;

public class UI_Wait : UI
{
    public static readonly float UPDATE_TIME = 0.1f;

    public static readonly int CIRCLE_COUNT = 12;
    public static readonly float[] CIRCLE_COLORS = new float[]{1, 0.92f, 0.83f, 0.75f, 0.67f, 0.58f, 0.5f, 0.42f, 0.33f, 0.25f, 0.17f, 0.08f};

    public GameObject UI_circle;
    public UISprite[] UI_circles;
    public GameObject UI_androidProgressbar;

    static public UI_Wait Show(Component parent = null, float autoCloseTime = 0)
    {
        UI_Wait waitUI = UI.Show<UI_Wait>(parent);

        // With a positive autoCloseTime, OnBack is invoked after that many seconds and closes the
        // overlay; 0 or less keeps it open.
        if(autoCloseTime > 0)
            waitUI.Invoke("OnBack", autoCloseTime);

        return waitUI;
    }

    protected void Start()
    {
        base.Start();

        UI_androidProgressbar.SetActive(true);
    }

    public void OnBack()
    {
        Close();
    }
}
