/*
 * Wraps the Vungle SDK behind a lazily created singleton. Initialize subscribes the event handlers
 * and starts the SDK once. Play records the start time and keeps the caller's callback. When the
 * ad finishes, the elapsed time and the view result decide which UI_Advertise.Result that callback
 * receives. Pause and resume are forwarded to the SDK.
 */
using System;

public class VungleHelper : SingletonMonoBehaviour<VungleHelper>
{
	static VungleHelper _instance;
	public static VungleHelper instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = SingletonMonoBehaviour<VungleHelper>.NewInstance(true);
			}
			return _instance;
		}
	}
	
	static readonly string ANDROID_APP_ID = "YOUR_VUNGLE_ANDROID_APP_ID";
	static readonly string IOS_APP_ID = "YOUR_VUNGLE_IOS_APP_ID";
	static readonly string WIN_APP_ID = string.Empty;
	public void Initialize()
	{
		if(_initialize){ return; }
		// Removing each handler before adding it keeps any handler from being attached twice.
		Vungle.adPlayableEvent -= OnAdPlayableEvent;
		Vungle.adPlayableEvent += OnAdPlayableEvent;
		Vungle.onAdStartedEvent -= OnAdStartedEvent;
		Vungle.onAdStartedEvent += OnAdStartedEvent;
		Vungle.onAdFinishedEvent -= OnAdFinishedEvent;
		Vungle.onAdFinishedEvent += OnAdFinishedEvent;
		Vungle.init(ANDROID_APP_ID, IOS_APP_ID, WIN_APP_ID);
		_initialize = true;
	}
	
	bool _initialize = false;
	System.Action<UI_Advertise.Result> _onResult;
	public static readonly float CHECK_PLAY_TIME = 3f;
	public static readonly float TEST_PLAY_TIME = 0f;
	
	System.DateTime _startPlayTime = new DateTime();
	public void Play(bool skippable, System.Action<UI_Advertise.Result> onResult)
	{
		// The start time is recorded even when no ad is available, before the availability check.
		_startPlayTime = System.DateTime.Now;
		if (!Vungle.isAdvertAvailable())
		{
			onResult(UI_Advertise.Result.NoInitialize);
			return;
		}
		// The callback is stored only when an ad actually plays, and OnAdFinishedEvent calls the
		// most recently stored one.
		_onResult = onResult;
		Vungle.playAd(!skippable, string.Empty, 6);
	}
	
	void OnAdPlayableEvent(bool playable)
	{
	}
	void OnAdStartedEvent()
	{
	}
	void OnAdFinishedEvent(AdFinishedEventArgs arg)
	{
		DateTime playEndTime = System.DateTime.Now;
		// Elapsed seconds: 2500 ms gives 2.5, which is below CHECK_PLAY_TIME, so the result is
		// Fail even for a completed view.
		float playTime = (float)((playEndTime - _startPlayTime).TotalMilliseconds / 1000d);
		if (playTime < CHECK_PLAY_TIME)
		{
			_onResult(UI_Advertise.Result.Fail);
			return;
		}

		if (arg.IsCompletedView)
		{
			_onResult(UI_Advertise.Result.Complete);
		}
		else
		{
			// An incomplete view counts as a skip only if some time was watched.
			if (arg.TimeWatched > 0)
			{
				_onResult(UI_Advertise.Result.Skip);
			}
			else
			{
				_onResult(UI_Advertise.Result.Fail);
			}
		}
	}
	
	protected void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Vungle.onPause();
		}
		else
		{
			Vungle.onResume();
		}
	}
}
