using System;
using System.IO;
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
			var runner = new CommandRunner(output ?? new StringWriter());
			runner.Boot();
			return runner;
		}
	}
}
