/*
 * Singleton wrapper around the plugin for Android. Initialize starts the plugin, sets a user id
 * built from the device identifier, configures notification icons and live-ops popups, and routes
 * popup deep links to OnLiveOpsPopUpDeepLink. The event and ad methods pass their names straight
 * to the plugin. OnApplicationPause ends the plugin session on pause and starts it again on
 * resume.
 */
using System.Collections.Generic;

using UnityEngine;

using MiniJSONV;

using IgaworksUnityAOS;

public class IGAWorksHelper : SingletonMonoBehaviour<IGAWorksHelper>
{
    #region INSTANCE
    private static IGAWorksHelper _instance;

    /// <summary>
    /// Created lazily on first access through NewInstance(true).
    /// </summary>
    public static IGAWorksHelper instance
    {
        get {
            if (_instance == null)
            {
                _instance = SingletonMonoBehaviour<IGAWorksHelper>.NewInstance(true);
            }

            return _instance;
        }
    }
    #endregion

    private static readonly string GCM_SENDER_ID = "YOUR_GCM_SENDER_ID";
    private static readonly string NOTIFICATION_SMALL_ICON = "notification_small_icon";
    private static readonly string NOTIFICATION_SMALL_ICON_BACKGROUND_ARGB = "FFDB4437";
    private static readonly string NOTIFICATION_LARGE_ICON = "notification_large_icon";

    public void Awake()
    {
    }

    public void Initialize()
    {
        // The device identifier with hyphens removed, for example "a1b2-c3d4" becomes "a1b2c3d4",
        // preceded by a fixed string only when SecurityManager.basicWaring is true.
        string ID = StringBuilderTool.empty.Append(SecurityManager.basicWaring ? "r1004m7777l" : null).Append(SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty)).ToString();

        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityPluginAOS.Common.setUserId(ID);

        // Icon style is set before the live-ops initialize call.
        IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle(NOTIFICATION_SMALL_ICON, NOTIFICATION_LARGE_ICON, NOTIFICATION_SMALL_ICON_BACKGROUND_ARGB);
        IgaworksUnityPluginAOS.LiveOps.initialize(GCM_SENDER_ID);
        IgaworksUnityPluginAOS.LiveOps.enableService(true);
        IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
        // Popup deep links are handled by OnLiveOpsPopUpDeepLink from here on.
        IgaworksUnityPluginAOS.OnReceiveDeeplinkData = OnLiveOpsPopUpDeepLink;
    }

    public void AdbrixFirstTimeExperience(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
    }

    public void AdbrixRetention(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.retention(name);
    }

    public void AdbrixBuy(string name)
    {
        IgaworksUnityPluginAOS.Adbrix.buy(name);
    }

    public void PromotionShowAD(string name)
    {
        IgaworksUnityPluginAOS.Promotion.showAD(name);
    }

    #region LIVEOPS
    public void LiveOpsShowPopUp(string spaceKey)
    {
        IgaworksUnityPluginAOS.LiveOps.showPopUp(spaceKey);
    }

    public void DestroyLiveOpsPopup()
    {
        IgaworksUnityPluginAOS.LiveOps.destroyPopup();
    }

    /// <summary>
    /// Reads the deep-link string extra from the current activity's launch intent; any exception
    /// along the call chain makes the result null.
    /// </summary>
    public static string GetLiveOpsPushDeepLink()
    {
        try
        {
            return AndroidTool.currentActivity
                .Call<AndroidJavaObject>("getIntent")
                .Call<AndroidJavaObject>("getStringExtra", "com.igaworks.liveops.deepLink")
                .Call<string>("toString")
                ;
        }catch
        {
            return null;
        }
    }

    /// <summary>
    /// Closes the popup, then parses the link as a JSON object and opens the screen named by its
    /// showui value. Only "UI_PurchaseOil" opens a screen; any other value is ignored. Text that is
    /// not a JSON object makes the cast throw, and the empty catch drops it.
    /// </summary>
    public void OnLiveOpsPopUpDeepLink(string deepLink)
    {
        DestroyLiveOpsPopup();

        try
        {
            object value;

            if
            (
                !string.IsNullOrEmpty(deepLink) 
                &&
                ((Dictionary<string, object>)Json.Deserialize(deepLink)).TryGetValue("showui", out value)
            )
            {
                //{"showui":"HeaderMenu_Notify"}
                string showUI = (string)value;

                if(!string.IsNullOrEmpty(showUI))
                {
                    switch(showUI)
                    {
                        case "UI_PurchaseOil": { UI.Show<UI_PurchaseOil>(); } break;
                    }
                }
            }
        }
        catch
        {
        }
    }
    #endregion

    /// <summary>
    /// Ends the plugin session on pause; on resume it starts a new session and resumes live ops.
    /// </summary>
    protected void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            IgaworksUnityPluginAOS.Common.startSession();
            IgaworksUnityPluginAOS.LiveOps.resume();
        }
    }
}
