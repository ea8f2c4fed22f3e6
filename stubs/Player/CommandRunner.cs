// Stand-in for the Unity player (the engine is absent here): boots scene "PreInitialize", runs frames at 30 a second of game time
// and plays the commands that README.md lists: wait, click, press, touch, release, tilt, drag, deeplink, signin, screen, quit.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using GooglePlayGames;
using IgaworksUnityAOS;
using UnityEngine;

namespace Player
{
	public class CommandRunner
	{
		readonly TextWriter output;

		public CommandRunner(TextWriter output) { this.output = output; }

		/// <summary>Starts a fresh game: every object forgotten, the boot scene loaded.</summary>
		public void Boot()
		{
			Runtime.Reset();
			Runtime.LoadLevelNow("PreInitialize");
		}

		public bool quit { get { return Runtime.quitRequested; } }

		/// <summary>Runs commands one a line until quit, the end of input or Application.Quit.</summary>
		public void Run(TextReader input)
		{
			string line;
			while (!quit && (line = input.ReadLine()) != null) Execute(line);
		}

		/// <summary>Runs one command; false at "quit".</summary>
		public bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return true;
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "wait": Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
				case "click": Click(argument); break;
				case "press": Input.PressButton(argument); Frames(1); break;
				case "touch":
					string[] xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Input.HoldTouch(xy.Length > 2 ? int.Parse(xy[2]) : 0, new Vector2(Number(xy[0]), Number(xy[1])));
					Frames(1);
					break;
				case "release": Input.ReleaseTouch(argument.Length > 0 ? int.Parse(argument) : null); Frames(1); break;
				case "tilt": Input.acceleration = new Vector3(Number(argument), 0f, 0f); break;
				case "drag":
					int last = argument.LastIndexOf(' ');
					Drag(argument.Substring(0, last), Number(argument.Substring(last + 1)));
					break;
				case "deeplink": IgaworksUnityPluginAOS.OnReceiveDeeplinkData?.Invoke(argument); Frames(1); break;
				case "signin": PlayGamesPlatform.RefuseSignIn = argument == "no"; break;
				case "screen": output.Write(Screen()); break;
				case "quit": Application.Quit(); return false;
				default: output.WriteLine("unknown command: " + line); break;
			}
			return !quit;
		}

		/// <summary>Runs S seconds of game time.</summary>
		public void Wait(float seconds) { Frames((int)Math.Ceiling(seconds / Runtime.FrameStep - 0.001f)); }

		void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++) Runtime.Frame();
		}

		/// <summary>Clicks the active object at a hierarchy path as NGUI would, then lets a frame run.</summary>
		public void Click(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) { output.WriteLine("no active object at " + path); return; }
			NGUIClick.Click(go);
			Frames(1);
		}

		/// <summary>Leaves the NGUI slider or scroll bar at PATH at a value as a user's drag would (its onChange runs), then lets a frame run.</summary>
		public void Drag(string path, float value)
		{
			GameObject go = GameObject.Find(path);
			Collider c = go == null ? null : go.GetComponent<Collider>();
			if (c == null || !c.enabled) { output.WriteLine("no slider a touch reaches at " + path); return; }
			go.GetComponent<UIProgressBar>().value = value;
			Frames(1);
		}

		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>What the screen shows: the scene, then every active widget under the UI roots.</summary>
		public string Screen()
		{
			var sb = new StringBuilder();
			sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
			foreach (GameObject root in Runtime.Roots())
				if (root.activeInHierarchy && root.GetComponent<UIRoot>() != null) Describe(root.transform, root.name, sb);
			return sb.ToString();
		}

		static void Describe(Transform t, string path, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy) return;
			var parts = new StringBuilder();
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled) parts.Append(" label=\"").Append(label.text).Append('"');
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled) parts.Append(" sprite=").Append(sprite.spriteName);
			UIButton button = t.GetComponent<UIButton>();
			if (button != null) parts.Append(button.isEnabled ? " button" : " button(disabled)");
			UIToggle toggle = t.GetComponent<UIToggle>();
			if (toggle != null) parts.Append(toggle.value ? " toggle=on" : " toggle=off");
			UIProgressBar bar = t.GetComponent<UIProgressBar>();
			if (bar != null) parts.Append(" value=").Append(bar.value.ToString("0.###", CultureInfo.InvariantCulture));
			if (parts.Length > 0) sb.Append(path).Append(parts).Append('\n');
			foreach (Transform child in t) Describe(child, path + "/" + child.name, sb);
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			var runner = new CommandRunner(Console.Out);
			runner.Boot();
			using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In) runner.Run(input);
			return 0;
		}
	}
}
