// The headless player's click (stands in for NGUI's UICamera delivering a touch to an object): runs what NGUI runs on a click.
using UnityEngine;

public static class NGUIClick
{
	/// <summary>
	/// Clicks an object: its UIButton's onClick list and its UIToggle's flip, in the order of the components (a toggle that is on in a group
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
		// The button and the toggle each take the click in their component order, as Unity's OnClick message reaches them.
		foreach (Component k in go.GetComponents<Component>())
		{
			if (k is UIButton b) EventDelegate.Execute(b.onClick);
			else if (k is UIToggle toggle && toggle.enabled) toggle.value = !toggle.value;
		}
		if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
