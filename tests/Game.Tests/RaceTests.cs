using System;
using System.Globalization;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>Choose a race and ride it to the finish line; the checks before a race; pause.</summary>
	public class RaceTests : IDisposable
	{
		const string Root2D = "UI Root (2D)/", Race = Root2D + "UI_Race/", Root3D = "UI Root (3D)/", Main = Root3D + "UI_InGame_Main/";
		const string Amateur = Race + "Campaign/Root/Scroll View/0/AMATEUR", Pro = Race + "Campaign/Root/Scroll View/0/PRO";
		const string FirstRace = Race + "Campaign/Sub Root/Scroll View/0/Left", SecondRace = Race + "Campaign/Sub Root/Scroll View/0/Right";
		const string Popup = Root2D + "UI_Popup/Contents label=", PopupOK = Root2D + "UI_Popup/Buttons/1";
		const string Skip = Root3D + "UI_InGame_Intro/Shadow", Pause = Root3D + "UI_InGame_Pause/Buttons/";
		const string Accelerator = "touch 1200 100";

		/// <summary>A test may stop in the middle of a race: the race and its leftovers go before the next game starts.</summary>
		public void Dispose() { EndRace(); }

		[Fact]
		public void TheFirstAmateurRaceIsRiddenWithTheButtonsForTwoLapsAgainstThreeAIRidersAndHandedToTheResult()
		{
			var runner = ToRaceScreen();
			GameSetting.instance.controller = GameSetting.Controller.Button;   // the player's setting
			int helmets = GameData.instance.helmet.value;
			UnityEngine.Random.seed = 5;
			string screen = Run(runner, Amateur, "wait 1", FirstRace, "wait 4");
			Assert.StartsWith("scene: InGame - Misano", screen);
			Assert.Contains("UI_InGame_Intro/Skip", screen);
			Assert.DoesNotContain("Automatic Driving", screen);   // no self-driving on a race without a star
			Assert.Equal(helmets - 1, GameData.instance.helmet.value);
			Assert.Equal(3000, GameData.instance.mileage.value);   // the penalty, until the race's distance is known

			screen = Run(runner, Skip, "wait 2");
			Assert.Contains(Main + "Default/Signal/Red", screen);
			Assert.Contains(Main + "Controller/Button/Handle Grip", screen);
			Assert.Contains("Default/Lap/Value label=\"1/2\"", screen);
			Assert.Contains("Default/Position/Value label=\"4\"", screen);
			Assert.Contains("Default/Position/Count label=\"/4\"", screen);
			Assert.DoesNotContain("Default/Quit Button", screen);

			screen = Run(runner, "wait 4");
			Assert.Contains("Default/Quit Button", screen);   // the lights are out
			Ride(runner, () => UserBike.resultBoard.lap == 2, 60);
			screen = runner.Screen();
			Assert.Contains("Default/Lap/Value label=\"2/2\"", screen);
			Assert.Contains("Default/Lap Time/Total label=\"" + UserBike.resultBoard.totalLapTime.sTime + "\"", screen);
			Assert.True(UserBike.resultBoard.lapTimes[0].time > 20f);

			Ride(runner, () => Finished, 60);
			runner.Execute("wait 0.5");
			screen = runner.Screen();
			Assert.DoesNotContain("UI_InGame_Main", screen);
			Assert.NotNull(GameObject.Find(Root3D + "UI_InGame_Result"));
			Assert.Equal(3, UserBike.resultBoard.lap);
			Assert.Equal(2, UserBike.resultBoard.lapTimes.Count);
			foreach (LinkController ai in InGameManager.instance.AILinks) Assert.True(ai.motorbike.resultBoard.lap >= 3);   // they are faster
			Assert.Equal(4, InGameManager.instance.lapPosition);
			// the penalty is taken back and the two laps' distance (a lap is 942 m) credited, once
			Assert.InRange(GameData.instance.mileage.value, 1800, 2100);
			Assert.Equal((int)InGameManager.instance.mileage, GameData.instance.mileage.value);
			// an AI's braking distance from 100 to 50 km/h at 10 km/h a second: 5 s at 75 km/h on average
			Assert.Equal(104.17f, GameEnvironment.instance.GetBrakingDistance(100f, 50f, 10f), 2);
		}

		[Fact]
		public void ARaceDoesNotStartWhileTheLevelIsLowTheRaceLockedTheBikeOfAnotherClassOrHelmetsShort()
		{
			var runner = ToRaceScreen(() =>
			{
				GameData.instance.campaignGroupDatas[0].pros[0].star = 0;   // the pro tier open at level 1
				GameData.instance.ResearchCampaign();
			});
			int helmets = GameData.instance.helmet.value;
			Assert.Contains(Popup + "\"2 level can be a challenge.\"", Run(runner, Pro, "wait 1", FirstRace, "wait 1"));
			Run(runner, PopupOK, "wait 1", "press Escape", "wait 1");
			Assert.Contains(Popup + "\"You must complete the previous campaign.\"", Run(runner, Amateur, "wait 1", SecondRace, "wait 1"));
			Run(runner, PopupOK, "wait 1");
			Assert.Contains(Popup + "\"B class motorbike can be a challenge.\"", Run(runner, Race + "Bottom/Practice Button", "wait 1", Race + "Practice/Scroll View/0/Right", "wait 1"));
			Run(runner, PopupOK, "wait 1");
			Assert.Equal(helmets, GameData.instance.helmet.value);

			GameData.instance.helmet.value = 0;
			string screen = Run(runner, Race + "Practice/Scroll View/0/Left", "wait 1");
			Assert.Contains(Popup + "\"Helmet is low.\"", screen);
			Assert.StartsWith("scene: Lobby", Run(runner, "wait 2"));
			Assert.Equal(0, GameData.instance.helmet.value);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		/// <summary>A practice race without self-driving, steered every 0.2 s by the command made from the road's angle 30 m ahead, to the finish.</summary>
		static void RidePractice(CommandRunner runner, Func<float, string> steer)
		{
			string screen = Run(runner, Race + "Bottom/Practice Button", "wait 1", Race + "Practice/Scroll View/0/Left", "wait 4", Root3D + "UI_InGame_Intro/Automatic Driving");
			Assert.Contains(Root3D + "UI_InGame_Intro/Automatic Driving sprite=Check Box button toggle=off", screen);
			Run(runner, Skip, "wait 1");
			for (float t = 0; t < 90 && !Finished; t += 0.2f)
			{
				runner.Execute(steer(RoadAngle(30f)));
				runner.Execute("wait 0.2");
			}
			Assert.Equal(3, UserBike.resultBoard.lap);
		}

		[Fact]
		public void OnTouch2AFingerMovedOnTheLeftSteersAPracticeRaceToTheFinishAndOnAccelerometer2TheTiltDoes()
		{
			RidePractice(ToRaceScreen(), angle => "touch " + (300 + (int)(8f * angle)) + " 200 1");   // TOUCH 2, the default: full throttle with no finger on the right
			var runner = ToRaceScreen();
			GameSetting.instance.controller = GameSetting.Controller.Accelerometer2;   // full throttle with no finger
			RidePractice(runner, angle => "tilt " + (0.04f * angle).ToString(CultureInfo.InvariantCulture));
		}

		[Fact]
		public void PauseResumesRestartsForAHelmetOrGoesToTheLobbyButNotBeforeTheLightsAreOut()
		{
			var runner = ToRaceScreen();
			GameSetting.instance.controller = GameSetting.Controller.Button;
			int helmets = GameData.instance.helmet.value;
			string screen = Run(runner, Amateur, "wait 1", FirstRace, "wait 4", Skip, "wait 1.5", "press Escape", "wait 0.5");
			Assert.Contains(Main + "UI_Toast/Contents label=\"You cannot go back at this stage.\"", screen);
			Assert.DoesNotContain("UI_InGame_Pause", screen);

			screen = Run(runner, "wait 4", Accelerator, "wait 2", Main + "Default/Quit Button", "wait 0.5");
			Assert.Contains(Pause + "2/Label label=\"RESUME\"", screen);
			float lapTime = UserBike.resultBoard.CalculateNowLapTime().time;
			Run(runner, "wait 2");
			Assert.Equal(lapTime, UserBike.resultBoard.CalculateNowLapTime().time);   // time stands still
			screen = Run(runner, Pause + "2", "wait 1");
			Assert.DoesNotContain("UI_InGame_Pause", screen);
			Assert.True(UserBike.resultBoard.CalculateNowLapTime().time > lapTime);

			Run(runner, "press Escape", "wait 0.5");
			screen = Run(runner, Pause + "1", "wait 2");
			Assert.Equal(helmets - 2, GameData.instance.helmet.value);   // the restart takes its helmet
			int ridden = GameData.instance.mileage.value - 3000;   // the distance ridden (a frame more after Resume), and the new race's penalty
			Assert.InRange(ridden, 20, 80);
			Assert.Contains(Skip, screen);
			Assert.Equal(0f, UserBike.mileage);

			Run(runner, Skip, "wait 6", Accelerator, "wait 2", "press Escape", "wait 0.5");
			int ridden2 = (int)UserBike.mileage;
			screen = Run(runner, Pause + "3", "wait 3");
			Assert.StartsWith("scene: Lobby", screen);
			Assert.Contains(Race + "Bottom/Campaign Button", screen);   // back on the race screen
			Assert.InRange(GameData.instance.mileage.value - ridden, ridden2, ridden2 + 2);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void TheBackArrowLeavesTheRaceListForTheGroupsAndThenTheScreenForTheLobby()
		{
			var runner = ToRaceScreen();
			const string Back = Race + "UI_Top/Title/Back Button";
			string screen = Run(runner, Amateur, "wait 1", Back, "wait 1");
			Assert.Contains(Amateur, screen);
			Assert.DoesNotContain(FirstRace, screen);
			screen = Run(runner, Back, "wait 1");
			Assert.DoesNotContain("UI_Race", screen);
			Assert.Contains(Root2D + "UI_Lobby/Race Button", screen);
		}

		/// <summary>A bike's sweep across the track's finish box (as MotorbikeController's ForwardProcess casts it).</summary>
		static RaycastHit Cross(Vector3 finish, bool forward)
		{
			Physics.Raycast(finish + new Vector3(0f, 1f, forward ? -1f : 1f), forward ? Vector3.forward : Vector3.back, out RaycastHit hit, 2f, 1 << (int)GameEnvironment.Layer.ResultTrigger);
			return hit;
		}

		[Fact]
		public void TheFinishCountsALapForwardOnlyAfterTheStartCrossingOnceAndOneMoreCrossingForEachTheWrongWay()
		{
			Run(ToRaceScreen(), Amateur, "wait 1", FirstRace, "wait 4");   // the track's scene and its finish line
			Vector3 finish = GameObject.Find("Misano/Finish").transform.position;
			var board = new ResultBoard();
			int finishes = 0;
			board.Reset();
			board.onFinish = (bike, best, hadBest) => finishes++;
			board.Start();
			CTime time = CTime.instance;

			time.realtimeSinceStartup += 3f;
			board.CheckFinish(Cross(finish, true), 2f, 0.02f);   // the grid is behind the line: this crossing starts lap 1
			Assert.Equal(1, board.lap);
			time.realtimeSinceStartup += 30f;
			board.CheckFinish(Cross(finish, true), 2f, 0.02f);
			board.CheckFinish(Cross(finish, true), 2f, 0.02f);   // the same crossing seen again
			Assert.Equal(2, board.lap);
			Assert.Equal(1, finishes);
			Assert.InRange(board.lapTimes[0].time, 32.98f, 33f);

			time.realtimeSinceStartup += 11f;
			board.CheckFinish(Cross(finish, false), 2f, 0.02f);   // back over the line the wrong way
			Assert.Equal(1, board.wrongLap);
			time.realtimeSinceStartup += 11f;
			board.CheckFinish(Cross(finish, true), 2f, 0.02f);   // and forward again: that only makes up for it
			Assert.Equal(2, board.lap);
			time.realtimeSinceStartup += 30f;
			board.CheckFinish(Cross(finish, true), 2f, 0.02f);
			Assert.Equal(3, board.lap);
			Assert.Equal(2, finishes);
			Assert.Equal(board.lapTimes[0].time + board.lapTimes[1].time, board.totalLapTime.time, 3);
		}
	}
}
