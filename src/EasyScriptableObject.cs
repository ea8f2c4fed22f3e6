/*
 * Base asset type; LoadAsset returns null when the asset is missing or of another type.
 */
using UnityEngine;

public class EasyScriptableObject<T> : ScriptableObject where T : EasyScriptableObject<T>
{
	public static T LoadAsset(string path)
	{
		return Resources.Load(path) as T;
	}
}
