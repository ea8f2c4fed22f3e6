/*
 * Drives the race lobby screen, which has three tabs: campaign, world record and practice. Start
 * fills each tab's recycled scroll view through per-row callbacks that read GameData; each row
 * shows two entries. Update keeps the event highlight, the campaign panels, the world-record rows
 * and the daily-try label current on timers. Every start button goes through StartRace, which
 * checks the level, lock, class, daily tries and helmets, then saves the costs and loads the race.
 * The static fields outlive the instance, so reopening the screen restores the last tab and the
 * open campaign list.
 */
using System.Text;
using UnityEngine;

public class UI_Race : UI_BasicMonitor
{
    public UI.ToggleController UI_bottoms;
    public GameObject UI_eventButtonHighlight;
    public UILabel UI_worldRecordBottomLabel;
    public GameObject[] UI_insides;
    public UI_Shop.Inside UI_campaignRoot;
    public UI_Shop.Inside UI_campaignSubRoot;
    public UIScrollViewHelper UI_worldRecord;
    public UISprite[] UI_worldRecordGameServiceLeaderboardIcons;
    public UIScrollViewHelper UI_practice;


    /// <summary>
    /// Frame sprites for campaign entries: index 0 is used when the race is playable, index 1 when
    /// its star value is -1 (locked).
    /// </summary>
    public readonly static string[] CAMPAIGN_SUB_ROOT_FRAMES = {"Race - Deep Round Rectangle1", "Race - Deep Round Rectangle2"};
    /// <summary>
    /// Index into UI_insides of the visible tab (0 campaign, 1 world record, 2 practice); Start
    /// treats -1 as a request to reset to the campaign tab and drop the remembered group.
    /// </summary>
    public static int showInsideIndex = 0;
    public static bool setWorldRecordPublicProfileMessage = true; //1번만 보여진다.
    /// <summary>
    /// Group and type of the open campaign list; OnBack clears the group, and Start reopens the
    /// list when the campaign tab is shown and the group is still set.
    /// </summary>
    static GameData.CampaignGroupData _campaignGroupData = null;
    static string _campaignType = null;
    public Color TITLE_FRAME_COLOR = ColorTool.IntColor(48, 143, 203);
    /// <summary>
    /// Public fields are serialized by Unity, so these initializers are only defaults that the
    /// inspector can override.
    /// </summary>
    public int MINI_MAP_WIDTH = 181;
    public Color DISABLE_COLOR = ColorTool.IntColor(255, 255, 255, 140);

    /// <summary>
    /// Last daily-try count written to the bottom label; it starts at -1, which is also the value
    /// that shows the label without a count.
    /// </summary>
    int _try = -1;
    /// <summary>
    /// Entry array of the open campaign list, chosen by _campaignType in ShowCampaignSub and used
    /// to find the next race when one starts.
    /// </summary>
    GameData.CampaignData[] _campaignDatas;
    TimeCount _refreshWorldRecordTimeCount = new TimeCount(1);
    /// <summary>
    /// When true, world-record rows rewrite every field; when false, they only redraw leaderboards
    /// that report a change. SetItem can also switch it on for recycled rows.
    /// </summary>
    bool _ignoreRefreshWorldRecord = false;
    /// <summary>
    /// Throttles UpdateTryRefresh to roughly twice a second, while the world-record timer above
    /// fires about once a second.
    /// </summary>
    TimeCount _updateTryRefreshTimeCount = new TimeCount(0.5f);
    /// <summary>
    /// World-record try popup opened by StartRace; UpdateTryRefresh closes it once a try becomes
    /// available.
    /// </summary>
    UI_Popup _ui_Popup;

    protected void Awake()
    {
        base.Awake();

        UI_Top.Show("RACE", TITLE_FRAME_COLOR, OnBack, OnQuit, this, true);
    }

    protected void OnEnable()
    {
        base.OnEnable();

        // Refreshing on enable redraws visible rows from data that may have changed while the
        // screen was hidden; the forced try refresh rewrites the label even if the count is
        // unchanged.
        UI_campaignRoot.uiScrollViewHelper.Refresh();
        UI_campaignSubRoot.uiScrollViewHelper.Refresh();
        RefreshWorldRecord();
        UI_practice.Refresh();
        UpdateTryRefresh(true);
    }

