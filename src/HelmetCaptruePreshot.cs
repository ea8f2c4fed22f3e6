/*
 * Holds inspector-set target objects, a save path and a resources flag.
 */
using UnityEngine;

public class HelmetCaptruePreshot : MonoBehaviour
{
	public GameObject[]			targets;
	public string				savePath;
	public bool resources = true;
}
