/*
 * Settings holder for capture: a camera, target objects, output image size and a resource path.
 */
using UnityEngine;

public class BillboardCapture : MonoBehaviour
{
	public static readonly string RESOURCE_PATH = "Billboard Manager/Resources/";
	public new Camera camera;
	public GameObject[] targets;
	public int imageWidth = 512;
	public int imageHeight = 512;
}
