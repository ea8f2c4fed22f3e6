/*
 * Localizes the attached widget when it starts, and again on each later enable, by looking up key
 * through Localization.Get and writing the result through the value setter. For a label, the first
 * Custom entry matching Localization.language may override the transform, font, size and style;
 * otherwise a non-null Localization.font replaces the label's font. The setter sends text to an
 * enclosing UIInput's defaultText when that input's label is this label, or else to the label
 * itself; a sprite gets the value as its sprite name.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/UI/Localize")]
[ExecuteInEditMode]
public class UILocalize : MonoBehaviour
{
	public string key;
	public Custom[] customs;
	[System.Serializable]
	public class Custom
	{
		public string language;
		public bool useFont = true;
		public bool useTransform;
		public TransformPRS transform;
		public Font font;
		public bool modifyValue = true;
		public int fontSize;
		public bool useFontStyle;
		public FontStyle fontStyle;
	}

	/// <summary>
	/// Set only in Start, so OnEnable does nothing until the first Start has run.
	/// </summary>
	bool mStarted = false;
	
	/// <summary>
	/// Localize the widget on enable, but only if it has been started already.
	/// </summary>
	
	protected void OnEnable () { if (mStarted) OnLocalize(); }
	
	/// <summary>
	/// Localize the widget on start.
	/// </summary>
	
	protected void Start ()
	{
		mStarted = true;
		OnLocalize();
	}
	
	/// <summary>
	/// Final localization of the text.
	/// </summary>
	
	protected void OnLocalize ()
	{
		uiLabel = GetComponent<UILabel>();
		
		if (uiLabel == null)
		{
			if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
			return;
		}
		
		// The label's current text becomes the key, so later calls look up that original text
		// rather than the translation.
		if (string.IsNullOrEmpty(key)) key = uiLabel.text;
		
		if (this.customs != null)
		{
			for (int i = 0; i < this.customs.Length; i++)
			{
				Custom custom = this.customs[i];

				if (custom.language != Localization.language) continue;
				
				if (custom.useTransform) custom.transform.Set(uiLabel.transform);
				
				if (custom.useFont)
				{
					// A Custom with no font falls back to Localization.font.
					uiLabel.trueTypeFont = custom.font == null ? Localization.font : custom.font;
					uiLabel.bitmapFont = null;
				}
				
				if (custom.fontSize > 0) uiLabel.fontSize = custom.fontSize;
				if (custom.useFontStyle) uiLabel.fontStyle = custom.fontStyle;
				if (!string.IsNullOrEmpty(key) && custom.modifyValue) value = Localization.Get(key);
				// Only the first matching entry applies, and returning here skips the default font
				// step below.
				return;
			}
		}
		
		if (Localization.font != null)
		{
			uiLabel.trueTypeFont = Localization.font;
			uiLabel.bitmapFont = null;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}

	UILabel uiLabel;
	static UIWidget mWidget = null;
	public string value { set {
		// A null or empty value leaves the widget untouched.
		if (!string.IsNullOrEmpty(value)) {
			mWidget = GetComponent<UIWidget>();
			uiLabel = mWidget as UILabel;
			UISprite uiSprite = mWidget as UISprite;
			if (uiLabel != null) {
				UIInput uiInput = NGUITools.FindInParents<UIInput>(uiLabel.gameObject);
				if (uiInput != null && (UnityEngine.Object)uiInput.label == (UnityEngine.Object)uiLabel) {
					uiInput.defaultText = value;
				} else {
					uiLabel.text = value;
				}
			} else if (uiSprite != null) {
				UIButton uiButton = NGUITools.FindInParents<UIButton>(uiSprite.gameObject);
				if (uiButton != null && (UnityEngine.Object)uiButton.tweenTarget == (UnityEngine.Object)uiSprite.gameObject) {
					uiButton.normalSprite = value;
				}
				uiSprite.spriteName = value;
				uiSprite.MakePixelPerfect();
			}
		}
	} }
}
