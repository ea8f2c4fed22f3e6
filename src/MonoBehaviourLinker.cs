using UnityEngine;

/// <summary>
/// MonoBehaviour を保持するだけ。PlayMaker などのアクションで利用。
/// </summary>
public class MonoBehaviourLinker : MonoBehaviour{
	public MonoBehaviour[] monoBehaviours;
}