    protected void Start()
    {
        base.Start();

        // The true/false arguments set up the group list and the race list in opposite starting
        // states.
        UI_campaignRoot.Initialize(true);
        UI_campaignSubRoot.Initialize(false);
        {
            int value = GameData.instance.lastOpenCampaignGroupIndex;

            // Each group row shows star and completion ratios with a 3-star maximum per race. For
            // example, 4 amateur, 4 pro and 2 championship races give Length 10 and StarLength 30,
            // so starCount 12 shows 12/30 and a 0.4 slider. Length is a float, so the counts
            // divide without integer truncation.
            UI_campaignRoot.uiScrollViewHelper.Initialize(GameData.instance.campaignGroupDatas.Length, (uiLinker) =>
            {
                UI_Race_CampaignGroupUILinker UILinker = uiLinker as UI_Race_CampaignGroupUILinker;
                GameData.CampaignGroupData GroupData = GameData.instance.campaignGroupDatas[UILinker.itemIndex];
                UILinker.groupData = GroupData;
                // images[0] is the enabled picture and images[1] the disabled one.
                UILinker.root.mainTexture = GroupData.images[GroupData.isEnable ? 0 : 1];
                UILinker.title.text = string.Format(Localization.Get("{0} CLASS CAMPAIGN"), GroupData.class_);

                float Length = GroupData.amateurs.Length + GroupData.pros.Length + GroupData.championships.Length;
                var StarLength = Length * 3f;
                UILinker.starSlider.value = GroupData.starCount / StarLength;
                UILinker.starValue.text = StringBuilderTool.empty.Append(GroupData.starCount).Append('/').Append((int)StarLength).ToString();
                UILinker.completeSlider.value = GroupData.completeCount / Length;
                // The percent text is derived from the slider value, so completeCount 5 of 10
                // shows 50 followed by '%'.
                UILinker.completeValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(UILinker.completeSlider.value * 100)).Append('%').ToString();

                // Each tier repeats the same calculation on its own race array; a locked tier is
                // dimmed with DISABLE_COLOR and its button disabled.
                UILinker.amateurRoot.color = GroupData.isAmateurEnable ? ColorTool.white : DISABLE_COLOR;
                UILinker.amateurButton.isEnabled = GroupData.isAmateurEnable;
                Length = GroupData.amateurs.Length;
                StarLength = Length * 3f;
                UILinker.amateurStarSlider.value = GroupData.amateurStarCount / StarLength;
                UILinker.amateurStarValue.text = StringBuilderTool.empty.Append(GroupData.amateurStarCount).Append('/').Append((int)StarLength).ToString();
                UILinker.amateurCompleteSlider.value = GroupData.amateurCompleteCount / Length;
                UILinker.amateurCompleteValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(UILinker.amateurCompleteSlider.value * 100)).Append('%').ToString();

                UILinker.proRoot.color = GroupData.isProEnable ? ColorTool.white : DISABLE_COLOR;
                UILinker.proButton.isEnabled = GroupData.isProEnable;
                Length = GroupData.pros.Length;
                StarLength = Length * 3f;
                UILinker.proStarSlider.value = GroupData.proStarCount / StarLength;
                UILinker.proStarValue.text = StringBuilderTool.empty.Append(GroupData.proStarCount).Append('/').Append((int)StarLength).ToString();
                UILinker.proCompleteSlider.value = GroupData.proCompleteCount / Length;
                UILinker.proCompleteValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(UILinker.proCompleteSlider.value * 100)).Append('%').ToString();

                UILinker.championshipRoot.color = GroupData.isChampionshipEnable ? ColorTool.white : DISABLE_COLOR;
                UILinker.championshipButton.isEnabled = GroupData.isChampionshipEnable;
                Length = GroupData.championships.Length;
                StarLength = Length * 3f;
                UILinker.championshipStarSlider.value = GroupData.championshipStarCount / StarLength;
                UILinker.championshipStarValue.text = StringBuilderTool.empty.Append(GroupData.championshipStarCount).Append('/').Append((int)StarLength).ToString();
                UILinker.championshipCompleteSlider.value = GroupData.championshipCompleteCount / Length;
                UILinker.championshipCompleteValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(UILinker.championshipCompleteSlider.value * 100)).Append('%').ToString();
            }, value < 2 ? 0 : value - 2);
        }
        // The race list starts empty; ShowCampaignSub re-initializes it with real entries when a
        // group type is picked.
        UI_campaignSubRoot.uiScrollViewHelper.Initialize(0, (uiLinker) =>
        {
        }, 0);

        {
            foreach (UISprite r in UI_worldRecordGameServiceLeaderboardIcons)
                r.spriteName = GameServiceHelper.image_leaderboard;

            // The first fill must write every field of every row, so the partial-refresh mode is
            // off until RefreshWorldRecord sets it again.
            _ignoreRefreshWorldRecord = true;

            System.Action<UI_Race_UILinker, int> SetItem = (uiLinker, itemIndex) =>
            {
                GameData.WorldRecordData Data = GameData.instance.worldRecordDatas[itemIndex];
                // A recycled row that now shows different data gets a full rewrite. Because this
                // sets the shared field, every row drawn after it in the same pass is also fully
                // rewritten.
                if (uiLinker.data != Data)
                    _ignoreRefreshWorldRecord = true;

                if (_ignoreRefreshWorldRecord)
                {
                    uiLinker.data = Data;
                    uiLinker.mapTitleImage.spriteName = StringBuilderTool.empty.Append("Race - Map Title Image - ").Append(Data.mapName).ToString();
                    uiLinker.level.text = StringBuilderTool.empty.Append("LV ").Append(Data.level).ToString();
                    uiLinker.newBadge.SetActive(Data.newProduct);
                }

                // The leaderboard is redrawn when the row is fully refreshed or when the
                // leaderboard reports a change, which is what lets the periodic refresh in Update
                // stay cheap.
                bool LeaderboardChange = Data.leaderboard.isChange;
                if (_ignoreRefreshWorldRecord || LeaderboardChange)
                {
                    SetWorldRecord(Data.leaderboard, true,
                    uiLinker.updateButton, uiLinker.progressBar,
                    uiLinker.title, Data.mapName, uiLinker.contents, uiLinker.highlightContents, uiLinker.worldRecordRecords, uiLinker.worldRecordRecordUILinkers, 400, uiLinker.selectUser, -22.4f);

                    // Entries above the player's level are dimmed but still clickable; StartRace
                    // shows the level message.
                    SetButtonColor(uiLinker.frameButton, uiLinker.frameImage, GameData.instance.level.value >= Data.level ? ColorTool.white : DISABLE_COLOR);
                }
            };

            // Each scroll row holds two entries: row r fills entries 2r and 2r+1, and the row
            // count is the data length divided by 2.
            UI_worldRecord.Initialize(GameData.instance.worldRecordDatas.Length / 2, (uiLinker) =>
            {
                UI_Race_UILinker UILinker = uiLinker as UI_Race_UILinker;
                int ItemIndex = UILinker.itemIndex * 2;
                SetItem(UILinker._1, ItemIndex);
                SetItem(UILinker._2, ItemIndex + 1);
            }, 0);
        }
        {
            // The two builders are shared by every practice row and emptied before each use, so no
            // new builders are allocated while scrolling.
            StringBuilder TotalLapTimes = new StringBuilder();
            StringBuilder BestLapTimes = new StringBuilder();
            System.Action<UI_Race_UILinker, int> SetItem = (uiLinker, itemIndex) =>
            {
                GameData.PracticeData Data = GameData.instance.practiceDatas[itemIndex];
                GameData.LapTimeData lapTimeData = GameData.instance.GetLapTimeData(GameData.RaceType.Practice, Data.mapName);

                uiLinker.data = Data;
                uiLinker.mapTitleImage.spriteName = StringBuilderTool.empty.Append("Race - Map Title Image - ").Append(Data.mapName).ToString();
                uiLinker.title.text = Data.mapName;
                uiLinker.level.text = StringBuilderTool.empty.Append("LV ").Append(Data.level).ToString();
                uiLinker.newBadge.SetActive(Data.newProduct);

                StringBuilderTool.Empty(TotalLapTimes);
                StringBuilderTool.Empty(BestLapTimes);
                for (int i = 0; i < 9; i++)
                {
                    if (i >= lapTimeData.totalLapTimes.Count)
                    {
                        TotalLapTimes.Append(i + 1).Append(". __:__.___");
                        BestLapTimes.Append(i + 1).Append(". __:__.___");
                    }
                    else
                    {
                        TotalLapTimes.Append(i + 1).Append(". ").Append(lapTimeData.totalLapTimes[i].sTime);
                        // The best-lap list is read with the same index as the total-lap count.
                        BestLapTimes.Append(i + 1).Append(". ").Append(lapTimeData.bestLapTimes[i].sTime);
                    }
                    if (i < 8)
                    {
                        TotalLapTimes.Append('\n');
                        BestLapTimes.Append('\n');
                    }
                }
                uiLinker.totalLapTime.text = TotalLapTimes.ToString();
                uiLinker.bestLapTime.text = BestLapTimes.ToString();

                SetButtonColor(uiLinker.frameButton, uiLinker.frameImage, GameData.instance.level.value >= Data.level ? ColorTool.white : DISABLE_COLOR);
            };

            UI_practice.Initialize(GameData.instance.practiceDatas.Length / 2, (uiLinker) =>
            {
                UI_Race_UILinker UILinker = uiLinker as UI_Race_UILinker;
                int ItemIndex = UILinker.itemIndex * 2;
                SetItem(UILinker._1, ItemIndex);
                SetItem(UILinker._2, ItemIndex + 1);
            }, 0);
        }

        // -1 lets other code ask for a fresh campaign tab with no restored group list.
        if (showInsideIndex == -1)
        {
            showInsideIndex = 0;
            _campaignGroupData = null;
        }

        ShowInside(showInsideIndex);
        UI_bottoms.value = showInsideIndex;
        // Restores the race list that was open when the screen was last left, then calls EndUpdate
        // on both campaign panels.
        if (showInsideIndex == 0 && _campaignGroupData != null)
        {
            ShowCampaignSub();
            UI_campaignRoot.EndUpdate();
            UI_campaignSubRoot.EndUpdate();
        }

        if (GameSetting.instance.IsTutorial(GameSetting.Tutorial.Race))
        {
            UI.Show<UI_RaceRewardExplain>();

            UI_Tutorial.Show(new UI_Tutorial.Order[]{
				new UI_Tutorial.Order(null, new Rect(-278.3f, 0, 269.8f, 650), false, "Tutorial6", UI_Message.PointPosition.Left, 0.3f, 600, new Vector3(-138, 230, 0)),
				new UI_Tutorial.Order(null, new Rect(0, 0, 269.8f, 650), false, "Tutorial7", UI_Message.PointPosition.Left, 0.3f, 330, new Vector3(142, 230, 0)),
				new UI_Tutorial.Order(null, new Rect(278.3f, 0, 269.8f, 650), false, "Tutorial8", UI_Message.PointPosition.Right, 0.3f, 600, new Vector3(136, 230, 0)),
				new UI_Tutorial.Order(null, new Rect(-507, 70.7f, 155, 355), false, "Tutorial9", UI_Message.PointPosition.Left, 0.3f, 800, new Vector3(-408, 189, 0))
			});
        }

        if (!string.IsNullOrEmpty(LobbyMonitor.instance.classCampaignEnabled))
        {
            // The flag is cleared only when the popup closes, so the announcement appears again on
            // later opens until then.
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("{0} Class campaign has been enabled."), LobbyMonitor.instance.classCampaignEnabled), () =>
            {
                LobbyMonitor.instance.classCampaignEnabled = null;
            }, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
        }
    }

    protected void Update()
    {
        base.Update();

        // SetActive is only called when the state actually differs, so it isn't called every
        // frame.
        if (GameData.instance.rewardEventCount <= 0)
        {
            if (UI_eventButtonHighlight.activeSelf)
                UI_eventButtonHighlight.SetActive(false);
        }
        else
        {
            if (!UI_eventButtonHighlight.activeSelf)
                UI_eventButtonHighlight.SetActive(true);
        }

        UI_campaignRoot.Update();
        UI_campaignSubRoot.Update();

        if (_refreshWorldRecordTimeCount.Update(CTime.instance.deltaTime))
            RefreshWorldRecord(false);

        UpdateTryRefresh();
    }

    override public void OnBack()
    {
        base.OnBack();

        // While a race list is open, Back returns to the group list and forgets the group, so a
        // later Start doesn't restore that list; otherwise it closes the screen.
        if (UI_campaignSubRoot.transform.gameObject.activeInHierarchy && UI_campaignSubRoot.show)
        {
            UI_campaignRoot.show = true;
            UI_campaignSubRoot.show = false;
            _campaignGroupData = null;
        }
        else
        {
            Close();
        }
    }

    public void OnQuit()
    {
        // Quit runs the base back handling but then always closes, even when a race list is open.
        base.OnBack();

        Close();
    }

    public void UI_OnCampaignClick()
    {
        ShowInside(0);
    }

    public void UI_OnWorldRecordClick()
    {
        ShowInside(1);
    }

    public void UI_OnPracticeClick()
    {
        ShowInside(2);
    }

    public void UI_OnCampaignTypeClick(GameObject gameObject1, GameObject gameObject2)
    {
        // gameObject1's name is the type key matched in ShowCampaignSub ("AMATEUR", "PRO" or
        // "CHAMPIONSHIP"); gameObject2 carries the group row's linker.
        _campaignGroupData = gameObject2.GetComponent<UI_Race_CampaignGroupUILinker>().groupData;
        _campaignType = gameObject1.name;

        ShowCampaignSub();
    }

    public void UI_OnCampaignStartClick(GameObject gameObject)
    {
        UI_Race_UILinker uiLinker = gameObject.GetComponent<UI_Race_UILinker>();

        // nextRaceDatas is filled with the races that follow this one. These are the next entry in
        // the same list if there is one; otherwise the first pro race (plus the next group's first
        // amateur race, if there is a next group) after the amateur tier, or the first
        // championship after the pro tier. Nothing is added after a championship.
        int IndexWithDatas = uiLinker.itemIndex;
        GamePlaying.instance.nextRaceDatas.Clear();
        // The pre-increment also makes IndexWithDatas one-based for the retention name: the third
        // amateur entry (itemIndex 2) of class "A" gives "campaign_a_ama_3".
        if (++IndexWithDatas < _campaignDatas.Length)
        {
            GamePlaying.instance.nextRaceDatas.Add(_campaignDatas[IndexWithDatas]);
        }
        else
        {
            switch (_campaignType)
            {
                case "AMATEUR":
                    GamePlaying.instance.nextRaceDatas.Add(_campaignGroupData.pros[0]);
                    for (int i = 0, imax = GameData.instance.campaignGroupDatas.Length; i < imax; i++)
                    {
                        if (_campaignGroupData == GameData.instance.campaignGroupDatas[i])
                        {
                            // ++i moves to the group after the matched one; the break ends the
                            // search whether or not that group exists.
                            if (++i < imax)
                                GamePlaying.instance.nextRaceDatas.Add(GameData.instance.campaignGroupDatas[i].amateurs[0]);
                            break;
                        }
                    }
                    break;
                case "PRO":
                    GamePlaying.instance.nextRaceDatas.Add(_campaignGroupData.championships[0]);
                    break;
            }
        }

        string lowerClass = uiLinker.data.class_.ToLower();
        GamePlaying.instance.adbrixRetentionName = StringBuilderTool.empty.Append("campaign_").Append(lowerClass).Append(_campaignType == "AMATEUR" ? "_ama_" : _campaignType == "PRO" ? "_pro_" : "_champ_").Append(IndexWithDatas).ToString();
        StartRace(GameData.RaceType.Campaign, uiLinker.data, () =>
        {
            IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("use_helmet_campaign_").Append(lowerClass).ToString());
        });
    }

    public void UI_OnWorldRecordUpdateClick(GameObject gameObject)
    {
        // Scores can only be requested while signed in to the game service; otherwise the login
        // message is shown.
        if (!GameServiceHelper.isAuthenticated)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login2, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }
        var Data = gameObject.GetComponent<UI_Race_UILinker>().data as GameData.WorldRecordData;
        Data.leaderboard.LoadScores(null);
        // The refresh runs with the partial mode, so the row redraws if the leaderboard reports
        // the change or the row is recycled.
        RefreshWorldRecord(false);
    }

    public void UI_OnWorldRecordGameServiceLeaderboardClick(GameObject gameObject)
    {
        if (!GameServiceHelper.isAuthenticated)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login2, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }
        GameServiceHelper.ShowLeaderboardUI();
    }

    public void UI_OnWorldRecordStartClick(GameObject gameObject)
    {
        var Data = gameObject.GetComponent<UI_Race_UILinker>().data as GameData.WorldRecordData;
        bool IsLoadScores = Data.leaderboard.isLoadScores;
        bool IsConnect = Data.leaderboard.isConnect;

        System.Action<bool> Next = (gameServiceLoginConfirm) =>
        {
            // The player's current leaderboard entry is copied into keepUserData before the race
            // starts.
            Data.leaderboard.keepUserData.Copy(Data.leaderboard.userData);

            GamePlaying.instance.adbrixRetentionName = null;
            StartRace(GameData.RaceType.WorldRecord, gameObject.GetComponent<UI_Race_UILinker>().data, () =>
            {
                IGAWorksHelper.instance.AdbrixRetention("use_helmet_worldrecord");
            }, gameServiceLoginConfirm);
        };
        // When not signed in, the race may still start, but StartRace first asks for login
        // confirmation; when signed in but not connected, a message is shown instead of starting.
        // The message depends on whether scores are currently loading.
        if (!GameServiceHelper.isAuthenticated)
        {
            Next(true);
        }
        else if (!IsConnect)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, (!IsLoadScores ? GameServiceHelper.text_leaderboard1 : GameServiceHelper.text_leaderboard2), true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
        }
        else
        {
            Next(false);
        }
    }

    public void UI_OnPracticeStartClick(GameObject gameObject)
    {
        GamePlaying.instance.adbrixRetentionName = null;
        StartRace(GameData.RaceType.Practice, gameObject.GetComponent<UI_Race_UILinker>().data, () =>
        {
            IGAWorksHelper.instance.AdbrixRetention("use_helmet_practice");
        });
    }

    public void UI_OnEventClick()
    {
        UI_Event.Show();
    }

    public void UI_OnHelpClick()
    {
        UI.Show<UI_RaceRewardExplain>();
    }

    void UpdateTryRefresh(bool ignoreUpdate = false)
    {
        // Forced calls skip the timer so the label and popup react immediately after a start
        // attempt.
        if (!ignoreUpdate && !_updateTryRefreshTimeCount.Update(CTime.instance.deltaTime))
            return;
        
        GameData.instance.worldRecord.UpdateDayTry();
        if (ignoreUpdate || _try != GameData.instance.worldRecord.dayTry)
        {
            _try = GameData.instance.worldRecord.dayTry;
            // A count of -1 shows only the title; otherwise the count follows in parentheses, such
            // as WORLD RECORD (3).
            UI_worldRecordBottomLabel.text = (_try == -1 ? Localization.Get("WORLD RECORD") : StringBuilderTool.empty.Append(Localization.Get("WORLD RECORD")).Append(" (").Append(_try).Append(')').ToString());

            // Once a try becomes available again, the open try popup is no longer needed and is
            // closed.
            if (!UI.IsNullOrClose(_ui_Popup) && GameData.instance.worldRecord.isDayTry)
            {
                _ui_Popup.Close();
            }
        }
    }

    void StartRace(GameData.RaceType raceType, GameData.RaceData raceData, System.Action onStart, bool worldRecordGameServiceLoginConfirm = false)
    {
        // Process1 runs the cost deductions inside the callback given to PlayerPrefsTool.Save: a
        // world-record run resets the world-record value, uses one daily try, and takes the race's
        // helmet cost. Process2 then hands the race to GamePlaying and loads the "Loading" scene,
        // so the costs are applied before the scene changes.
        System.Action Process1 = () =>
        {
            PlayerPrefsTool.Save(() =>
            {
                if (raceType == GameData.RaceType.WorldRecord)
                {
                    GameData.instance.worldRecord.value = 0;
                    GameData.instance.worldRecord.dayTry--;
                    GameData.instance.worldRecord.UpdateDayTry();
                }

                GameData.instance.helmet.value -= raceData.helmet;
                GameData.instance.helmet.UpdateCharge();

                return true;
            });
        };
        System.Action Process2 = () =>
        {
            UI_Lobby.ui_RaceLoad = true;
            GamePlaying.instance.raceType = raceType;
            // raceData is copied for the run, while realRaceData keeps the reference to the
            // lobby's own entry.
            GamePlaying.instance.raceData.Copy(raceData);
            GamePlaying.instance.realRaceData = raceData;
            onStart();

            UI_Lobby.LoadLevel("Loading", UI_Lobby.BGM);
        };

        // The checks run in a fixed order, and the first one that fails shows its message and
        // stops: level, locked entry (star -1), motorbike class, world-record daily tries,
        // helmets, then an empty map name, which returns silently.
        if (GameData.instance.level.value < raceData.level)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("{0} level can be a challenge."), raceData.level), true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        if (raceData.star == -1)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "You must complete the previous campaign.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        // Races without a class accept any motorbike; otherwise the selected bike's class must
        // compare equal.
        if (!string.IsNullOrEmpty(raceData.class_) && GameData.ClassCompareTo(GameData.instance.selectMotorbike.data.class_, raceData.class_) != 0)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("{0} class motorbike can be a challenge."), raceData.class_), true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        // The daily-try state is updated right before it is checked below.
        UpdateTryRefresh(true);
        if (raceType == GameData.RaceType.WorldRecord && !GameData.instance.worldRecord.isDayTry)
        {
            // The popup is kept in _ui_Popup so that UpdateTryRefresh can close it when a try
            // becomes available; its callback forces a refresh.
            _ui_Popup = UI_Race_WorldRecordPopup.Show(() =>
            {
                UpdateTryRefresh(true);
            });
            return;
        }

        if (GameData.instance.helmet.value < raceData.helmet)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Helmet is low.", () =>
            {
                UI.Show<UI_PurchaseHelmet>();
            }, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        if (string.IsNullOrEmpty(raceData.mapName))
            return;

        if (worldRecordGameServiceLoginConfirm)
        {
            UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, GameServiceHelper.text_login1, (ui_Popup, button) =>
            {
                // Only button "2" (yes) starts the race; any button closes the popup.
                if (button == "2") //예
                {
                    Process1();
                    Process2();
                }
                ui_Popup.Close();
            }, true);
        }
        else
        {
            Process1();
            Process2();
        }
    }

    void ShowInside(int index)
    {
        showInsideIndex = index;

        // Only the tab matching index stays active; an out-of-range index hides all of them.
        for (int i = 0, imax = UI_insides.Length; i < imax; i++)
            UI_insides[i].SetActive(index == i);

        if (index == 1)
        {
            if (string.IsNullOrEmpty(GameSetting.instance.country))
                UI_SelectCountry.Show();

            // The public-profile message appears at most once per run of the app (the static
            // flag), and only when the stored day of month differs from today's.
            if (setWorldRecordPublicProfileMessage && GameServiceHelper.isAuthenticated)
            {
                if (GameSetting.instance.setWorldRecordPublicProfileMessages[0] != System.DateTime.Now.Day)
                {
                    setWorldRecordPublicProfileMessage = false;
                    UI_SetWorldRecordPublicProfileMessage.Show(0);
                }
            }
        }
    }

    void SetButtonColor(UIButton uiButton, UISprite uiSprite, Color color)
    {
        // A TweenColor on the sprite is disabled so it doesn't overwrite the color set here.
        TweenColor tweenColor = uiSprite.GetComponent<TweenColor>();
        if (tweenColor != null)
            tweenColor.enabled = false;

        // The button's duration is zeroed while its colors are set and restored afterwards. Hover
        // and pressed take only the new alpha, so a dimmed button stays dimmed when touched.
        float Duration = uiButton.duration;
        uiButton.duration = 0;
        uiButton.defaultColor = color;
        uiButton.hover.a = color.a;
        uiButton.pressed.a = color.a;
        uiSprite.color = color;
        uiButton.duration = Duration;
    }

    void ShowCampaignSub()
    {
        // An unknown type leaves _campaignDatas as it was.
        switch (_campaignType)
        {
            case "AMATEUR":
                _campaignDatas = _campaignGroupData.amateurs;
                break;
            case "PRO":
                _campaignDatas = _campaignGroupData.pros;
                break;
            case "CHAMPIONSHIP":
                _campaignDatas = _campaignGroupData.championships;
                break;
        }

        Color ClassColor = UI_Shop.GetMotorbikeClassColor(_campaignGroupData.class_);
        int DatasLength = _campaignDatas.Length;

        System.Action<UI_Race_UILinker, int> SetItem = (uiLinker, itemIndex) =>
        {
            // The last row can have an empty second slot; with 5 entries, the row count is
            // (int)(2.5 + 0.5) = 3, and entry index 5 is hidden.
            if (itemIndex >= DatasLength)
            {
                uiLinker.gameObject.SetActive(false);
                return;
            }

            // Rows are recycled, so a slot hidden in an earlier pass must be shown again.
            if (!uiLinker.gameObject.activeSelf)
                uiLinker.gameObject.SetActive(true);

            GameData.CampaignData Data = _campaignDatas[itemIndex];

            // The slot's itemIndex is overwritten with the entry index that
            // UI_OnCampaignStartClick reads.
            uiLinker.itemIndex = itemIndex;
            uiLinker.data = Data;
            uiLinker.classGuide.color = ClassColor;
            uiLinker.class_.color = ClassColor;
            uiLinker.class_.text = Data.class_;
            uiLinker.title.text = Localization.Get(_campaignType);
            uiLinker.contents.text = Data.mapName;

            // A star value of -1 marks a locked entry with the second frame and no stars.
            // Otherwise the first `star` stars are shown: star 2 with three star objects shows
            // two.
            if (Data.star == -1)
            {
                uiLinker.frameButton.normalSprite = CAMPAIGN_SUB_ROOT_FRAMES[1];
                for (int i = 0; i < uiLinker.stars.Length; i++)
                    uiLinker.stars[i].SetActive(false);
            }
            else
            {
                uiLinker.frameButton.normalSprite = CAMPAIGN_SUB_ROOT_FRAMES[0];
                for (int i = 0; i < uiLinker.stars.Length; i++)
                {
                    if (i >= Data.star)
                    {
                        uiLinker.stars[i].SetActive(false);
                    }
                    else
                    {
                        uiLinker.stars[i].SetActive(true);
                    }
                }
            }
        };

        // The last open entry index is turned into a row index and then moved two rows back,
        // clamped to 0; entry 9 gives row 4 and a start row of 2.
        int LastOpenCampaignIndex = GameData.GetLastOpenCampaignIndex(_campaignDatas) / 2;
        UI_campaignSubRoot.uiScrollViewHelper.Initialize((int)(DatasLength / 2f + 0.5f), uiLinker =>
        {
            UI_Race_UILinker UILinker = uiLinker as UI_Race_UILinker;
            int ItemIndex = UILinker.itemIndex * 2;

            SetItem(UILinker._1, ItemIndex);
            SetItem(UILinker._2, ItemIndex + 1);
        }, LastOpenCampaignIndex < 2 ? 0 : LastOpenCampaignIndex - 2);
        UI_campaignRoot.show = false;
        UI_campaignSubRoot.show = true;
    }

    /// <summary>
    /// Writes a leaderboard into a set of labels and records. Messages take priority in this order:
    /// not signed in, not connected, then an emptied leaderboard. When no message applies, the
    /// ranked records are filled and aligned, and the player's marker is positioned.
    /// </summary>
    public static void SetWorldRecord(LeaderboardHelper.Leaderboard leaderboard, bool updateOption, GameObject updateButton, GameObject progressBar, UILabel titleLabel, string title, UILabel contents, UILabel highlightContents, GameObject worldRecordRecords, UI_Race_WorldRecordRecordUILinker[] worldRecordRecordUILinkers, float maxWidth, Transform selectUser, float selectUserStepY)
    {
        bool IsLoadScores = leaderboard.isLoadScores;
        bool IsConnect = leaderboard.isConnect;

        // When updateOption is true, the update button and the progress bar are swapped by loading
        // state: the bar is shown while scores are loading, and the button otherwise.
        if (updateOption)
        {
            if (IsLoadScores)
            {
                updateButton.SetActive(false);
                progressBar.SetActive(true);
            }
            else
            {
                updateButton.SetActive(true);
                progressBar.SetActive(false);
            }
        }

        titleLabel.text = StringBuilderTool.empty.Append(title).Append(" [FFAE00](").Append(leaderboard.playerCount).Append(')').ToString();

        string ContentsString = null;
        string HighlightContentsString = null;

        if (!GameServiceHelper.isAuthenticated)
        {
            ContentsString = GameServiceHelper.text_login2;
        }
        else if (!IsConnect)
        {
            ContentsString = (!IsLoadScores ? GameServiceHelper.text_leaderboard1 : GameServiceHelper.text_leaderboard2);
        }
        else if (leaderboard.isEmptyShow)
        {
            HighlightContentsString = "The world record was restarted.\nChallenge the best record!";
        }

        // Any message hides the record list and shows only the labels that have text.
        if (ContentsString != null || HighlightContentsString != null)
        {
            if (ContentsString != null)
            {
                contents.gameObject.SetActive(true);
                contents.text = Localization.Get(ContentsString);
            }
            else
            {
                contents.gameObject.SetActive(false);
            }

            if (HighlightContentsString != null)
            {
                highlightContents.gameObject.SetActive(true);
                highlightContents.text = Localization.Get(HighlightContentsString);
            }
            else
            {
                highlightContents.gameObject.SetActive(false);
            }

            worldRecordRecords.SetActive(false);
        }
        else
        {
            //가장 큰 놈 찾기
            int maxIndex = 0;
            float maxX;

            {
                float width;
                float width0 = 0;
                contents.gameObject.SetActive(false);
                highlightContents.gameObject.SetActive(false);

                worldRecordRecords.SetActive(true);
                // Set returns each record's width. The widest one wins only when it is strictly
                // greater, so ties keep the earliest row, and all-zero widths keep row 0.
                for (int i = 0; i < LeaderboardHelper.TOTAL_VIEW_RANK_COUNT; i++)
                {
                    width = worldRecordRecordUILinkers[i].Set(leaderboard.showDatas[i], maxWidth);
                    if (width > width0)
                    {
                        maxIndex = i;
                        width0 = width;
                    }
                }

                maxX = width0;
            }

            {
                UI_Race_WorldRecordRecordUILinker maxWorldRecordRecordUILinker = worldRecordRecordUILinkers[maxIndex];
                // Every other record aligns to the widest one, so the columns line up.
                for (int i = 0; i < LeaderboardHelper.TOTAL_VIEW_RANK_COUNT; i++)
                {
                    if (i != maxIndex)
                        worldRecordRecordUILinkers[i].AlignBy(maxWorldRecordRecordUILinker);
                }
            }

            if (leaderboard.showSelectUserIndex == -1)
            {
                selectUser.gameObject.SetActive(false);
            }
            else
            {
                selectUser.gameObject.SetActive(true);
                // The marker moves down one step per rank: index 3 with a step of -22.4 places it
                // at y -67.2.
                TransformTool.LocalPositionY(selectUser, selectUserStepY * leaderboard.showSelectUserIndex);
            }
        }
    }

    void RefreshWorldRecord(bool ignoreRefresh = true)
    {
        // The default of true sets the full-rewrite mode for the next pass, while the periodic
        // call from Update passes false so only changed leaderboards redraw.
        _ignoreRefreshWorldRecord = ignoreRefresh;
        UI_worldRecord.Refresh();
    }
}
