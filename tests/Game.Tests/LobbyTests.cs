/*
 * These tests drive the game with text commands from its start through the "touch to start" screen
 * to the lobby, and check the screen dump it returns, the prefs file on disk and quitting. A
 * screen dump starts with a "scene: " line and has one line per UI node as its path plus
 * attributes such as label="…", so checks match substrings. The prefs file Dat is shared by the
 * tests: they delete it or its ".bak" copy first, so that finding it afterwards proves the step
 * under test wrote it.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>From the start through sign-in and "touch to start" to the lobby; save and restore; quitting.</summary>
	public class LobbyTests
	{
		/// <summary>
		/// The popup's first button is the quit question's No and its second is Yes.
		/// </summary>
		const string No = "click UI Root (2D)/UI_Popup/Buttons/1", Yes = "click UI Root (2D)/UI_Popup/Buttons/2";
		const string QuitQuestion = "UI_Popup/Contents label=\"Are you sure you want to quit the game?\"";
		/// <summary>
		/// The prefs file under the game's data path, checked after quitting and after a restart.
		/// </summary>
		static readonly string Dat = Path.Combine(Game.dataPath, "MibelioPlayerPrefs.dat");

		[Fact]
		public void StartShowsTheCountsAndTheSelectedBike()
		{
			string screen = ToLobby(Start());
			Assert.StartsWith("scene: Lobby", screen);
			Assert.Contains("UI_Top/Information/Level Label label=\"1\"", screen);
			// Counts are shown with group separators, so the 1000 coins read "1,000".
			Assert.Contains("UI_Top/Information/Coin Label label=\"1,000\"", screen);
			Assert.Contains("UI_Top/Information/Oil Label label=\"10\"", screen);
			Assert.Contains("UI_Top/Information/Helmet Label label=\"5\"", screen);
			Assert.Contains("Motorbike Explain/Company label=\"ROSSA\"", screen);
			Assert.Contains("Motorbike Explain/Model label=\"2015 RC300 Red\"", screen);
			// Fails if anything in the run logged an exception, even when every screen check
			// passed.
			Assert.Equal(0, UnityEngine.Runtime.exceptionCount);
		}

		[Fact]
		public void ProgressIsRestoredAtTheNextStartButATamperedValueReadsAsItsDefault()
		{
			var runner = Game.Start();
			ToLobby(runner);
			Run(runner, "press Escape", "wait 1", "quit");   // the first-run bonus popup's OK gives 300 oil; quitting saves
			Assert.True(File.Exists(Dat));

			File.Delete(Dat + ".bak");
			string screen = Process("wait 6", Touch, "wait 4", "screen", "quit");   // a new process: the game backs the save up and reads it
			Assert.True(File.Exists(Dat + ".bak"));
			// 310 is the starting 10 oil that the first test checks, plus the 300 from the bonus
			// popup, read back from the save.
			Assert.Contains("Oil Label label=\"310\"", screen);
			Assert.DoesNotContain("UI_Tutorial", screen);   // the lobby tutorial was seen

			runner = Relaunch();
			// Single throws unless exactly one prefs key ends with "oil.value_A".
			string oilHash = Mibelio.PlayerPrefs.table.Keys.Single(k => k.EndsWith("oil.value_A"));
			// Overwrites the stored oil value with 32 '0' characters, so the lobby falls back to
			// the default of 10.
			Mibelio.PlayerPrefs.SetString(oilHash, new string('0', 32));
			Assert.Contains("Oil Label label=\"10\"", ToLobby(runner));
			runner.Execute("quit");
			Relaunch();
		}

		[Fact]
		public void EscapeInTheLobbyAsksToQuitNoKeepsPlayingYesSavesAndQuits()
		{
			var runner = FirstRunToLobby();
			Assert.Contains(QuitQuestion, Run(runner, "press Escape", "wait 1"));
			string screen = Run(runner, No, "wait 1");
			Assert.DoesNotContain("UI_Popup", screen);
			Assert.Contains("UI_Lobby/Race Button", screen);

			// With the file deleted, finding it again after Yes shows that this quit wrote it.
			File.Delete(Dat);
			Assert.Contains(QuitQuestion, Run(runner, "press Escape", "wait 1"));
			Run(runner, Yes, "wait 2");
			Assert.True(runner.quit);
			Assert.True(File.Exists(Dat));
			Relaunch();
		}

		[Fact]
		public void EscapeAtTouchToStartAsksToQuitAndNoWaitsForTheTouch()
		{
			var runner = Game.Start();
			// After six seconds the game is at "touch to start", still in the Initialize scene,
			// when Escape is pressed.
			string screen = Run(runner, "wait 6", "press Escape", "wait 1");
			Assert.StartsWith("scene: Initialize", screen);
			Assert.Contains(QuitQuestion, screen);
			screen = Run(runner, No, "wait 1");
			Assert.DoesNotContain("UI_Popup", screen);
			Assert.Contains("UI_Initialize/Title/Touch To Start", screen);
			// After No, the touch still leads to the lobby.
			Assert.StartsWith("scene: Lobby", Run(runner, Touch, "wait 4"));
		}
	}
}
