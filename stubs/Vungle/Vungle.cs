// Stand-in for the Vungle ads plugin (no ad network here): plays the Unity Ads stand-in's blank ad (4 s of game time) and then reports a completed view.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; internal set; }
	/// <summary>Seconds watched.</summary>
	public double TimeWatched { get; internal set; }
}

public static class Vungle
{
	static bool _playing;

	public static event Action<bool> adPlayableEvent;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	/// <summary>An ad is ready at once.</summary>
	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		if (adPlayableEvent != null) adPlayableEvent(true);
	}

	public static bool isAdvertAvailable() { return !_playing; }

	public static void playAd(bool incentivized, string user, int orientation)
	{
		if (_playing) return;
		_playing = true;
		Debug.Log("Vungle: playing a blank ad");
		if (onAdStartedEvent != null) onAdStartedEvent();
		BlankAdPlayer.Play("Vungle (blank ad)", () =>
		{
			_playing = false;
			if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = Advertisement.DebugPlayTime });
			if (adPlayableEvent != null) adPlayableEvent(true);
		});
	}

	public static void onPause() { }
	public static void onResume() { }
}
