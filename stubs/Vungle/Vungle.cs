// Stand-in for the Vungle ads plugin (no ad network here): a blank ad that plays for 4 s of game time and then reports a completed view.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; internal set; }
	/// <summary>Seconds watched.</summary>
	public double TimeWatched { get; internal set; }
}

public static class Vungle
{
	/// <summary>How long the blank ad plays, in seconds of game time.</summary>
	const float PLAY_TIME = 4f;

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
		var go = new GameObject("Vungle (blank ad)");
		Object.DontDestroyOnLoad(go);
		go.AddComponent<VungleBlankAdPlayer>().StartCoroutine(Play(go));
	}

	public static void onPause() { }
	public static void onResume() { }

	static IEnumerator Play(GameObject go)
	{
		DateTime started = DateTime.Now;
		if (onAdStartedEvent != null) onAdStartedEvent();
		yield return new WaitForSeconds(PLAY_TIME);
		// The game times the ad by the wall clock (DateTime.Now) and fails one shorter than 3 s, while the player runs game
		// time as fast as it can: so the ad also lasts PLAY_TIME seconds of real time.
		TimeSpan left = TimeSpan.FromSeconds(PLAY_TIME) - (DateTime.Now - started);
		if (left > TimeSpan.Zero) Thread.Sleep(left);
		_playing = false;
		Object.Destroy(go);
		if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = PLAY_TIME });
		if (adPlayableEvent != null) adPlayableEvent(true);
	}
}

/// <summary>Hidden object that runs the blank ad's coroutine.</summary>
internal class VungleBlankAdPlayer : MonoBehaviour { }
