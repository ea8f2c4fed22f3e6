/*
 * Admin screen for tuning AudioController items. Start clones a template toggle per item, wires
 * each click to UI_OnItemClick and selects the first item. Selecting loads the item's max volume
 * and its min and max pitch into three sliders, and each slider handler writes back its value and
 * recomputes the matching diff. The handlers need an item to be selected before they run.
 */
using UnityEngine;

public class UI_AdminAudio : UI_BasicMonitor
{
    #region Field
    public GameObject UI_item;
    public UISlider UI_controllerVolume;
    public UILabel UI_controllerVolumeLabel;
    public UISlider UI_controllerBasePitch;
    public UILabel UI_controllerBasePitchLabel;
    public UISlider UI_controllerMaxPitch;
    public UILabel UI_controllerMaxPitchLabel;

    /// <summary>
    /// Sliders run from 0 to 1 and pitch is scaled by this value, so a slider at 0.15 means a pitch
    /// of 1.5.
    /// </summary>
    public static readonly float MAX_PITCH = 10f;

    private UIToggle _selectedItem;
    private AudioController.Item _selectedAudioItem;
    #endregion

    #region Unity Mehthod
    protected void Start()
    {
        base.Start();

        int i = 0;
        string id = null;
        Vector3 position = UI_item.transform.localPosition;

        while (i++ < AudioController.instance.items.Length)
        {
            id = AudioController.instance.items[i - 1].ID;
            GameObject item = (GameObject)Instantiate(UI_item);
            // The clone's name is the item ID, which UI_OnItemClick later looks up through
            // IDToBaseItem.
            item.name = id;
            item.transform.parent = UI_item.transform.parent;
            item.transform.localPosition = position;

            item.GetComponent<GameObjectLinker>().gameObjects[0].GetComponent<UILabel>().text = id;

            // The handler is bound by name, and the parameter passes it this clone's UIToggle.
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

            // Items step 250 units to the right. After every fifth item, x resets to the
            // template's x and y drops by 43, so item 6 opens the second row.
            position.x += 250;

            if (i % 5 == 0)
            {
                position.x = UI_item.transform.localPosition.x;
                position.y -= 43;
            }
        }

        GameObjectTool.Destroy(UI_item);
        UI_OnItemClick(_selectedItem);
    }
    #endregion

    public override void OnBack()
    {
        base.OnBack();
        Close();
    }

    public void UI_OnVolumeValueChange()
    {
        float volume = UI_controllerVolume.value;
        UI_controllerVolumeLabel.text = (volume * 100).ToString();

        _selectedAudioItem.maxVolume = volume;
        // The diff follows the edited bound: a maxVolume of 0.8 with a minVolume of 0.2 gives 0.6.
        _selectedAudioItem.diffVolume = _selectedAudioItem.maxVolume - _selectedAudioItem.minVolume;
    }

    public void UI_OnBasePitchValueChange()
    {
        float pitch = UI_controllerBasePitch.value * MAX_PITCH;
        UI_controllerBasePitchLabel.text = pitch.ToString();

        _selectedAudioItem.minPitch = pitch;
        _selectedAudioItem.diffPitch = _selectedAudioItem.maxPitch - _selectedAudioItem.minPitch;
    }

    public void UI_OnMaxPitchValueChange()
    {
        float pitch = UI_controllerMaxPitch.value * MAX_PITCH;
        UI_controllerMaxPitchLabel.text = pitch.ToString();

        _selectedAudioItem.maxPitch = pitch;
        _selectedAudioItem.diffPitch = _selectedAudioItem.maxPitch - _selectedAudioItem.minPitch;
    }

    public void UI_OnItemClick(UIToggle uiToggle)
    {
        uiToggle.value = true;
        _selectedItem = uiToggle;
        _selectedAudioItem = AudioController.instance.IDToBaseItem(uiToggle.name);
        UI_controllerVolume.value = _selectedAudioItem.maxVolume;
        UI_controllerBasePitch.value = _selectedAudioItem.minPitch / MAX_PITCH;
        UI_controllerMaxPitch.value = _selectedAudioItem.maxPitch / MAX_PITCH;
    }
}
