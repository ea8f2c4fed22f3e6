/*
 * Holds Inspector-assigned references to the widgets of one list entry: labels, badges, an image
 * button, four stat rows, and coin, oil, free and purchase controls. It has no logic of its own,
 * so code that fills the entry reads and writes these fields directly.
 */
using UnityEngine;

public class UI_Shop_MotorbikeUILinker : UIScrollViewHelperUILinker {
    public GameObject select;
    public GameObject newBadge;
    public GameObject hitBadge;
    public GameObject newHitBadge;
    public UILabel title;
    public UILabel contents;
    public GameObject level;
    public UILabel levelLabel;
    public UIButton imageButton;
    public UISprite image;
    public UISprite classGuide;
    public UILabel class_;
    public GameObject lock_;
    /// <summary>
    /// Each of the four stat rows (speed, torque, curve, brake) has three sliders and a value
    /// label; only speed also has a unit label.
    /// </summary>
    public UISlider speedItem;
    public UISlider speedUpgrade;
    public UISlider speed;
    public UILabel speedValue;
    public UILabel speedUnit;
    public UISlider torqueItem;
    public UISlider torqueUpgrade;
    public UISlider torque;
    public UILabel torqueValue;
    public UISlider curveItem;
    public UISlider curveUpgrade;
    public UISlider curve;
    public UILabel curveValue;
    public UISlider brakeItem;
    public UISlider brakeUpgrade;
    public UISlider brake;
    public UILabel brakeValue;
    public UIButton selectButton;
    public GameObject advertiseButton;
    public UIButton coinButton;
    public GameObject coinIcon;
    public UILabel coin;
    public UIButton oilButton;
    public GameObject oilIcon;
    public UILabel oil;
    public GameObject freeButton;
    public GameObject purchaseProduct;
    public UnityEngine.Transform[] pageNumbers = new UnityEngine.Transform[3];

    //--------------------------------------------------
    // 수정금지
}
