/*
 * Shows the engine oils the selected motorbike can use and replaces its oil when one is clicked,
 * either through a rewarded ad or for oil. Start builds one row per entry of usableEngineOilIDs,
 * marks the fitted oil and lists only the stat changes that are nonzero. UI_OnItemClick refuses an
 * oil that is already fitted at full condition, then follows the ad path or the oil path. Both
 * paths end in a shared action that fits the oil, resets its mileage counter to 0 and saves the
 * motorbikes. The ad path asks for confirmation when the new oil would not beat the current one at
 * its present condition.
 */
using System;
using UnityEngine;

public class UI_PurchaseEngineOil : UI_AdvertisePurchase
{
    public string PURCHASE_AUDIO_ID = "efx_ui_upgrade_01";

    protected void Start()
    {
        _advertise = GameData.instance.engineOilAdvertise;

        base.Start();

        // This is the fitted oil's index among the usable ones. The scroll view gets select − 1,
        // clamped at 0, as its last argument: select 3 gives 2, and select 0 or less gives 0.
        int select = GameData.instance.GetEngineOilSubDataIndex(GameData.instance.selectPurchaseMotorbike.data, GameData.instance.selectPurchaseMotorbike.engineOilID);
        // The labels are localized once here and reused by every row.
        string Speed = Localization.Get("Speed");
        string Torque = Localization.Get("Torque");
        string Curve = Localization.Get("Curve");
        string Brake = Localization.Get("Brake");
        string Mileage = Localization.Get("Mileage");

        UI_scrollViewHelper.Initialize(GameData.instance.selectPurchaseMotorbike.data.usableEngineOilIDs.Length, uiLinker =>
        {
            UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

            var Data = GameData.instance.GetEngineOilData(GameData.instance.selectPurchaseMotorbike.data.usableEngineOilIDs[UILinker.itemIndex]);

            UILinker.data = Data;
            UILinker.select.SetActive(GameData.instance.selectPurchaseMotorbike.engineOilID == Data.ID);
            UILinker.title.text = Data.fullName;

            // Each row's text is built in the shared sb2 builder. Zero stats are skipped, each
            // stat that is kept ends in a newline, and Mileage always comes last with no newline
            // after it.
            StringBuilderTool.Empty2();

            if (Data.speed != 0f)
                StringBuilderTool.sb2.Append(Speed).Append(Data.speed > 0f ? " +" : " -").Append(GameEnvironment.instance.ToLocalizeSpeedString(Data.speed, false)).Append('\n');

            if (Data.torque != 0f)
                StringBuilderTool.sb2.Append(Torque).Append(Data.torque > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.torque)).Append('\n');

            // Curve is shown divided by UI_Shop.SHOW_CURVE_DIV, while torque and brake are shown
            // as stored.
            if (Data.curve != 0f)
                StringBuilderTool.sb2.Append(Curve).Append(Data.curve > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.curve / UI_Shop.SHOW_CURVE_DIV)).Append('\n');

            if (Data.brake != 0f)
                StringBuilderTool.sb2.Append(Brake).Append(Data.brake > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.brake)).Append('\n');

            UILinker.contents.text = StringBuilderTool.sb2.Append(Mileage).Append(' ').Append(GameEnvironment.instance.ToLocalizeDistanceString(Data.mileage, 1000d, true)).ToString();
            UILinker.image.spriteName = Data.preshotSpriteName;


            if (Data.advertise == true)
            {
                UILinker.advertiseButton.gameObject.SetActive(true);
                UILinker.onUpdateAdvertise = OnUpdateAdvertise;
                UILinker.UpdateAdvertise();

                // The coin button is hidden on both branches, so engine oil is paid for only by ad
                // or by oil.
                UILinker.coinButton.gameObject.SetActive(false);
                UILinker.oilButton.gameObject.SetActive(false);
            }
            else
            {
                UILinker.advertiseButton.gameObject.SetActive(false);
                UILinker.onUpdateAdvertise = null;

                UILinker.coinButton.gameObject.SetActive(false);
                UILinker.oilButton.gameObject.SetActive(true);
                UILinker.oil.text = Data.oil.ToString("N0");
            }
        }, select < 1 ? 0 : select - 1);
    }

    public void UI_OnItemClick(GameObject gameObject)
    {
        var Data = (PerformanceData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        // A condition ratio of 1 or more counts as full.
        var current = GameData.instance.selectPurchaseMotorbike.engineOilConditionRatio;

        // The same oil at full condition cannot be bought again. Below full, the same oil can be
        // bought to renew it.
        if (Data.ID == GameData.instance.selectPurchaseMotorbike.engineOilData.ID && current >= 1f)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Already the highest performance.", UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        Action Purchase = () =>
        {
            GameData.instance.selectPurchaseMotorbike.engineOilID = Data.ID;
            GameData.instance.selectPurchaseMotorbike.engineOilData = Data;
            // The mileage since the last change restarts at 0 with the new oil.
            GameData.instance.selectPurchaseMotorbike.mileageAfterEngineOilChange = 0;
            GameData.instance.SavePurchaseMotorbikes();
            AudioController.instance.Play(PURCHASE_AUDIO_ID);

            Close();

            GameData.instance.SetRewardEvent("Engine oil first repair");
            UI_ProductPopup.Show(Data.preshotSpriteName, Data.name);
        };

        if (Data.advertise == true)
        {
            Action Advertise = () =>
            {
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_engineoil");

                ShowAdvertise(UI_Advertise.Type.Vungle, null, false,
                () =>
                {
                    IGAWorksHelper.instance.AdbrixRetention("get_ad_engineoil");

                    Purchase();
                });
            };

            // The new oil's speed is compared with the fitted oil's speed scaled by its condition.
            // A fitted speed of 10 at ratio 0.5 gives 5, so a new speed of 6 goes straight to the
            // ad, while 4 first asks for confirmation.
            if (Data.speed > GameData.instance.selectPurchaseMotorbike.engineOilData.speed * current)
            {
                Advertise();
            }
            else
            {
                UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("Better performance, even if the current {0} 100%.\nWould you buy this product?"), Data.fullName), (ui_Popup, button) =>
                {
                    // Only the button reported as "2" starts the ad, and any answer closes the
                    // popup.
                    if (button == "2")
                        Advertise();

                    ui_Popup.Close();
                }, true);
            }
        }
        else if (GameData.instance.oil.value < Data.oil)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Oil is low.", () =>
            {
                UI.Show<UI_PurchaseOil>();
            }, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
        }
        else
        {
            UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Would you like to buy the product?", (ui_Popup1, button1) =>
            {
                if (button1 == "2")
                {
                    // The security warning is checked after the player answers. The oil is taken
                    // inside the save callback before Purchase runs.
                    if (SecurityManager.engineOilSumData.warning == true)
                    {
                        SecurityManager.ShowWarningPopup();
                    }
                    else
                    {
                        PlayerPrefsTool.Save(() =>
                        {
                            IGAWorksHelper.instance.AdbrixRetention("use_oil_buy_engineoil");

                            GameData.instance.oil.value -= Data.oil;

                            Purchase();

                            return true;
                        });
                    }
                }

                ui_Popup1.Close();
            }, true);
        }
    }
}
