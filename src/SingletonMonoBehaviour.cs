/*
 * Gives each subclass one scene object through NewInstance. NewInstance looks for a GameObject
 * named after the type and, if it lacks the component, creates one, either empty or from a
 * resource path. It can keep the object across scene loads, then calls OnInstance.
 */
using UnityEngine;
using System;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T> {
	/// <summary>
	/// Static per closed generic type. Once it is set on quit, NewInstance returns null for that
	/// type.
	/// </summary>
	private static bool _instanceOff = false;

	public static T NewInstance(bool dontDestroyOnLoad = true) {
		return NewInstance(null, dontDestroyOnLoad);
	}
	
	public static T NewInstance(string assetPath, bool dontDestroyOnLoad = true) {
		if (_instanceOff)
			return null;
		
		T instance = null;
		
		var type = typeof(T);
		GameObject go = GameObject.Find(type.Name);
		if (go == null || (instance = go.GetComponent<T>()) == null) {
			go = assetPath == null ? new GameObject(type.Name, new Type[] { typeof(T) }) : GameObjectTool.InstantiateResources(assetPath);
			instance = go.GetComponent<T>();
		}
		
		if (dontDestroyOnLoad) {
			GameObjectTool.DontDestroyOnLoad(go);
		}
		
		// Runs on every NewInstance call, including when an existing object was found.
		instance.OnInstance();

		return instance;
	}

	public void Alive() {
		// nothing
	}

	protected virtual void OnInstance() {
		// nothing
	}

	protected void OnApplicationQuit()
	{
		_instanceOff = true;
	}

}
