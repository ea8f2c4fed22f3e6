/*
 * Extension wrappers around Unity's instantiate, resource-load, destroy and find calls; the load
 * and find helpers return null when nothing is found.
 */
using UnityEngine;

public static class GameObjectTool
{
	public static GameObject Instantiate(this GameObject gameObject, bool cloneNaming = true)
	{
		GameObject go = Object.Instantiate(gameObject) as GameObject;
		// Unity appends "(Clone)" to copies, and passing false restores the source name.
		if (!cloneNaming) { go.name = gameObject.name; }
		return go;
	}
	public static T Instantiate<T>(this GameObject gameObject, bool cloneNaming = true) where T : Component
	{
		GameObject go = Object.Instantiate(gameObject) as GameObject;
		if (!cloneNaming) { go.name = gameObject.name; }
		// Looks only on the clone's root object and gives null if it lacks T.
		return go.GetComponent<T>();
	}
	public static GameObject InstantiateResources(this string path, bool cloneNaming = true)
	{
		// The as cast turns a missing path or a non-GameObject asset into null, which is returned
		// instead of instantiating.
		GameObject go = Resources.Load(path) as GameObject;
		return go == null ? null : Instantiate(go, cloneNaming);
	}
	public static T InstantiateResources<T>(this string path, bool cloneNaming = true) where T : Component
	{
		GameObject go = Resources.Load(path) as GameObject;
		return go == null ? null : Instantiate<T>(go, cloneNaming);
	}
	public static void Destroy(this GameObject gameObject) { Object.Destroy(gameObject); }
	public static void DestroyImmediate(this GameObject gameObject) { Object.DestroyImmediate(gameObject); }
	public static void DontDestroyOnLoad(this GameObject gameObject) { Object.DontDestroyOnLoad(gameObject); }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// Null when no active object has that name.
	/// </summary>
	public static T Find<T>(this string name) where T : Component { GameObject go = GameObject.Find(name); return go == null ? null : go.GetComponent<T>(); }
}
