/*
 * Runs the screen shown after a race ends. Process reads the outcome from shared singletons and
 * grants rewards by race type: campaign stars and coins, world-record leaderboard submission with
 * rank-based oil, or practice lap-time records with upgrade pieces. It then hides the switch to a
 * result camera behind a curtain fade. After any leaderboard report settles, ShowRewardRecord
 * snapshots the GameData deltas, resets them and fills a two-page reward/record panel. Coroutines
 * then count the rewards up, sweep the level bar, cycle cameras every ten seconds and keep the oil
 * and tire gauges in step with the selected motorbike.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;

/// <summary>
/// Start and OnBack below call into UI_BasicMonitor before adding their own behaviour.
/// </summary>
public class UI_InGame_Result : UI_BasicMonitor
{
	// MAIN BEGIN

	[Serializable]
	public class UI_Reward
	{
		/// <summary>
		/// Widgets for the first page, assigned in the inspector. ShowRewardRecord turns on only
		/// the roots that apply to the current race type and moves some of them into place.
		/// </summary>
		public GameObject root;
		public UILabel title;
		public TweenColor titleTweenColor;
		/// <summary>
		/// Indexed by the new star count minus one, so a first-place campaign finish needs at least
		/// three entries.
		/// </summary>
		public TweenScale[] stars;
		public GameObject positionRoot;
		public UILabel position;
		public UILabel contents;
		public TweenColor contentsTweenColor;
		public Transform levelRoot;
		/// <summary>
		/// Both from-level tweens restart each time the animated level number changes in
		/// LevelEffectProcess.
		/// </summary>
		public TweenScale fromLevelTweenScale;
		public TweenColor fromLevelTweenColor;
		public UILabel fromLevel;
		public UISlider level;
		public UILabel levelExperienceValue;
		public UILabel toLevel;
		/// <summary>
		/// Shown in place of the level slider when the player's level is at or past the end of
		/// levelExperienceDatas.
		/// </summary>
		public GameObject maximumLevel;
		public Transform basicRoot;
		public UISprite experienceRoot;
		/// <summary>
		/// Each item tweener's duration is overwritten with UI_RewardMessage.ITEM_TWEENER_DURATION
		/// before it is enabled.
		/// </summary>
		public UITweener experienceTweener;
		public UILabel experience;
		public UISprite coinRoot;
		public UITweener coinTweener;
		public UILabel coin;
		public UISprite oilRoot;
		public UITweener oilTweener;
		public UILabel oil;
		public UISprite helmetRoot;
		public UITweener helmetTweener;
		public UILabel helmet;
		public GameObject specialRoot;
		public UILabel specialcontents;
		public UISprite specialCoinRoot;
		public UITweener specialCoinTweener;
		public UILabel specialCoin;
		public GameObject upgradePieceRoot;
		public UISprite upgradeSpeedPieceRoot;
		public UITweener upgradeSpeedPieceTweener;
		public UILabel upgradeSpeedPiece;
		public UISprite upgradeTorquePieceRoot;
		public UITweener upgradeTorquePieceTweener;
		public UILabel upgradeTorquePiece;
		public UISprite upgradeCurvePieceRoot;
		public UITweener upgradeCurvePieceTweener;
		public UILabel upgradeCurvePiece;
		public UISprite upgradeBrakePieceRoot;
		public UITweener upgradeBrakePieceTweener;
		public UILabel upgradeBrakePiece;
		public UISprite mileageRoot;
		/// <summary>
		/// Its width is set to 332 minus the mileage label width, so the line shrinks as the
		/// distance text grows.
		/// </summary>
		public UISprite mileageLine;
		public UILabel mileage;
		public UISprite motorbikeEngineOilRoot;
		/// <summary>
		/// When the race added no mileage, these plain buttons are hidden at once and the enable...
		/// variants are shown. Otherwise the plain ones stay visible but disabled until the mileage
		/// count finishes.
		/// </summary>
		public UIButton motorbikeEngineOilRepairButton;
		public UIButton enableMotorbikeEngineOilRepairButton;
		public UISlider motorbikeEngineOilConditionSlider;
		public UISprite motorbikeEngineOilConditionImage;
		public UILabel motorbikeEngineOilConditionValue;
		/// <summary>
		/// SetEngineOilConditionRatio casts tweeners[1] to TweenColor, so that slot must hold a
		/// TweenColor.
		/// </summary>
		public UI.TweenersController motorbikeEngineOilAlertTweeners;
		public UISprite motorbikeTireRoot;
		public UIButton motorbikeTireRepairButton;
		public UIButton enableMotorbikeTireRepairButton;
		public UISlider motorbikeTireConditionSlider;
		public UISprite motorbikeTireConditionImage;
		public UILabel motorbikeTireConditionValue;
		/// <summary>
		/// Same layout rule as the engine-oil alert: tweeners[1] must be a TweenColor.
		/// </summary>
		public UI.TweenersController motorbikeTireAlertTweeners;
		public UISprite motorbikeStatusRoot;
		public UIButton motorbikeStatusButton;
	}

	/// <summary>
	/// Widgets for the second page; only the sub-root that matches the race type is activated.
	/// </summary>
	[Serializable]
	public class UI_Record
	{
		public GameObject root;
		public UILabel title;
		public GameObject campaignRoot;
		public UILabel campaignLeft;
		public UILabel campaignRight;
		public GameObject worldRecordRoot;
		public UILabel worldRecordContents;
		public UILabel worldRecordHighlightContents;
		public GameObject worldRecordRecords;
		/// <summary>
		/// Passed with worldRecordSelectUser to UI_Race.SetWorldRecord, which fills the leaderboard
		/// rows.
		/// </summary>
		public UI_Race_WorldRecordRecordUILinker[] worldRecordRecordUILinkers;
		public Transform worldRecordSelectUser;
		public GameObject practiceRoot;
		public UILabel practiceTotalLapTime;
		public UILabel practiceBestLapTime;
	}

	/// <summary>
	/// Passed as the first duration to every curtain fade, in Process and in CameraProcess; the
	/// camera is switched in that fade's completion callback.
	/// </summary>
	public float CURTAIN_VISIBLE_TIME = 0.2f;
	public float CURTAIN_REMOVE_TIME = 0.2f;
	public float AUDIO_FADE_IN_TIME = 0.3f;
	public float AUDIO_FADE_OUT_TIME = 0.3f;
	/// <summary>
	/// Played with a fade-in on the motorbike's audio listener once the first curtain fade
	/// completes.
	/// </summary>
	public string AUDIO_ID = "Loading";
	public string SHOW_AUDIO_ID = "efx_ui_buy_get_10";
	/// <summary>
	/// Used only by the first curtain fade; the camera-cycle fades pass 0 in this position.
	/// </summary>
	public float SHOW_REWARD_RECORD_DELAY = 1f;
	public Color LAP_POINT_COLOR = ColorTool.IntColor(255, 100, 0);
	public GameObject UI_message;
	public UILabel UI_messageContents;
	public GameObject UI_rewardRecord;
	public UILabel UI_page;
	/// <summary>
	/// Hidden and replaced by UI_bottomRC after one completed advertise, so the oil reward is
	/// offered once per screen.
	/// </summary>
	public GameObject UI_bottomRCA;
	public GameObject UI_bottomRC;
	public UILabel UI_advertiseContents;
	public UI_Reward UI_reward;
	public UI_Record UI_record;
	/// <summary>
	/// Assigned to all three MotorbikeCamera action slots when Process starts.
	/// </summary>
	public Transform UI_temp;
	/// <summary>
	/// Added to oil on a completed advertise and also formatted into the advertise button text.
	/// </summary>
	public int ADVERTISE_REWARD_OIL = 5;

	/// <summary>
	/// Opens the screen through UI.Show and stores the music so Process can fade it out. Assigning
	/// _BGM right after the call works because Unity runs Start later, before the object's first
	/// update.
	/// </summary>
	public static UI_InGame_Result Show(AudioObject BGM)
	{
		UI_InGame_Result Value = UI.Show<UI_InGame_Result>(null);
		Value._BGM = BGM;
		return Value;
	}

	/// <summary>
	/// Starts the single Process coroutine that drives the whole screen.
	/// </summary>
	protected void Start()
	{
		base.Start();
		StartCoroutine(Process());
	}

	/// <summary>
	/// A skippable advertise always plays first, and base.OnBack runs whatever its result. The
	/// lobby is loaded only once _closeEnable is set at the end of Process, so backing out earlier
	/// does not leave the scene.
	/// </summary>
	public override void OnBack()
	{
		UI_Lobby.PlaySkippableAdvertise(delegate(UI_Advertise.Result result)
		{
			base.OnBack();
			if(_closeEnable) Application.LoadLevel("Lobby");
		});
	}

	/// <summary>
	/// Uses the reward root's active state as the page flag. While page 2 is shown, the counting
	/// coroutines stop advancing because they test UI_reward.root.activeSelf.
	/// </summary>
	public void UI_OnPageClick()
	{
		if(UI_reward.root.activeSelf)
		{
			UI_reward.root.SetActive(false);
			UI_record.root.SetActive(true);
			UI_page.text = "2/2";
		}
		else
		{
			UI_reward.root.SetActive(true);
			UI_record.root.SetActive(false);
			UI_page.text = "1/2";
		}
	}

	/// <summary>
	/// After a purchase, the loop at the end of BasicEffectProcess sees the changed oil ID or
	/// mileage and redraws the gauge.
	/// </summary>
	public void UI_OnMotorbikeEngineOilRepairClick()
	{
		UI.Show<UI_PurchaseEngineOil>(null);
	}

	public void UI_OnMotorbikeTireRepairClick()
	{
		UI.Show<UI_PurchaseTire>(null);
	}

	public void UI_OnMotorbikeStatusClick()
	{
		UI_MotorbikeStatus.Show(_gameData.selectPurchaseMotorbike);
	}

	/// <summary>
	/// Plays a skippable advertise, then restarts the race whatever the advertise result was.
	/// </summary>
	public void UI_OnRestartClick()
	{
		UI_Lobby.PlaySkippableAdvertise(delegate(UI_Advertise.Result result)
		{
			_gamePlaying.StartRace(true, null);
		});
	}

	/// <summary>
	/// Only a Complete result grants oil. Skipped or failed advertises change nothing, and the
	/// button stays available.
	/// </summary>
	public void UI_OnAdvertiseClick()
	{
		UI_Lobby.PlayAdvertise(delegate(UI_Advertise.Result result)
		{
			if(result != UI_Advertise.Result.Complete) return;
			_gameData.oil.value += ADVERTISE_REWARD_OIL;
			UI_bottomRCA.SetActive(false);
			UI_bottomRC.SetActive(true);
			UI_Lobby.playSkippableAdvertiseReset = true;
			UI_ProductPopup.Show("(Oil) 10", ADVERTISE_REWARD_OIL);
		});
	}

	// MAIN END

	// PROCESS BEGIN

	IEnumerator Process()
	{
		// Resets the time scale, because the counters advance by CTime.instance.deltaTime.
		CTime.instance.timeScale = 1f;
		_gameSetting = GameSetting.instance;
		_gameData = GameData.instance;
		_gamePlaying = GamePlaying.instance;
		_inGameManager = InGameManager.instance;
		_lobbyMonitor = LobbyMonitor.instance;
		_userLink = _inGameManager.userLink;
		_motorbike = _userLink.motorbike;
		// Sends an analytics retention event only when the race set a non-empty name.
		if(!string.IsNullOrEmpty(_gamePlaying.adbrixRetentionName)) IGAWorksHelper.instance.AdbrixRetention(_gamePlaying.adbrixRetentionName);
		// Clears the per-resource deltas before SetMileage and the reward grants. This way the
		// snapshot in ShowRewardRecord holds only this race's mileage and rewards.
		_gameData.ResetDifferent();
		_inGameManager.SetMileage();
		// With no race data, nothing is granted and the lobby loads straight away.
		if(_gamePlaying.realRaceData == null)
		{
			Application.LoadLevel("Lobby");
			yield break;
		}

		UI_advertiseContents.text = string.Format(Localization.Get("{0} Oil"), ADVERTISE_REWARD_OIL);
		MotorbikeCamera.UI_Default_action = UI_temp;
		MotorbikeCamera.UI_Default_actionLeft = UI_temp;
		MotorbikeCamera.UI_Default_actionRight = UI_temp;
		if(_BGM != null) _BGM.StopFadeOut(AUDIO_FADE_OUT_TIME);
		// Gives the user's link an AI input controller from GameEnvironment when it has none, and
		// marks that controller ready.
		if(_userLink.AI == null)
		{
			_userLink.InitializeInput(0, GameObjectTool.Instantiate<InputController>(GameEnvironment.instance.motorbike.AIController, false));
			_userLink.AI.ready = true;
		}

		// Stays true unless an authenticated world-record report is pending. Process waits on this
		// flag after the curtain, and the report callback sets it back to true.
		bool RewardComplete = true;
		string MessageContents = null;
		switch(_gamePlaying.raceType)
		{
			case GameData.RaceType.Campaign:
				// Campaign grants run inside PlayerPrefsTool.Save; the delegate returns true after
				// applying them.
				PlayerPrefsTool.Save(delegate()
				{
					GameData.CampaignData campaignData = _gamePlaying.realRaceData as GameData.CampaignData;
					int Star = 0;
					int NextPosition = -1;
					// Positions 1, 2 and 3 map to 3, 2 and 1 stars. Any other position leaves 0
					// stars and NextPosition at -1, so the following races are left as they are.
					switch(_inGameManager.lapPosition)
					{
						case 1: Star = 3; NextPosition = 0; break;
						case 2: Star = 2; NextPosition = 0; break;
						case 3: Star = 1; NextPosition = 0; break;
					}
					// Stars only ever rise. For example, a race held at 1 star and now won becomes
					// 3 with _newCampaignStar 3. The clear coin is granted only when the stored
					// star count was 0.
					if(campaignData.star < Star)
					{
						if(campaignData.star == 0) _specialCoinDifferent = campaignData.rewardClearCoin;
						campaignData.star = Star;
						_newCampaignStar = Star;
					}
					if(NextPosition != -1)
					{
						// Each next race whose star is below 0 is raised to 0. If such a race
						// belongs to a different class, that class is recorded in
						// LobbyMonitor.classCampaignEnabled.
						foreach(GameData.RaceData raceData in _gamePlaying.nextRaceDatas)
						{
							if(raceData.star < NextPosition)
							{
								raceData.star = NextPosition;
								if(campaignData.class_ != raceData.class_) LobbyMonitor.instance.classCampaignEnabled = raceData.class_;
							}
						}
					}
					// Saved before the coin and experience grants, which follow inside the same
					// delegate.
					_gameData.SaveCampaign();
					// Chooses the position coin; any position past 3 gets rewardElsePositionCoin.
					switch(_inGameManager.lapPosition)
					{
						case 1: _coinDifferent = campaignData.reward1PositionCoin; break;
						case 2: _coinDifferent = campaignData.reward2PositionCoin; break;
						case 3: _coinDifferent = campaignData.reward3PositionCoin; break;
						default: _coinDifferent = campaignData.rewardElsePositionCoin; break;
					}
					IGAWorksHelper.instance.AdbrixRetention("get_coin_campaign");
					_gameData.AddExperience(campaignData.rewardExperience);
					// The position coin and the clear coin are added together, but they are kept
					// in separate fields so the panel can show them on separate rows.
					_gameData.coin.value += _coinDifferent + _specialCoinDifferent;
					return true;
				});
			break;

			case GameData.RaceType.WorldRecord:
				_worldRecordData = _gamePlaying.realRaceData as GameData.WorldRecordData;
				_worldRecordLeaderboard = _worldRecordData.leaderboard;
				// Without authentication nothing is reported and no oil is granted; RewardComplete
				// stays true.
				if(GameServiceHelper.isAuthenticated)
				{
					RewardComplete = false;
					MessageContents = GameServiceHelper.text_leaderboard3;
					// Any later rank comparison rests on keepUserData. It is first copied into
					// beforeUserData to keep the previous standing, then overwritten with the new
					// userData, and this order must be kept.
					Process_WorldRecordLeaderboardReportScore(delegate(bool success)
					{
						if(success)
						{
							_worldRecordLeaderboardReportScore = true;
							_worldRecordLeaderboard.beforeUserData.Copy(_worldRecordLeaderboard.keepUserData);
							if(_worldRecordLeaderboard.isUserRankValueUp)
							{
								// Grants oil from the first reward entry whose rank range holds
								// the new rank or whose max is -1. The break means list order
								// decides which entry wins.
								foreach(GameData.WorldRecordRewardData data in _gameData.worldRecordRewardDatas)
								{
									if(data.rank.max == -1 || data.rank.Contains(_worldRecordLeaderboard.userData.rank))
									{
										IGAWorksHelper.instance.AdbrixRetention("get_oil_worldrecord");
										_gameData.oil.value += data.oil;
										break;
									}
								}
							}
							_worldRecordLeaderboard.keepUserData.Copy(_worldRecordLeaderboard.userData);
							// For a rank of zero or below, the public-profile dialog opens unless
							// index 1 of the stored setting already equals today's day of month.
							if(_worldRecordLeaderboard.userData.rank <= 0)
							{
								if(_gameSetting.setWorldRecordPublicProfileMessages[1] != DateTime.Now.Day)
								{
									UI_SetWorldRecordPublicProfileMessage.Show(1);
								}
							}
						}
						// Set even after a failed report so the screen can move on.
						RewardComplete = true;
					});
				}
			break;

			case GameData.RaceType.Practice:
				PlayerPrefsTool.Save(delegate()
				{
					// Each Put call stores the time and returns its rank in the list. Rank 0 of
					// the total time is treated as a new record.
					_practiceLapTimeData = _gameData.GetLapTimeData(_gamePlaying.raceType, _inGameManager.mapName);
					_practiceTotalTimeRank = _practiceLapTimeData.PutTotalTime(_motorbike.resultBoard.totalLapTime);
					_practiceBestTimeRank = _practiceLapTimeData.PutBestTime(_motorbike.resultBoard.bestLapTime);
					_gameData.SaveLapTime();
					// The four slots receive speed, torque, curve and brake pieces, in that order,
					// from GetRandomUpgradePieces.
					int[] upgradePieces = new int[4];
					IGAWorksHelper.instance.AdbrixRetention("get_coin_practice");
					if(_practiceTotalTimeRank == 0)
					{
						IGAWorksHelper.instance.AdbrixRetention("get_piece_practice_newrecord");
						_gameData.AddExperience(_gameData.practiceRewardData.newRecordExperience);
						_gameData.coin.value += _gameData.practiceRewardData.newRecordCoin;
						GameData.GetRandomUpgradePieces(_gameData.practiceRewardData.newRecordUpgradePiece.random, upgradePieces);
						_gameData.upgradeSpeedPiece.value += upgradePieces[0];
						_gameData.upgradeTorquePiece.value += upgradePieces[1];
						_gameData.upgradeCurvePiece.value += upgradePieces[2];
						_gameData.upgradeBrakePiece.value += upgradePieces[3];
					}
					else
					{
						IGAWorksHelper.instance.AdbrixRetention("get_piece_practice_complete");
						_gameData.AddExperience(_gameData.practiceRewardData.experience);
						_gameData.coin.value += _gameData.practiceRewardData.coin;
						GameData.GetRandomUpgradePieces(_gameData.practiceRewardData.upgradePiece.random, upgradePieces);
						_gameData.upgradeSpeedPiece.value += upgradePieces[0];
						_gameData.upgradeTorquePiece.value += upgradePieces[1];
						_gameData.upgradeCurvePiece.value += upgradePieces[2];
						_gameData.upgradeBrakePiece.value += upgradePieces[3];
					}
					// Practice reads the coin gain from the delta that was reset at the start of
					// Process; campaign sets _coinDifferent directly, and world record leaves it
					// 0.
					_coinDifferent = _gameData.coin.different;
					return true;
				});
			break;
		}

		// UI IN
		UI_Curtain ui_Curtain = UI_Curtain.Show_0(null);
		bool CurtainComplete = false;

		ui_Curtain.stackIndex = 0;

		// The first callback switches to camera 3 and starts the result audio once the fade
		// reports complete. The second callback sets the flag that the loop below waits on.
		yield return StartCoroutine(ui_Curtain.Fade_010_Process(CURTAIN_VISIBLE_TIME, 0f, delegate(UI_Curtain ui_Curtain1, float value, bool complete)
		{
			if(complete)
			{
				InGameCameraEffect.instance.motorbikeCamera.ChangeCamera(3);
				AudioController.instance.PlayFadeIn(AUDIO_ID, _motorbike.model.audioListener, AUDIO_FADE_IN_TIME);
			}
		}, CURTAIN_REMOVE_TIME, SHOW_REWARD_RECORD_DELAY, delegate(UI_Curtain ui_Curtain1, float value, bool complete)
		{
			if(complete) CurtainComplete = true;
		}));
		while(!CurtainComplete) yield return null;
		// Cycles cameras for as long as this component lives, reusing the same curtain.
		StartCoroutine(CameraProcess(ui_Curtain));

		// The message is set only on the authenticated world-record path. It stays up until the
		// report callback sets RewardComplete.
		if(MessageContents != null)
		{
			UI_messageContents.text = MessageContents;
			UI_message.SetActive(true);
		}
		while(!RewardComplete) yield return null;
		UI_message.SetActive(false);

		// From here on OnBack may load the lobby.
		_closeEnable = true;
		ShowRewardRecord();
	}

	/// <summary>
	/// Reports the total lap time for the player's country and motorbike class. On failure a popup
	/// asks what to do: button "2" retries recursively with the same callback, and any other choice
	/// shows a notice and reports false. onResult is called once per chain, and the popup is closed
	/// after either choice.
	/// </summary>
	void Process_WorldRecordLeaderboardReportScore(Action<bool> onResult)
	{
		_worldRecordLeaderboard.ReportScore(_gameSetting.country, _motorbike.data.class_, _motorbike.resultBoard.totalLapTime.time, delegate(bool success)
		{
			if(success)
			{
				onResult(true);
			}
			else
			{
				UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_leaderboard4, delegate(UI_Popup ui_Popup, string button)
				{
					if(button == "2")
					{
						Process_WorldRecordLeaderboardReportScore(onResult);
					}
					else
					{
						UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_leaderboard5, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
						onResult(false);
					}
					ui_Popup.Close();
				}, true);
			}
		});
	}

	/// <summary>
	/// Every ten seconds picks camera 3 or 4, since the integer Range excludes its max. A repeat of
	/// 3 is ignored, but 4 always switches again with a fresh offset: x in -1..1, y in 0.5..2, z
	/// ±3. The loop never ends on its own.
	/// </summary>
	IEnumerator CameraProcess(UI_Curtain ui_Curtain)
	{
		int CameraIndex = 3;
		bool CurtainComplete;
		for(;;)
		{
			yield return new WaitForSeconds(10F);
			int NewCameraIndex = UnityEngine.Random.Range(3, 5);
			if(NewCameraIndex == 4 || CameraIndex != NewCameraIndex)
			{
				CameraIndex = NewCameraIndex;
				CurtainComplete = false;
				yield return StartCoroutine(ui_Curtain.Fade_010_Process(CURTAIN_VISIBLE_TIME, 0f, delegate(UI_Curtain ui_Curtain1, float value, bool complete)
				{
					if(complete)
					{
						if(CameraIndex == 4)
						{
							InGameCameraEffect.instance.motorbikeCamera.thirdPersonFixCamera2.translatePositionOffset1.x = UnityEngine.Random.Range(-1f, 1f);
							InGameCameraEffect.instance.motorbikeCamera.thirdPersonFixCamera2.translatePositionOffset1.y = UnityEngine.Random.Range(0.5f, 2f);
							InGameCameraEffect.instance.motorbikeCamera.thirdPersonFixCamera2.translatePositionOffset1.z = 3f * ((UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1));
						}
						InGameCameraEffect.instance.motorbikeCamera.ChangeCamera(CameraIndex);
					}
				}, CURTAIN_REMOVE_TIME, 0f, delegate(UI_Curtain ui_Curtain1, float value, bool complete)
				{
					if(complete) CurtainComplete = true;
				}));
				while(!CurtainComplete) yield return null;
				continue;
			}
		}
	}

	/// <summary>
	/// Snapshots level, experience and every delta except coin, then resets the deltas. Purchases
	/// made later on this screen therefore do not appear in the shown rewards.
	/// </summary>
	void ShowRewardRecord()
	{
		_level = _gameData.level.value;
		_experience = _gameData.experience.value;
		_levelDifferent = _gameData.level.different;
		_experienceDifferent = _gameData.experience.different;
		_oilDifferent = _gameData.oil.different;
		_helmetDifferent = _gameData.helmet.different;
		_mileageDifferent = _gameData.mileage.different;
		_upgradeSpeedPieceDifferent = _gameData.upgradeSpeedPiece.different;
		_upgradeTorquePieceDifferent = _gameData.upgradeTorquePiece.different;
		_upgradeCurvePieceDifferent = _gameData.upgradeCurvePiece.different;
		_upgradeBrakePieceDifferent = _gameData.upgradeBrakePiece.different;
		_gameData.ResetDifferent();

		// Gives all item tweeners one shared duration before any of them is enabled.
		foreach(TweenScale tweenScale in UI_reward.stars) tweenScale.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.experienceTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.coinTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.specialCoinTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.oilTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.helmetTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.upgradeSpeedPieceTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.upgradeTorquePieceTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.upgradeCurvePieceTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;
		UI_reward.upgradeBrakePieceTweener.duration = UI_RewardMessage.ITEM_TWEENER_DURATION;

		// Reward
		if(_level >= _gameData.levelExperienceDatas.Length)
		{
			UI_reward.level.gameObject.SetActive(false);
			UI_reward.maximumLevel.SetActive(true);
			_maximumLevel = true;
		}
		else
		{
			// When experience was gained, the bar starts from the values before the reward. For
			// example, experience 1200 with +300 and +1 level gives 900 at level 4.
			// GetExperienceInformation then fills in the level, the ratio and the next-level
			// target.
			int TargetExperience = _experience;
			int TargetLevel = _level;
			float TargetExperienceRatio = 0f;
			int TargetNextLevelExperience = 0;
			if(_experienceDifferent != 0)
			{
				TargetExperience -= _experienceDifferent;
				TargetLevel -= _levelDifferent;
			}
			UI_RewardMessage.GetExperienceInformation(TargetExperience, ref TargetLevel, ref TargetExperienceRatio, ref TargetNextLevelExperience);
			UI_reward.fromLevel.text = StringBuilderTool.empty.Append("Lv").Append(TargetLevel.ToString("N0")).ToString();
			UI_reward.level.value = TargetExperienceRatio;
			UI_reward.levelExperienceValue.text = StringBuilderTool.empty.Append(TargetExperience.ToString("N0")).Append("/").Append(TargetNextLevelExperience.ToString("N0")).ToString();
			UI_reward.toLevel.text = StringBuilderTool.empty.Append("Lv").Append((TargetLevel + 1).ToString("N0")).ToString();
		}

		// Mileage
		SetMileage(0D);
		if(_mileageDifferent == 0)
		{
			UI_reward.motorbikeEngineOilRepairButton.gameObject.SetActive(false);
			UI_reward.motorbikeTireRepairButton.gameObject.SetActive(false);
			UI_reward.enableMotorbikeEngineOilRepairButton.gameObject.SetActive(true);
			UI_reward.enableMotorbikeTireRepairButton.gameObject.SetActive(true);
			// With no mileage added, the gauges show the bike's current condition straight away.
			SetEngineOilConditionRatio(_gameData.selectPurchaseMotorbike.engineOilConditionRatio);
			SetTireConditionRatio(_gameData.selectPurchaseMotorbike.tireConditionRatio);
		}
		else
		{
			UI_reward.motorbikeEngineOilRepairButton.isEnabled = false;
			UI_reward.motorbikeTireRepairButton.isEnabled = false;
			UI_reward.motorbikeStatusButton.isEnabled = false;
			// The gauges start at the condition computed from the mileage delta negated.
			// BasicEffectProcess then raises that argument toward zero as the count finishes.
			SetEngineOilConditionRatio(UI_RewardMessage.GetEngineOilConditionRatio(- _mileageDifferent));
			SetTireConditionRatio(UI_RewardMessage.GetTireConditionRatio(- _mileageDifferent));
		}

		// Race reward
		switch(_gamePlaying.raceType)
		{
			case GameData.RaceType.Campaign:
				UI_reward.title.text = "Complete Campaign";
				// A newly earned star shows one star icon plus the position. Otherwise the
				// position text goes into contents. Top-three finishes blink either way.
				if(_newCampaignStar > 0)
				{
					UI_reward.stars[_newCampaignStar - 1].gameObject.SetActive(true);
					UI_reward.positionRoot.SetActive(true);
					UI_reward.position.text = UI_RaceRewardExplain.LapPositionToString(_inGameManager.lapPosition);
				}
				else
				{
					UI_reward.contents.gameObject.SetActive(true);
					UI_reward.contents.text = UI_RaceRewardExplain.LapPositionToString(_inGameManager.lapPosition);
				}
				if(_inGameManager.lapPosition <= 3) _titleContentsBlink = true;

				UI_reward.experienceRoot.gameObject.SetActive(true);
				UI_reward.coinRoot.gameObject.SetActive(true);
				// Without a clear coin, the level and basic rows move up to y 125 and 45. A
				// positive oil gain shifts the coin rows left to make room for oil at x 167.
				if(_specialCoinDifferent <= 0)
				{
					TransformTool.LocalPositionY(UI_reward.levelRoot, 125f);
					TransformTool.LocalPositionY(UI_reward.basicRoot, 45f);
				}
				else
				{
					UI_reward.specialcontents.gameObject.SetActive(true);
					UI_reward.specialCoinRoot.gameObject.SetActive(true);
					UI_reward.specialcontents.text = "Clear reward";
				}
				if(_oilDifferent > 0)
				{
					TransformTool.LocalPositionX(UI_reward.coinRoot.transform, -37f);
					TransformTool.LocalPositionX(UI_reward.specialCoinRoot.transform, -37f);
					UI_reward.oilRoot.gameObject.SetActive(true);
					TransformTool.LocalPositionX(UI_reward.oilRoot.transform, 167f);
				}

				// Builds two aligned columns: TOTAL and BEST followed by a blank line each, then
				// one LAP row per lap. A newline goes between laps but not after the last, so 3
				// laps give LAP1, LAP2 and LAP3 on three lines.
				StringBuilder left = new StringBuilder();
				StringBuilder right = new StringBuilder();
				int LapCount = 1;
				left.Append(Localization.Get("TOTAL")).Append("\n\n"); right.Append(_motorbike.resultBoard.totalLapTime.sTime).Append("\n\n");
				left.Append(Localization.Get("BEST")).Append("\n\n"); right.Append(_motorbike.resultBoard.bestLapTime.sTime).Append("\n\n");
				foreach(ResultBoard.LapTime lapTime in _motorbike.resultBoard.lapTimes)
				{
					left.Append(Localization.Get("LAP")).Append(LapCount);
					right.Append(lapTime.sTime);
					if(LapCount++ < _motorbike.resultBoard.lapTimes.Count)
					{
						left.Append('\n');
						right.Append('\n');
					}
				}
				UI_record.campaignRoot.SetActive(true);
				UI_record.title.text = Localization.Get("Lap Time");
				UI_record.campaignLeft.text = left.ToString();
				UI_record.campaignLeft.AssumeNaturalSize();
				UI_record.campaignRight.text = right.ToString();
				UI_record.campaignRight.AssumeNaturalSize();
				// Centres the pair with a 40 gap between them. For example, widths 100 and 200 put
				// the root at 100 - 170 = -70.
				TransformTool.LocalPositionX(UI_record.campaignRoot.transform, UI_record.campaignLeft.width - (UI_record.campaignLeft.width + UI_record.campaignRight.width + 40f) / 2f);
			break;

			case GameData.RaceType.WorldRecord:
				// The total time string is reformatted in leaderboard style before any of the
				// texts below use it.
				_motorbike.resultBoard.totalLapTime.sTime = GameServiceHelper.ToLeaderboardTimeString(_motorbike.resultBoard.totalLapTime.time);
				// The new-record layout needs authentication, a successful report and an improved
				// rank. If a previous rank above 0 exists, a second line with an arrow shows the
				// old rank and time.
				if(GameServiceHelper.isAuthenticated && _worldRecordLeaderboardReportScore && _worldRecordLeaderboard.isUserRankValueUp)
				{
					if(_worldRecordLeaderboard.beforeUserData.rank <= 0)
					{
						UI_reward.title.text = "New Record";
						UI_reward.contents.text = StringBuilderTool.empty.Append(_worldRecordLeaderboard.userData.rank).Append(". ").Append(_motorbike.resultBoard.totalLapTime.sTime).ToString();
						_titleContentsBlink = true;
					}
					else
					{
						UI_reward.title.text = "New Record";
						string BeforeTime = GameServiceHelper.ToLeaderboardTimeString(_worldRecordLeaderboard.beforeUserData.value);
						UI_reward.contents.text = StringBuilderTool.empty.Append(_worldRecordLeaderboard.userData.rank).Append(". ").Append(_motorbike.resultBoard.totalLapTime.sTime).Append("\n↑").Append(_worldRecordLeaderboard.beforeUserData.rank).Append(". ").Append(BeforeTime).ToString();
						_titleContentsBlink = true;
					}
				}
				else
				{
					UI_reward.title.text = "Complete World Record";
					UI_reward.contents.text = _motorbike.resultBoard.totalLapTime.sTime;
				}
				UI_record.worldRecordRoot.SetActive(true);
				UI_reward.contents.gameObject.SetActive(true);
				TransformTool.LocalPositionY(UI_reward.levelRoot, 125f);
				TransformTool.LocalPositionY(UI_reward.basicRoot, 45f);
				UI_reward.oilRoot.gameObject.SetActive(true);
				TransformTool.LocalPositionX(UI_reward.oilRoot.transform, -250f);
				// Hands the leaderboard and the page-2 widgets to UI_Race.SetWorldRecord, which
				// lays out the rows.
				UI_Race.SetWorldRecord(_worldRecordLeaderboard, false, null, null, UI_record.title, Localization.Get("Lap Time"), UI_record.worldRecordContents, UI_record.worldRecordHighlightContents, UI_record.worldRecordRecords, UI_record.worldRecordRecordUILinkers, 500f, UI_record.worldRecordSelectUser, -40.7f);
			break;

			case GameData.RaceType.Practice:
				if(_practiceTotalTimeRank == 0)
				{
					UI_reward.title.text = "New Record";
					UI_reward.contents.text = _motorbike.resultBoard.totalLapTime.sTime;
					_titleContentsBlink = true;
				}
				else
				{
					UI_reward.title.text = "Complete Practice";
					UI_reward.contents.text = _motorbike.resultBoard.totalLapTime.sTime;
				}
				TransformTool.LocalPositionY(UI_reward.contents.transform, 202f);
				UI_reward.contents.gameObject.SetActive(true);
				UI_reward.experienceRoot.gameObject.SetActive(true);
				UI_reward.coinRoot.gameObject.SetActive(true);
				UI_reward.upgradePieceRoot.SetActive(true);

				StringBuilder totalLapTimes = new StringBuilder();
				StringBuilder bestLapTimes = new StringBuilder();
				// Always writes 9 rows and fills missing ones with blanks. The rows at the new
				// ranks are wrapped in NGUI colour tags. bestLapTimes is indexed up to the
				// totalLapTimes count, so it must hold at least as many entries.
				for(int i = 0; i < 9; i++)
				{
					if(i >= _practiceLapTimeData.totalLapTimes.Count)
					{
						totalLapTimes.Append(i + 1).Append(". __:__.___");
						bestLapTimes.Append(i + 1).Append(". __:__.___");
					}
					else
					{
						if(_practiceTotalTimeRank == i) totalLapTimes.Append("[FF1C1C]");
						if(_practiceBestTimeRank == i) bestLapTimes.Append("[FF1C1C]");
						totalLapTimes.Append(i + 1).Append(". ").Append(_practiceLapTimeData.totalLapTimes[i].sTime);
						bestLapTimes.Append(i + 1).Append(". ").Append(_practiceLapTimeData.bestLapTimes[i].sTime);
						if(_practiceTotalTimeRank == i) totalLapTimes.Append("[FFFFFF]");
						if(_practiceBestTimeRank == i) bestLapTimes.Append("[FFFFFF]");
					}
					// No newline after the ninth row.
					if(i < 8)
					{
						totalLapTimes.Append('\n');
						bestLapTimes.Append('\n');
					}
				}
				UI_record.practiceRoot.SetActive(true);
				UI_record.title.text = Localization.Get("Lap Time");
				UI_record.practiceTotalLapTime.text = totalLapTimes.ToString();
				UI_record.practiceBestLapTime.text = bestLapTimes.ToString();
			break;
		}
		UI_rewardRecord.SetActive(true);
		NGUITools.PlaySound(SHOW_AUDIO_ID);

		// Experience animation runs only when experience changed and the level is not already at
		// max.
		StartCoroutine(BasicEffectProcess());
		if(_experienceDifferent != 0 && !_maximumLevel) StartCoroutine(LevelEffectProcess());
	}

	/// <summary>
	/// After ITEM_SHOW_DELAY, enables the tweeners for nonzero deltas and counts each label from 0
	/// to its delta over ITEM_VALUE_SHOW_TIME. For example, a delta of 300 at Value 0.5 shows 150.
	/// Progress accumulates only while page 1 is active.
	/// </summary>
	IEnumerator BasicEffectProcess()
	{
		float Value = 0f;
		yield return new WaitForSeconds(UI_RewardMessage.ITEM_SHOW_DELAY);

		if(_titleContentsBlink)
		{
			UI_reward.titleTweenColor.enabled = true;
			UI_reward.contentsTweenColor.enabled = true;
		}
		if(_newCampaignStar > 0) UI_reward.stars[_newCampaignStar - 1].enabled = true;
		if(_experienceDifferent != 0) UI_reward.experienceTweener.enabled = true;
		if(_coinDifferent != 0) UI_reward.coinTweener.enabled = true;
		if(_specialCoinDifferent != 0) UI_reward.specialCoinTweener.enabled = true;
		if(_oilDifferent != 0) UI_reward.oilTweener.enabled = true;
		if(_helmetDifferent != 0) UI_reward.helmetTweener.enabled = true;
		if(_upgradeSpeedPieceDifferent != 0) UI_reward.upgradeSpeedPieceTweener.enabled = true;
		if(_upgradeTorquePieceDifferent != 0) UI_reward.upgradeTorquePieceTweener.enabled = true;
		if(_upgradeCurvePieceDifferent != 0) UI_reward.upgradeCurvePieceTweener.enabled = true;
		if(_upgradeBrakePieceDifferent != 0) UI_reward.upgradeBrakePieceTweener.enabled = true;
		while(Value < 1f)
		{
			if(UI_reward.root.activeSelf)
			{
				Value += CTime.instance.deltaTime / UI_RewardMessage.ITEM_VALUE_SHOW_TIME;
				if(Value > 1f) Value = 1f;

				if(_experienceDifferent != 0) UI_reward.experience.text = (_experienceDifferent * Value).ToString("N0");
				if(_coinDifferent != 0) UI_reward.coin.text = (_coinDifferent * Value).ToString("N0");
				if(_specialCoinDifferent != 0) UI_reward.specialCoin.text = (_specialCoinDifferent * Value).ToString("N0");
				if(_oilDifferent != 0) UI_reward.oil.text = (_oilDifferent * Value).ToString("N0");
				if(_helmetDifferent != 0) UI_reward.helmet.text = (_helmetDifferent * Value).ToString("N0");
				if(_upgradeSpeedPieceDifferent != 0) UI_reward.upgradeSpeedPiece.text = (_upgradeSpeedPieceDifferent * Value).ToString("N0");
				if(_upgradeTorquePieceDifferent != 0) UI_reward.upgradeTorquePiece.text = (_upgradeTorquePieceDifferent * Value).ToString("N0");
				if(_upgradeCurvePieceDifferent != 0) UI_reward.upgradeCurvePiece.text = (_upgradeCurvePieceDifferent * Value).ToString("N0");
				if(_upgradeBrakePieceDifferent != 0) UI_reward.upgradeBrakePiece.text = (_upgradeBrakePieceDifferent * Value).ToString("N0");
				if(_mileageDifferent != 0)
				{
					// Mileage counts up while the gauge argument moves from the negated delta to
					// 0.
					SetMileage((int) (_mileageDifferent * Value));
					SetEngineOilConditionRatio(UI_RewardMessage.GetEngineOilConditionRatio((int) (_mileageDifferent * (Value - 1f))));
					SetTireConditionRatio(UI_RewardMessage.GetTireConditionRatio((int) (_mileageDifferent * (Value - 1f))));
				}
			}
			yield return null;
		}

		// The -1 sentinels make the first loop pass redraw both gauges.
		int MotorbikeEngineOilID = -1;
		int MotorbikeMileageAfterEngineOilChange = -1;
		int MotorbikeTireID = -1;
		int MotorbikeMileageAfterTireChange = -1;
		UI_Message[] ui_RepairMessages = new UI_Message[2];
		// After counting, the enable... buttons are shown and the status button re-enabled. The
		// plain buttons are hidden one frame later.
		if(_mileageDifferent != 0)
		{
			UI_reward.enableMotorbikeEngineOilRepairButton.gameObject.SetActive(true);
			UI_reward.enableMotorbikeTireRepairButton.gameObject.SetActive(true);
			UI_reward.motorbikeStatusButton.isEnabled = true;
			yield return null;
			UI_reward.motorbikeEngineOilRepairButton.gameObject.SetActive(false);
			UI_reward.motorbikeTireRepairButton.gameObject.SetActive(false);
		}
		// Unpauses the lobby monitor and closes its repair messages before the watch loop below
		// creates new ones.
		_lobbyMonitor.pause = false;
		_lobbyMonitor.CloseRepairMessages(false);
		// Redraws a gauge only when the oil or tire ID, or the mileage since its change, differs
		// from the last seen values. Alerts play or stop each frame from the lobby monitor's
		// flags.
		for(;;)
		{
			if(MotorbikeEngineOilID != _gameData.selectPurchaseMotorbike.engineOilID || MotorbikeMileageAfterEngineOilChange != _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange)
			{
				MotorbikeEngineOilID = _gameData.selectPurchaseMotorbike.engineOilID;
				MotorbikeMileageAfterEngineOilChange = _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange;
				SetEngineOilConditionRatio(_gameData.selectPurchaseMotorbike.engineOilConditionRatio);
			}
			if(MotorbikeTireID != _gameData.selectPurchaseMotorbike.tireID || MotorbikeMileageAfterTireChange != _gameData.selectPurchaseMotorbike.mileageAfterTireChange)
			{
				MotorbikeTireID = _gameData.selectPurchaseMotorbike.tireID;
				MotorbikeMileageAfterTireChange = _gameData.selectPurchaseMotorbike.mileageAfterTireChange;
				SetTireConditionRatio(_gameData.selectPurchaseMotorbike.tireConditionRatio);
			}
			if(_lobbyMonitor.isMotorbikeEngineOilRepair) UI_reward.motorbikeEngineOilAlertTweeners.PlayForward();
			else UI_reward.motorbikeEngineOilAlertTweeners.Stop();
			if(_lobbyMonitor.isMotorbikeTireRepair) UI_reward.motorbikeTireAlertTweeners.PlayForward();
			else UI_reward.motorbikeTireAlertTweeners.Stop();
			// For repair values 1 to 3, and unless the user closed them, two messages are created
			// when the monitor reports them closed. Value 2 shows the second message and 1 or 3
			// show the first.
			switch(_lobbyMonitor.repair)
			{
				case 1:
				case 2:
				case 3:
					if(!_lobbyMonitor.isRepairMessageUserClose)
					{
						if(_lobbyMonitor.isRepairMessagesClose)
						{
							ui_RepairMessages[0] = _lobbyMonitor.ShowRepairMessage(UI_reward.root.transform, UI_Message.PointPosition.Bottom, 0.9f);
							TransformTool.LocalPosition(ui_RepairMessages[0].transform, -73f, -72.5f);
							ui_RepairMessages[0].transform.localEulerAngles = Vector3Tool.zero;
							ui_RepairMessages[0].transform.localScale = Vector3Tool.one;
							ui_RepairMessages[1] = _lobbyMonitor.ShowRepairMessage(UI_reward.root.transform, UI_Message.PointPosition.Bottom, 0.9f);
							TransformTool.LocalPosition(ui_RepairMessages[1].transform, -73f, -132.5f);
							ui_RepairMessages[1].transform.localEulerAngles = Vector3Tool.zero;
							ui_RepairMessages[1].transform.localScale = Vector3Tool.one;
						}
						if(_lobbyMonitor.repair != 2)
						{
							if(!ui_RepairMessages[0].gameObject.activeSelf) ui_RepairMessages[0].gameObject.SetActive(true);
							if(ui_RepairMessages[1].gameObject.activeSelf) ui_RepairMessages[1].gameObject.SetActive(false);
						}
						else
						{
							if(ui_RepairMessages[0].gameObject.activeSelf) ui_RepairMessages[0].gameObject.SetActive(false);
							if(!ui_RepairMessages[1].gameObject.activeSelf) ui_RepairMessages[1].gameObject.SetActive(true);
						}
					}
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Interpolates total experience from its pre-reward value over ITEM_LEVEL_VALUE_SHOW_TIME. For
	/// example, 900 plus 300 at Value 0.5 gives 1050. Each level change replays the from-level
	/// tweens and the level-up sound.
	/// </summary>
	IEnumerator LevelEffectProcess()
	{
		int BeforeExperience = _experience - _experienceDifferent;
		int TargetLevel = _level - _levelDifferent;

		float TargetExperience = 0f;
		float TargetExperienceRatio = 0f;
		int TargetNextLevelExperience = 0;
		// Starts at the pre-reward level, so the sound plays only when the interpolated level
		// actually changes.
		int Level = TargetLevel;
		float Value = 0f;
		yield return new WaitForSeconds(UI_RewardMessage.ITEM_SHOW_DELAY);
		while(Value < 1f)
		{
			if(UI_reward.root.activeSelf)
			{
				Value += CTime.instance.deltaTime / UI_RewardMessage.ITEM_LEVEL_VALUE_SHOW_TIME;
				if(Value > 1f) Value = 1f;

				TargetExperience = BeforeExperience + _experienceDifferent * Value;
				UI_RewardMessage.GetExperienceInformation(TargetExperience, ref TargetLevel, ref TargetExperienceRatio, ref TargetNextLevelExperience);
				UI_reward.fromLevel.text = StringBuilderTool.empty.Append("Lv").Append(TargetLevel).ToString();
				UI_reward.level.value = TargetExperienceRatio;
				UI_reward.levelExperienceValue.text = StringBuilderTool.empty.Append(TargetExperience.ToString("N0")).Append("/").Append(TargetNextLevelExperience.ToString("N0")).ToString();
				UI_reward.toLevel.text = StringBuilderTool.empty.Append("Lv").Append((TargetLevel + 1).ToString("N0")).ToString();
				if(Level != TargetLevel)
				{
					Level = TargetLevel;
					UI_reward.fromLevelTweenScale.ResetToBeginning();
					UI_reward.fromLevelTweenScale.PlayForward();
					UI_reward.fromLevelTweenColor.ResetToBeginning();
					UI_reward.fromLevelTweenColor.PlayForward();
					NGUITools.PlaySound(UI_RewardMessage.LEVEL_UP_AUDIO_ID);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Formats the distance with a 1000 divisor, resizes the label, then sets the line width to 332
	/// minus the label width; a label width of 80 gives a 252 line.
	/// </summary>
	void SetMileage(double mileage)
	{
		UI_reward.mileage.text = GameEnvironment.instance.ToLocalizeDistanceString(mileage, 1000D, true);
		UI_reward.mileage.AssumeNaturalSize();
		UI_reward.mileageLine.SetDimensions(332 - UI_reward.mileage.width, UI_reward.mileageLine.height);
	}

	/// <summary>
	/// Sets the slider, then the gauge colour from the condition gradient. That colour also becomes
	/// the alert tween's start colour so the blink begins from the gauge colour. The ratio is
	/// scaled by 100 for the percent text, so 0.75 passes 75 to SingleTool.ToStringN_.
	/// </summary>
	void SetEngineOilConditionRatio(float r)
	{
		UI_reward.motorbikeEngineOilConditionSlider.value = r;
		UI_reward.motorbikeEngineOilConditionImage.color = UI_Lobby_TotalInformation.MOTORBIKE_ENGINE_OIL_CONDITION_COLOR.Lerp(r);
		(UI_reward.motorbikeEngineOilAlertTweeners.tweeners[1] as TweenColor).from = UI_reward.motorbikeEngineOilConditionImage.color;
		UI_reward.motorbikeEngineOilConditionValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(r * 100f)).Append('%').ToString();
	}

	/// <summary>
	/// Same steps as the engine-oil gauge, using the tire colour gradient and the tire widgets.
	/// </summary>
	void SetTireConditionRatio(float r)
	{
		UI_reward.motorbikeTireConditionSlider.value = r;
		UI_reward.motorbikeTireConditionImage.color = UI_Lobby_TotalInformation.MOTORBIKE_TIRE_CONDITION_COLOR.Lerp(r);
		(UI_reward.motorbikeTireAlertTweeners.tweeners[1] as TweenColor).from = UI_reward.motorbikeTireConditionImage.color;
		UI_reward.motorbikeTireConditionValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(r * 100f)).Append('%').ToString();
	}

	// PROCESS END

	GameSetting _gameSetting;

	/// <summary>
	/// Cached from its singleton in Process; most methods here read and write resource values
	/// through it.
	/// </summary>
	GameData _gameData;

	GamePlaying _gamePlaying;

	InGameManager _inGameManager;

	LobbyMonitor _lobbyMonitor;

	AudioObject _BGM;

	MotorbikeController _motorbike;

	LinkController _userLink;

	/// <summary>
	/// Set only after rewards are applied; OnBack checks it before loading the lobby.
	/// </summary>
	bool _closeEnable;

	GameData.WorldRecordData _worldRecordData;

	LeaderboardHelper.Leaderboard _worldRecordLeaderboard;

	/// <summary>
	/// True only after a successful leaderboard report; it gates the new-record layout.
	/// </summary>
	bool _worldRecordLeaderboardReportScore;

	GameData.LapTimeData _practiceLapTimeData;

	/// <summary>
	/// -1 by default, so no practice row is highlighted outside practice races.
	/// </summary>
	int _practiceTotalTimeRank = -1;

	int _practiceBestTimeRank = -1;

	/// <summary>
	/// 0 unless this campaign race raised the stored star count; otherwise 1 to 3.
	/// </summary>
	int _newCampaignStar;

	bool _maximumLevel;

	int _level;

	int _experience;

	int _levelDifferent;

	int _experienceDifferent;

	/// <summary>
	/// Filled in Process, since ShowRewardRecord does not snapshot the coin delta.
	/// </summary>
	int _coinDifferent;

	/// <summary>
	/// Nonzero only on the first campaign clear, when the clear coin is granted.
	/// </summary>
	int _specialCoinDifferent;

	int _oilDifferent;

	int _helmetDifferent;

	/// <summary>
	/// Drives the mileage count and the gauge start values; zero switches the repair buttons at
	/// once.
	/// </summary>
	int _mileageDifferent;

	int _upgradeSpeedPieceDifferent;

	int _upgradeTorquePieceDifferent;

	int _upgradeCurvePieceDifferent;

	int _upgradeBrakePieceDifferent;

	/// <summary>
	/// Set for top-three campaign finishes and for new records; enables the title and contents
	/// colour tweens.
	/// </summary>
	bool _titleContentsBlink;
}
