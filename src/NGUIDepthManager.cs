/*
 * Inspector fields that mirror the parameters of NGUIController.ConstructWidget.
 */
using UnityEngine;


[AddComponentMenu("NGUI/NGUIDepthManager")]
public class NGUIDepthManager : MonoBehaviour {

	public float beginZ;
	public int beginDepth;
	public float zStep = 1f;
	public bool alwaysTopUILabel = true;
}
