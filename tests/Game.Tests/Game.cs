using System;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>One save folder for the whole test run (Mibelio.PlayerPrefs fixes its path when first used), and a fresh player per game.</summary>
	public static class Game
	{
		public static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		static Game()
		{
			Directory.CreateDirectory(dataPath);
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		}

		/// <summary>Boots a new game on an empty save, as a player's first run.</summary>
		public static CommandRunner Start(StringWriter output = null)
		{
			Mibelio.PlayerPrefs.DeleteAll();
			// GameData's lap-time text (the default its loading falls back to) still holds the last game's table; a new process starts it empty.
			typeof(GameData).GetField("_sb", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Text.StringBuilder());
			return Launch(output);
		}

		/// <summary>A new process: the player boots, and the singletons that static fields create once per process are made anew.</summary>
		static CommandRunner Launch(StringWriter output = null)
		{
			ReviveSingletons();
			UI_Lobby.playSkippableAdvertiseCount = 0;   // a new process has left no race yet, so no skippable ad is due
			var runner = new CommandRunner(output ?? new StringWriter());
			runner.Boot();
			CTime.instance = CTime.NewInstance(true);
			RunOnGameThread.instance = RunOnGameThread.NewInstance(true);
			return runner;
		}

		public const string Touch = "click UI Root (2D)/UI_Initialize/Title/Touch To Start";

		/// <summary>Runs the player's commands (a bare path is clicked) and returns what the screen shows.</summary>
		public static string Run(CommandRunner runner, params string[] commands)
		{
			foreach (string c in commands)
				runner.Execute(Array.IndexOf(new[] { "wait", "click", "press", "touch", "release", "tilt", "drag", "deeplink", "signin", "screen", "quit" }, c.Split(' ')[0]) >= 0 ? c : "click " + c);
			return runner.Screen();
		}

		/// <summary>From the start, the logo and sign-in, to the touch and the lobby.</summary>
		public static string ToLobby(CommandRunner runner) { return Run(runner, "wait 6", Touch, "wait 4"); }

		/// <summary>A first run to a clear lobby: the bonus and reward popups closed, the lobby tutorial stepped through (its step 2 waits for the Upgrade tab).</summary>
		public static CommandRunner FirstRunToLobby()
		{
			var runner = Start();
			ToLobby(runner);
			Run(runner, "press Escape", "wait 1", "press Escape", "wait 1", "press Escape", "wait 1", "UI Root (2D)/UI_Lobby/Total Information/Tap/Upgrade Button", "wait 1",
				"press Escape", "wait 1", "press Escape", "wait 1", "press Escape", "wait 1");
			return runner;
		}

		/// <summary>A new process on the same save file, played in this one: the save is read again, nothing else is kept (the backup that a start makes is left to <see cref="Process"/>).</summary>
		public static CommandRunner Relaunch()
		{
			Mibelio.PlayerPrefs.table.Clear();
			Mibelio.PlayerPrefs.Load();
			return Launch();
		}

		/// <summary>Plays the commands in a new player process on the test run's save folder and returns what it printed.</summary>
		public static string Process(params string[] commands)
		{
			var start = new System.Diagnostics.ProcessStartInfo("dotnet", "Player.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
			using (var player = System.Diagnostics.Process.Start(start))
			{
				player.StandardInput.Write(string.Join("\n", commands) + "\n");
				player.StandardInput.Close();
				player.ErrorDataReceived += (sender, e) => { };
				player.BeginErrorReadLine();
				string output = player.StandardOutput.ReadToEnd();
				player.WaitForExit();
				return output;
			}
		}

		/// <summary>Quits the running game (if any) and plays a new process on the same save to the lobby.</summary>
		public static CommandRunner RelaunchToLobby(CommandRunner previous = null)
		{
			previous?.Execute("quit");
			CommandRunner runner = Relaunch();
			ToLobby(runner);
			return runner;
		}

		/// <summary>A first run to the lobby, then RACE with its first-time tutorial and reward explanation dismissed.</summary>
		public static CommandRunner ToRaceScreen(Action beforeRace = null)
		{
			UI_Race.showInsideIndex = -1;   // a new process opens the race screen on the campaign groups
			var runner = FirstRunToLobby();
			beforeRace?.Invoke();
			Run(runner, "UI Root (2D)/UI_Lobby/Race Button", "wait 2");
			for (int i = 0; i < 5; i++) runner.Execute("press Escape");   // four tutorial steps, then the reward explanation
			runner.Execute("wait 1");
			return runner;
		}

		public static MotorbikeController UserBike { get { return InGameManager.instance.userLink.motorbike; } }
		public static bool Finished { get { return InGameManager.instance != null && InGameManager.instance.lapPosition != -1; } }

		/// <summary>The angle in degrees from the user's bike's heading to the driving line a distance ahead: negative when the road bends left.</summary>
		public static float RoadAngle(float distance)
		{
			MotorbikeController bike = UserBike;
			Vector3 forward = bike.model.root.forward;
			Vector3 ahead = InGameManager.instance.roadData.GetDrivingPoint(bike.roadDistanceFromLine + distance, 0f, bike.roadLineIndex) - bike.model.root.position;
			forward.y = ahead.y = 0f;
			return forward.x * ahead.z - forward.z * ahead.x > 0f ? -Vector3.Angle(forward, ahead) : Vector3.Angle(forward, ahead);
		}

		/// <summary>
		/// A player on the Button controller: holds the accelerator with one finger, and the left or right arrow with a second while
		/// the road 45 m ahead bends away by more than 4 degrees (at speed), until done or the time is up.
		/// </summary>
		public static void Ride(CommandRunner runner, Func<bool> done, float seconds)
		{
			runner.Execute("touch 1200 100");
			for (float t = 0; t < seconds && !done(); t += 0.1f)
			{
				float angle = RoadAngle(45f);
				runner.Execute(Math.Abs(angle) <= 4f || UserBike.speed.now < 60f ? "release 1" : angle < 0f ? "touch 60 100 1" : "touch 290 100 1");
				runner.Execute("wait 0.1");
			}
		}

		/// <summary>A test may stop in the middle of a race: the race and its leftovers go before the next game starts.</summary>
		public static void EndRace()
		{
			Runtime.Reset();
			UI_Lobby.ui_RaceLoad = false;
			UI_Race.showInsideIndex = -1;
		}

		/// <summary>Application.Quit told every singleton it is gone for good (true in a real process, which then ends); a new game in this process needs them back.</summary>
		public static void ReviveSingletons()
		{
			foreach (Type t in typeof(CTime).Assembly.GetTypes())
				for (Type b = t.BaseType; b != null; b = b.BaseType)
					if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
						b.GetField("_instanceOff", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}
	}
}
