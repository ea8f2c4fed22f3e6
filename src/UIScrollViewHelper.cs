/*
 * Shows a long vertical list with a small fixed pool of reused rows. The first Initialize clones
 * the template row into the pool and then destroys the template, which makes itemBase null. Later
 * calls only reset the panel and the row positions. Initialize then assigns item indices and runs
 * the callback for each active row. Update checks the world y of the first and last rows against
 * two limits and moves one row to the other end, rotating _itemBuffers so that array order matches
 * screen order. Refresh runs the callback again on the current rows.
 */
using System;
using UnityEngine;

public class UIScrollViewHelper : MonoBehaviour
{
	public UIPanel uiPanel;
	public UIScrollView uiScrollView;
	public Transform itemBase;
	public float itemHeight;
	/// <summary>
	/// Set once Start has run, so a later Initialize can apply the scrollbar value again by
	/// invoking Start.
	/// </summary>
	private bool _start;
	private Vector3 _uiPanelPosition = Vector3Tool.zero;
	private Vector2 _uiPanelClipOffset = Vector2Tool.zero;
	private Vector2 _uiPanelViewSize = Vector2Tool.zero;
	private Vector3 _itemBasePosition = Vector3Tool.zero;
	private int _canVisibleItemCount;
	private ItemBuffer[] _itemBuffers;
	private int _itemBufferCount;
	private int _itemBufferLastIndex = -1;
	private float _itemLimitMinPosition;
	private float _itemLimitMaxPosition;
	private int _itemCount;
	private int _itemIndex;
	private Action<UIScrollViewHelperUILinker> _onSetItem;
	private ItemBuffer _itemBuffer;
	private int _limitItemIndex;
	private float _scrollBar;
	private Vector3 _v = Vector3Tool.zero;
	private int _f;
	private int canVisibleItemCount
	{
		get
		{
			// Rows needed to cover the view height, rounded up, plus one. For a 300 view and 70
			// rows: r≈4.29, giving 4+1+1=6.
			float r = this._uiPanelViewSize.y / this.itemHeight;
			int i = (int)r;
			return i + (r - i > 0 ? 1 : 0) + 1;
		}
	}
	public void Initialize(int count, Action<UIScrollViewHelperUILinker> onSetItem, int viewItemIndex = 0)
	{
		if (this.itemBase != null)
		{
			this.itemBase.gameObject.SetActive(false);
			if (this.itemBase.GetComponent<UIScrollViewHelperUILinker>() == null)
				this.itemBase.AddComponent<UIScrollViewHelperUILinker>();
			this._uiPanelPosition = this.uiPanel.transform.localPosition;
			this._uiPanelClipOffset = this.uiPanel.clipOffset;
			this._uiPanelViewSize = this.uiPanel.GetViewSize();
			this._canVisibleItemCount = this.canVisibleItemCount;
			this._itemBasePosition = this.itemBase.localPosition;
			// Two spare rows beyond the visible count; 6 visible gives a pool of 8.
			this._itemBufferCount = this._canVisibleItemCount + 2;
			this._itemBuffers = new ItemBuffer[this._itemBufferCount];
			var p = this._itemBasePosition;
			for (this._f = 0; this._f < this._itemBufferCount; this._f++)
			{
				var t = GameObjectTool.Instantiate(this.itemBase.gameObject, false).transform;
				t.name = this._f.ToString();
				t.parent = this.itemBase.parent;
				t.localPosition = p;
				// Each clone sits one itemHeight below the one before, starting at the template's
				// local position.
				p.y -= this.itemHeight;
				this._itemBuffer = new ItemBuffer();
				this._itemBuffers[this._f] = this._itemBuffer;
				this._itemBuffer.t = t;
			}
			this.uiScrollView.UpdateScrollbars(true);
			this.uiScrollView.verticalScrollBar.value = this._scrollBar = 0f;
			this._itemBufferLastIndex = this._itemBufferCount - 1;
			// Thresholds come from the first row's starting world y. A first row that rises 2.5
			// rows above that start moves to the bottom, and a last row that falls to the start
			// minus (visible count + 0.5) rows moves to the top.
			this._itemLimitMinPosition = this._itemBuffers[0].t.position.y + (this.itemHeight * 2f + this.itemHeight / 2f);
			this._itemLimitMaxPosition = this._itemBuffers[0].t.position.y - (this.itemHeight * this._canVisibleItemCount + this.itemHeight / 2f);
			GameObjectTool.Destroy(this.itemBase.gameObject);
			this.itemBase = null;
		}
		else
		{
			// Restores the panel offset and clip saved on the first call before the rows are laid
			// out again.
			this.uiPanel.transform.localPosition = this._uiPanelPosition;
			this.uiPanel.clipOffset = this._uiPanelClipOffset;
			var p = this._itemBasePosition;
			for (this._f = 0; this._f < this._itemBufferCount; this._f++)
			{
				this._itemBuffers[this._f].t.localPosition = p;
				p.y -= this.itemHeight;
			}
		}
		this._itemCount = count;
		// If the pool holds every item, rows map to items from 0. Otherwise the first index is
		// capped so the pool never passes the end: 20 items and 8 rows give a cap of 12, so a
		// viewItemIndex of 15 becomes 12.
		if (this._itemCount <= this._itemBufferCount)
			this._itemIndex = 0;
		else
		{
			this._limitItemIndex = this._itemCount - this._itemBufferCount;
			this._itemIndex = viewItemIndex > this._limitItemIndex ? this._limitItemIndex : viewItemIndex;
		}
		this._onSetItem = onSetItem;
		for (this._f = 0; this._f < this._itemBufferCount; this._f++)
		{
			this._itemBuffer = this._itemBuffers[this._f];
			// Row f shows item _itemIndex + f. Rows beyond the item count are hidden.
			if (this._f < this._itemCount)
			{
				this._itemBuffer.uiLinker = this._itemBuffer.t.GetComponent<UIScrollViewHelperUILinker>();
				this._itemBuffer.uiLinker.itemIndex = this._itemIndex + this._f;
				this._itemBuffer.t.gameObject.SetActive(true);
				onSetItem(this._itemBuffer.uiLinker);
			}
			else
				this._itemBuffer.t.gameObject.SetActive(false);
		}
		// Scrolling is switched off when all the items together fit in the view height.
		if (this.itemHeight * this._itemCount / this._uiPanelViewSize.y <= 1f)
		{
			this.uiScrollView.enabled = false;
			this.uiScrollView.verticalScrollBar.gameObject.SetActive(false);
		}
		else
		{
			this.uiScrollView.verticalScrollBar.gameObject.SetActive(true);
			this.uiScrollView.enabled = true;
			this.uiScrollView.UpdateScrollbars(true);
			// The bar value is the share of the scrollable height that lies above the requested
			// item. For 20 items of height 70, 8 rows, a 300 view and viewItemIndex 15:
			// 70*3/(560-300)≈0.81. If the index is not capped, the first row already holds that
			// item, so the value is 0.
			if (this._itemCount <= this._itemBufferCount)
				this.uiScrollView.verticalScrollBar.value = this._scrollBar = this.itemHeight * viewItemIndex / (this.itemHeight * this._itemCount - this._uiPanelViewSize.y);
			else if (viewItemIndex > this._limitItemIndex)
				this.uiScrollView.verticalScrollBar.value = this._scrollBar = this.itemHeight * (viewItemIndex - this._limitItemIndex) / (this.itemHeight * this._itemBufferCount - this._uiPanelViewSize.y);
			else
				this.uiScrollView.verticalScrollBar.value = this._scrollBar = 0f;
			// Once Start has run, a zero-delay Invoke runs it again to reapply _scrollBar.
			if (this._start)
				this.Invoke("Start", 0f);
		}
	}
	protected void Start()
	{
		this._start = true;
		this.uiScrollView.UpdateScrollbars(true);
		this.uiScrollView.verticalScrollBar.value = this._scrollBar;
	}
	protected void Update()
	{
		// No recycling happens before setup or when every item already has a row.
		if (this.itemBase != null || this._itemCount <= this._itemBufferCount)
			return;
		this._itemBuffer = this._itemBuffers[0];
		// Moving a row down only happens while there are items below the last row.
		if (this._itemIndex + this._itemBufferCount < this._itemCount)
		{
			if (this._itemBuffer.t.position.y >= this._itemLimitMinPosition)
			{
				this._v = this._itemBuffer.t.localPosition;
				this._v.y -= this.itemHeight * this._itemBufferCount;
				this._itemBuffer.t.localPosition = this._v;
				for (this._f = 0; this._f < this._itemBufferLastIndex; this._f++)
					this._itemBuffers[this._f] = this._itemBuffers[this._f + 1];
				this._itemBuffers[this._itemBufferLastIndex] = this._itemBuffer;
				this.uiScrollView.UpdateScrollbars(true);
				// Post-increment: with _itemIndex 0 and 8 rows, the moved row shows item 8, and
				// then the first index becomes 1.
				this._itemBuffer.uiLinker.itemIndex = this._itemIndex++ + this._itemBufferCount;
				this._onSetItem(this._itemBuffer.uiLinker);
				// The early return means no more than one row moves per frame.
				return;
			}
		}
		this._itemBuffer = this._itemBuffers[this._itemBufferLastIndex];
		if (this._itemIndex > 0)
		{
			if (this._itemBuffer.t.position.y <= this._itemLimitMaxPosition)
			{
				this._v = this._itemBuffer.t.localPosition;
				this._v.y += this.itemHeight * this._itemBufferCount;
				this._itemBuffer.t.localPosition = this._v;
				for (this._f = this._itemBufferLastIndex; this._f >= 1; this._f--)
					this._itemBuffers[this._f] = this._itemBuffers[this._f - 1];
				this._itemBuffers[0] = this._itemBuffer;
				this.uiScrollView.UpdateScrollbars(true);
				// Pre-decrement: the row moved to the top shows the item just before the old first
				// row.
				this._itemBuffer.uiLinker.itemIndex = this._itemIndex -= 1;
				this._onSetItem(this._itemBuffer.uiLinker);
			}
		}
	}
	public void Refresh()
	{
		if (this.itemBase != null)
			return;
		var i = this._itemIndex;
		// _f advances only inside the body, so it moves in step with i and stops at the pool size
		// or the item count.
		for (this._f = 0; this._f < this._itemBufferCount && i < this._itemCount; i++)
		{
			this._onSetItem(this._itemBuffers[this._f].uiLinker);
			this._f++;
		}
	}
	/// <summary>
	/// Pairs a pooled row's transform with its linker, which is cached the first time Initialize
	/// shows the row.
	/// </summary>
	private class ItemBuffer
	{
		public Transform t;
		public UIScrollViewHelperUILinker uiLinker;
	}
}
