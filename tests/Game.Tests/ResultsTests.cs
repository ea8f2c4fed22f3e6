/*
 * Rides campaign, practice and world-record races through the command runner and compares the
 * result screen's reward labels with the GameData counters. Many tests then quit and relaunch to
 * check that stars, coins, experience, oil and lap times come back from the save. Each test takes
 * its baselines before riding and asserts on the differences. Setting Random.seed to 5 makes the
 * AI riders repeat their rides. The PlayGamesPlatform debug calls empty or fill the leaderboard
 * first, and Dispose ends any race left running after each test.
 */
using System;
using System.IO;
using GooglePlayGames;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>A finished race pays the rewards of its type and saves them; the result screen's buttons.</summary>
	public class ResultsTests : IDisposable
	{
		/// <summary>
		/// Scene-graph paths as they appear in the screen dump, so a Contains check on one shows
		/// whether that node is on screen.
		/// </summary>
		const string Root2D = "UI Root (2D)/", Race = Root2D + "UI_Race/", Root3D = "UI Root (3D)/", Result = Root3D + "UI_InGame_Result/";
		const string Reward = Result + "Reward Record/Reward/", Record = Result + "Reward Record/Record/", Page = Result + "Reward Record/Page Button";
		const string Lobby = Result + "Bottom RCA/Lobby Button", Restart = Result + "Bottom RCA/Restart Button", Advertise = Result + "Bottom RCA/Advertise Button";
		const string Skip = Root3D + "UI_InGame_Intro/Shadow", Top = "UI_Top/Information/";
		const string Amateur = Race + "Campaign/Root/Scroll View/0/AMATEUR", FirstRace = Race + "Campaign/Sub Root/Scroll View/0/Left";
		const string Practice = Race + "Practice/Scroll View/0/Left", WorldRecord = Race + "World Record/Scroll View/0/Left";
		/// <summary>
		/// The leaderboard id that DebugSetScore fills with rivals.
		/// </summary>
		const string Board = "leaderboard_world_record_1";

		/// <summary>
		/// Builds a dump line, e.g. Label(Reward + "Title", "New Record") gives ".../Reward/Title
		/// label=\"New Record\"".
		/// </summary>
		static string Label(string path, string text) { return path + " label=\"" + text + "\""; }

		/// <summary>A first run to the lobby, then RACE with its tutorial and reward explanation dismissed (as RaceTests does).</summary>
		static CommandRunner ToRaceScreen(Action beforeRace = null)
		{
			// Qualified with Game, because an unqualified call inside this class would resolve to
			// this method and recurse.
			var runner = Game.ToRaceScreen(beforeRace);
			GameSetting.instance.controller = GameSetting.Controller.Button;
			return runner;
		}

		/// <summary>The world-record list: its public-profile message dismissed and a country picked.</summary>
		static void ToWorldRecords(CommandRunner runner)
		{
			// Escape dismisses the public-profile message, then a flag is picked and the country
			// list closed, leaving the world-record list shown.
			Run(runner, Race + "Bottom/World Record Button", "wait 1", "press Escape", "wait 1",
				Root2D + "UI_SelectCountry/Scroll View/0/Flag 2", "wait 1", Root2D + "UI_SelectCountry/Quit Button", "wait 1");
		}

		static void WaitForFinish(CommandRunner runner, float seconds)
		{
			// Polls in half-second waits and returns when Finished is set or the time runs out,
			// e.g. at most 180 waits for 90 seconds.
			for (float t = 0; t < seconds && !Finished; t += 0.5f) runner.Execute("wait 0.5");
		}

		/// <summary>After the commands that start it, the race ridden to the finish on two fingers (<see cref="Game.Ride"/>); the result screen it opens.</summary>
		static string RideToResult(CommandRunner runner, params string[] start)
		{
			Run(runner, start);
			Ride(runner, () => Finished, 90);
			// "release" lifts the held touches, and four seconds let the result screen open before
			// its dump is returned.
			return Run(runner, "release", "wait 4");
		}

		public void Dispose() { EndRace(); }

		[Fact]
		public void ACampaignPodiumPaysStarsTheClearCoinThePlaceCoinAndExperienceOpensTheNextRaceAndIsSavedAndShownInTheLobby()
		{
			var runner = ToRaceScreen();
			GameData data = GameData.instance;
			GameData.CampaignData amateur1 = data.campaignGroupDatas[0].amateurs[0], amateur2 = data.campaignGroupDatas[0].amateurs[1];
			// Before the ride the second race is at -1, and after the podium it is at 0, open.
			Assert.Equal(-1, amateur2.star);
			int coin = data.coin.value, mileage = data.mileage.value;
			UnityEngine.Random.seed = 5;   // the AI riders ride alike each time
			// two fingers: the throttle open at the lights, then the accelerator held and an arrow in the bends
			string screen = RideToResult(runner, Amateur, "wait 1", FirstRace, "wait 4", Skip, "wait 1", "touch 1200 100", "wait 5");
			int ridden = (int)InGameManager.instance.mileage;
			Assert.Equal(1, InGameManager.instance.lapPosition);
			Assert.Contains(Label(Reward + "Title", "Complete Campaign"), screen);
			Assert.Contains(Reward + "Stars/3", screen);
			Assert.Contains(Label(Reward + "Position/Value", "1st"), screen);
			Assert.Contains(Label(Reward + "Special/Contents", "Clear reward"), screen);
			// The 500 clear coin plus the 300 for 1st make the 800 checked below.
			Assert.Contains(Label(Reward + "Special/Coin/Value", "500"), screen);
			Assert.Contains(Label(Reward + "Basic/Coin/Value", "300"), screen);
			Assert.Contains(Label(Reward + "Basic/Experience/Value", "5"), screen);
			Assert.Contains(Label(Reward + "Level/Bar/Value", "5/10"), screen);
			// Mileage is shown in km to one decimal, so a ride of about 1900 m reads "1.9km".
			Assert.Contains(Label(Reward + "Mileage/Value", "1.9km"), screen);
			Assert.InRange(ridden, 1800, 2100);   // two laps of 942 m and the run from the grid
			Assert.Equal(3, amateur1.star);
			Assert.Equal(0, amateur2.star);   // the next race is open
			Assert.Equal(coin + 800, data.coin.value);
			Assert.Equal(mileage + ridden, data.mileage.value);

			screen = Run(runner, Page, "wait 0.5");
			// The record page's right column is the total time, a blank line, the best lap, a
			// blank line, then each lap time on its own line.
			Assert.Contains(Label(Record + "Campaign/Right", UserBike.resultBoard.totalLapTime.sTime + "\n\n" + UserBike.resultBoard.bestLapTime.sTime + "\n\n"
				+ UserBike.resultBoard.lapTimes[0].sTime + "\n" + UserBike.resultBoard.lapTimes[1].sTime), screen);

			screen = Run(runner, Lobby, "wait 3");
			Assert.StartsWith("scene: Lobby", screen);
			Assert.Contains(Label(Race + Top + "Coin Label", (coin + 800).ToString("N0")), screen);
			// The trailing space ends the path, so only the node named exactly "3" matches.
			Assert.Contains(FirstRace + "/Stars/3 ", screen);   // the race card's stars
			Assert.DoesNotContain(Race + "Campaign/Sub Root/Scroll View/0/Right/Stars", screen);
			Assert.Equal(mileage + ridden, data.mileage.value);   // credited once

			runner.Execute("quit");
			RelaunchToLobby();
			// Fetched again after the relaunch, so the checks read the loaded values rather than
			// the object held before quitting.
			data = GameData.instance;
			Assert.Equal(3, data.campaignGroupDatas[0].amateurs[0].star);
			Assert.Equal(0, data.campaignGroupDatas[0].amateurs[1].star);
			Assert.Equal(coin + 800, data.coin.value);
			Assert.Equal(5, data.experience.value);
			// After the reload, the ride's distance is found on the selected bike.
			Assert.Equal(mileage + ridden, data.selectPurchaseMotorbike.mileage);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void CampaignStarsNeverGoDownTheClearCoinIsPaidOnceAndTheLevelRisesAtItsStep()
		{
			// Assigned inside the callback that ToRaceScreen runs before the race, so it is null
			// until then.
			GameData data = null;
			var runner = ToRaceScreen(() =>
			{
				data = GameData.instance;
				// Lowering the star and calling ResearchCampaign sets up a race already cleared at
				// 3rd.
				data.campaignGroupDatas[0].amateurs[0].star = 1;   // the first race cleared before, at 3rd
				data.ResearchCampaign();
				data.experience.value = 5;   // 5 short of the level 2 step
			});
			int coin = data.coin.value;
			UnityEngine.Random.seed = 5;
			Run(runner, Amateur, "wait 1", FirstRace, "wait 4", Skip);
			WaitForFinish(runner, 90);   // a cleared race rides itself
			string screen = Run(runner, "wait 4");
			// 4th place earns no stars and no clear coin, only the 50 basic coin.
			Assert.Contains(Label(Reward + "Contents", "4th"), screen);
			Assert.DoesNotContain(Reward + "Stars", screen);
			Assert.DoesNotContain(Reward + "Special/Coin", screen);
			Assert.Contains(Label(Reward + "Basic/Coin/Value", "50"), screen);
			// 5 experience plus the 5 earned reaches 10, the level 2 step.
			Assert.Contains(Label(Reward + "Level/From Level", "Lv2"), screen);
			Assert.Equal(1, data.campaignGroupDatas[0].amateurs[0].star);
			Assert.Equal(2, data.level.value);   // 10 experience: the level 2 step
			// Also moves the coin baseline forward for the second ride.
			Assert.Equal(coin += 50, data.coin.value);

			screen = RideToResult(runner, Restart, "wait 4", Root3D + "UI_InGame_Intro/Automatic Driving", Skip, "wait 1", "touch 1200 100", "wait 5");   // self-driving off
			// The star rises from 1 to 2, the basic coin is 200 for 2nd, and the clear coin is not
			// paid again.
			Assert.Contains(Reward + "Stars/2", screen);   // 2nd: a star more, but no second clear coin
			Assert.DoesNotContain(Reward + "Special/Coin", screen);
			Assert.Contains(Label(Reward + "Basic/Coin/Value", "200"), screen);
			Assert.Equal(2, data.campaignGroupDatas[0].amateurs[0].star);
			Assert.Equal(coin + 200, data.coin.value);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void APracticeRecordEntersTheMapsLapTimeTableAndPaysTheNewRecordReward()
		{
			var runner = ToRaceScreen();
			GameData data = GameData.instance;
			// The total of the four upgrade-piece kinds, so that a new piece of any kind shows in
			// the difference.
			int coin = data.coin.value, pieces = data.upgradeSpeedPiece.value + data.upgradeTorquePiece.value + data.upgradeCurvePiece.value + data.upgradeBrakePiece.value;
			Run(runner, Race + "Bottom/Practice Button", "wait 1", Practice, "wait 4", Skip);
			WaitForFinish(runner, 90);   // it rides itself
			string time = UserBike.resultBoard.totalLapTime.sTime, best = UserBike.resultBoard.bestLapTime.sTime;
			string screen = Run(runner, "wait 4");
			Assert.Contains(Label(Reward + "Title", "New Record"), screen);
			Assert.Contains(Label(Reward + "Contents", time), screen);
			Assert.Contains(Label(Reward + "Basic/Experience/Value", "5"), screen);
			Assert.Contains(Label(Reward + "Basic/Coin/Value", "200"), screen);
			Assert.Contains(Reward + "Upgrade Pieces/Brake/Value", screen);
			int newPieces = data.upgradeSpeedPiece.value + data.upgradeTorquePiece.value + data.upgradeCurvePiece.value + data.upgradeBrakePiece.value - pieces;
			Assert.InRange(newPieces, 1, 3);
			// Rows 2 to 9 of the nine-row table, empty because only this ride's time is recorded.
			string blank = "\n2. __:__.___\n3. __:__.___\n4. __:__.___\n5. __:__.___\n6. __:__.___\n7. __:__.___\n8. __:__.___\n9. __:__.___";
			screen = Run(runner, Page, "wait 0.5");
			// On the result page the new row is tinted with [FF1C1C] and the color reset with
			// [FFFFFF]. The race screen's list at the lobby shows the same rows without these
			// tags.
			Assert.Contains(Label(Record + "Practice/Total Lap Time", "[FF1C1C]1. " + time + "[FFFFFF]" + blank), screen);
			Assert.Contains(Label(Record + "Practice/Best Lap Time", "[FF1C1C]1. " + best + "[FFFFFF]" + blank), screen);

			screen = Run(runner, Lobby, "wait 3");
			Assert.Contains(Label(Practice + "/Total Lap Time", "1. " + time + blank), screen);
			runner.Execute("quit");
			RelaunchToLobby();
			data = GameData.instance;
			// The reloaded practice table for Misano holds this time in its first row.
			Assert.Equal(time, data.GetLapTimeData(GameData.RaceType.Practice, "Misano").totalLapTimes[0].sTime);
			Assert.Equal(coin + 200, data.coin.value);
			Assert.Equal(5, data.experience.value);
			Assert.Equal(pieces + newPieces, data.upgradeSpeedPiece.value + data.upgradeTorquePiece.value + data.upgradeCurvePiece.value + data.upgradeBrakePiece.value);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void AWorldRecordIsReportedToTheLeaderboardItsFirstRankPaysTenOilAndTheRaceScreenListsIt()
		{
			// Empties the board, so this ride takes rank 1.
			PlayGamesPlatform.DebugReset();   // an empty board
			var runner = ToRaceScreen();
			int oil = GameData.instance.oil.value;
			ToWorldRecords(runner);
			string screen = RideToResult(runner, WorldRecord, "wait 4", Skip, "wait 6");
			Assert.Contains(Label(Reward + "Title", "New Record"), screen);
			Assert.Contains(Label(Reward + "Contents", "1. 00:25.711"), screen);
			Assert.Contains(Label(Reward + "Basic/Oil/Value", "10"), screen);
			Assert.Equal(oil + 10, GameData.instance.oil.value);
			LeaderboardData mine = GameData.instance.worldRecordDatas[0].leaderboard.userData;
			Assert.Equal(1, mine.rank);
			Assert.Equal(UserBike.resultBoard.totalLapTime.time, mine.value, 2);

			screen = Run(runner, Page, "wait 0.5");
			Assert.Contains(Label(Record + "World Record/Records/1/User Name", "1. Player"), screen);
			Assert.Contains(Record + "World Record/Records/1/Flag sprite=South-Korea", screen);
			// Only one entry exists, so row 2 shows the empty time.
			Assert.Contains(Label(Record + "World Record/Records/2/Total Lap Time", "__:__.___"), screen);

			screen = Run(runner, Lobby, "wait 3");
			Assert.Contains(Label(WorldRecord + "/Records/1/User Name", "1. Player"), screen);
			Assert.Contains(Label(WorldRecord + "/Records/1/Total Lap Time", "00:25.711"), screen);
			Assert.Contains(Label(Race + Top + "Oil Label", (oil + 10).ToString("N0")), screen);
			// the public-profile message again (a race was run); "do not show again today" is kept
			Run(runner, Root2D + "UI_SetWorldRecordPublicProfileMessage/Do Not Show Again", Root2D + "UI_SetWorldRecordPublicProfileMessage/OK Button", "wait 1");
			// The setting keeps the day of the month on which "do not show again" was chosen.
			Assert.Equal(DateTime.Now.Day, GameSetting.instance.setWorldRecordPublicProfileMessages[0]);
			Assert.Equal(0, Runtime.exceptionCount);

			// Starts again from the lobby on a relaunched runner to check that the board survived
			// the restart.
			screen = Run(RelaunchToLobby(runner), Root2D + "UI_Lobby/Race Button", "wait 2", Race + "Bottom/World Record Button", "wait 1");   // the board is kept
			Assert.Contains(Label(WorldRecord + "/Records/1/Total Lap Time", "00:25.711"), screen);
		}

		[Fact]
		public void AWorldRecordPaysTheOilOfTheFirstRewardRowItsRankFitsAndOnlyForABetterRankOrTime()
		{
			PlayGamesPlatform.DebugReset();
			var runner = ToRaceScreen();
			// Scores are in milliseconds: i = 0 gives 10000 (10 s) and i = 11 gives 21000 (21 s),
			// all faster than the ride.
			for (int i = 0; i < 12; i++) PlayGamesPlatform.DebugSetScore(Board, "Rival " + (i + 1), 10000 + i * 1000);   // 10 s to 21 s
			GameData data = GameData.instance;
			int oil = data.oil.value;
			ToWorldRecords(runner);
			string screen = RideToResult(runner, WorldRecord, "wait 4", Skip, "wait 6");
			// Slower than all twelve rivals, the ride takes rank 13, and that rank pays 1 oil.
			Assert.Contains(Label(Reward + "Contents", "13. 00:25.711"), screen);
			Assert.Contains(Label(Reward + "Basic/Oil/Value", "1"), screen);
			Assert.Equal(oil += 1, data.oil.value);   // "Else": any rank

			// The restart ride is slower than the board's 25.711 s, so it completes without a new
			// record or oil.
			screen = RideToResult(runner, Restart, "wait 4", Skip, "wait 10");   // held still 4 s after the lights
			Assert.Contains(Label(Reward + "Title", "Complete World Record"), screen);
			Assert.Contains(Label(Reward + "Contents", "00:29.745"), screen);
			Assert.Equal(oil, data.oil.value);   // the board keeps the better 25.711 s: no better rank or time
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void TheResultButtonsLeaveOnlyOnceSettledOpenTheRepairsAndStatusPayTheWatchedAdAndRestart()
		{
			var runner = ToRaceScreen();
			GameData data = GameData.instance;
			UnityEngine.Random.seed = 5;   // the ride, and so the wear, alike each time
			Run(runner, Race + "Bottom/Practice Button", "wait 1", Practice, "wait 4", Skip);
			WaitForFinish(runner, 90);
			// Lobby is pressed while the curtain is still down. It is ignored, and the race scene
			// stays.
			string screen = Run(runner, Lobby, "wait 0.5");   // still under the curtain: the rewards are not shown yet
			Assert.StartsWith("scene: InGame - Misano", screen);
			Assert.DoesNotContain(Result + "Reward Record", screen);

			screen = Run(runner, "wait 4", Reward + "Engine Oil/Enable Repair Button", "wait 1");
			// The engine oil the ride wore down, followed by its repair popup.
			Assert.Contains(Label(Reward + "Engine Oil/Value", "90.5%"), screen);
			Assert.Contains(Label(Root3D + "UI_PurchaseEngineOil/Title", "ENGINE OIL"), screen);
			screen = Run(runner, "press Escape", "wait 1", Reward + "Tire/Enable Repair Button", "wait 1");
			Assert.Contains(Label(Root3D + "UI_PurchaseTire/Title", "TIRE"), screen);
			// Button 2 of the confirmation buys the racing oil, whose speed bonus the status
			// screen shows next.
			Run(runner, "press Escape", "wait 1", Reward + "Engine Oil/Enable Repair Button", "wait 1", Root3D + "UI_PurchaseEngineOil/Scroll View/1/Oil Button", "wait 1", Root3D + "UI_Popup/Buttons/2", "wait 1");   // Racing Oil: speed +5 km/h
			GameSetting.instance.speedUnit = GameSetting.SpeedUnit.MPH;
			screen = Run(runner, "press Escape", "wait 1", Reward + "Motorbike Status/Button", "wait 1");
			Assert.Contains(Label(Root3D + "UI_MotorbikeStatus/Motorbike/Title", "Rossa 2015 RC300 Red"), screen);
			// 5 km/h × 0.621 = 3.1 mph, rounded to one decimal.
			Assert.Contains(Label(Root3D + "UI_MotorbikeStatus/Motorbike/Speed/Value", "(+3.1) 115"), screen);   // in MPH the bonus too: 5 km/h is 3.1 mph

			int oil = data.oil.value;
			// Six seconds let the ad run to its end, which pays the 5 oil.
			screen = Run(runner, "press Escape", "wait 1", Advertise, "wait 6");   // the ads stand-in: watched to the end
			Assert.Equal(oil + 5, data.oil.value);
			Assert.Contains(Label(Root3D + "UI_ProductPopup/Contents", "+5"), screen);
			// Once the ad has paid, the row with the Advertise button is replaced by the one
			// without it.
			Assert.DoesNotContain(Result + "Bottom RCA", screen);
			Assert.Contains(Result + "Bottom RC/Lobby Button", screen);

			int helmets = data.helmet.value;
			screen = Run(runner, "press Escape", "wait 1", Result + "Bottom RC/Restart Button", "wait 4");
			Assert.Contains(Skip, screen);   // the race again, for its helmet
			// A restart from the result screen takes one helmet.
			Assert.Equal(helmets - 1, data.helmet.value);
			Assert.Equal(0, Runtime.exceptionCount);
		}
	}
}
