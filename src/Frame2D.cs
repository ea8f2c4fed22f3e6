/*
 * Exposes a material's texture and tint as properties; Awake starts it black, setting a texture
 * resets the tint to white, and bright writes an opaque grey but reads back only the red channel.
 */
using UnityEngine;

public class Frame2D : MonoBehaviour {
	public Texture texture {
		get { return material.mainTexture; }
		set { material.mainTexture = value; material.color = ColorTool.white; }
	}
	public Color color {
		get { return material.color; }
		set { material.color = value; }
	}
	public float bright {
		get { return material.color.r; }
		set { material.color = new Color(value, value, value, 1); }
	}
	[HideInInspector]
	public Material material;

	protected void Awake() {
		material.color = ColorTool.black;
	}
}
