/*
 * Shows the tires the selected motorbike can use and fits one when clicked, paid for by rewarded
 * ad, coin or oil. Start builds one row per usableTireIDs entry, marks the fitted tire, lists the
 * nonzero stat changes and picks the price button. UI_OnItemClick refuses a tire that is already
 * fitted at full condition, then takes the matching path. All three paths end in a shared action
 * that fits the tire, resets its mileage counter, saves the motorbikes and sets the tire prefab on
 * the motorbike. The ad path asks for confirmation when the new tire's curve would not beat the
 * current tire at its present condition.
 */
using System;
using UnityEngine;

public class UI_PurchaseTire : UI_AdvertisePurchase
{
    public string PURCHASE_AUDIO_ID = "efx_ui_upgrade_02";

    protected void Start()
    {
        _advertise = GameData.instance.tireAdvertise;

        base.Start();

        // This is the fitted tire's position in the usable list. The scroll view gets select − 1,
        // clamped at 0, as its last argument: select 5 gives 4, and select 0 gives 0.
        int select = GameData.instance.GetTireSubDataIndex(GameData.instance.selectPurchaseMotorbike.data, GameData.instance.selectPurchaseMotorbike.tireID);
        string Speed = Localization.Get("Speed");
        string Torque = Localization.Get("Torque");
        string Curve = Localization.Get("Curve");
        string Brake = Localization.Get("Brake");
        string Mileage = Localization.Get("Mileage");

        UI_scrollViewHelper.Initialize(GameData.instance.selectPurchaseMotorbike.data.usableTireIDs.Length, uiLinker =>
        {
            UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

            var Data = GameData.instance.GetTireData(GameData.instance.selectPurchaseMotorbike.data.usableTireIDs[UILinker.itemIndex]);

            UILinker.data = Data;
            UILinker.select.SetActive(GameData.instance.selectPurchaseMotorbike.tireID == Data.ID);
            UILinker.title.text = Data.fullName;

            // Row text is built in the shared sb2 builder. Zero stats are left out, curve is
            // divided by UI_Shop.SHOW_CURVE_DIV, and Mileage always closes the text with no
            // trailing newline.
            StringBuilderTool.Empty2();

            if (Data.speed != 0f)
                StringBuilderTool.sb2.Append(Speed).Append(Data.speed > 0f ? " +" : " -").Append(GameEnvironment.instance.ToLocalizeSpeedString(Data.speed, false)).Append('\n');

            if (Data.torque != 0f)
                StringBuilderTool.sb2.Append(Torque).Append(Data.torque > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.torque)).Append('\n');

            if (Data.curve != 0f)
                StringBuilderTool.sb2.Append(Curve).Append(Data.curve > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.curve / UI_Shop.SHOW_CURVE_DIV)).Append('\n');

            if (Data.brake != 0f)
                StringBuilderTool.sb2.Append(Brake).Append(Data.brake > 0f ? " +" : " -").Append(SingleTool.ToStringN_(Data.brake)).Append('\n');

            UILinker.contents.text = StringBuilderTool.sb2.Append(Mileage).Append(' ').Append(GameEnvironment.instance.ToLocalizeDistanceString(Data.mileage, 1000d, true)).ToString();
            UILinker.image.spriteName = Data.preshotSpriteName;

            // Advertise wins over a price, and coin wins over oil, so a tire with both a coin and
            // an oil price shows only the coin button.
            if (Data.advertise == true)
            {
                UILinker.advertiseButton.gameObject.SetActive(true);
                UILinker.onUpdateAdvertise = OnUpdateAdvertise;
                UILinker.UpdateAdvertise();

                UILinker.coinButton.gameObject.SetActive(false);
                UILinker.oilButton.gameObject.SetActive(false);
            }
            else if (Data.coin > 0)
            {
                UILinker.advertiseButton.gameObject.SetActive(false);
                UILinker.onUpdateAdvertise = null;

                UILinker.coinButton.gameObject.SetActive(true);
                UILinker.coin.text = Data.coin.ToString("N0");
                UILinker.oilButton.gameObject.SetActive(false);
            }
            else if (Data.oil > 0)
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

        // A ratio of 1 or more means the fitted tire is at full condition.
        var current = GameData.instance.selectPurchaseMotorbike.tireConditionRatio;

        // The same tire at full condition is refused. Below full, it can be bought again to renew
        // it.
        if (Data.ID == GameData.instance.selectPurchaseMotorbike.tireData.ID && current >= 1f)
        {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Already the highest performance.", UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        Action Purchase = () =>
        {
            GameData.instance.selectPurchaseMotorbike.tireID = Data.ID;
            GameData.instance.selectPurchaseMotorbike.tireData = Data;
            // The mileage since the last change restarts at 0 for the new tire.
            GameData.instance.selectPurchaseMotorbike.mileageAfterTireChange = 0;
            GameData.instance.SavePurchaseMotorbikes();
            // The prefab is applied to GameData.selectMotorbike, while the ID and data above go to
            // selectPurchaseMotorbike.
            GameData.instance.SetTireToMotorbike(GameData.instance.selectMotorbike, Data.prefab.gameObject);
            AudioController.instance.Play(PURCHASE_AUDIO_ID);

            Close();

            GameData.instance.SetRewardEvent("Tire first repair");
            UI_ProductPopup.Show(Data.preshotSpriteName, Data.name);
        };

        if (Data.advertise == true)
        {
            Action Advertise = () =>
            {
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_tire");

                ShowAdvertise(UI_Advertise.Type.Vungle, null, false,
                () =>
                {
                    IGAWorksHelper.instance.AdbrixRetention("get_ad_tire");

                    Purchase();
                });
            };

            // Curve, not speed, is compared here. A fitted curve of 8 at ratio 0.5 gives 4, so a
            // new curve of 5 goes straight to the ad, while 3 first asks for confirmation.
            if (Data.curve > GameData.instance.selectPurchaseMotorbike.tireData.curve * current)
            {
                Advertise();
            }
            else
            {
                UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, string.Format(Localization.Get("Better performance, even if the current {0} 100%.\nWould you buy this product?"), Data.fullName), (ui_Popup, button) =>
                {
                    if (button == "2")
                        Advertise();

                    ui_Popup.Close();
                }, true);
            }
        }
        else if (Data.coin > 0)
        {
            // The coin price is checked before oil, matching the buttons shown on the row. When
            // coins are short, the popup's callback opens the coin shop.
            if (GameData.instance.coin.value < Data.coin)
            {
                UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Coin is low.", () =>
                {
                    UI.Show<UI_PurchaseCoin>();
                }, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            }
            else
            {
                UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Would you like to buy the product?", (ui_Popup1, button1) =>
                {
                    if (button1 == "2")
                    {
                        // The warning is checked after the player confirms. The coins are taken
                        // inside the save callback before Purchase runs.
                        if (SecurityManager.tireSumData.warning == true)
                        {
                            SecurityManager.ShowWarningPopup();
                        }
                        else
                        {
                            PlayerPrefsTool.Save(() =>
                            {
                                IGAWorksHelper.instance.AdbrixRetention("use_coin_buy_tire");

                                GameData.instance.coin.value -= Data.coin;

                                Purchase();

                                return true;
                            });
                        }
                    }

                    ui_Popup1.Close();
                }, true);
            }
        }
        else if (GameData.instance.oil.value < Data.oil)
        {
            // This branch is reached only when advertise is false and coin is 0 or less. When oil
            // is short, the callback opens the oil shop.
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
                    if (SecurityManager.tireSumData.warning == true)
                    {
                        SecurityManager.ShowWarningPopup();
                    }
                    else
                    {
                        // The oil is taken before the tire is fitted. Unlike the coin path, no
                        // analytics event is sent here.
                        PlayerPrefsTool.Save(() =>
                        {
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
