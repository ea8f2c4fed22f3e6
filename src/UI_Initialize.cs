/*
 * Runs the game's startup sequence as one coroutine. It starts the platform, store, ad and
 * analytics helpers and loads settings, then plays the configured intro steps in order behind a
 * curtain. Each step fades in, is shown for a set time or until its video ends, and can block on a
 * game-service login loop and on a touch-to-continue prompt. After the last step it loads game
 * data, applies settings and switches to the next level. UI_OnTouchClick sets _touch to release
 * the touch wait, and _back lets OnBack offer a quit popup only during that wait.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_Initialize : UI_BasicMonitor
{
	/// <summary>
	/// One entry of the intro sequence, read in array order by Initialize.
	/// </summary>
	[Serializable]
	public class Step
	{
		[Tooltip("이름")] public string name;
		[Tooltip("대상")] public GameObject target;
		[Tooltip("오디오 ID")] public string audioID;
		[Tooltip("영상 여부")] public bool isVideo;
		[Tooltip("버전 검사")] public bool checkVersion;
		[Tooltip("로그인")] public bool login;
		[Tooltip("화면 터치")] public UISprite touchScreen;
		[Tooltip("건너뜀 가능")] public bool skippable;

		[Tooltip("페이드 인 색")] public Color fadeInColor = ColorTool.black;
		[Tooltip("페이드 인 시간")] public float fadeInTime = 0.3f;
		[Tooltip("보는 시간")] public float viewTime = 2.0f;
		[Tooltip("화면 터치 페이드 인 시간")] public float touchScreenFadeInOutTime = 0.2f;
		[Tooltip("페이드 아웃 색")] public Color fadeOutColor = ColorTool.black;
		[Tooltip("페이드 아웃 시간")] public float fadeOutTime = 0.5f;

		[Tooltip("플랫폼")] public Platform platform = Platform.All;
	}

	public Step[] shows;

	public string nextLoadLevelName;
	public float changeResolutionPostDelay = 0.1f;

	/// <summary>
	/// When true, Initialize leaves out every step marked skippable.
	/// </summary>
	public static bool skip;

    public UILabel UI_version;

    #region Debug

    #region BugMobileMovieTexture

    /// <summary>
    /// Nearly transparent black (alpha 0.01) that OnGUI uses to draw its label on every GUI pass.
    /// </summary>
    Color _bugMobileMovieTexture = new Color (0.0f, 0.0f, 0.0f, 0.01f);

    #endregion

    #endregion

    // --------------------------------------------------

    #region Static

    static bool _loginFirstOnResult = true;

    /// <summary>
    /// Static, so they outlive this component: the first flag keeps the Apple Game Center Login
    /// from being called more than once, and the second holds the result of the first callback.
    /// </summary>
    static bool _loginCallFunction;
    static bool _loginFirstResult;

    #endregion

    // --------------------------------------------------

    bool _back;
    /// <summary>
    /// Set by UI_OnTouchClick, and cleared by Initialize just before it waits for a touch.
    /// </summary>
    bool _touch;

	protected void Awake()
	{
		base.Awake ();

		QualitySettings.SetQualityLevel (8);
	}

    protected void Start()
    {
		base.Start ();

        StartCoroutine(Initialize());
    }

    IEnumerator Initialize()
    {
		SecurityManager.Initialize ();

		GameServiceHelper.Initialize ();
		LeaderboardHelper.instance.Initialize ();
		InappPurchaseHelper.Initialize ();

		IGAWorksHelper.instance.Initialize ();

		UnityAdsHelper.instance.Initialize ();
		VungleHelper.instance.Initialize ();

		GameSetting.instance.Load ();

		BusyIcon.instance.Hide ();

		string Version_VersionCode = GameData.instance.version_versionCode;

		UI_Curtain ui_Curtain = UI_Curtain.Show_1 (this);

		// BeforeShow holds the last step that was shown, so its target can be hidden once the next
		// one is up.
		Step show = null, BeforeShow = null;
		Color color = ColorTool.white;

        UI_version.text = Version_VersionCode;

		for (int f = 0, Count = shows.Length; f < Count; f ++) {
			show = shows [f];

			// A step is left out when skipping is on and it is skippable, or when it is limited to
			// a platform other than the current one.
			if ((skip && show.skippable) || (show.platform != Platform.All && show.platform != PlatformHelper.platform))
				continue;
			
			// The first step shown always fades in from black, whatever its configured color, and
			// this writes into the Step itself.
			if (BeforeShow == null)
				show.fadeInColor = ColorTool.black;
		
			show.target.SetActive (true);

			// The new target is turned on and the frame is allowed to finish before the old one is
			// hidden, so no frame shows neither.
			yield return new WaitForEndOfFrame ();

			if (BeforeShow != null)
				BeforeShow.target.SetActive (false);

			BeforeShow = show;

			ui_Curtain.color = show.fadeInColor;

			if (show.fadeInTime > 0f)
				yield return StartCoroutine (ui_Curtain.Fade_10_Process (show.fadeInTime));

			if (!show.isVideo) {
				if (!string.IsNullOrEmpty (show.audioID))
					AudioController.instance.Play (show.audioID, null);
				
				yield return new WaitForSeconds (show.viewTime);
			} else {
				// For video steps viewTime and audioID are not used, and the loop waits until the
				// movie stops playing.
				MMT.MobileMovieTexture MobileMovieTexture = show.target.GetComponent<MMT.MobileMovieTexture> ();

				MobileMovieTexture.Play ();

				while (MobileMovieTexture.IsPlaying)
					yield return null;
			}

			if (show.login) {
				UI_Wait ui_Wait = UI_Wait.Show (null);

				bool Next, LoginSuccess, LoginRetry;

				// Repeats the login until it succeeds or the player declines to retry.
				do {
					Next = false;
					LoginSuccess = false;

					switch (GameServiceHelper.gameServiceType) {
					case GameServiceHelper.GameServiceType.TestGameCenter:
					case GameServiceHelper.GameServiceType.GooglePlayGames:
						GameServiceHelper.Login ((bool success) => {
							Next = true;

							LoginSuccess = success;
						});

						break;
					case GameServiceHelper.GameServiceType.ApplGameCenter:
						// On Apple Game Center, Login is called only once. A later pass reads
						// isAuthenticated instead. Only the first callback releases the wait, and
						// a later callback that turns an earlier failure into success calls
						// GameData.instance.Restart.
						if (!_loginCallFunction) {
							_loginCallFunction = true;

							GameServiceHelper.Login ((bool success) => {
								if (_loginFirstOnResult) {
									Next = true;

									LoginSuccess = success;

									_loginFirstOnResult = false;
									_loginFirstResult = success;
								} else {
									if (!_loginFirstResult && success) {
										_loginFirstResult = true;

										GameData.instance.Restart (true, false);
									}
								}
							});
						} else {
							Next = true;

							LoginSuccess = GameServiceHelper.isAuthenticated;
						}

						break;
					}

					while (!Next)
						yield return null;
				
					// On success the loop exits here, so no popup is shown.
					if (LoginSuccess)
						break;

					Next = false;
					LoginRetry = true;

					switch (GameServiceHelper.gameServiceType) {
					case GameServiceHelper.GameServiceType.TestGameCenter:
					case GameServiceHelper.GameServiceType.GooglePlayGames:
						UI_Popup.ShowNoYES (UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login1, (UI_Popup ui_Popup, string button) => {
							// Button "2" stops the retries, and any other button runs the login
							// again.
							if (button == "2")
								LoginRetry = false;
							
							Next = true;

							ui_Popup.Close ();
						});

						break;
					case GameServiceHelper.GameServiceType.ApplGameCenter:
						// The Apple popup has only OK, so after a failed login it always continues
						// without retrying.
						UI_Popup.ShowOK (UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login1, () => {
							LoginRetry = false;

							Next = true;
						});

						break;
					}

					while (!Next)
						yield return null;
				} while(LoginRetry);

				ui_Wait.Close ();
			}

			// 화면 터치
			if (show.touchScreen != null) {
				color.a = 0f;
				show.touchScreen.color = color;

				show.touchScreen.gameObject.SetActive (true);

				while (true) {
					// Alpha rises by deltaTime over the fade time, so with 0.2 s and a 0.05 s
					// frame it reaches 1 in four frames. The result is then clamped.
					color.a += CTime.instance.deltaTime / show.touchScreenFadeInOutTime;

					if (color.a >= 1f) {
						color.a = 1f;

						show.touchScreen.color = color;

						break;
					}

					show.touchScreen.color = color;

					yield return null;
				}

				// Back presses bring up the quit popup only while the prompt waits for a touch.
				_back = true;
				_touch = false;
				while (!_touch)
                    yield return null;

				IGAWorksHelper.instance.AdbrixFirstTimeExperience("touch_screen");

                _back = false;
                while (true)
                {
                    color.a -= CTime.instance.deltaTime / show.touchScreenFadeInOutTime;

                    if (color.a <= 0f)
                    {
                        color.a = 0f;

                        show.touchScreen.color = color;

                        break;
                    }

                    show.touchScreen.color = color;

                    yield return null;
                }

                show.touchScreen.gameObject.SetActive (false);
			}

			// The curtain fades out to this step's fadeOutColor and then covers the switch to the
			// next step.
			ui_Curtain.color = show.fadeOutColor;

			if (show.fadeOutTime > 0f)
				yield return StartCoroutine (ui_Curtain.Fade_01_Process (show.fadeOutTime));
		}

        BugFix._160502_ModifyDataByGuestUserNameToDataByGuestID();
        BugFix._160502_ModifyDataByUserNameToDataByID();

        GameData.instance.Load ();

		GameSetting.instance.Apply ();

		GamePlaying.instance.Initialize ();

		// The level loads only after this delay. If nextLoadLevelName is empty, the scene stays as
		// it is.
		yield return new WaitForSeconds (changeResolutionPostDelay);

		if (!string.IsNullOrEmpty (nextLoadLevelName))
			Application.LoadLevel (nextLoadLevelName);
    }

    #region Debug

    protected void OnGUI()
    {
        #region BugMobileMovieTexture

        GUI.contentColor = _bugMobileMovieTexture;
        GUILayout.Label(".");

        #endregion
    }

    #endregion

    #region Back Event

    public override void OnBack()
    {
		base.OnBack ();

        // base.OnBack always runs, but the quit popup appears only during the touch wait.
        if (!_back)
            return;

        UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Are you sure you want to quit the game?", (UI_Popup ui_Popup, string button) =>
        {
            if (button == "2")
                GameRealtimeManager.instance.ApplicationQuit();

            ui_Popup.Close();
        });
    }

    #endregion

	#region OnTouchClick

	/// <summary>
	/// Releases the touch-to-continue wait in Initialize.
	/// </summary>
	public void UI_OnTouchClick ()
	{
		_touch = true;
	}

	#endregion
}
