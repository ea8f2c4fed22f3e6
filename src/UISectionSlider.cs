/*
 * Colours the first value sprites in sections with onColor and the rest with offColor. In the
 * editor, setting updateSections rebuilds sections from the direct child sprites, sorted by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISectionSlider : MonoBehaviour
{
	public UISprite[] sections;
	public Color onColor = ColorTool.white;
	public Color offColor = ColorTool.black;

	public bool updateSections;

	private int _value;

	public int value
	{
		get
		{
			return this._value;
		}

		set
		{
			// Clamped to 0..sections.Length. A value of 3 with five sections turns on sections 0–2
			// and turns off 3–4.
			if (value < 0)
				value = 0;
			else if (value > this.sections.Length)
				value = this.sections.Length;
			if (this._value == value)
				return;

			// Briefly holds the last lit index so the loop can compare with i, then it is put back
			// to the count.
			this._value = value - 1;
			for (int i = 0, length = this.sections.Length; i < length; i++)
			{
				if (this._value < i)
					this.sections[i].color = this.offColor;
				else
					this.sections[i].color = this.onColor;
			}
			this._value++;
		}
	}

	/// <summary>
	/// Runs while the editor draws gizmos, so the flag works as a one-shot rebuild switch that
	/// clears itself.
	/// </summary>
	protected void OnDrawGizmos()
	{
		if (this.updateSections)
		{
			this.updateSections = false;
			var w = new List<UISprite>();
			var ss = this.transform.GetComponentsInChildren<UISprite>(true);
			for (int i = 0, length = ss.Length; i < length; i++)
			{
				var s = ss[i];
				// Leaves out a sprite on this object and any deeper descendants.
				if (s.transform != this.transform && s.transform.parent == this.transform)
					w.Add(s);
			}
			w.Sort((a, b) =>
			{
				return string.Compare(a.name, b.name);
			});
			this.sections = w.ToArray();
		}
	}
}
