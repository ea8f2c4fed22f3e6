/*
 * Holds widget references for one list entry. Each frame it copies a color tween's current value
 * onto the special badge sprite, then lets a caller-supplied callback drive the advertise widgets,
 * feeding it the status it returned on the previous call.
 */
using System;
using UnityEngine;

public class UI_Shop_UILinker : UIScrollViewHelperUILinker {
	[NonSerialized]
	public object data;
	public UISprite frameSprite;
	public GameObject select;
	public GameObject specialBadge;
	public UISprite specialBadgeSprite;
	public UITweenColor specialBadgeTweenColor;
	public GameObject newBadge;
	public GameObject hitBadge;
	public GameObject newHitBadge;
	public UILabel title;
	public GameObject level;
	public UILabel levelLabel;
	public UIButton imageButton;
	public UISprite image;
	public GameObject _lock;
	public UILabel contents;
	public UIButton selectButton;

	public UIButton advertiseButton;
	public UILabel advertise;
	public UILabel advertiseTime;
	/// <summary>
	/// Starts at -1 and is replaced by each return value of onUpdateAdvertise, so the callback
	/// always receives the status it produced on the previous frame.
	/// </summary>
	public int advertiseStatus = -1;
	public Func<int, UIButton, UILabel, UILabel, int> onUpdateAdvertise;

	public UIButton coinButton;
	public GameObject coinIcon;
	public UILabel coin;
	public UIButton oilButton;
	public GameObject oilIcon;
	public UILabel oil;
	public UIButton cashButton;
	public GameObject cashIcon;
	public UILabel cash;
	public GameObject freeButton;
	public GameObject purchaseProduct;

	//--------------------------------------------------
	// 수정금지

    protected void Update () {
        if (specialBadge != null && specialBadge.activeSelf) {
            specialBadgeSprite.color = specialBadgeTweenColor.now;
        }
        UpdateAdvertise();
	}

	public void UpdateAdvertise() {
		if (onUpdateAdvertise != null) {
			advertiseStatus = onUpdateAdvertise(advertiseStatus, advertiseButton, advertise, advertiseTime);
		}
	}
}
