/*
 * Static wrappers over Unity's Input touch data, plus a debug method that logs the touch count and
 * each touch phase through a shared StringBuilder.
 */
using UnityEngine;

public class TouchController {
	public static int touchCount { get { return Input.touchCount; } }
	public static Touch[] touches { get { return Input.touches; } }
	public static bool checkTouch { get { return touchCount > 0; } }

	public static void ShowTouchStatus() {
		int c = Input.touchCount;
		StringBuilderTool.empty.Append("[TouchController] (").Append(c).Append(") ");
		for (int i = 0; i < c; i++) {
			StringBuilderTool.sb.Append("[").Append(i).Append(":").Append(Input.touches[i].phase).Append("] ");
		}
		Debug.Log(StringBuilderTool.sb.ToString());
	}
}
