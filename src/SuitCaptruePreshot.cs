using UnityEngine;

public class SuitCaptruePreshot : MonoBehaviour {
	public GameObject[] targets;
	public string savePath;
	public bool resources				= true;
}
