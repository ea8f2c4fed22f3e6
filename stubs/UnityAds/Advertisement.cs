// Stand-in for Unity Ads (UnityEngine.Advertisements; no ad network here): a blank ad that plays for 4 s of game time (and of real time) and then reports it was watched to the end.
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
		/// <summary>How long the blank ads (this one and Vungle's) play, in seconds of game time; only a test sets another length.</summary>
		public static float DebugPlayTime = 4f;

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
			BlankAdPlayer.Play("Advertisement (blank ad)", () =>
			{
				isShowing = false;
				if (callback != null) callback(ShowResult.Finished);
			});
		}
	}

	/// <summary>Hidden object that plays a blank ad (Unity Ads' and Vungle's) and then calls back.</summary>
	internal class BlankAdPlayer : MonoBehaviour
	{
		internal static void Play(string name, Action done)
		{
			var go = new GameObject(name);
			Object.DontDestroyOnLoad(go);
			go.AddComponent<BlankAdPlayer>().StartCoroutine(Play(go, done));
		}

		static IEnumerator Play(GameObject go, Action done)
		{
			DateTime started = DateTime.Now;
			float playTime = Advertisement.DebugPlayTime;
			yield return new WaitForSeconds(playTime);
			// The game times the ad by the wall clock (DateTime.Now) and fails one shorter than 3 s, while the player runs game
			// time as fast as it can: so the ad also lasts its play time in real time.
			TimeSpan left = TimeSpan.FromSeconds(playTime) - (DateTime.Now - started);
			if (left > TimeSpan.Zero) Thread.Sleep(left);
			Object.Destroy(go);
			done();
		}
	}
}
