/*
 * Lets the player pick a country flag from a scrolling grid and stores the choice in GameSetting.
 * Start falls back to the system country when none is set, shows it in the title, and fills rows
 * of WIDTH_COUNT flags. UI_OnFlagClick writes the clicked flag's country back. The optional
 * callback given to Show runs after every change, including the initial one in Start.
 */
using UnityEngine;
using System;

public class UI_SelectCountry : UI_BasicMonitor
{
    /// <summary>
    /// Used as a divisor for row counts, so it must be nonzero.
    /// </summary>
    public int WIDTH_COUNT;
    public Vector3 BOX_COLLIDER_SIZE = Vector3Tool.zero;

    public UISprite UI_titleFlag;
    public UIScrollViewHelper UI_scrollViewHelper;
    public Transform UI_flagBase;

    public bool clear;
    public bool update;

    private Action _onChange;



    public static UI_SelectCountry Show(Action onChange = null)
    {
        var ui = UI.Show<UI_SelectCountry>(null);

        ui._onChange = onChange;

        return ui;
    }



    protected void Start()
    {
        base.Start();

        if (string.IsNullOrEmpty(GameSetting.instance.country))
            GameSetting.instance.country = GameData.systemCountry;

        UI_titleFlag.spriteName = GameSetting.instance.country;
        if (_onChange != null)
            _onChange();

        var Countrys = GameData.instance.countrys;
        var CountrysCount = GameData.instance.countrys.Count;
        var nowIndex = Countrys.IndexOf(GameSetting.instance.country);
        // Converts the list index into a row index. An unknown country starts at row 0.
        nowIndex = nowIndex == -1 ? 0 : nowIndex / WIDTH_COUNT;

        // The row count is the country count divided by WIDTH_COUNT, plus one. With 10 countries
        // four wide that gives 3 rows, and an exact multiple adds a fully hidden row. The scroll
        // opens three rows above the current one, or at row 0.
        UI_scrollViewHelper.Initialize(CountrysCount / WIDTH_COUNT + 1, uiLinker =>
        {
            var UILinker = uiLinker as UI_SelectCountry_UILinker;
            var i = UILinker.itemIndex * WIDTH_COUNT;

            for (var j = 0; j < WIDTH_COUNT; ++j)
            {
                // Slots past the end of the list are hidden.
                if (i < CountrysCount)
                {
                    UILinker.flagUILinkers[j].toggle.gameObject.SetActive(true);
                    UILinker.flagUILinkers[j].country = Countrys[i];
                }
                else
                    UILinker.flagUILinkers[j].toggle.gameObject.SetActive(false);

                ++i;
            }
        }, nowIndex < 3 ? 0 : nowIndex - 3);
    }

    public override void OnBack()
    {
        base.OnBack();
        Close();
    }

    public void UI_OnFlagClick(GameObject gameObject)
    {
        GameSetting.instance.country = gameObject.GetComponent<UI_SelectCountry_FlagUILinker>().country;
        UI_titleFlag.spriteName = GameSetting.instance.country;
        if (_onChange != null)
            _onChange();
    }
}
