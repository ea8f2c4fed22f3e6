// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): a blank ad that plays for 4 s of game time and then reports it was watched to the end.
using System;
using System.Collections;
using System.Threading;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>How long the blank ad plays, in seconds of game time.</summary>
		internal const float PLAY_TIME = 4f;

		public static bool debugMode { get; set; }
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }

		public static void Initialize(string gameId) { isInitialized = true; }

		public static bool IsReady(string zoneId) { return true; }

		/// <summary>A second Show while one plays answers Failed at once.</summary>
		public static void Show(string zoneId, ShowOptions options)
		{
			Action<ShowResult> callback = options != null ? options.resultCallback : null;
			if (isShowing) { if (callback != null) callback(ShowResult.Failed); return; }
			isShowing = true;
			Debug.Log("Advertisement: playing a blank ad (" + zoneId + ")");
			var go = new GameObject("Advertisement (blank ad)");
			Object.DontDestroyOnLoad(go);
			go.AddComponent<BlankAdPlayer>().StartCoroutine(Play(go, callback));
		}

		static IEnumerator Play(GameObject go, Action<ShowResult> callback)
		{
			DateTime started = DateTime.Now;
			yield return new WaitForSeconds(PLAY_TIME);
			// The game times the ad by the wall clock (DateTime.Now) and fails one shorter than 3 s, while the player runs game
			// time as fast as it can: so the ad also lasts PLAY_TIME seconds of real time.
			TimeSpan left = TimeSpan.FromSeconds(PLAY_TIME) - (DateTime.Now - started);
			if (left > TimeSpan.Zero) Thread.Sleep(left);
			isShowing = false;
			Object.Destroy(go);
			if (callback != null) callback(ShowResult.Finished);
		}
	}

	/// <summary>Hidden object that runs the blank ad's coroutine.</summary>
	internal class BlankAdPlayer : MonoBehaviour { }
}
