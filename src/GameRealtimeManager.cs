/*
 * Keeps app-wide lifecycle state for the game. Awake records the thread it runs on so other code
 * can check whether it is on that thread. Start schedules a forced garbage collection every
 * GARBAGE_COLLECT_TIME seconds. Pause and quit both save GameSetting and GameData through
 * PlayerPrefsTool, and pausing outside in-game scenes also mutes the AudioController.
 * ApplicationQuit shows a wait screen and gives a pending leaderboard score load up to
 * QUIT_TIME_OUT seconds before quitting.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System;


public class GameRealtimeManager : SingletonMonoBehaviour<GameRealtimeManager> {
	public static readonly int GARBAGE_COLLECT_TIME = 5;
	public static readonly float QUIT_TIME_OUT = 5f;
	private static GameRealtimeManager _instance;
	
	
	/// <summary>
	/// The instance is created on first access while the cached field is null.
	/// </summary>
	public static GameRealtimeManager instance { get { if(_instance == null) { _instance = NewInstance(true);} return _instance; } }
	
	[NonSerialized]
	public Thread unityThread;
	[NonSerialized]
	public bool applicationPause;
	[NonSerialized]
	public bool applicationQuit;
	
	protected void Awake() {
		try {
			unityThread = System.Threading.Thread.CurrentThread;
		} catch { }
	}
	
	protected void Start() {
		// Invoked by method name, so renaming GarbageCollect stops the timer; the first call comes
		// after 5 seconds, then one every 5 seconds.
		InvokeRepeating("GarbageCollect", GARBAGE_COLLECT_TIME, GARBAGE_COLLECT_TIME);
		
		OnLevelWasLoaded(0);
	}
	
	protected void OnLevelWasLoaded(int level) {
		
	}
	
	protected void OnApplicationPause(bool pauseStatus) {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Only a change of pause state acts, so a repeated callback with the same value saves
		// once.
		if(applicationPause != pauseStatus) {
			applicationPause = pauseStatus;
			
			// Scenes whose name contains "InGame" keep their volume here; elsewhere it becomes 0
			// on pause and 1 on resume.
			if(Application.loadedLevelName.IndexOf("InGame") == -1) {
				AudioController.instance.allVolume = !applicationPause ? 1f : 0f;
			}
			
			if(applicationPause) {
				PlayerPrefsTool.Save(() => {
					GameSetting.instance.Save();
					GameData.instance.Save();
					return true;
				});
			}
		}
	}
	
	protected void OnApplicationQuit() {
		base.OnApplicationQuit();
		
		PlayerPrefsTool.Save(() => {
			GameSetting.instance.Save();
			GameData.instance.Save();
			return true;
		});
	}
	
	public bool currentThreadIsUnityThread {
		get {
			try {
				// Before Awake has stored a thread this compares against null and yields false.
				return unityThread == Thread.CurrentThread;
			} catch {
				return false;
			}
		}
	}
	
	private void GarbageCollect() {
		GC.Collect();
	}
	
	public void ApplicationQuit() {
		// The flag makes later calls return at once, so only one quit coroutine runs.
		if(applicationQuit) {
			return;
		}
		applicationQuit = true;
		
		StartCoroutine(ApplicationQuitProcess());
	}
	
	private IEnumerator ApplicationQuitProcess() {
		UI_Wait.Show(null, 0f);
		
		GameServiceHelper.CancelLoadScoresRequest();
		if(GameServiceHelper.isLoadScoresRequestProcess) {
			TimeCount QuitTimeOutTimeCount = new TimeCount(QUIT_TIME_OUT, false);
			// The wait ends when the request finishes or TimeCount.Update returns true, with time
			// fed from CTime's delta.
			while(GameServiceHelper.isLoadScoresRequestProcess && !QuitTimeOutTimeCount.Update(CTime.instance.deltaTime)) {
				yield return null;
			}
		}
		
		Application.Quit();
	}
}
