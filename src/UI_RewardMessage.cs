/*
 * Shows a reward panel after a race, animating how much each counter in GameData changed. Show
 * copies every counter's change and the current level and experience into fields, then clears the
 * changes in GameData, so the coroutines work only from these copies. Show also sets the starting
 * labels and greys out each row whose change is zero. When the panel's open animation finishes,
 * UI_OnShowFinished starts BasicProcess, which counts values up from zero and then keeps polling
 * oil, tire and repair state. It also starts LevelProcess, which sweeps the experience bar from
 * the pre-race total to the new one.
 */
using UnityEngine;

public class UI_RewardMessage : UI_BasicMonitor
{
    /// <summary>
    /// Both coroutines wait this many seconds before they start animating.
    /// </summary>
    public static readonly float ITEM_SHOW_DELAY = 0.5f;
    /// <summary>
    /// Seconds LevelProcess takes to sweep the bar from the old experience total to the new one.
    /// </summary>
    public static readonly float ITEM_LEVEL_VALUE_SHOW_TIME = 0.25f;
    public static readonly float ITEM_TWEENER_DURATION = 0.5f;
    public static readonly float ITEM_VALUE_SHOW_TIME = 0.25f;
    public static readonly string LEVEL_UP_AUDIO_ID = "Best Beep";
    /// <summary>
    /// White at alpha 40 of 255, applied to the root of any row with no change so that the row
    /// looks inactive.
    /// </summary>
    public static readonly Color DISABLE_COLOR = ColorTool.IntColor(255, 255, 255, 40);

    public UILabel UI_title;
    public UILabel UI_contents;

    public UISprite UI_levelRoot;
    public TweenScale UI_fromLevelTweenScale;
    public TweenColor UI_fromLevelTweenColor;
    public UILabel UI_fromLevel;
    public UISlider UI_level;
    public UILabel UI_levelExperienceValue;
    public UILabel UI_toLevel;
    public GameObject UI_maximumLevel;

    public UISprite UI_experienceRoot;
    public UITweener UI_experienceTweener;
    public UILabel UI_experience;
    public UISprite UI_coinRoot;
    public UITweener UI_coinTweener;
    public UILabel UI_coin;
    public UISprite UI_oilRoot;
    public UITweener UI_oilTweener;
    public UILabel UI_oil;
    public UISprite UI_helmetRoot;
    public UITweener UI_helmetTweener;
    public UILabel UI_helmet;

    public UISprite UI_upgradeSpeedPieceRoot;
    public UITweener UI_upgradeSpeedPieceTweener;
    public UILabel UI_upgradeSpeedPiece;
    public UISprite UI_upgradeTorquePieceRoot;
    public UITweener UI_upgradeTorquePieceTweener;
    public UILabel UI_upgradeTorquePiece;
    public UISprite UI_upgradeCurvePieceRoot;
    public UITweener UI_upgradeCurvePieceTweener;
    public UILabel UI_upgradeCurvePiece;
    public UISprite UI_upgradeBrakePieceRoot;
    public UITweener UI_upgradeBrakePieceTweener;
    public UILabel UI_upgradeBrakePiece;

    public UISprite UI_mileageRoot;
    public UISprite UI_mileageLine;
    public UILabel UI_mileage;

    public UISprite UI_motorbikeEngineOilRoot;
    public UIButton UI_motorbikeEngineOilRepairButton;
    public UIButton UI_enableMotorbikeEngineOilRepairButton;
    public UISlider UI_motorbikeEngineOilConditionSlider;
    public UISprite UI_motorbikeEngineOilConditionImage;
    public UILabel UI_motorbikeEngineOilConditionValue;
    public UI.TweenersController UI_motorbikeEngineOilAlertTweeners;

    public UISprite UI_motorbikeTireRoot;
    public UIButton UI_motorbikeTireRepairButton;
    public UIButton UI_enableMotorbikeTireRepairButton;
    public UISlider UI_motorbikeTireConditionSlider;
    public UISprite UI_motorbikeTireConditionImage;
    public UILabel UI_motorbikeTireConditionValue;
    public UI.TweenersController UI_motorbikeTireAlertTweeners;

    public UISprite UI_motorbikeStatusRoot;
    public UIButton UI_motorbikeStatusButton;

    public UIButton UI_restartButton;
    public Transform UI_OKButton;

