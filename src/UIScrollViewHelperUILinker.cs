/*
 * Tags a pooled scroll row with the item index it currently shows.
 */
using UnityEngine;

public class UIScrollViewHelperUILinker : MonoBehaviour
{
	[System.NonSerialized] public int itemIndex;
}
