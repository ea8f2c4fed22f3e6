/*
 * Returns Unity's joystick names without any null or empty entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputTool
{
	public static string[] GetJoystickNames()
	{
		List<string> list = new List<string>();
		foreach (var name in Input.GetJoystickNames()) { if (!string.IsNullOrEmpty(name)) { list.Add(name); } }
		return list.ToArray();
	}
}
