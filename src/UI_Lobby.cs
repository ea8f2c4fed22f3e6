/*
 * Runs the lobby scene: Start shows the selected motorbike and rider on a stand, fills the bike
 * labels and sets up the camera, music, tutorial and game-service panel, and OnReturn resets the
 * camera whenever the lobby comes back into view. Button handlers open overlay screens through
 * UI_Show or leave the scene through LoadLevel, and the purchase and cloud save/load handlers
 * chain asynchronous callbacks behind a UI_Wait that each branch closes. Static fields keep state
 * between lobby visits: firstRun, the race-reopen flag, the last explain tip, and the counters
 * that PlayAdvertise and PlaySkippableAdvertise use to pick and space out ads.
 */
using System;
using System.Text;
using UnityEngine;
using PlayerPrefs = Mibelio.PlayerPrefs;

using Random = UnityEngine.Random;

public class UI_Lobby : UI_BasicMonitor
{
	/// <summary>
	/// Name of the cloud file used by both the save and the load handlers, so the two must keep the
	/// same value.
	/// </summary>
	public static readonly string CLOUD_FILENAME = "RealMoto.dat";
	/// <summary>
	/// Number of explain tips; OnExplainMessage picks an index from 0 up to this value minus one.
	/// </summary>
	public static readonly int EXPLAIN_COUNT = 10;
	public static readonly float EXPLAIN_MESSAGE_AUTO_CLOSE_TIME = 15f;
	/// <summary>
	/// Seconds the curtain takes to fade in before LoadLevel switches scenes.
	/// </summary>
	public static readonly float LOAD_LEVEL_CURTAIN_TIME = 0.1f;

	/// <summary>
	/// Set outside this class to ask the next lobby Start to open the race screen at once; Start
	/// clears it so it fires only once, and a running lobby tutorial skips it.
	/// </summary>
	public static bool ui_RaceLoad;

	/// <summary>
	/// Static, so it stays true only until the end of the first lobby Start in the process; it
	/// gates the first-run camera, panel, promotion and notice behaviour.
	/// </summary>
	public static bool firstRun = true;
	/// <summary>
	/// Index of the last explain tip shown; -1 means none yet, so the first random pick is always
	/// accepted.
	/// </summary>
	private static int _explainContentsIndex = -1;

	public Light light;
	public string audioID;
	public Transform motorbikeStand;
	public TweenersController UI_adminTweeners;
	public GameObject UI_adminShowButton;
	public GameObject UI_adminContents;
	public UILabel UI_adminPage;
	public GameObject[] UI_adminPages;
	public int ADMIN_EXPERIENCE_ADD_VALUE = 3;
	public int ADMIN_COIN_ADD_VALUE = 10;
	public int ADMIN_OIL_ADD_VALUE = 10;
	public int ADMIN_HELMET_ADD_VALUE = 10;
	public int ADMIN_UPGRADE_PIECE_ADD_VALUE = 1;
	public ToggleController UI_adminUserAI;
	public ToggleController UI_adminRewardMessage;
	public UILabel UI_company;
	public UILabel UI_model;
	public UILabel UI_contents;
	public TypewriterEffect UI_contentsTypewriterEffect;
	public UI_Lobby_TotalInformation UI_totalInformation;
	public Transform UI_removeAdvertiseButton;
	[NonSerialized]
	public GameObject UI_gameService;
	public GameObject UI_googlePlayGames;
	public GameObject UI_appleGameCenter;
	public UISprite UI_gameServiceIcon;
	public GameObject UI_eventButtonHighlight;
	public GameObject UI_explain;
	public GameObject UI_explainImage;
	public float cameraFieldOfView = 30f;
	public Vector3 cameraBasePosition = Vector3Tool.zero;
	public Vector3 cameraBaseRotation = Vector3Tool.zero;
	public float cameraBeginRotationAngle = 45f;
	public static AudioObject BGM;

