/*
 * Shows the player's name, ID, level, mileage and experience, refreshing them every frame from
 * game data, and offers ID copying and a login or logout action. The cached values start at -1, so
 * the first refresh writes every label, and later refreshes rewrite a label only when its value
 * has changed.
 */
using UnityEngine;

public class UI_User : UI_BasicMonitor
{
    public UILabel UI_userName;
    public UILabel UI_ID;
    public UIButton UI_IDCopyButton;
    public UILabel UI_level;
    public UILabel UI_mileage;
    public UILabel UI_experience;
    public GameObject UI_loginButton;
    public GameObject UI_logoutButton;
    public GameObject UI_OKButton;

    GameSetting.SpeedUnit _speedUnit = 0;

    int _level = -1;
    int _localizeMileage = -1;
    int _mileage = -1;
    int _experience = -1;

    protected void Start()
    {
        base.Start();

        ContentsRefresh();

        // For the ApplGameCenter service only OK is shown; otherwise login appears when not
        // authenticated and logout when authenticated.
        if(GameServiceHelper.gameServiceType == GameServiceHelper.GameServiceType.ApplGameCenter)
            UI_OKButton.SetActive(true);
        else
            (!GameServiceHelper.isAuthenticated ? UI_loginButton : UI_logoutButton).SetActive(true);
    }

    protected void Update()
    {
        base.Update();

        ContentsRefresh();
    }

    public override void OnBack()
    {
        base.OnBack();

        Close();
    }

    public void UI_OnIDCopyClick()
    {
        // The copied text gets a fixed prefix and reads none when the ID is null or empty.
        ClipboardTool.text = StringBuilderTool.empty.Append("Real Moto ID: ").Append(string.IsNullOrEmpty(GameData.deviceUniqueID) ? "none" : GameData.deviceUniqueID).ToString();
        UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "ID has been copied.", true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
    }

    public void UI_OnLoginoutClick()
    {
        GameData.instance.Restart(true, true, true);
    }

    void ContentsRefresh()
    {
        UI_userName.text = GameData.userName;
        UI_ID.text = GameData.deviceUniqueID;

        if(_level != GameData.instance.level.value)
        {
            _level = GameData.instance.level.value;
            UI_level.text = _level.ToString("N0");
        }

        // A unit change resets _mileage, so the label is rewritten even when the converted number
        // happens to match.
        if(_speedUnit != GameSetting.instance.speedUnit)
        {
            _speedUnit = GameSetting.instance.speedUnit;

            _mileage = -1;
        }

        // The comparison uses whole numbers in the displayed unit, while the label is built from
        // the raw value, so the label changes only when the displayed integer does.
        if(_speedUnit == GameSetting.SpeedUnit.KPH)
            _localizeMileage = GameData.instance.mileage.value;
        else
            _localizeMileage = (int)GameEnvironment.instance.km_to_mile(GameData.instance.mileage.value);

        if(_mileage != _localizeMileage)
        {
            _mileage = _localizeMileage;
            UI_mileage.text = GameEnvironment.instance.ToLocalizeDistanceString(GameData.instance.mileage.value, 1000, true);
        }

        if(_experience != GameData.instance.experience.value)
        {
            _experience = GameData.instance.experience.value;
            UI_experience.text = _experience.ToString("N0");
        }
    }
}
