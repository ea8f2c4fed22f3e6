/*
 * Lists in-game events grouped by category, with achieved counts, and lets the player claim
 * rewards. The first Start builds static per-category lists from GameData.instance.eventDatas.
 * Later openings reuse these lists and only re-sort them and recount. ShowEvent binds one category
 * list to the scroll view helper, which calls back for each item to fill a UI_Event_UILinker
 * according to the event's state. Claiming saves the state and the currency inside
 * PlayerPrefsTool.Save, then either closes the window or re-sorts and refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Event : UI_BasicMonitor
{
    public static readonly int CATEGORY_COUNT = 6; // All 카테고리 포함
    public static readonly Color PROGRESS_COLOR = ColorTool.IntColor(146, 146, 146);
    public static readonly Color COMPLETE_COLOR = ColorTool.IntColor(81, 81, 81);
    public static UI_Event instance = null;
    static bool _initialize = false;
    static string[] _titles = null;
    /// <summary>
    /// Static, so the window reopens on the last shown category unless it was opened from the event
    /// popup.
    /// </summary>
    static GameData.EventCategory _category = GameData.EventCategory.All;
    /// <summary>
    /// _datas[0] holds every event and _datas[k] holds the events whose category casts to k.
    /// Category values must therefore fall within 0 to CATEGORY_COUNT - 1.
    /// </summary>
    static List<GameData.EventData>[] _datas = null;
    /// <summary>
    /// Counts events whose state is not None, with the same indexing as _datas.
    /// </summary>
    static int[] _achieveDataCounts = null;
    public UI.ToggleController UI_categorys;
    public UISlider[] UI_categoryCompleteSliders;
    public UILabel[] UI_categoryCompleteValues;
    public UILabel UI_title;
    public UIScrollViewHelper UI_scrollViewHelper;
    /// <summary>
    /// Start reads this flag, so Show must assign it before Start runs.
    /// </summary>
    bool _callFromEventPopup;
    public static UI_Event Show(bool callFromEventPopup = false)
    {
        UI_Event Show = UI.Show<UI_Event>(null);

        Show._callFromEventPopup = callFromEventPopup;

        return Show;
    }
    protected new void Awake()
    {
        base.Awake();

        instance = this;
    }
    protected new void Start()
    {
        base.Start();

        if (_callFromEventPopup == true)
        {
            _category = GameData.EventCategory.All;
        }

        int i;
        // The lists are built once per run. Later openings keep the same List objects and the same
        // EventData references, whose states may since have changed.
        if (_initialize == false)
        {
            _initialize = true;

            _titles = new string[]
                {
                    "All Event", 
                    "Purchase Event", 
                    "Upgrade Event", 
                    "Campaign Event", 
                    "Mileage Event", 
                    "Level Event"
                };
            _datas = new List<GameData.EventData>[]
                {
                    new List<GameData.EventData>(),
                    new List<GameData.EventData>(),
                    new List<GameData.EventData>(),
                    new List<GameData.EventData>(),
                    new List<GameData.EventData>(),
                    new List<GameData.EventData>()
                };
            _achieveDataCounts = new int[CATEGORY_COUNT];

            int Category;
            foreach (GameData.EventData Event in GameData.instance.eventDatas)
            {
                Category = (int)Event.category;

                _datas[0].Add(Event);
                _datas[Category].Add(Event);

                if (Event.state != GameData.EventState.None)
                {
                    _achieveDataCounts[0]++;
                    _achieveDataCounts[Category]++;
                }
            }

            for (i = 0; i < CATEGORY_COUNT; i++)
            {
                _datas[i].Sort(GameData.SortEventDatas);
            }
        }
        else
        {
            // States may have changed since the last opening, so the lists are re-sorted and the
            // achieved counts rebuilt from zero.
            for (i = 0; i < CATEGORY_COUNT; i++)
            {
                _datas[i].Sort(GameData.SortEventDatas);
                _achieveDataCounts[i] = 0;
            }

            foreach (GameData.EventData Event in GameData.instance.eventDatas)
            {
                if (Event.state != GameData.EventState.None)
                {
                    _achieveDataCounts[0]++;
                    _achieveDataCounts[(int)Event.category]++;
                }
            }
        }

        int achieveDataCount;
        for (i = 0; i < CATEGORY_COUNT; i++)
        {
            achieveDataCount = _achieveDataCounts[i];

            int categoryCount = _datas[i].Count;
            // For example, 3 achieved of 12 gives a slider of 0.25 and the label 3/12. An empty
            // category divides 0 by 0 here.
            UI_categoryCompleteSliders[i].value = (float)achieveDataCount / (float)categoryCount;
            UI_categoryCompleteValues[i].text = StringBuilderTool.empty.Append(achieveDataCount).Append('/').Append(categoryCount).ToString();
        }

        UI_categorys.value = (int)_category;
        ShowEvent(_category);
    }
    protected new void Update()
    {
        base.Update();
    }
    public override void OnBack()
    {
        base.OnBack();

        Close();
    }
    public void UI_OnCategoryClick(GameObject gameObject)
    {
        // Category toggles are named by their enum number, so each GameObject name must parse as
        // an int.
        ShowEvent(Int32Tool.ToEnum<GameData.EventCategory>(int.Parse(gameObject.name)));
    }
    public void UI_OnGetRewardClick(GameObject gameObject)
    {
        // While the security warning is set, no reward is granted; the warning popup is shown
        // instead.
        if (SecurityManager.eventSumData.warning)
        {
            SecurityManager.ShowWarningPopup();
            return;
        }

        GameData.EventData Data = gameObject.GetComponent<UI_Event_UILinker>().data;

        // The state change, the currency grant, the removal from showRewardEventDatas and
        // SaveEvent all run inside the PlayerPrefsTool.Save callback. Only one currency is
        // granted, with coin checked before oil.
        PlayerPrefsTool.Save(() =>
        {
            Data.state = GameData.EventState.Achieve;

            if (Data.rewardCoin != 0)
            {
                IGAWorksHelper.instance.AdbrixRetention("get_coin_event");
                GameData.instance.coin.value += Data.rewardCoin;
            }
            else if (Data.rewardOil != 0)
            {
                IGAWorksHelper.instance.AdbrixRetention("get_oil_event");
                GameData.instance.oil.value += Data.rewardOil;
            }
            GameData.instance.showRewardEventDatas.Remove(Data);
            GameData.instance.rewardEventCount--;

            GameData.instance.SaveEvent();

            return true;
        });
			
        // Events tied to a game-service achievement also report it. The result callback ignores
        // success or failure.
        if (string.IsNullOrEmpty(Data.gameServiceID) == false)
        {
            GameServiceHelper.SetAchievement(Data.gameServiceID, true, (bool success) =>
            {
            });
        }

        // When opened from the event popup, the window closes once no claimable rewards remain.
        // Otherwise the lists are re-sorted so the claimed item moves according to SortEventDatas,
        // and the scroll view refreshes.
        if (_callFromEventPopup == true && GameData.instance.rewardEventCount <= 0)
        {
            Close();
        }
        else
        {
            for (int i = 0; i < CATEGORY_COUNT; i++)
            {
                _datas[i].Sort(GameData.SortEventDatas);
            }

            UI_scrollViewHelper.Refresh();
        }
    }
    /// <summary>
    /// The item callback captures Datas, so rows read from the list chosen here until ShowEvent
    /// runs again.
    /// </summary>
    void ShowEvent(GameData.EventCategory category)
    {
        int Index = (int)category;
        List<GameData.EventData> Datas = _datas[Index];
        int DataCount = Datas.Count;

        _category = category;
        UI_title.text = StringBuilderTool.empty.Append(Localization.Get(_titles[Index])).Append(" (").Append(_achieveDataCounts[Index]).Append('/').Append(DataCount).Append(')').ToString();
			
        // The helper calls this lambda for each displayed row, passing a linker whose itemIndex
        // picks the event from Datas.
        UI_scrollViewHelper.Initialize(DataCount, (uiLinker) =>
        {
            UI_Event_UILinker UILinker = uiLinker as UI_Event_UILinker;

            GameData.EventData Data = Datas[UILinker.itemIndex];
            UILinker.data = Data;

            // Row numbers are 1-based, so index 0 shows "1.".
            UILinker.number.text = StringBuilderTool.empty2.Append(UILinker.itemIndex + 1).Append('.').ToString();
            UILinker.title.text = Data.localizeTitle;
            // Only one reward type is shown, coin first. If both are 0, the icons and value are
            // left as they were.
            if (Data.rewardCoin != 0)
            {
                UILinker.coinIcon.SetActive(true);
                UILinker.oilIcon.SetActive(false);
                UILinker.value.text = Data.rewardCoin.ToString("N0");
            }
            else if (Data.rewardOil != 0)
            {
                UILinker.coinIcon.SetActive(false);
                UILinker.oilIcon.SetActive(true);
                UILinker.value.text = Data.rewardOil.ToString("N0");
            }
			
            // None shows a progress slider and a percentage: complete 0.42 is multiplied to 42
            // before formatting. Reward shows the claim button and the tinted reward frame.
            // Achieve shows the achieved mark on a darker frame. Any other state falls through to
            // None.
            switch (Data.state)
            {
            default:
            case GameData.EventState.None:
                UILinker.rewardFrame.SetActive(false);
                UILinker.completeSlider.gameObject.SetActive(true);
                UILinker.getRewardButton.SetActive(false);
                UILinker.achieve.SetActive(false);
                UILinker.frame.color = PROGRESS_COLOR;
                UILinker.completeSlider.value = Data.complete;
                UILinker.completeValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(Data.complete * 100.0f)).Append('%').ToString();
                break;
            case GameData.EventState.Reward:
                UILinker.rewardFrame.SetActive(true);
                UILinker.completeSlider.gameObject.SetActive(false);
                UILinker.getRewardButton.SetActive(true);
                UILinker.achieve.SetActive(false);
                UILinker.frame.color = PROGRESS_COLOR;
                break;
            case GameData.EventState.Achieve:
                UILinker.rewardFrame.SetActive(false);
                UILinker.completeSlider.gameObject.SetActive(false);
                UILinker.getRewardButton.SetActive(false);
                UILinker.achieve.SetActive(true);
                UILinker.frame.color = COMPLETE_COLOR;
                break;
            };
        });
    }
}