	/// <summary>
	/// Shared by both ad methods: 0 shows Unity Ads next and 1 shows Vungle next, and each call
	/// flips it.
	/// </summary>
	public static int playAdvertiseOrder;
	/// <summary>
	/// When set, the next skippable request is granted without an ad and the counter starts over.
	/// </summary>
	public static bool playSkippableAdvertiseReset;
	public static int playSkippableAdvertiseCount;
	/// <summary>
	/// With 4, requests 1 to 3 are granted without an ad and the 4th plays one.
	/// </summary>
	public static readonly int PLAY_SKIPPABLE_ADVERTISE_COUNT = 4;

	protected void Awake()
	{
		base.Awake();

		UI.PutPool("UI_Race");

		UI_Top.Show(null, null, OnBack, this, true);
	}

	protected void Start()
	{
		base.Start();

		// first run
		if (GameSetting.instance.installRun)
		{
			GameSetting.instance.installRun = false;
			IGAWorksHelper.instance.AdbrixRetention("level_1");
		}

		// Singletone manager
		LobbyMonitor.instance.pause = false;
		LobbyMonitor.instance.lobby = true;
		LeaderboardHelper.instance.autoUpdate = true;

		// Light
		GameEnvironment.instance.light = light;
		LobbyCameraEffect.instance.fieldOfView = cameraFieldOfView;
		LobbyCameraEffect.instance.basePosition = cameraBasePosition;
		LobbyCameraEffect.instance.baseRotation = cameraBaseRotation;
		LobbyCameraEffect.instance.beginRotationAngle = cameraBeginRotationAngle;
		if (!firstRun) LobbyCameraEffect.instance.UpdateNow();

		// Audio
		if (!string.IsNullOrEmpty(audioID))
			BGM = AudioController.instance.Play(audioID);

		// Motorbike, Rider
		MotorbikeController motorbike = GameData.instance.selectMotorbike;
		// The stand is placed before the rider is shown, because InitializeShow on the rider takes
		// the motorbike as its reference.
		motorbike.gameObject.SetActive(true);   // the shop hides the selected bike and rider
		motorbike.InitializeShow(Vector3Tool.zero, Vector3Tool.zero, true);
		SetMotorbikeStand(motorbike, motorbikeStand);

		RiderController rider = GameData.instance.selectRider;
		rider.gameObject.SetActive(true);
		rider.InitializeShow(motorbike, RiderController.ShowType.All);

		bool tutorial = GameSetting.instance.IsTutorial(GameSetting.Tutorial.Lobby);

		// Contents
		MotorbikeData motorbikeData = motorbike.data;
		UI_company.text = motorbikeData.companyName.ToUpper();
		// Model line reads year, model and colour separated by single spaces, built in the shared
		// StringBuilderTool buffer.
		UI_model.text = StringBuilderTool.empty
			.Append(motorbikeData.year).Append(" ")
			.Append(motorbikeData.modelName).Append(" ")
			.Append(motorbikeData.colorName).ToString();
		UI_contents.text = StringBuilderTool.empty
			.Append(motorbikeData.engineType).Append("\n")
			.Append("Front Tire ").Append(motorbikeData.frontTireType).Append("\n")
			.Append("Rear Tire ").Append(motorbikeData.rearTireType).ToString();
		UI_contentsTypewriterEffect.ResetToBeginning();

		if (GameSetting.instance.showTotalInformation)
			UI_totalInformation.Show(true, tutorial ? false : firstRun ? true : false);

		// Campaign
		GameData.instance.ResearchCampaign();

		// Event
		GameData.instance.ResearchEvent();

		// Tutorial
		if (tutorial)
		{
			UI_Tutorial.Show(new UI_Tutorial.Order[] {
				new UI_Tutorial.Order(null, new Rect(-400f, -140f, 405f, 238f), false, "Tutorial1", UI_Message.PointPosition.Left, 0.3f, 660, new Vector3(-192f, -81f, 0f)),
				new UI_Tutorial.Order("UI Root (2D)/UI_Lobby/Total Information/Tap/Upgrade Button", new Rect(-407.5f, 324f, 160f, 62f), true, "Tutorial2", UI_Message.PointPosition.Top, 0.1f, -1, new Vector3(-425f, 287f, 0f)),
				new UI_Tutorial.Order(null, new Rect(-402.5f, 6f, 425f, 575f), false, "Tutorial3", UI_Message.PointPosition.Left, 0.3f, 600, new Vector3(-185f, 234f, 0f)),
				new UI_Tutorial.Order(null, new Rect(-567f, -326f, 143f, 64f), false, "Tutorial4", UI_Message.PointPosition.Bottom, 0.05f, 800, new Vector3(-557f, -288f, 0f)),
				new UI_Tutorial.Order(null, new Rect(32f, -326f, 240f, 64f), false, "Tutorial5", UI_Message.PointPosition.Bottom, 0.9f, 650, new Vector3(104f, -288f, 0f))
			});
		}
		else
		{
			// The race screen is reopened only outside the tutorial, so the tutorial overlay is
			// not covered.
			if (ui_RaceLoad)
			{
				ui_RaceLoad = false;
				UI_OnRaceClick();
			}
			if (firstRun)
			{
				// IGA
				IGAWorksHelper.instance.PromotionShowAD("space1");
			}
		}

		// Admin
		GameObjectTool.Destroy(UI_adminShowButton);
		GameObjectTool.Destroy(UI_adminContents);

		// Game Service
		switch (GameServiceHelper.gameServiceType)
		{
			// The test service type shares the Google Play Games panel.
			case GameServiceHelper.GameServiceType.TestGameCenter:
			case GameServiceHelper.GameServiceType.GooglePlayGames:
				UI_gameService = UI_googlePlayGames;
				break;

			case GameServiceHelper.GameServiceType.ApplGameCenter:
				UI_gameService = UI_appleGameCenter;
				break;
		}
		UI_gameServiceIcon.spriteName = GameServiceHelper.image_service;
		UI_gameServiceIcon.color = GameServiceHelper.image_color_service;
		// Without authentication the stored menu setting is forced off, so the panel starts
		// hidden.
		if (!GameServiceHelper.isAuthenticated)
			GameSetting.instance.gameServiceMenu = false;
		UI_gameService.SetActive(GameSetting.instance.gameServiceMenu);

		// downloadMillionBonus
		if (GameSetting.instance.downloadMillionBonus300Oil)
		{
			// The flag is cleared and saved before the popup, so the bonus popup is shown only
			// once; the 300 oil is queued when OK closes it.
			GameSetting.instance.downloadMillionBonus300Oil = false;
			GameSetting.instance.Save();

			UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("Download million bonus.\nThank you."), LobbyMonitor.instance.classCampaignEnabled), () =>
			{
				GameData.instance.notifyRewardDatas.Add("oil", 300);
			}, true);
		}
		if (firstRun)
		{
			IGAWorksHelper.instance.LiveOpsShowPopUp("notice");
		}
		firstRun = false;
	}

	protected void Update()
	{
		base.Update();

		// SetActive is called only when the highlight state must change, not every frame.
		if (GameData.instance.rewardEventCount <= 0)
		{
			if (UI_eventButtonHighlight.activeSelf) UI_eventButtonHighlight.SetActive(false);
		}
		else
		{
			if (!UI_eventButtonHighlight.activeSelf) UI_eventButtonHighlight.SetActive(true);
		}
	}

	protected override void OnFocusUpdate()
	{
		base.OnFocusUpdate();

		if (LobbyMonitor.instance.isExplainMessage)
		{
			// The flag is cleared first so each request shows one message.
			LobbyMonitor.instance.isExplainMessage = false;

			OnExplainMessage();
		}
	}

	private void OnExplainMessage()
	{
		UI_explainImage.SetActive(true);

		int index;
		// Picks a random index that differs from the previous one; for example, if tip 3 was shown
		// last, a roll of 3 is thrown away and rolled again until another value comes up.
		do
		{
			index = Random.Range(0, EXPLAIN_COUNT);
		}
		while (_explainContentsIndex == index);
		_explainContentsIndex = index;

		// The message closes itself after EXPLAIN_MESSAGE_AUTO_CLOSE_TIME seconds and is then
		// moved to local position (60, 80) under the explain anchor.
		TransformTool.LocalPosition(UI_Message.Show(UI_explain.transform, GetExplainMessage(_explainContentsIndex), UI_Message.PointPosition.Left, 0.3f, OnExplainMessageButtonClick, 550, EXPLAIN_MESSAGE_AUTO_CLOSE_TIME).transform, 60f, 80f);
	}

	private void OnExplainMessageButtonClick(UI_Message ui_Message, string button)
	{
		// Hides the image shown with the message before closing it.
		UI_explainImage.SetActive(false);

		ui_Message.Close();
	}

	protected override void OnLeave()
	{
		base.OnLeave();

		LobbyCameraEffect.instance.touchRotation = false;
	}

	/// <summary>
	/// Restores the lobby camera setup after another screen closes: auto rotation plus touch
	/// rotation limited to x of at least 0, with zoom off.
	/// </summary>
	protected override void OnReturn()
	{
		base.OnReturn();

		visible = true;

		LobbyCameraEffect.instance.Initialize();
		LobbyCameraEffect.instance.fieldOfView = cameraFieldOfView;
		LobbyCameraEffect.instance.basePosition = cameraBasePosition;
		LobbyCameraEffect.instance.baseRotation = cameraBaseRotation;
		LobbyCameraEffect.instance.beginRotationAngle = cameraBeginRotationAngle;
		LobbyCameraEffect.instance.autoRotation = true;
		LobbyCameraEffect.instance.touchRotation = true;
		LobbyCameraEffect.instance.touchRotationXLimit.min = 0f;
		TransformTool.LocalPosition(LobbyCameraEffect.instance.touchRotationArea, 0.74f, 0.017f, 1.3f);
		LobbyCameraEffect.instance.touchZoom = false;
		LobbyCameraEffect.instance.noneRotationXZoom = true;
	}

	#region Event Handler
	public override void OnBack()
	{
		base.OnBack();

		// The lobby is hidden and the camera blurred while the quit question is open; the "2"
		// button is the YES choice, as in the other NoYES popups here.
		visible = false;
		LobbyCameraEffect.instance.blurEnable = true;
		UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Are you sure you want to quit the game?", (ui_Popup, button) =>
		{
			if (button.Equals("2"))
			{
				GameRealtimeManager.instance.ApplicationQuit();
			}
			ui_Popup.Close();
		}, true);
	}

	public void UI_OnTotalInformationOpenClick()
	{
		UI_totalInformation.Show(true, true);
	}

	public void UI_OnRemoveAdvertiseClick()
	{
		// Purchase chain after YES: check the verify server, consume any pending item, purchase,
		// verify the purchase, then save the remove-ads flag and hide the button. Every branch
		// inside the chain closes the wait dialog, and a failed verification shows the security
		// warning.
		UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, StringBuilderTool.empty.Append(Localization.Get("Would you like to buy the product?")).Append(" (").Append(GameData.instance.removeAdvertiseInappPurchasePrice).Append(")").ToString(), (ui_Popup1, button1) => {
			if (button1.Equals("2"))
			{
				// With the basic security warning set, the purchase is not started at all.
				if (SecurityManager.basicWaring)
				{
					SecurityManager.ShowWarningPopup();
				}
				else
				{
					UI_Wait ui_Wait = UI_Wait.Show();
					InappPurchaseHelper.CheckVerifiServer(new Action<string, bool>((checkVerifiServerError, checkVerifiServerSuccess) =>
					{
						if (!checkVerifiServerSuccess)
						{
							UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, checkVerifiServerError, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
							ui_Wait.Close();
							return;
						}

						// The result of this consume is not checked; the purchase runs either way.
						InappPurchaseHelper.Consume(GameData.instance.removeAdvertiseInappPurchaseItem, (consumeItem1, consumeSuccess1) =>
						{
							InappPurchaseHelper.Purchase(GameData.instance.removeAdvertiseInappPurchaseItem, (purchaseItem, purchaseSuccess) =>
							{
								if (!purchaseSuccess)
								{
									ui_Wait.Close();
									return;
								}

								InappPurchaseHelper.VerifyPurchase((verifyPurchaseItem, verifyPurchaseSuccess) =>
								{
									if (!verifyPurchaseSuccess)
									{
										SecurityManager.ShowWarningPopup();
									}
									else
									{
										InappPurchaseHelper.ConsumePurchase((consumeItem2, consumeSuccess2) =>
										{
										});

										// The flag is set and stored inside PlayerPrefsTool.Save
										// so it is written with that save.
										PlayerPrefsTool.Save(() =>
										{
											GameData.instance.removeAdvertise = true;
											GameData.instance.SaveRemoveAdvertise();
											return true;
										});

										UI_removeAdvertiseButton.gameObject.SetActive(false);
									}

									ui_Wait.Close();
								});
							});
						});
					}));
				}
			}
			ui_Popup1.Close();
		}, true);
	}

	public void UI_OnGameServiceAchievementClick()
	{
		GameServiceHelper.ShowAchievementsUI();
	}

	public void UI_OnGameServiceLeaderboardClick()
	{
		GameServiceHelper.ShowLeaderboardUI();
	}

	public void UI_OnGameServiceSaveCloudClick()
	{
		UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_saveCloud1, (popup, result) =>
		{
			if (result.Equals("2"))
			{
				UI_Wait ui_Wait = UI_Wait.Show();

				// Settings and game data are saved first, then PlayerPrefs.lastBuildSaveContents
				// is read after that call and uploaded as UTF-8 bytes.
				PlayerPrefsTool.Save(() =>
				{
					GameSetting.instance.Save();
					GameData.instance.Save();
					return true;
				});

				GameServiceHelper.SaveCloud(CLOUD_FILENAME, Encoding.UTF8.GetBytes(PlayerPrefs.lastBuildSaveContents), (success) =>
				{
					ui_Wait.Close();
					UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, success ? GameServiceHelper.text_saveCloud2 : GameServiceHelper.text_saveCloud3, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
				});
			}
			popup.Close();
		}, true).SetContentsColor(ColorTool.white);

		LobbyCameraEffect.instance.autoRotation = true;
	}

	public void UI_OnGameServiceLoadCloudClick()
	{
		UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_loadCloud1, (popup, result) =>
		{
			if (result.Equals("2"))
			{
				UI_Wait ui_Wait = UI_Wait.Show();

				GameServiceHelper.LoadCloud(CLOUD_FILENAME, (success, datas) =>
				{
					ui_Wait.Close();
					if (success)
					{
						// A successful load with no bytes is reported with its own message rather
						// than parsed.
						if (datas == null || datas.Length <= 0)
						{
							UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_loadCloud2, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
						}
						else
						{
							// The downloaded text replaces the stored prefs, then GameData
							// restarts so the loaded values take effect.
							PlayerPrefs.Parse(Encoding.UTF8.GetString(datas));
							GameData.instance.Restart(true, false, false);
						}
					}
					else
					{
						UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_loadCloud3, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
					}
				});
			}
			popup.Close();
		}, true).SetContentsColor(ColorTool.white);

		LobbyCameraEffect.instance.autoRotation = true;
	}

	public void UI_OnSettingsClick()
	{
		UI_Show<UI_Setting>(false, true);
	}

	public void UI_OnShopClick()
	{
		LoadLevel("Shop", BGM);
	}

	public void UI_OnGarageClick()
	{
		LoadLevel("Garage");
	}

	public void UI_OnEventClick()
	{
		UI_Event.Show();
	}

	public void UI_OnGameServiceClick()
	{
		// Only an attempt to open the menu while not signed in is refused; closing it always
		// works. The toggled value is stored back in the setting.
		if (!GameSetting.instance.gameServiceMenu && !GameServiceHelper.isAuthenticated)
		{
			UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login2, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
		}
		else
		{
			UI_gameService.SetActive(GameSetting.instance.gameServiceMenu = !GameSetting.instance.gameServiceMenu);
		}
	}

	public void UI_OnRaceClick()
	{
		UI_Show<UI_Race>(false, true);
	}
	#endregion

	#region Function
	/// <summary>
	/// Hides or keeps the lobby, sets the camera blur, then opens the screen of type T.
	/// </summary>
	public void UI_Show<T>(bool visible, bool blurEnable) where T : Component
	{
		this.visible = visible;
		LobbyCameraEffect.instance.blurEnable = blurEnable;
		UI.Show<T>();
	}
	#endregion

	#region Static function
	public static void LoadLevel(string name, AudioObject BGM = null)
	{
		// BGM volume follows 1 minus the fade value, so music fades out as the curtain closes; on
		// completion the audio object is destroyed and the scene is loaded by name. The shop
		// passes BGM; the garage passes none, so its music is not touched here.
		UI_Curtain.Show_0().Fade_01(LOAD_LEVEL_CURTAIN_TIME, 0f, (ui_Curtain, value, complete) =>
		{
			if (BGM != null) BGM.volume = 1f - value;
			if (complete)
			{
				if (BGM != null) GameObjectTool.Destroy(BGM.gameObject);
				UnityEngine.Application.LoadLevel(name);
			}
		});
	}

	public static void PlayAdvertise(Action<UI_Advertise.Result> onResult)
	{
		// Alternates providers on each call; only the values 0 and 1 are handled.
		switch (playAdvertiseOrder)
		{
			case 0:
				playAdvertiseOrder = 1;
				UI_Advertise.Show(UI_Advertise.Type.UnityAds, "rewardedVideo2", false, onResult);
				break;

			case 1:
				playAdvertiseOrder = 0;
				UI_Advertise.Show(UI_Advertise.Type.Vungle, null, false, onResult);
				break;
		}
	}

	public static void PlaySkippableAdvertise(Action<UI_Advertise.Result> onResult)
	{
		// With ads removed the caller gets Complete at once and the counters are left as they are.
		if (GameData.instance.removeAdvertise)
		{
			onResult(UI_Advertise.Result.Complete);
			return;
		}

		if (playSkippableAdvertiseReset)
		{
			playSkippableAdvertiseReset = false;
			playSkippableAdvertiseCount = 0;
			onResult(UI_Advertise.Result.Complete);
			return;
		}

		++playSkippableAdvertiseCount;
		if (playSkippableAdvertiseCount <= PLAY_SKIPPABLE_ADVERTISE_COUNT - 1)
		{
			onResult(UI_Advertise.Result.Complete);
			return;
		}

		playSkippableAdvertiseReset = false;
		playSkippableAdvertiseCount = 0;
		// The same playAdvertiseOrder as PlayAdvertise, so the two methods share one alternation.
		switch (playAdvertiseOrder)
		{
			case 0:
				playAdvertiseOrder = 1;
				UI_Advertise.Show(UI_Advertise.Type.UnityAds, "video", true, onResult);
				break;

			case 1:
				playAdvertiseOrder = 0;
				UI_Advertise.Show(UI_Advertise.Type.Vungle, null, true, onResult);
				break;
		}
	}

	public static void SetMotorbikeStand(MotorbikeController motorbike, Transform motorbikeStand, float motorbikeStandCenterZ = -0.1f, float motorbikeStandHeight = 0.03f, float swingArmHeightOffset = -0.063f, float swingArmAngleOffset = 3.347f)
	{
		// The stand takes the model root pose and is then moved along its own z by
		// motorbikeStandCenterZ, by default 0.1 back.
		motorbikeStand.localPosition = motorbike.modelOriginal.root.position;
		motorbikeStand.localRotation = motorbike.modelOriginal.root.rotation;
		motorbikeStand.Translate(0f, 0f, motorbikeStandCenterZ);

		// A temporary pivot at the front wheel's contact point lets the bike tilt about the front
		// wheel; since the pivot has no parent, its local values are world values.
		Transform wheelParent = new GameObject().transform;
		wheelParent.localPosition = motorbike.modelOriginal.position.frontWheelBottom.position;
		wheelParent.localEulerAngles = motorbike.modelOriginal.position.frontWheelBottom.eulerAngles;
		motorbike.transform.parent = wheelParent;

		// A rider position below zero adds its depth; for example, a y of -0.02 makes the default
		// 0.03 height 0.05.
		motorbikeStandHeight += (motorbike.modelOriginal.riderPosition.position.y > 0f ? 0f : -motorbike.modelOriginal.riderPosition.position.y);
		// Small-angle tilt: height divided by wheel base in radians, turned to degrees; with 0.03
		// and a wheel base of 1.4 that is about 1.23 degrees.
		wheelParent.Rotate(motorbikeStandHeight * Mathf.Rad2Deg / motorbike.wheelBase, 0f, 0f);
		// Unparenting keeps the tilted world pose before the pivot is destroyed.
		motorbike.transform.parent = null;
		GameObjectTool.Destroy(wheelParent.gameObject);

		motorbike.modelOriginal.swingArm.PositionFixed(new Vector3(0, swingArmHeightOffset, 0f));
		motorbike.modelOriginal.swingArm.RotateFixed(new Vector3(swingArmAngleOffset, 0f, 0f));

		// The shadow is levelled by zeroing its x rotation and set to the environment's shadow
		// height, so the tilt does not lift it.
		Vector3 angles = motorbike.modelOriginal.shadow.eulerAngles;
		angles.x = 0f;
		motorbike.modelOriginal.shadow.eulerAngles = angles;
		Vector3 position = motorbike.modelOriginal.shadow.position;
		position.y = GameEnvironment.instance.shadowHeight;
		motorbike.modelOriginal.shadow.position = position;
	}

	public static string GetExplainMessage(int index)
	{
		// Builds the localization key "Explain" plus the index in the shared builder; index 8 adds
		// the platform name, so it reads, for example, "Explain8 Google".
		StringBuilderTool.empty.Append("Explain").Append(index);
		if (index == 8)
		{
			switch (GameServiceHelper.gameServiceType)
			{
				case GameServiceHelper.GameServiceType.TestGameCenter:
				case GameServiceHelper.GameServiceType.GooglePlayGames:
					StringBuilderTool.sb.Append(" Google");
					break;
				case GameServiceHelper.GameServiceType.ApplGameCenter:
					StringBuilderTool.sb.Append(" Apple");
					break;
			}
		}
		return StringBuilderTool.sb.ToString();
	}
	#endregion

	#region Admin
	/// <summary>
	/// Order matters: differences are reset and play state reinitialised before the reward runs,
	/// and the message follows only if the admin setting allows it.
	/// </summary>
	private void ShowAdminReward(Action onReward)
	{
		GameData.instance.ResetDifferent();
		GamePlaying.instance.Initialize();
		onReward();
		if (GameSetting.instance.adminRewardMessage)
		{
			UI_RewardMessage.Show("Administrator", "Reward received from manager.");
		}
	}
	#endregion
}