    private GameData _gameData;
    private LobbyMonitor _lobbyMonitor;
    /// <summary>
    /// Set by Show when the level has no next threshold. It keeps UI_OnShowFinished from starting
    /// LevelProcess.
    /// </summary>
    private bool _maximumLevel;
    /// <summary>
    /// Values after the race. Subtracting the matching change field gives the value before the
    /// race.
    /// </summary>
    private int _level;
    private int _experience;
    /// <summary>
    /// Copies of the per-counter changes, taken in Show before ResetDifferent clears them in
    /// GameData.
    /// </summary>
    private int _levelDifferent;
    private int _experienceDifferent;
    private int _coinDifferent;
    private int _oilDifferent;
    private int _helmetDifferent;
    private int _mileageDifferent;
    private int _upgradeSpeedPieceDifferent;
    private int _upgradeTorquePieceDifferent;
    private int _upgradeCurvePieceDifferent;
    private int _upgradeBrakePieceDifferent;



    public static UI_RewardMessage Show(string title, string contents)
    {
        GameData gameData = GameData.instance;

        // Returns null without opening anything when no counter changed, so callers must check the
        // result.
        if (gameData.isDifferent == false)
            return null;

        UI_RewardMessage ui = UI.Show<UI_RewardMessage>(null);

        ui._gameData = gameData;
        ui._lobbyMonitor = LobbyMonitor.instance;
        ui._level = gameData.level.value;
        ui._experience = gameData.experience.value;
        ui._levelDifferent = gameData.level.different;
        ui._experienceDifferent = gameData.experience.different;
        ui._coinDifferent = gameData.coin.different;
        ui._oilDifferent = gameData.oil.different;
        ui._helmetDifferent = gameData.helmet.different;
        ui._mileageDifferent = gameData.mileage.different;
        ui._upgradeSpeedPieceDifferent = gameData.upgradeSpeedPiece.different;
        ui._upgradeTorquePieceDifferent = gameData.upgradeTorquePiece.different;
        ui._upgradeCurvePieceDifferent = gameData.upgradeCurvePiece.different;
        ui._upgradeBrakePieceDifferent = gameData.upgradeBrakePiece.different;
        // This must come after all the copies above, because the changes in GameData are gone once
        // it runs.
        gameData.ResetDifferent();

        ui.UI_title.text = title;
        ui.UI_contents.text = contents;

        // A level index at or past the end of the threshold table has no next level, so the bar is
        // replaced by the maximum-level marker.
        if (ui._level >= gameData.levelExperienceDatas.Length)
        {
            ui.UI_level.gameObject.SetActive(false);
            ui.UI_maximumLevel.SetActive(true);
            ui._maximumLevel = true;
        }
        else
        {
            int nowExperience = ui._experience;
            int nowLevel = ui._level;
            float r = 0.0f;
            int nextLevelExperience = 0;

            // With no experience gained, the bar is greyed and shows the current values as they
            // are.
            if (ui._experienceDifferent == 0)
                ui.UI_levelRoot.color = DISABLE_COLOR;
            else
            {
                // Rewinds to the pre-race values so the bar starts where it stood before the race.
                // For example, experience 1200 with a gain of 300 and level 5 with a gain of 1
                // starts the bar at 900 and level 4. LevelProcess then animates it forward.
                nowExperience -= ui._experienceDifferent;
                nowLevel -= ui._levelDifferent;
            }

            GetExperienceInformation(nowExperience, ref nowLevel, ref r, ref nextLevelExperience);

            ui.UI_fromLevel.text = StringBuilderTool.empty.Append("Lv").Append(nowLevel.ToString("N0")).ToString();
            ui.UI_level.value = r;
            ui.UI_levelExperienceValue.text = StringBuilderTool.empty.Append(nowExperience.ToString("N0")).Append("/").Append(nextLevelExperience.ToString("N0")).ToString();
            ui.UI_toLevel.text = StringBuilderTool.empty.Append("Lv").Append((nowLevel + 1).ToString("N0")).ToString();
        }

        // Each reward row is greyed when its change is zero. Otherwise its tweener gets its
        // duration here and is enabled later by BasicProcess.
        if (ui._experienceDifferent == 0)
            ui.UI_experienceRoot.color = DISABLE_COLOR;
        else
            ui.UI_experienceTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._coinDifferent == 0)
            ui.UI_coinRoot.color = DISABLE_COLOR;
        else
            ui.UI_coinTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._oilDifferent == 0)
            ui.UI_oilRoot.color = DISABLE_COLOR;
        else
            ui.UI_oilTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._helmetDifferent == 0)
            ui.UI_helmetRoot.color = DISABLE_COLOR;
        else
            ui.UI_helmetTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._upgradeSpeedPieceDifferent == 0)
            ui.UI_upgradeSpeedPieceRoot.color = DISABLE_COLOR;
        else
            ui.UI_upgradeSpeedPieceTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._upgradeTorquePieceDifferent == 0)
            ui.UI_upgradeTorquePieceRoot.color = DISABLE_COLOR;
        else
            ui.UI_upgradeTorquePieceTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._upgradeCurvePieceDifferent == 0)
            ui.UI_upgradeCurvePieceRoot.color = DISABLE_COLOR;
        else
            ui.UI_upgradeCurvePieceTweener.duration = ITEM_TWEENER_DURATION;

        if (ui._upgradeBrakePieceDifferent == 0)
            ui.UI_upgradeBrakePieceRoot.color = DISABLE_COLOR;
        else
            ui.UI_upgradeBrakePieceTweener.duration = ITEM_TWEENER_DURATION;

        // The mileage label starts at zero, and BasicProcess counts it up.
        ui.SetMileage(0);

        // The repair and status buttons stay disabled until BasicProcess finishes counting and
        // enables them.
        ui.UI_motorbikeEngineOilRepairButton.isEnabled = false;
        ui.UI_motorbikeTireRepairButton.isEnabled = false;
        ui.UI_motorbikeStatusButton.isEnabled = false;

        // With no distance driven, the rows show the motorbike's current condition. Otherwise,
        // offsetting by the negative change shows the condition as it was before the race.
        if (ui._mileageDifferent == 0)
        {
            ui.UI_mileageRoot.color = DISABLE_COLOR;

            ui.UI_motorbikeEngineOilRoot.color = DISABLE_COLOR;
            ui.SetEngineOilConditionRatio(gameData.selectPurchaseMotorbike.engineOilConditionRatio);

            ui.UI_motorbikeTireRoot.color = DISABLE_COLOR;
            ui.SetTireConditionRatio(gameData.selectPurchaseMotorbike.tireConditionRatio);

            ui.UI_motorbikeStatusRoot.color = DISABLE_COLOR;
        }
        else
        {
            ui.SetEngineOilConditionRatio(GetEngineOilConditionRatio(-ui._mileageDifferent));
            ui.SetTireConditionRatio(GetTireConditionRatio(-ui._mileageDifferent));
        }

        // With no map name, the restart button is hidden and OK is moved to x 0.
        if (string.IsNullOrEmpty(GamePlaying.instance.raceData.mapName))
        {
            ui.UI_restartButton.gameObject.SetActive(false);
            TransformTool.LocalPositionX(ui.UI_OKButton, 0.0f);
        }

        return ui;
    }
    public override void OnBack()
    {
        base.OnBack();
        Close();
    }
    /// <summary>
    /// StopAllCoroutines keeps repeated calls from running two copies. The level sweep runs only
    /// when experience was gained and a next level exists.
    /// </summary>
    public void UI_OnShowFinished()
    {
        StopAllCoroutines();
        StartCoroutine(BasicProcess());
        if (_experienceDifferent != 0 && _maximumLevel == false)
            StartCoroutine(LevelProcess());
    }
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
    public void UI_OnRestartClick()
    {
        GamePlaying.instance.StartRace(true, null);
    }
    /// <summary>
    /// Counts each nonzero reward up from 0 to its full change. If mileage changed, it then swaps
    /// in the repair controls and polls the selected motorbike every frame until the panel's
    /// coroutines stop.
    /// </summary>
    private System.Collections.IEnumerator BasicProcess()
    {
        var tShow = 0.0f;

        yield return new WaitForSeconds(ITEM_SHOW_DELAY);

        if (_experienceDifferent != 0)
            UI_experienceTweener.enabled = true;
        if (_coinDifferent != 0)
            UI_coinTweener.enabled = true;
        if (_oilDifferent != 0)
            UI_oilTweener.enabled = true;
        if (_helmetDifferent != 0)
            UI_helmetTweener.enabled = true;

        if (_upgradeSpeedPieceDifferent != 0)
            UI_upgradeSpeedPieceTweener.enabled = true;
        if (_upgradeTorquePieceDifferent != 0)
            UI_upgradeTorquePieceTweener.enabled = true;
        if (_upgradeCurvePieceDifferent != 0)
            UI_upgradeCurvePieceTweener.enabled = true;
        if (_upgradeBrakePieceDifferent != 0)
            UI_upgradeBrakePieceTweener.enabled = true;

        // tShow rises from 0 to 1 over ITEM_VALUE_SHOW_TIME seconds and is clamped to exactly 1 on
        // the last frame, so each label ends on its full change. With a deltaTime of 0.05 it rises
        // by 0.2 per frame and takes five frames.
        while (tShow < 1.0f)
        {
            tShow += CTime.instance.deltaTime / ITEM_VALUE_SHOW_TIME;

            if (tShow > 1.0f)
                tShow = 1.0f;

            if (_experienceDifferent != 0)
                UI_experience.text = (_experienceDifferent * tShow).ToString("N0");
            if (_coinDifferent != 0)
                UI_coin.text = (_coinDifferent * tShow).ToString("N0");
            if (_oilDifferent != 0)
                UI_oil.text = (_oilDifferent * tShow).ToString("N0");
            if (_helmetDifferent != 0)
                UI_helmet.text = (_helmetDifferent * tShow).ToString("N0");

            if (_upgradeSpeedPieceDifferent != 0)
                UI_upgradeSpeedPiece.text = (_upgradeSpeedPieceDifferent * tShow).ToString("N0");
            if (_upgradeTorquePieceDifferent != 0)
                UI_upgradeTorquePiece.text = (_upgradeTorquePieceDifferent * tShow).ToString("N0");
            if (_upgradeCurvePieceDifferent != 0)
                UI_upgradeCurvePiece.text = (_upgradeCurvePieceDifferent * tShow).ToString("N0");
            if (_upgradeBrakePieceDifferent != 0)
                UI_upgradeBrakePiece.text = (_upgradeBrakePieceDifferent * tShow).ToString("N0");

            if (_mileageDifferent != 0)
            {
                SetMileage((int)(_mileageDifferent * tShow));

                // The offset runs from minus the change up to 0, so condition moves from its
                // pre-race value to its current one. For a change of 400 at tShow 0.5, the offset
                // is -200.
                SetEngineOilConditionRatio(GetEngineOilConditionRatio((int)(_mileageDifferent * (tShow - 1.0f))));
                SetTireConditionRatio(GetTireConditionRatio((int)(_mileageDifferent * (tShow - 1.0f))));
            }

            yield return null;
        }

        // Without a mileage change the coroutine ends here, and the repair and status buttons stay
        // disabled.
        if (_mileageDifferent == 0)
            yield break;



        // The -1 starting values differ from any real ID or mileage, so the first pass of the loop
        // always redraws both conditions.
        var MotorbikeEngineOilID = -1;
        var MotorbikeMileageAfterEngineOilChange = -1;
        var MotorbikeTireID = -1;
        var MotorbikeMileageAfterTireChange = -1;
        var ui_RepairMessages = new UI_Message[2];

        // The enabled repair buttons are shown first and the disabled ones are hidden one frame
        // later.
        UI_enableMotorbikeEngineOilRepairButton.gameObject.SetActive(true);
        UI_enableMotorbikeTireRepairButton.gameObject.SetActive(true);
        UI_motorbikeStatusButton.isEnabled = true;

        yield return null;

        UI_motorbikeEngineOilRepairButton.gameObject.SetActive(false);
        UI_motorbikeTireRepairButton.gameObject.SetActive(false);

        // Repair messages left open elsewhere are closed before this loop may show its own two.
        _lobbyMonitor.CloseRepairMessages(false);

        for (; ; )
        {
            // Redraws only when the oil ID or its mileage changes, for example after a purchase
            // made through UI_PurchaseEngineOil.
            if (MotorbikeEngineOilID != _gameData.selectPurchaseMotorbike.engineOilID ||
                MotorbikeMileageAfterEngineOilChange != _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange)
            {
                MotorbikeEngineOilID = _gameData.selectPurchaseMotorbike.engineOilID;
                MotorbikeMileageAfterEngineOilChange = _gameData.selectPurchaseMotorbike.mileageAfterEngineOilChange;
                SetEngineOilConditionRatio(_gameData.selectPurchaseMotorbike.engineOilConditionRatio);
            }

            if (MotorbikeTireID != _gameData.selectPurchaseMotorbike.tireID ||
                MotorbikeMileageAfterTireChange != _gameData.selectPurchaseMotorbike.mileageAfterTireChange)
            {
                MotorbikeTireID = _gameData.selectPurchaseMotorbike.tireID;
                MotorbikeMileageAfterTireChange = _gameData.selectPurchaseMotorbike.mileageAfterTireChange;
                SetTireConditionRatio(_gameData.selectPurchaseMotorbike.tireConditionRatio);
            }

            // Each alert tweener plays while the lobby reports that its repair is needed, and
            // stops otherwise.
            if (_lobbyMonitor.isMotorbikeEngineOilRepair)
                UI_motorbikeEngineOilAlertTweeners.PlayForward();
            else
                UI_motorbikeEngineOilAlertTweeners.Stop();

            if (_lobbyMonitor.isMotorbikeTireRepair)
                UI_motorbikeTireAlertTweeners.PlayForward();
            else
                UI_motorbikeTireAlertTweeners.Stop();

            // Messages are shown only for repair values 1 to 3, and only while the user has not
            // closed them. A value of 2 shows the second message and hides the first. Values 1 and
            // 3 do the reverse.
            switch (_lobbyMonitor.repair)
            {
                case 1:
                case 2:
                case 3:

                    if (_lobbyMonitor.isRepairMessageUserClose == false)
                    {
                        if (_lobbyMonitor.isRepairMessagesClose)
                        {
                            // Both messages are recreated whenever the lobby reports them closed,
                            // and each is placed at a fixed local position.
                            ui_RepairMessages[0] = _lobbyMonitor.ShowRepairMessage(this, UI_Message.PointPosition.Bottom, 0.1f);
                            ui_RepairMessages[1] = _lobbyMonitor.ShowRepairMessage(this, UI_Message.PointPosition.Bottom, 0.9f);

                            TransformTool.LocalPosition(ui_RepairMessages[0].transform, -279.0f, -122.5f);
                            TransformTool.LocalPosition(ui_RepairMessages[1].transform, 156.0f, -122.5f);
                        }

                        if (_lobbyMonitor.repair != 2)
                        {
                            if (ui_RepairMessages[0].gameObject.activeSelf == false)
                                ui_RepairMessages[0].gameObject.SetActive(true);
                            if (ui_RepairMessages[1].gameObject.activeSelf == true)
                                ui_RepairMessages[1].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (ui_RepairMessages[0].gameObject.activeSelf == true)
                                ui_RepairMessages[0].gameObject.SetActive(false);
                            if (ui_RepairMessages[1].gameObject.activeSelf == false)
                                ui_RepairMessages[1].gameObject.SetActive(true);
                        }
                    }
                    break;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Sweeps the experience bar from the pre-race total to the new total. On each frame where the
    /// computed level changes, it restarts the level label's scale and colour tweens and plays the
    /// level-up sound.
    /// </summary>
    private System.Collections.IEnumerator LevelProcess()
    {
        // TargetLevel carries over between frames, so GetExperienceInformation resumes its search
        // from the last level found.
        int BeforeExperience = _experience - _experienceDifferent;
        int TargetLevel = _level - _levelDifferent;
        float TargetExperience = 0.0f;
        float TargetExperienceRatio = 0.0f;
        int TargetNextLevelExperience = 0;
        int Level = TargetLevel;
        var r = 0.0f;

        yield return new WaitForSeconds(ITEM_SHOW_DELAY);

        while (r < 1.0f)
        {
            // r rises from 0 to 1 over ITEM_LEVEL_VALUE_SHOW_TIME seconds and is clamped so the
            // last frame lands on the full gain.
            r += CTime.instance.deltaTime / ITEM_LEVEL_VALUE_SHOW_TIME;

            if (r > 1.0f)
                r = 1.0f;

            TargetExperience = BeforeExperience + (_experienceDifferent * r);

            GetExperienceInformation(TargetExperience, ref TargetLevel, ref TargetExperienceRatio, ref TargetNextLevelExperience);

            UI_fromLevel.text = StringBuilderTool.empty.Append("Lv").Append(TargetLevel).ToString();
            UI_level.value = TargetExperienceRatio;
            UI_levelExperienceValue.text = StringBuilderTool.empty.Append(TargetExperience.ToString("N0")).Append("/").Append(TargetNextLevelExperience.ToString("N0")).ToString();
            UI_toLevel.text = StringBuilderTool.empty.Append("Lv").Append((TargetLevel + 1).ToString("N0")).ToString();

            // Several levels crossed within one frame trigger the effect and sound only once.
            if (Level != TargetLevel)
            {
                Level = TargetLevel;
                UI_fromLevelTweenScale.ResetToBeginning();
                UI_fromLevelTweenScale.PlayForward();
                UI_fromLevelTweenColor.ResetToBeginning();
                UI_fromLevelTweenColor.PlayForward();

                NGUITools.PlaySound(LEVEL_UP_AUDIO_ID);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Searches upward from the given level for the first threshold above the experience. That
    /// index becomes the level, and the ratio is the position between the previous threshold and
    /// that one. With thresholds 0, 100, 300, 600, experience 150 and level 1, the result is level
    /// 2, ratio (150-100)/(300-100) = 0.25 and next 300. If no threshold is higher, all three
    /// outputs stay unchanged.
    /// </summary>
    public static void GetExperienceInformation(float experience, ref int level, ref float experienceRatio, ref int nextLevelExperience)
    {
        var gameData = GameData.instance;

        for (var i = level; i < gameData.levelExperienceDatas.Length; ++i)
        {
            if (experience < gameData.levelExperienceDatas[i])
            {
                level = i;

                // The entry below the match is read here, so a match is expected at an index of at
                // least 1.
                float nowLevelExperience = gameData.levelExperienceDatas[i - 1];
                nextLevelExperience = gameData.levelExperienceDatas[i];
                experienceRatio = (experience - nowLevelExperience) / (nextLevelExperience - nowLevelExperience);
                return;
            }
        }
    }

    /// <summary>
    /// The line sprite is sized to 743 minus the label's natural width, so label and line together
    /// keep a fixed width.
    /// </summary>
    private void SetMileage(double mileage)
    {
        UI_mileage.text = GameEnvironment.instance.ToLocalizeDistanceString(mileage, 1000.0, true);
        UI_mileage.AssumeNaturalSize();
        UI_mileageLine.SetDimensions(743 - UI_mileage.width, UI_mileageLine.height);
    }

    /// <summary>
    /// Condition is 1 minus the used share of the oil's rated mileage, clamped to between 0 and 1.
    /// Zero or negative mileage gives 1. With a rating of 5000, a mileage of 1250 gives 0.75 and
    /// 6000 gives 0. The offset lets callers evaluate an earlier mileage.
    /// </summary>
    public static float GetEngineOilConditionRatio(int mileageOffset)
    {
        var mileageAfterEngineOilChange = GameData.instance.selectPurchaseMotorbike.mileageAfterEngineOilChange + mileageOffset;

        if (mileageAfterEngineOilChange <= 0)
            return 1.0f;

        var r = (float)mileageAfterEngineOilChange / (float)GameData.instance.selectPurchaseMotorbike.engineOilData.mileage;
        return 1.0f - (r > 1.0f ? 1.0f : r);
    }
    private void SetEngineOilConditionRatio(float r)
    {
        UI_motorbikeEngineOilConditionSlider.value = r;
        // The second alert tweener starts its colour flash from this condition colour, so the
        // alert begins from the colour shown.
        UI_motorbikeEngineOilConditionImage.color = UI_Lobby_TotalInformation.MOTORBIKE_ENGINE_OIL_CONDITION_COLOR.Lerp(r);
        (UI_motorbikeEngineOilAlertTweeners.tweeners[1] as TweenColor).from = UI_motorbikeEngineOilConditionImage.color;
        // The ratio is shown as a percentage, for example 0.75 as 75%.
        UI_motorbikeEngineOilConditionValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(r * 100.0f)).Append('%').ToString();
    }
    /// <summary>
    /// Same calculation as the oil version, using the tire's mileage and rating.
    /// </summary>
    public static float GetTireConditionRatio(int mileageOffset)
    {
        var mileageAfterTireChange = GameData.instance.selectPurchaseMotorbike.mileageAfterTireChange + mileageOffset;

        if (mileageAfterTireChange <= 0)
            return 1.0f;

        var r = (float)mileageAfterTireChange / (float)GameData.instance.selectPurchaseMotorbike.tireData.mileage;
        return 1.0f - (r > 1.0f ? 1.0f : r);
    }
    private void SetTireConditionRatio(float r)
    {
        // Same display steps as the oil row, including matching the alert's start colour to the
        // condition colour.
        UI_motorbikeTireConditionSlider.value = r;
        UI_motorbikeTireConditionImage.color = UI_Lobby_TotalInformation.MOTORBIKE_TIRE_CONDITION_COLOR.Lerp(r);
        (UI_motorbikeTireAlertTweeners.tweeners[1] as TweenColor).from = UI_motorbikeTireConditionImage.color;
        UI_motorbikeTireConditionValue.text = StringBuilderTool.empty.Append(SingleTool.ToStringN_(r * 100.0f)).Append('%').ToString();
    }
}
