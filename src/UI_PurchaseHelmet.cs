/*
 * Lists helmet packs from GameData.playHelmetDatas and adds helmets when one is clicked, either
 * after a rewarded ad or for oil. Start fills each row and stores the entry in its
 * UI_Shop_UILinker.data, which UI_OnItemClick casts back to GameData.PlayHelmetData. Both paths
 * end in a shared action that adds takeHelmet to the helmet count, closes this screen and shows
 * the product popup.
 */
using System;
using UnityEngine;

public class UI_PurchaseHelmet : UI_AdvertisePurchase
{
    protected void Start()
    {
        _advertise = GameData.instance.helmetAdvertise;

        base.Start();

        // The format string is localized once and then filled for each row with the pack's count,
        // using thousands separators.
        string Contents = Localization.Get("{0} Helmet");

        UI_scrollViewHelper.Initialize(GameData.instance.playHelmetDatas.Length, uiLinker =>
        {
            UI_Shop_UILinker UILinker = uiLinker as UI_Shop_UILinker;

            var Data = GameData.instance.playHelmetDatas[UILinker.itemIndex];

            UILinker.data = Data;

            UILinker.title.text = string.Format(Contents, Data.takeHelmet.ToString("N0"));
            UILinker.contents.text = UILinker.title.text;
            UILinker.image.spriteName = Data.preshotSpriteName;
            // The widget is first given the sprite's atlas size with a free ratio, then switched
            // to a width-based ratio so that preshotSpriteSize sets the width and the height
            // follows. For example, a 120×60 sprite at size 90 ends at 90×45.
            UISpriteData uiSpriteData = UILinker.image.GetAtlasSprite();
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            UILinker.image.SetDimensions(uiSpriteData.width, uiSpriteData.height);
            UILinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            UILinker.image.SetDimensions(Data.preshotSpriteSize, 0);

            // Ad rows hook OnUpdateAdvertise and show only the ad button. Other rows clear the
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

    public void UI_OnItemClick(GameObject gameObject)
    {
        var Data = (GameData.PlayHelmetData)gameObject.GetComponent<UI_Shop_UILinker>().data;

        Action Purchase = () =>
        {
            GameData.instance.helmet.value += Data.takeHelmet;

            Close();

            UI_ProductPopup.Show(Data.preshotSpriteName, Data.takeHelmet);
        };

        if (Data.advertise == true)
        {
            // No ad is offered while the helmet security warning is raised.
            if (SecurityManager.playHelmetSumData.warning == true)
            {
                SecurityManager.ShowWarningPopup();
            }
            else
            {
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_helmet");

                ShowAdvertise(UI_Advertise.Type.Vungle, null, false,
                () =>
                {
                    IGAWorksHelper.instance.AdbrixRetention("get_helmet_ad_4");

                    Purchase();
                });
            }
        }
        else
        {
            // When oil is short, the popup's callback opens the oil shop instead of buying.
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
                        // The warning is checked again once the player confirms with "2".
                        if (SecurityManager.playHelmetSumData.warning == true)
                        {
                            SecurityManager.ShowWarningPopup();
                        }
                        else
                        {
                            PlayerPrefsTool.Save(() =>
                            {
                                IGAWorksHelper.instance.AdbrixRetention("use_oil_charge_helmet");
                                IGAWorksHelper.instance.AdbrixRetention(StringBuilderTool.empty.Append("get_helmet_").Append(Data.takeHelmet).ToString());

                                // The oil is taken before the grant, and both happen inside the
                                // save callback.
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
}
