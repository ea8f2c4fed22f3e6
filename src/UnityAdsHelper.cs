/*
 * Wraps the advertisement SDK to show one ad and translate its outcome into a UI_Advertise.Result.
 * Play stores the caller's callback and a start time, and OnResult reports through that stored
 * callback. A later Play replaces the stored callback, so only the most recent caller is told the
 * result.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class UnityAdsHelper : SingletonMonoBehaviour<UnityAdsHelper> {
    private static readonly string GAME_ID                                  = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Minimum number of seconds an ad must be on screen before its result counts; shorter plays
    /// are reported as Fail.
    /// </summary>
    public static readonly float CHECK_PLAY_TIME                            = 3.0f;
    
    // MEBER VARIABLES
    private static UnityAdsHelper _instance;

    private Action<UI_Advertise.Result> _onResult;
    private DateTime _startPlayTime                                         = new DateTime();

    public static UnityAdsHelper instance {
        get {
            if(_instance == null) {
                _instance = SingletonMonoBehaviour<UnityAdsHelper>.NewInstance(true);
            }

            return _instance;
        }
    }

    public static bool isShowing {
        get {
            return Advertisement.isShowing;
        }
    }

    public static bool isSupported {
        get {
            return Advertisement.isSupported;
        }
    }

    public static bool isInitialized {
        get {
            return Advertisement.isInitialized;
        }
    }

    /// <summary>
    /// Does nothing on unsupported platforms or when initialization has already happened.
    /// </summary>
    public void Initialize() {
        if(UnityAdsHelper.isSupported == false) {
            return;
        }

        if(UnityAdsHelper.isInitialized) {
            return;
        }

        Advertisement.debugMode     = false;
        Advertisement.Initialize(UnityAdsHelper.GAME_ID);
    }

    public void Play(string zoneID, Action<UI_Advertise.Result> onResult) {
        // A call made before initialization starts it but still reports NoInitialize at once, so
        // the caller has to try again later.
        if(UnityAdsHelper.isInitialized == false) {
            this.Initialize();
            onResult(UI_Advertise.Result.NoInitialize);
            return;
        }

        // A zone that is not ready reports Fail without showing anything.
        if(Advertisement.IsReady(zoneID) == false) {
            onResult(UI_Advertise.Result.Fail);
            return;
        }
        
        this._startPlayTime         = DateTime.Now;
        this._onResult              = onResult;

        ShowOptions options         = new ShowOptions();
        options.resultCallback      = this.OnResult;

        Advertisement.Show(zoneID, options);
    }

    private void OnResult(ShowResult showResult) {
        DateTime currentTime        = DateTime.Now;
        // For example, an ad that finishes 2.5 seconds after Play is reported as Fail, while a
        // Finished result after 10 seconds becomes Complete.
        float playTime              = (float)(currentTime - this._startPlayTime).TotalMilliseconds / 1000f;

		if(playTime < UnityAdsHelper.CHECK_PLAY_TIME) {
			this._onResult(UI_Advertise.Result.Fail);
			return;
		}

		switch (showResult) {
		case ShowResult.Finished:
			this._onResult(UI_Advertise.Result.Complete);
			break;
		case ShowResult.Skipped:
			this._onResult(UI_Advertise.Result.Skip);
			break;
		case ShowResult.Failed:
			this._onResult(UI_Advertise.Result.Fail);
			break;
		}
    }
}
