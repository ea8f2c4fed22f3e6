/*
 * Sells oil packs, either for a rewarded ad or as in-app purchases, and adds the oil on success.
 * Start rebuilds GameData.showOilDatas and fills each row, taking an optional title, contents,
 * badge and frame color from the entry. UI_OnItemClick casts the row's data back to
 * GameData.OilData. An ad pack goes through the ad. A paid pack runs a chain of callbacks: server
 * check, consume, purchase, purchase verification, then consume and save. A wait screen stays open
 * during that chain and is closed at each point where the chain stops or finishes.
 */
using UnityEngine;

public class UI_PurchaseOil : UI_AdvertisePurchase
{
    protected void Start()
    {
        // This screen reads the same advertise data as the coin shop.
        _advertise = GameData.instance.oil_UpgradePieceAdvertise;

        base.Start();

        // These are localized once. Contents is the fallback title, and Oil fills {0} in an
        // entry's own contents format.
        string Contents = Localization.Get("{0} Oil");
        string Oil = Localization.Get("Oil");
        
        // This must run before showOilDatas.Count is read below.
        GameData.instance.BuildShowOilDatas();

        UI_scrollViewHelper.Initialize(GameData.instance.showOilDatas.Count, uiLinker =>
        {
            UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

            var Data = GameData.instance.showOilDatas[UILinker.itemIndex];

            UILinker.data = Data;

            UILinker.specialBadge.SetActive(Data.specialBadge);

            UILinker.frameSprite.color = Data.frameColor;
            // An empty or null title falls back to the takeOil count formatted into the localized
            // "{0} Oil".
            UILinker.title.text = string.IsNullOrEmpty(Data.title) ? string.Format(Contents, Data.takeOil.ToString("N0")) : Data.title;

            // Empty contents repeat the title. Otherwise the entry's contents are used as a format
            // string with the localized Oil as {0}.
            if (string.IsNullOrEmpty(Data.contents))
                UILinker.contents.text = UILinker.title.text;
            else
                UILinker.contents.text = string.Format(Data.contents, Oil);

            UILinker.image.spriteName = Data.preshotSpriteName;
            UISpriteData uiSpriteData = UILinker.image.GetAtlasSprite();
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            UILinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            UILinker.image.SetDimensions(Data.preshotSpriteSize, 0);

            // Ad rows show the ad button and hook OnUpdateAdvertise. Paid rows clear the hook and
            // show the store price.
            if (Data.advertise == true)
            {
                UILinker.advertiseButton.gameObject.SetActive(true);
                UILinker.onUpdateAdvertise = OnUpdateAdvertise;
                UILinker.UpdateAdvertise();

                UILinker.cashButton.gameObject.SetActive(false);
            }
            else
            {
                UILinker.advertiseButton.gameObject.SetActive(false);
                UILinker.onUpdateAdvertise = null;

                UILinker.cashButton.gameObject.SetActive(true);

                string Price = GameData.instance.inappPurchaseData.GetPrice(Data.inappPurchaseItem);

                // A maxTry of -1 shows the price alone. Any other value appends try_ in brackets,
                // so try_ 2 gives the price followed by " (2)".
                UILinker.cash.text = Data.maxTry == -1 ? Price : StringBuilderTool.empty.Append(Price).Append(" (").Append(Data.try_).Append(')').ToString();
            }
        }, 0);
    }

    public void UI_OnItemClick(GameObject gameObject)
    {
        var Data = (GameData.OilData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        // This step is shared by both paths. It adds takeOil, then calls TakeOil and SaveOil with
        // the entry.
        System.Action Purchase = () =>
        {
            GameData.instance.oil.value += Data.takeOil;

            GameData.instance.TakeOil(Data);
            GameData.instance.SaveOil();

            Close();

            UI_ProductPopup.Show(Data.preshotSpriteName, Data.takeOil);
        };

        if (Data.advertise == true)
        {
            if (SecurityManager.oilSumData.warning == true)
            {
                SecurityManager.ShowWarningPopup();
            }
            else
            {
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_oil");

                ShowAdvertise(UI_Advertise.Type.UnityAds, "rewardedVideo", false,
                () =>
                {
                    IGAWorksHelper.instance.AdbrixRetention("get_oil_ad_10");

                    Purchase();
                });
            }
        }
        else
        {
            UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Would you like to buy the product?", (ui_Popup1, button1) =>
            {
                if (button1 == "2")
                {
                    // The paid path also stops on SecurityManager.basicWaring, which the ad path
                    // does not check.
                    if (SecurityManager.basicWaring || SecurityManager.oilSumData.warning == true)
                    {
                        SecurityManager.ShowWarningPopup();
                    }
                    else
                    {
                        // The wait screen is held open across the chain of callbacks below.
                        UI_Wait ui_Wait = UI_Wait.Show();

                        InappPurchaseHelper.CheckVerifiServer((checkVerifiServerError, checkVerifiServerSuccess) =>
                        {
                            if (checkVerifiServerSuccess == false)
                            {
                                UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, checkVerifiServerError, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                                ui_Wait.Close();
                            }
                            else
                            {
                                // The result of Consume is not read, and the purchase starts in
                                // its callback either way.
                                InappPurchaseHelper.Consume(Data.inappPurchaseItem, (consumeItem1, consumeSuccess1) =>
                                {
                                    InappPurchaseHelper.Purchase(Data.inappPurchaseItem, (purchaseItem, purchaseSuccess) =>
                                    {
                                        // A failed purchase only closes the wait screen and shows
                                        // no message.
                                        if (purchaseSuccess == false)
                                        {
                                            ui_Wait.Close();
                                        }
                                        else
                                        {
                                            InappPurchaseHelper.VerifyPurchase((verifyPurchaseItem, verifyPurchaseSuccess) =>
                                            {
                                                // A failed verification shows the security warning
                                                // and grants nothing.
                                                if (verifyPurchaseSuccess == false)
                                                {
                                                    SecurityManager.ShowWarningPopup();
                                                }
                                                else
                                                {
                                                    // The purchase is consumed without waiting for a
                                                    // result, and the grant is saved straight after.
                                                    InappPurchaseHelper.ConsumePurchase((consumeItem2, consumeSuccess2) =>
                                                    {
                                                    });

                                                    PlayerPrefsTool.Save(() =>
                                                    {
                                                        IGAWorksHelper.instance.AdbrixBuy(Data.IGAWorksAdbrixBuyName);
                                                        IGAWorksHelper.instance.AdbrixRetention(Data.IGAWorksAdbrixRetentionName);

                                                        Purchase();

                                                        // The reward event name includes the pack size,
                                                        // formatted with thousands separators.
                                                        GameData.instance.SetRewardEvent(string.Format("{0} oil first purchase", Data.takeOil.ToString("N0")));

                                                        return true;
                                                    });
                                                }

                                                // This is reached after both verification outcomes,
                                                // so the wait screen closes either way.
                                                ui_Wait.Close();
                                            });
                                        }
                                    });
                                });
                            }
                        });
                    }
                }

                // Any answer closes the confirmation popup, and only "2" starts the store flow.
                ui_Popup1.Close();
            }, true);
        }
    }
}
