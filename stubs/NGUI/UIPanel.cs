// Stand-in for NGUI's UIPanel, UIScrollView and UIRoot (NGUI is absent here): panels keep depth and clip region;
// scroll views keep their scroll bars and do not scroll; roots are what UIRoot.Broadcast reaches.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] Vector4 mClipRange;

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	/// <summary>Centre (x, y) and size (z, w) of the clip region.</summary>
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public float width { get { return GetViewSize().x; } }

	/// <summary>The clip region's size, or the screen's when the panel does not clip.</summary>
	public Vector2 GetViewSize()
	{
		if (mClipRange.z > 0f && mClipRange.w > 0f) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	public void Refresh() { }
}

public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;

	public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> list = new List<UIRoot>();

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>Sends the message to every object under each active root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot r in list.ToArray())
			if (r != null) r.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
	}
}
