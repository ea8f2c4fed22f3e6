/*
 * Plays one ad and reports one result. Show opens the screen with the ad settings and a wait
 * indicator. Start queues a fallback Fail for after RESULT_TIMEOUT, then asks the UnityAds or
 * Vungle helper to play. A helper answer replaces that fallback with its own result after
 * RESULT_DELAY. Delivering the result records the reward event on Complete, closes the screen and
 * hands the result to the caller.
 */
using System;
using System.Collections;
using UnityEngine;

public class UI_Advertise : UI_BasicMonitor
{
    #region Class
    /// <summary>
    /// Don't modify.
    /// Because it's in 'UnityAdsHelper'.
    /// </summary>
    public enum Type
    {
        UnityAds,
        Vungle
    }

    /// <summary>
    /// Don't modify.
    /// Because it's in 'UnityAdsHelper', 'VungleHelper'.
    /// </summary>
    public enum Result
    {
        NotSupport,
        NoInitialize,
        Fail,
        Skip,
        Complete
    }
    #endregion

    #region Field
    public static readonly float RESULT_DELAY = 1f;
    public static readonly float RESULT_TIMEOUT = 5f;

    private Type _type;
    private string _subID;
    private bool _skippable;
    private Action<Result> _onResult;
    #endregion

    #region Public Static Method
    public static UI_Advertise Show(Type advertiseType, string subID, bool skippable, Action<Result> onResult)
    {
        UI_Advertise result = UI.Show<UI_Advertise>(null);

        // These fields are set after UI.Show returns, and Unity runs Start later, so Start sees
        // them.
        result._type = advertiseType;
        result._subID = subID;
        result._skippable = skippable;
        result._onResult = onResult;

        UI_Wait.Show(result, 0);
        return result;
    }
    #endregion

    #region Unity Method
    protected void Start()
    {
        base.Start();
        // The timeout is queued first, so a helper that never answers still ends in Fail after 5
        // seconds.
        CallResult(Result.Fail, RESULT_TIMEOUT);

        if (_type == Type.UnityAds)
        {
            UnityAdsHelper.instance.Play(_subID, OnReceiveResult);
        }
        else
        {
            VungleHelper.instance.Play(_skippable, OnReceiveResult);
        }
    }
    #endregion

    private void OnReceiveResult(Result result)
    {
        CallResult(result, RESULT_DELAY);
    }

    private IEnumerator OnResult(Result result, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (result == Result.Complete)
        {
            GameData.instance.SetRewardEvent("First ad viewing");
        }

        // Skippable ads end silently; otherwise each outcome other than Complete shows a popup.
        if (!_skippable)
        {
            switch (result)
            {
                case Result.NotSupport:
                    UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "The device does not support the ad view.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                    break;
                case Result.NoInitialize:
                    UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "It is preparing an ad.\nPlease try again later.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                    break;
                case Result.Fail:
                    UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Ad watch has failed.\nPlease try again later.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                    break;
                case Result.Skip:
                    UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "You should watch your ad to the end to get the reward.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                    break;
                case Result.Complete:
                    break;
            }
        }

        // The screen closes before the callback runs, so the caller sees it already closed.
        Close();
        _onResult.Invoke(result);
    }

    private void CallResult(Result result, float delay)
    {
        if (UI.IsNullOrClose(this))
        {
            return;
        }

        // Stopping first keeps a single result pending: a helper answer cancels the timeout, and
        // once the screen is closed, later calls return early.
        StopAllCoroutines();
        StartCoroutine(OnResult(result, delay));
    }
}
