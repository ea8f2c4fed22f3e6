using System;
using System.IO;
using System.Reflection;
using Player;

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
			ReviveSingletons();
			// GameData's lap-time text (the default its loading falls back to) still holds the last game's table; a new process starts it empty.
			typeof(GameData).GetField("_sb", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Text.StringBuilder());
			var runner = new CommandRunner(output ?? new StringWriter());
			runner.Boot();
			// The singletons that static fields create once per process went with the last game's objects; a new process makes them anew.
			CTime.instance = CTime.NewInstance(true);
			RunOnGameThread.instance = RunOnGameThread.NewInstance(true);
			return runner;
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
