// Stand-in for Unity's static services (the engine is absent here): Time as a simulated clock, Input as the player feeds it,
// Application, Screen (1280 x 720) and Debug (to standard error).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static bool inFixed;
		static float frameDelta;
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static int renderedFrameCount { get { return frameCount; } }

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			frameDelta = step * timeScale;
			time += frameDelta;
			// realtimeSinceStartup advances by the simulated step rather than by wall-clock time
			// as in Unity, so it equals the unscaled game time exactly.
			realtimeSinceStartup += step;
		}
		internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
		internal static void EndFixed() { inFixed = false; }
		internal static void Reset() { time = fixedTime = realtimeSinceStartup = frameDelta = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixed = false; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly List<Touch> held = new List<Touch>();

		public static Vector3 acceleration { get; set; }
		public static Touch[] touches { get { return held.ToArray(); } }
		public static int touchCount { get { return held.Count; } }
		/// <summary>
		/// A button name that was never pressed or set up just gives false here, unlike Unity,
		/// which throws an ArgumentException for a button not defined in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		/// <summary>
		/// Always empty in this stub, unlike Unity, which lists the connected controllers.
		/// </summary>
		public static string[] GetJoystickNames() { return new string[0]; }

		/// <summary>Makes GetButtonDown(name) true for the next frame (the player's "press").</summary>
		public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); }
		/// <summary>
		/// Puts a finger down at a screen point (Began, then Stationary each frame) until ReleaseTouch; a finger already down
		/// moves there instead (Moved, with deltaPosition, for one frame).
		/// </summary>
		public static void HoldTouch(int fingerId, Vector2 position)
		{
			int i = held.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) { held.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began }); return; }
			Touch moved = held[i];
			moved.deltaPosition = position - moved.position;
			moved.position = position;
			moved.phase = TouchPhase.Moved;
			held[i] = moved;
		}
		/// <summary>Lifts a finger (every finger when fingerId is null): one frame of Ended, then no touch.</summary>
		public static void ReleaseTouch(int? fingerId = null)
		{
			for (int i = 0; i < held.Count; i++)
				if (fingerId == null || held[i].fingerId == fingerId) { Touch t = held[i]; t.phase = TouchPhase.Ended; held[i] = t; }
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			held.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < held.Count; i++) { Touch t = held[i]; t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; held[i] = t; }
		}
		internal static void Reset() { buttonsDown.Clear(); held.Clear(); acceleration = Vector3.zero; }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
		Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// Fixed values in this stub: isPlaying is always true, loadedLevel is always 0 rather than
		/// the loaded scene's build index, and systemLanguage is always English rather than the
		/// device's language.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return 0; } }
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".motorbike-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Runtime.RequestLevel(name); }
		/// <summary>
		/// Only logs the URL; unlike Unity, nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Runtime.Quit(); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Debug
	{
		/// <summary>Every line logged, for tests to read.</summary>
		public static readonly List<string> lines = new List<string>();

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			lines.Add(line);
			Console.Error.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
