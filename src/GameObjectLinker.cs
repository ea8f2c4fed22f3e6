using UnityEngine;

/// <summary>
/// GameObject を保持するだけ。PlayMaker などのアクションで利用。
/// </summary>
public class GameObjectLinker : MonoBehaviour{
	/// <summary>
	/// Only holds references for other scripts to read.
	/// </summary>
	public GameObject[] gameObjects;
}
