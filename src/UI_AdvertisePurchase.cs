/*
 * Base screen for an ad-for-reward button. Nothing here assigns _advertise, and while it is null
 * the refresh does nothing. Once it is set, the day-try count, button label and countdown are
 * recomputed every 0.5 s and once at Start, and OnUpdateAdvertise applies them to the caller's
 * widgets. ShowAdvertise plays the ad and, only on Complete, updates _advertise inside
 * PlayerPrefsTool.Save before running onComplete.
 */
using UnityEngine;

public class UI_AdvertisePurchase : UI_BasicMonitor
{
    #region Field
    public UIScrollViewHelper UI_scrollViewHelper;
    protected TimeItemData _advertise;

    private string _advertiseRefreshTime;

    private int _advertiseDayTry = -1;
    private string _advertiseText = Localization.Get("ADVERTISE");

    private TimeCount _updateAdvertiseRefreshTimeCount = new TimeCount(0.5f, false);
    #endregion

    #region Unity Method
    protected void Start()
    {
        base.Start();
        UpdateAdvertiseRefrsh(true);
    }

    protected void Update()
    {
        base.Update();
        UpdateAdvertiseRefrsh();
    }
    #endregion

    /// <returns>1 : Need to ignore status.</returns>
    protected int OnUpdateAdvertise(int advertiseStatus, UIButton advertiseButton, UILabel advertise, UILabel advertiseTime)
    {
        // Pass the previous return value back in as advertiseStatus. Widgets are toggled only when
        // it differs, so a starting status such as -1 sets them either way.
        if (_advertise.isDayTry && _advertiseRefreshTime != null)
        {
            if (advertiseStatus != 1)
            {
                advertiseButton.isEnabled = false;
                advertise.gameObject.SetActive(false);
                advertiseTime.gameObject.SetActive(true);
            }

            advertiseTime.text = _advertiseRefreshTime;
            return 1;
        }

        if (advertiseStatus != 0)
        {
            advertiseButton.isEnabled = true;
            advertise.gameObject.SetActive(true);
            advertiseTime.gameObject.SetActive(false);
        }

        advertise.text = _advertiseText;
        return 0;
    }

    #region UI Mehthod
    public override void OnBack()
    {
        base.OnBack();
        Close();
    }
    #endregion

    private void UpdateAdvertiseRefrsh(bool ignoreUpdate = false)
    {
        if (_advertise == null
            || (!ignoreUpdate && !_updateAdvertiseRefreshTimeCount.Update(Time.deltaTime)))
        {
            return;
        }

        _advertise.UpdateDayTry();

        if (_advertiseDayTry != _advertise.dayTry)
        {
            _advertiseDayTry = _advertise.dayTry;
            // Once dayTry is not -1, the label shows the tries left; for example, 3 fills the
            // ADVERTISE ({0}) text with 3.
            _advertiseText = _advertiseDayTry == -1 ? Localization.Get("ADVERTISE") : string.Format(Localization.Get("ADVERTISE ({0})"), _advertiseDayTry);
        }

        // While UpdateCharge returns true, the countdown shows the view time; null makes
        // OnUpdateAdvertise show the ad label instead.
        if (_advertise.UpdateCharge())
        {
            _advertiseRefreshTime = _advertise.viewTime;
        }
        else
        {
            _advertiseRefreshTime = null;
        }
    }

    protected void ShowAdvertise(UI_Advertise.Type type, string subID, bool skippable, System.Action onComplete)
    {
        if (!_advertise.isDayTry)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "You can use the next day.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        UI_Advertise.Show(type, subID, skippable, result =>
        {
            if (result != UI_Advertise.Result.Complete)
            {
                return;
            }

            // The reward bookkeeping runs inside the save: the counter is reset and one daily try
            // is used.
            PlayerPrefsTool.Save(() =>
            {
                _advertise.value = 0;
                --_advertise.dayTry;
                _advertise.UpdateAll();
                onComplete.Invoke();
                return true;
            });
        });
    }
}
