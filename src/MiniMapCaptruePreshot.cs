/*
 * Holds inspector settings only: textures, a model transform, a material and a save path.
 */
using UnityEngine;

public class MiniMapCaptruePreshot : MonoBehaviour {
    public Texture[] targets;
    public Transform miniMapCaptureModel;
    public Material miniMapCaptrueMaterial;
	public string savePath;
}
