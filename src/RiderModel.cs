/*
 * Holds inspector-set references to a rider's root transforms, suit, helmet and helmet position,
 * plus a BipController.
 */
using UnityEngine;

public class RiderModel : TuneUp_MonoBehaviour
{
	public Transform root;
	public Transform subRoot;
	public GameObject suit;
	public Transform helmetPosition;
	public GameObject helmet;
	public bool update;
	public bool updateReplacePrefab;
	public string bipGameObjectFirstWord = "Bip";
	public BipController bip = new BipController();
}
