// Stand-in for NGUI's UISprite, UITexture, UIAtlas and UISpriteData (NGUI is absent here): names, sizes and textures are kept, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : base.material; } set { base.material = value; } }

	/// <summary>
	/// The atlas entry of the current sprite name. Atlas art is missing here: an atlas left out or given no
	/// sprite list answers with a blank entry of the widget's own size; an atlas with a list answers null for an unknown name.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		if (string.IsNullOrEmpty(mSpriteName)) return null;
		if (mAtlas != null && mAtlas.spriteList.Count > 0) return mAtlas.GetSprite(mSpriteName);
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

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList) if (s != null && s.name == name) return s;
		return null;
	}
}
