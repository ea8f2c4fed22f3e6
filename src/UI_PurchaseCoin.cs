/*
 * Lists coin packs in a scroll view and adds coins when one is clicked, either after a rewarded ad
 * or in exchange for oil. Start fills each row from GameData.showCoinDatas and stores the entry in
 * the row's UI_Shop_UILinker.data. UI_OnItemClick casts that same object back to
 * GameData.CoinData, so the row's data is what links display and purchase. Both paths end in one
 * shared grant action that adds the coins, closes this screen and shows the product popup.
 */
using System;
using UnityEngine;

public class UI_PurchaseCoin : UI_AdvertisePurchase
{
    protected void Start()
    {
        // The coin and oil screens both read their advertise data from
        // GameData.oil_UpgradePieceAdvertise.
        _advertise = GameData.instance.oil_UpgradePieceAdvertise;

        base.Start();

        string Contents = Localization.Get("{0} Coin");

        // Rebuilds the list before its Count is read below, so the row count and the indices the
        // row callback uses come from the same build.
        GameData.instance.BuildShowCoinDatas();

        // The callback fills one row from the entry at that row's itemIndex.
        UI_scrollViewHelper.Initialize(GameData.instance.showCoinDatas.Count, uiLinker =>
        {
            UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

            var Data = GameData.instance.showCoinDatas[UILinker.itemIndex];

            UILinker.data = Data;

            UILinker.title.text = string.Format(Contents, Data.takeCoin.ToString("N0"));
            UILinker.contents.text = UILinker.title.text;
            UILinker.image.spriteName = Data.preshotSpriteName;
            // Sizing takes two steps. The widget is first set to the sprite's atlas size with a
            // free ratio, then switched to a width-based ratio so that preshotSpriteSize sets the
            // width and the height follows. For example, a 200×100 sprite with size 150 ends at
            // 150×75.
            UISpriteData uiSpriteData = UILinker.image.GetAtlasSprite();
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            UILinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            UILinker.image.SetDimensions(Data.preshotSpriteSize, 0);

            // Ad rows show only the ad button and hook OnUpdateAdvertise. Other rows clear that
            // hook and show the oil price.
            if (Data.advertise == true)
            {
                UILinker.advertiseButton.gameObject.SetActive(true);
                UILinker.onUpdateAdvertise = OnUpdateAdvertise;
                UILinker.UpdateAdvertise();

                UILinker.oilButton.gameObject.SetActive(false);
            }
            else
            {
                UILinker.advertiseButton.gameObject.SetActive(false);
                UILinker.onUpdateAdvertise = null;

                UILinker.oilButton.gameObject.SetActive(true);
                UILinker.oil.text = Data.oil.ToString("N0");
            }
        }, 0);
    }

    /// <summary>
    /// Runs the base back handling first, then closes this screen.
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();

        Close();
    }

    public void UI_OnItemClick(GameObject gameObject)
    {
        var Data = (GameData.CoinData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        // The grant step is shared by both paths, and each path deals with its own cost before
        // calling it.
        Action Purchase = () =>
        {
            GameData.instance.coin.value += Data.takeCoin;

            Close();

            UI_ProductPopup.Show(Data.preshotSpriteName, Data.takeCoin);
        };

        if (Data.advertise == true)
        {
            // No ad is offered while the coin security warning is raised.
            if (SecurityManager.coinSumData.warning == true)
            {
                SecurityManager.ShowWarningPopup();
            }
            else
            {
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_coin");

                ShowAdvertise(UI_Advertise.Type.UnityAds, "rewardedVideo", false,
                () =>
                {
                    IGAWorksHelper.instance.AdbrixRetention("get_coin_ad_1000");

                    Purchase();
                });
            }
        }
        else
        {
            // When oil is short, nothing is bought and the popup's callback opens the oil shop.
            if (GameData.instance.oil.value < Data.oil)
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
                        // The warning is checked again once the player answers. The oil is taken
                        // inside the save callback just before the grant.
                        if (SecurityManager.coinSumData.warning == true)
                        {
                            SecurityManager.ShowWarningPopup();
                        }
                        else
                        {
                            PlayerPrefsTool.Save(() =>
                            {
                                IGAWorksHelper.instance.AdbrixRetention("use_oil_charge_coin");
                                IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("get_coin_").Append(Data.takeCoin).ToString());

                                GameData.instance.oil.value -= Data.oil;

                                Purchase();

                                return true;
                            });
                        }
                    }

                    // Any answer closes the popup, and only the button reported as "2" goes on to
                    // buy.
                    ui_Popup1.Close();
                }, true);
            }
        }
    }
}
