/*
 * A write-only property that puts value on the Android clipboard as plain-text ClipData labelled
 * "text", then disposes the Java objects.
 */
using UnityEngine;

public class ClipboardTool
{
	public static string text
	{
		set
		{
			AndroidTool.ProcessSystemService("CLIPBOARD_SERVICE", (clipboardManager) =>
			{
				using (var javaClip = new AndroidJavaClass("android.content.ClipData"))
				using (var clipData = javaClip.CallStatic<AndroidJavaObject>("newPlainText", "text", value))
				{
					clipboardManager.Call("setPrimaryClip", clipData);
				}
			});
		}
	}
}
