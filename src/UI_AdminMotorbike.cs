/*
 * Admin screen for per-model motorbike tuning. Start adds a GameSetting.adminMotorbikes entry for
 * every GameData companyModelName that lacks one, attaches the prefab's MotorbikeController to
 * each matched entry, then lists every entry as a toggle. The four sliders show the model's own
 * value plus a stored offset, scaled by UI_Shop's maxima, and each edit stores only the difference
 * from the model's own value. Reset zeroes every offset, and leaving through back saves
 * GameSetting.
 */
using UnityEngine;

public class UI_AdminMotorbike : UI_BasicMonitor
{
    #region Field
    public GameObject UI_reset;

    public GameObject UI_item;

    public GameObject UI_controller;

    /// <summary>
    /// The selected model's own value in slider units; it is set by UI_OnItemClick and subtracted
    /// on every edit, as are the torque, curve and brake bases.
    /// </summary>
    private float UI_baseSpeed;
    public UISlider UI_speed;
    public UILabel UI_speedLabel;
    public UISlider UI_defaultSpeed;

    private float UI_baseTorque;
    public UISlider UI_torque;
    public UILabel UI_torqueLabel;
    public UISlider UI_defaultTorque;

    private float UI_baseCurve;
    public UISlider UI_curve;
    public UILabel UI_curveLabel;
    public UISlider UI_defaultCurve;

    private float UI_baseBrake;
    public UISlider UI_brake;
    public UILabel UI_brakeLabel;
    public UISlider UI_defaultBrake;

    private UIToggle _selectedItem;
    private GameSetting.AdminMotorbike _selectedMotorbike;
    #endregion

    #region Unity Mehthod
    protected void Start()
    {
        base.Start();

        bool isDuplication;
        string companyModelName;
        GameSetting.AdminMotorbike adminMotorbike = null;

        foreach (MotorbikeData motorbikeData in GameData.instance.motorbikeDatas)
        {
            isDuplication = false;
            companyModelName = motorbikeData.companyModelName;

            // Matching is by name, so a model listed twice in GameData shares one entry and the
            // later prefab's controller is kept.
            foreach (GameSetting.AdminMotorbike temp in GameSetting.instance.adminMotorbikes)
            {
                if (companyModelName == temp.companyModelName)
                {
                    isDuplication = true;
                    adminMotorbike = temp;
                    break;
                }
            }

            if (!isDuplication)
            {
                adminMotorbike = new GameSetting.AdminMotorbike();
                adminMotorbike.companyModelName = companyModelName;
                GameSetting.instance.adminMotorbikes.Add(adminMotorbike);
            }

            // The controller is attached on every Start, for existing entries as well as new ones.
            adminMotorbike.motorbike = motorbikeData.prefab.GetComponent<MotorbikeController>();
        }

        // With nothing to list, the reset button, template and slider panel are removed and no
        // item gets selected.
        if (GameSetting.instance.adminMotorbikes.Count <= 0)
        {
            GameObjectTool.Destroy(UI_reset);
            GameObjectTool.Destroy(UI_item);
            GameObjectTool.Destroy(UI_controller);
        }
        else
        {
            Vector3 position = UI_item.transform.localPosition;

            // Every stored entry is listed, including any whose name matched no GameData model.
            foreach (GameSetting.AdminMotorbike temp in GameSetting.instance.adminMotorbikes)
            {
                GameObject item = GameObjectTool.Instantiate(UI_item);
                item.name = temp.companyModelName;
                item.transform.parent = UI_item.transform.parent;
                item.transform.localPosition = position;

                item.GetComponent<GameObjectLinker>().gameObjects[0].GetComponent<UILabel>().text = temp.companyModelName;

                EventDelegate eventDelegate = new EventDelegate(this, "UI_OnItemClick");
                EventDelegate.Parameter parameter = new EventDelegate.Parameter();
                parameter.obj = item.GetComponent<UIToggle>();
                parameter.expectedType = typeof(UIToggle);
                eventDelegate.parameters[0] = parameter;

                EventDelegate.Add(item.GetComponent<UIButton>().onClick, eventDelegate);

                if (_selectedItem == null)
                {
                    _selectedItem = parameter.obj as UIToggle;
                }

                // Items stack downward, 57.8 units apart.
                position.y -= 57.8f;
            }
        }

        GameObjectTool.Destroy(UI_item);

        if (_selectedItem != null)
        {
            UI_OnItemClick(_selectedItem);
        }
    }
    #endregion

