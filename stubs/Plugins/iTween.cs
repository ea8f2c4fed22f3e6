// Stand-in for the iTween animation library (no animation here): each tween jumps to its end at once and then sends its "oncomplete" message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
	/// <summary>Ends where it started.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Complete(target, args); }

	/// <summary>Moves by x, y, z at once.</summary>
	public static void MoveAdd(GameObject target, Hashtable args)
	{
		target.transform.position += new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		Complete(target, args);
	}

	/// <summary>Moves to the path's last point, or to x, y, z (missing axes keep their value), at once.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args["path"] as Vector3[];
		Vector3 position = target.transform.position;
		if (path != null && path.Length > 0) position = path[path.Length - 1];
		else
		{
			if (args.ContainsKey("x")) position.x = Number(args, "x");
			if (args.ContainsKey("y")) position.y = Number(args, "y");
			if (args.ContainsKey("z")) position.z = Number(args, "z");
		}
		target.transform.position = position;
		Complete(target, args);
	}

	static float Number(Hashtable args, string key)
	{
		object value = args[key];
		return value == null ? 0f : System.Convert.ToSingle(value);
	}

	static void Complete(GameObject target, Hashtable args)
	{
		string message = args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(message)) target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A named tween set up on an object; Play ends at once.</summary>
public class iTweenEvent : MonoBehaviour
{
	public string tweenName;

	/// <summary>The object's event of that name, or null.</summary>
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>()) if (e.tweenName == name) return e;
		return null;
	}

	public void Play() { }
}

/// <summary>A named path of points in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> _paths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() { _paths[pathName.ToLowerInvariant()] = this; }
	void OnDisable() { if (_paths.TryGetValue(pathName.ToLowerInvariant(), out iTweenPath p) && p == this) _paths.Remove(pathName.ToLowerInvariant()); }

	/// <summary>The points of the enabled path with that name (case ignored), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		return _paths.TryGetValue((requestedName ?? "").ToLowerInvariant(), out path) ? path.nodes.ToArray() : null;
	}
}
