// Stand-in for NGUI's UISprite, UITexture and UISpriteData (NGUI is absent here): names, sizes and textures are kept, nothing is drawn.
using System;
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	/// <summary>
	/// The atlas entry of the current sprite name. Atlas art is missing here: a blank entry of the widget's own size.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		if (string.IsNullOrEmpty(mSpriteName)) return null;
		return new UISpriteData { name = mSpriteName, width = mWidth, height = mHeight };
	}

	/// <summary>Gives the widget the sprite's own size.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null || sp.width <= 0 || sp.height <= 0) return;
		AspectRatioSource keep = keepAspectRatio;
		mKeep = AspectRatioSource.Free;
		SetDimensions(sp.width, sp.height);
		keepAspectRatio = keep;
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

[Serializable]
public class UISpriteData
{
	public string name = "";
	public int width, height;
}
