// Stand-in for NGUI's UIToggle (NGUI is absent here): an on/off value with radio groups and a change list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mIsActive;
	[SerializeField] bool mStarted;

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
	}

	/// <summary>
	/// Setting it runs the change list when it changes. In a group, switching one on switches the others off,
	/// and the one that is on cannot be switched off unless optionCanBeNone.
	/// </summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) { mStarted = true; mIsActive = startsActive; }
			if (mIsActive == value) return;
			if (group != 0 && !value && !optionCanBeNone) return;
			mIsActive = value;
			startsActive = value;
			if (value && group != 0)
				foreach (UIToggle t in list.ToArray())
					if (t != this && t != null && t.group == group && t.value) t.ForceOff();
			EventDelegate.Execute(onChange);
		}
	}

	void ForceOff()
	{
		mIsActive = false;
		startsActive = false;
		EventDelegate.Execute(onChange);
	}
}