    public override void OnBack()
    {
        base.OnBack();
        // Save runs before Close, so the offsets edited here are written when the screen is left
        // through back.
        GameSetting.instance.Save();
        Close();
    }

    public void UI_OnResetClick()
    {
        foreach (GameSetting.AdminMotorbike adminMotorbike in GameSetting.instance.adminMotorbikes)
        {
            // An offset of 0 means the model's own value, so this reverts every model;
            // re-selecting the current item moves the sliders to match.
            adminMotorbike.speed = 0;
            adminMotorbike.torque = 0;
            adminMotorbike.curve = 0;
            adminMotorbike.brake = 0;
        }

        if (_selectedItem != null)
        {
            UI_OnItemClick(_selectedItem);
        }
    }

    public void UI_OnSpeedValueChange()
    {
        float value = UI_speed.value * UI_Shop.MAX_SPEED;
        UI_speedLabel.text = SingleTool.ToStringN_(value);
        // With a base of 120 and the slider at 150, the stored offset is 30; dragging it back to
        // 120 stores 0.
        _selectedMotorbike.speed = value - UI_baseSpeed;
    }

    public void UI_OnTorqueValueChange()
    {
        float value = UI_torque.value * UI_Shop.MAX_TORQUE;
        UI_torqueLabel.text = SingleTool.ToStringN_(value);
        _selectedMotorbike.torque = value - UI_baseTorque;
    }

    public void UI_OnCurveValueChange()
    {
        float value = UI_curve.value * UI_Shop.MAX_CURVE;
        UI_curveLabel.text = SingleTool.ToStringN_(value);
        _selectedMotorbike.curve = value - UI_baseCurve;
    }

    public void UI_OnBrakeValueChange()
    {
        float value = UI_brake.value * UI_Shop.MAX_BRAKE;
        UI_brakeLabel.text = SingleTool.ToStringN_(value);
        _selectedMotorbike.brake = value - UI_baseBrake;
    }

    public void UI_OnItemClick(UIToggle uiToggle)
    {
        uiToggle.value = true;
        _selectedItem = uiToggle;
        _selectedMotorbike = GameSetting.instance.FindAdminMotorbike(uiToggle.name);

        // Each base is read before its slider moves, so any change handler fired by that move
        // subtracts the new model's base. The default slider marks the model's own value.
        UI_baseSpeed = _selectedMotorbike.motorbike.speed.totalTop;
        UI_speed.value = (UI_baseSpeed + _selectedMotorbike.speed) / UI_Shop.MAX_SPEED;
        UI_defaultSpeed.value = UI_baseSpeed / UI_Shop.MAX_SPEED;

        UI_baseTorque = _selectedMotorbike.motorbike.TotalTorque(0);
        UI_torque.value = (UI_baseTorque + _selectedMotorbike.torque) / UI_Shop.MAX_TORQUE;
        UI_defaultTorque.value = UI_baseTorque / UI_Shop.MAX_TORQUE;

        // Curve is divided by SHOW_CURVE_DIV, so its base and stored offset are both in displayed
        // units.
        UI_baseCurve = _selectedMotorbike.motorbike.totalCurveResistance / UI_Shop.SHOW_CURVE_DIV;
        UI_curve.value = (UI_baseCurve + _selectedMotorbike.curve) / UI_Shop.MAX_CURVE;
        UI_defaultCurve.value = UI_baseCurve / UI_Shop.MAX_CURVE;

        UI_baseBrake = _selectedMotorbike.motorbike.TotalBrakeTorque(0);
        UI_brake.value = (UI_baseBrake + _selectedMotorbike.brake) / UI_Shop.MAX_BRAKE;
        UI_defaultBrake.value = UI_baseBrake / UI_Shop.MAX_BRAKE;
    }
}
