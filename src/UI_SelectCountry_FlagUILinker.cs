/*
 * One flag slot in the country grid. Setting the country updates the flag sprite and the label,
 * with hyphens shown as spaces, and ticks the toggle only for the current setting.
 */
using UnityEngine;

public class UI_SelectCountry_FlagUILinker : MonoBehaviour
{
    public UI_SelectCountry_UILinker uiLinker;
    public UIToggle toggle;
    public UISprite image;
    public UILabel label;

    private string _country;



    public string country
    {
        get
        {
            return _country;
        }
        set
        {
            _country = value;
            image.spriteName = _country;
            label.text = _country.Replace('-', ' ');

            // NGUI's optionCanBeNone is allowed briefly so the toggle can be set off, then
            // disallowed again so user clicks cannot leave a group with nothing selected.
            toggle.optionCanBeNone = true;
            toggle.value = _country == GameSetting.instance.country;
            toggle.optionCanBeNone = false;
        }
    }
}
