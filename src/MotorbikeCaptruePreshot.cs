/*
 * Holds inspector settings only: target objects, a save path and a resources flag.
 */
using UnityEngine;

public class MotorbikeCaptruePreshot : MonoBehaviour {
	public GameObject[] targets;
	public string savePath;
	public bool resources							= true;
}
