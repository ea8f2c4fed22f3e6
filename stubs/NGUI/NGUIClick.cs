// The headless player's click (stands in for NGUI's UICamera delivering a touch to an object): runs what NGUI runs on a click.
using UnityEngine;

public static class NGUIClick
{
	/// <summary>
	/// Clicks an object: its UIButton's onClick list, then its UIToggle flips (a toggle that is on in a group
	/// stays on unless optionCanBeNone), then the "OnClick" message goes to the object's scripts.
	/// A touch does not reach an inactive object, a disabled collider or a disabled button: then nothing happens.
	/// </summary>
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		Collider c = go.GetComponent<Collider>();
		if (c != null && !c.enabled) return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;
		if (button != null) EventDelegate.Execute(button.onClick);
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null && toggle.enabled) toggle.value = !toggle.value;
		if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
