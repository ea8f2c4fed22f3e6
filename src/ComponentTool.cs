/*
 * Adds a component to the GameObject that owns the given component.
 */
using UnityEngine;

public static class ComponentTool
{
	public static T AddComponent<T>(this Component component) where T : Component { return component.gameObject.AddComponent<T>(); }
}
