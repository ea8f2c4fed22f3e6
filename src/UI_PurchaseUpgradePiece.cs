/*
 * Lists the upgrade-piece offers from GameData in a scroll view and sells them for a rewarded ad,
 * coins or oil. Start fills each row, shows only the button for that row's payment mode and stores
 * the offer on the row's linker. UI_OnItemClick reads that offer back and runs the ad path or the
 * coin/oil path. Both paths end in the shared Purchase step, which opens the upgrade-piece machine
 * and closes this screen. The flag passed to Show decides whether a coin/oil purchase asks for
 * confirmation first.
 */
using UnityEngine;
using System;

public class UI_PurchaseUpgradePiece : UI_AdvertisePurchase {
    /// <summary>
    /// The flag is stored on the instance that UI.Show returns and is read only when a row is
    /// clicked.
    /// </summary>
    public static UI_PurchaseUpgradePiece Show(bool buyPopup = true) {
        UI_PurchaseUpgradePiece ui_PurchaseUpgradePiece = UI.Show<UI_PurchaseUpgradePiece>();
        ui_PurchaseUpgradePiece._buyPopup = buyPopup;

        return ui_PurchaseUpgradePiece;
    }

    bool _buyPopup = true;

    protected new void Start() {
        // _advertise is assigned before base.Start runs, so the base setup already has the oil
        // upgrade-piece advertise setting.
        _advertise = GameData.instance.oil_UpgradePieceAdvertise;
        base.Start();

        GameData.UpgradePieceData[] datas = GameData.instance.upgradePieceDatas;
        // Index 0 is for a fixed amount and index 1 for a range. For example, min 3 and max 3 use
        // "{0} Piece" with 3, while min 1 and max 5 use "{0}~{1} Piece".
        string[] contents = new string[] {
            Localization.Get("{0} Piece"),
            Localization.Get("{0}~{1} Piece")
        };
        UI_scrollViewHelper.Initialize(datas.Length, (uiLinker) => {
            // Each row's itemIndex picks its offer, and the offer is kept on the linker so a click
            // can read it back.
            UI_Shop_UILinker scrollItem = uiLinker as UI_Shop_UILinker;
            GameData.UpgradePieceData data = datas[scrollItem.itemIndex];
            scrollItem.data = data;
            scrollItem.title.text = data.name;
            if (data.upgradePiece.min == data.upgradePiece.max) {
                scrollItem.contents.text = string.Format(contents[0], data.upgradePiece.min);
            }
            else {
                scrollItem.contents.text = string.Format(contents[1], data.upgradePiece.min, data.upgradePiece.max);
            }
            scrollItem.image.spriteName = data.preshotSpriteName;
            scrollItem.image.color = data.preshotSpriteColor;

            // 광고
            if (data.advertise) {
                scrollItem.advertiseButton.gameObject.SetActive(true);
                scrollItem.onUpdateAdvertise = OnUpdateAdvertise;
                scrollItem.UpdateAdvertise();
                scrollItem.coinButton.gameObject.SetActive(false);
                scrollItem.oilButton.gameObject.SetActive(false);
            }
            // 코인 구매
            else if (data.coin > 0) {
                scrollItem.advertiseButton.gameObject.SetActive(false);
                scrollItem.onUpdateAdvertise = null;
                scrollItem.coinButton.gameObject.SetActive(true);
                scrollItem.oilButton.gameObject.SetActive(false);

                // N0 adds group separators and drops decimals, so 12000 shows as 12,000 in a
                // culture that uses commas.
                scrollItem.coin.text = data.coin.ToString("N0");
            }
            // 산유 구매
            else {
                scrollItem.advertiseButton.gameObject.SetActive(false);
                scrollItem.onUpdateAdvertise = null;
                scrollItem.coinButton.gameObject.SetActive(false);
                scrollItem.oilButton.gameObject.SetActive(true);

                scrollItem.oil.text = data.oil.ToString("N0");
            }
        }, 0);
    }

    public override void OnBack() {
        base.OnBack();
    }

    public void UI_OnItemClick(GameObject gameObject) {
        UI_Shop_UILinker uiLinker = gameObject.GetComponent<UI_Shop_UILinker>();
        GameData.UpgradePieceData data = (GameData.UpgradePieceData)uiLinker.data;

        // This shared step opens the machine with the offer's random piece amount and closes this
        // screen.
        Action Purchase = () => {
            UI_UpgradePieceGameMachine.Show(data.upgradePiece.random);
            Close();
        };

        // 광고
        if (data.advertise) {
            // While the security warning is set, the ad is not shown and no pieces are granted.
            if (SecurityManager.upgradePieceSumData.warning) {
                SecurityManager.ShowWarningPopup();
            }
            else {
                #region IGAW
                IGAWorksHelper.instance.AdbrixRetention("ad_touch_silverbox");
                #endregion IGAW

                // Purchase runs only inside this callback, which ShowAdvertise is given to run for
                // the ad reward.
                ShowAdvertise(UI_Advertise.Type.UnityAds, "rewardedgatcha", false, () => {
                    #region IGAW
                    IGAWorksHelper.instance.AdbrixRetention("get_piece_ad_silverbox");
                    #endregion IGAW

                    Purchase();
                });
            }

            // Returning here keeps ad rows out of the coin and oil checks below.
            return;
        }

        // 코인이나 산유로 보유량이 부족하면
        if (data.coin > 0) {
            if (GameData.instance.coin.value < data.coin) {
                UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Coin is low.", () => {
                    UI.Show<UI_PurchaseCoin>();
                }, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
                return;
            }
        }
        else if (GameData.instance.oil.value < data.oil) {
            UI_Popup.ShowOK(UI_Popup.DEFAULT_TITLE, "Oil is low.", () => {
                UI.Show<UI_PurchaseOil>();
            }, true, UI_Popup.DEFAULT_AUTO_CLOSE_TIME);
            return;
        }

        // The price is taken before the pieces are granted, and the first-purchase reward event is
        // set after each coin or oil purchase.
        System.Action Buy = () => {
            // 코인 소비
            if (data.coin > 0) {
                GameData.instance.coin.value -= data.coin;
            }
            // 산유량 소비
            else {
                #region IGAW
                IGAWorksHelper.instance.AdbrixRetention("use_oil_buy_premiumbox");
                #endregion IGAW

                GameData.instance.oil.value -= data.oil;
            }

            #region IGAW
            IGAWorksHelper.instance.AdbrixRetention("get_piece_premiumbox");
            #endregion IGAW

            Purchase();
            GameData.instance.SetRewardEvent("Upgrade piece first purchase");
        };
        
        if (_buyPopup) {
            UI_Popup.ShowNoYES(UI_Popup.DEFAULT_TITLE, "Would you like to buy the product?", (popup, button) => {
                // Button "2" is the yes answer. The security warning is checked again at this
                // point, and the popup closes whichever button was pressed.
                if (button == "2") {
                    if (SecurityManager.upgradePieceSumData.warning) {
                        SecurityManager.ShowWarningPopup();
                    }
                    else {
                        Buy();
                    }
                }

                popup.Close();
            }, true);
        }
        else {
            Buy();
        }
    }
}
