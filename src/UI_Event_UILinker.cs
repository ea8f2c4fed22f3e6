/*
 * Holds one event row's widgets and the EventData bound to it. While the reward frame is active,
 * each frame copies the color tween's current value onto the frame sprite.
 */
using UnityEngine;

public class UI_Event_UILinker : UIScrollViewHelperUILinker
{
    /// <summary>
    /// Assigned by UI_Event when the row is filled and read back when its reward button is clicked.
    /// </summary>
    [System.NonSerialized]
    public GameData.EventData data;
    public UISprite frame;
    public GameObject rewardFrame;
    public UISprite rewardFrameSprite;
    public UITweenColor rewardFrameTweenColor;
    public UILabel number;
    public UILabel title;
    public GameObject experience;
    public GameObject coinIcon;
    public GameObject oilIcon;
    public UILabel value;
    public UISlider completeSlider;
    public UILabel completeValue;
    public GameObject getRewardButton;
    public GameObject achieve;
    protected void Update()
    {
        if (rewardFrame.activeSelf == true)
        {
            rewardFrameSprite.color = rewardFrameTweenColor.now;
        }
    }
}
