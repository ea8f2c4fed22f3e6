// Stand-in for NGUI's NGUITools (NGUI is absent here): the few helpers the game calls; sound plays nothing.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The first T on the object or on one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>A whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>Sound is not played here.</summary>
	public static void PlaySound(string id) { }
}
