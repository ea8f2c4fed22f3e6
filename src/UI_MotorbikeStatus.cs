/*
 * Fills a status screen for one purchased motorbike. Show creates the screen and stores the
 * purchase record; Start reads it to set the name, an engine and tire line, the preview image and
 * the class color, then fills four stat rows, speed, torque, curve and brake, the same way. Each
 * row has three sliders, base, base plus upgrade, and that plus an oil-and-tire bonus, each
 * divided by the matching UI_Shop maximum, and a label with the signed bonus and the total. OnBack
 * closes the screen.
 */
using UnityEngine;
using System;

public class UI_MotorbikeStatus : UI_BasicMonitor
{
    //	Static
    public static UI_MotorbikeStatus Show(GameData.PurchaseMotorbike purchaseMotorbike)
    {
        UI_MotorbikeStatus ui_MotorbikeStatus = UI.Show<UI_MotorbikeStatus>();
        // Start dereferences this record, so it must be set before Start runs.
        ui_MotorbikeStatus._purchaseMotorbike = purchaseMotorbike;

        return ui_MotorbikeStatus;
    }

    //	Object
    public UI_Shop_MotorbikeUILinker uiLinker;

    //	Component
    private GameData.PurchaseMotorbike _purchaseMotorbike;

    //	Unity
    protected void Start()
    {
        base.Start();

        GameData.PurchaseMotorbike purchaseMotorbike = _purchaseMotorbike;
        MotorbikeData motorbikeData = purchaseMotorbike.data;
        uiLinker.title.text = motorbikeData.fullName;
        uiLinker.contents.text = StringBuilderTool.empty
            .Append(motorbikeData.engineType).Append("   Front Tire ").Append(motorbikeData.frontTireType).Append("   Rear Tire ").Append(motorbikeData.rearTireType).ToString();
        uiLinker.image.spriteName = motorbikeData.preshotSpriteName;
        UISpriteData atlasSprites = uiLinker.image.GetAtlasSprite();
        // Native size with free aspect fixes the aspect ratio, then height 165 sets the size with
        // width following it.
        uiLinker.image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        uiLinker.image.SetDimensions(atlasSprites.width, atlasSprites.height);
        uiLinker.image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        uiLinker.image.SetDimensions(0, 165);
        uiLinker.classGuide.color = UI_Shop.GetMotorbikeClassColor(motorbikeData.class_);
        uiLinker.class_.color = uiLinker.classGuide.color;
        uiLinker.class_.text = motorbikeData.class_;

        // upgradePer100% and View
        float engineOilConditionRatio = purchaseMotorbike.engineOilConditionRatio;
        float tireConditionRatio = purchaseMotorbike.tireConditionRatio;
        // Each stat's bonus adds the engine oil's and the tire's values, each scaled by its
        // condition ratio: oil speed 4 at 0.5 and tire speed 6 at 1 give 8.
        float speedPerspective = purchaseMotorbike.engineOilData.speed * engineOilConditionRatio + purchaseMotorbike.tireData.speed * tireConditionRatio;
        float torquePerspective = purchaseMotorbike.engineOilData.torque * engineOilConditionRatio + purchaseMotorbike.tireData.torque * tireConditionRatio;
        float curvePerspective = purchaseMotorbike.engineOilData.curve * engineOilConditionRatio + purchaseMotorbike.tireData.curve * tireConditionRatio;
        float brakePerspective = purchaseMotorbike.engineOilData.brake * engineOilConditionRatio + purchaseMotorbike.tireData.brake * tireConditionRatio;

        //	Speed
        float value = motorbikeData.speed;
        // With base 200, upgrade 20, bonus 8 and a MAX_SPEED of 300, speedItem gets 0.76,
        // speedUpgrade about 0.73 and speed about 0.67, so the three fills nest, total over
        // upgraded over base, when upgrade and bonus are positive.
        float upgradeValue = value + motorbikeData.GetUpgradeValue(motorbikeData.upgradeSpeed, purchaseMotorbike.upgradeSpeedLevel, true);
        float subValue = upgradeValue + speedPerspective;
        uiLinker.speedItem.value = subValue / UI_Shop.MAX_SPEED;
        uiLinker.speedUpgrade.value = upgradeValue / UI_Shop.MAX_SPEED;
        uiLinker.speed.value = value / UI_Shop.MAX_SPEED;
        UI_Shop.SetMotorbikePerformanceSlider(uiLinker.speed);

        // Conversion comes after the sliders are set, so they stay in stored units and only the
        // text is converted; the base value is not shown as text and is left as is.
        if (GameSetting.instance.speedUnit == GameSetting.SpeedUnit.MPH)
        {
            upgradeValue = GameEnvironment.instance.fkm_to_mile(upgradeValue);
            subValue = GameEnvironment.instance.fkm_to_mile(subValue);
            speedPerspective = GameEnvironment.instance.fkm_to_mile(speedPerspective);
        }

        // The prefix follows the bonus's sign: a bonus of 8 and a total of 228 give "(+8) 228",
        // and a zero bonus gets no sign.
        uiLinker.speedValue.text = StringBuilderTool.empty
            .Append(speedPerspective == 0 ? "(" : speedPerspective > 0 ? "(+" : "(-")
            .Append(speedPerspective.ToStringN_())
            .Append(") ")
            .Append(subValue.ToStringN_())
            .ToString();

        uiLinker.speedUnit.text = GameEnvironment.instance.localizeSpeedUnit;

        //	Torque
        value = motorbikeData.torque;
        upgradeValue = value + motorbikeData.GetUpgradeValue(motorbikeData.upgradeTorque, purchaseMotorbike.upgradeTorqueLevel, true);
        subValue = upgradeValue + torquePerspective;
        uiLinker.torqueItem.value = subValue / UI_Shop.MAX_TORQUE;
        uiLinker.torqueUpgrade.value = upgradeValue / UI_Shop.MAX_TORQUE;
        uiLinker.torque.value = value / UI_Shop.MAX_TORQUE;
        UI_Shop.SetMotorbikePerformanceSlider(uiLinker.torque);
        uiLinker.torqueValue.text = StringBuilderTool.empty
            .Append(torquePerspective == 0 ? "(" : torquePerspective > 0 ? "(+" : "(-")
            .Append(torquePerspective.ToStringN_())
            .Append(") ")
            .Append(subValue.ToStringN_())
            .ToString();

        //	Curve
        value = motorbikeData.curve / UI_Shop.SHOW_CURVE_DIV;
        upgradeValue = value + motorbikeData.GetUpgradeValue(motorbikeData.upgradeCurve, purchaseMotorbike.upgradeCurveLevel, true) / UI_Shop.SHOW_CURVE_DIV;
        curvePerspective /= UI_Shop.SHOW_CURVE_DIV;
        subValue = upgradeValue + curvePerspective;
        uiLinker.curveItem.value = subValue / UI_Shop.MAX_CURVE;
        uiLinker.curveUpgrade.value = upgradeValue / UI_Shop.MAX_CURVE;
        uiLinker.curve.value = value / UI_Shop.MAX_CURVE;
        UI_Shop.SetMotorbikePerformanceSlider(uiLinker.curve);
        uiLinker.curveValue.text = StringBuilderTool.empty
            .Append(curvePerspective == 0 ? "(" : curvePerspective > 0 ? "(+" : "(-")
            .Append(curvePerspective.ToStringN_())
            .Append(") ")
            .Append(subValue.ToStringN_())
            .ToString();

        //	Brake
        value = motorbikeData.brake;
        upgradeValue = value + motorbikeData.GetUpgradeValue(motorbikeData.upgradeBrake, purchaseMotorbike.upgradeBrakeLevel, true);
        subValue = upgradeValue + brakePerspective;
        uiLinker.brakeItem.value = subValue / UI_Shop.MAX_BRAKE;
        uiLinker.brakeUpgrade.value = upgradeValue / UI_Shop.MAX_BRAKE;
        uiLinker.brake.value = value / UI_Shop.MAX_BRAKE;
        UI_Shop.SetMotorbikePerformanceSlider(uiLinker.brake);
        uiLinker.brakeValue.text = StringBuilderTool.empty
            .Append(brakePerspective == 0 ? "(" : brakePerspective > 0 ? "(+" : "(-")
            .Append(brakePerspective.ToStringN_())
            .Append(") ")
            .Append(subValue.ToStringN_())
            .ToString();
    }

    //	Interface
    public override void OnBack()
    {
        base.OnBack();
        Close();
    }
}
