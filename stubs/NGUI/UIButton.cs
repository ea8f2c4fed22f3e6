// Stand-in for NGUI's UIButton (NGUI is absent here): its click list, enabled state and colours; NGUIClick runs the click.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] GameObject mTweenTarget;
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mDefaultColorSet;
	[SerializeField] string mNormalSprite = "";
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public float duration = 0.2f;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>The object whose widget the button colours; the button's own object unless set.</summary>
	public GameObject tweenTarget { get { return mTweenTarget != null ? mTweenTarget : gameObject; } set { mTweenTarget = value; } }

	/// <summary>The sprite name shown normally; setting it also shows it on the target's sprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite s = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
			if (s != null) s.spriteName = value;
		}
	}

	/// <summary>The target widget's colour, until set.</summary>
	public Color defaultColor
	{
		get
		{
			if (mDefaultColorSet) return mDefaultColor;
			UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
			return w != null ? w.color : mDefaultColor;
		}
		set { mDefaultColor = value; mDefaultColorSet = true; }
	}

	/// <summary>Enabled when the component is and its collider (if any) is.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = collider;
			return c == null || c.enabled;
		}
		set
		{
			Collider c = collider;
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}
}
