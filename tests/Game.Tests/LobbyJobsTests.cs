using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>Events, settings, country, user, cloud, game-service menu, tutorial, screenshot, deep-link reward.</summary>
	public class LobbyJobsTests
	{
		/// <summary>
		/// Most of these are path prefixes that a control name is appended to; Yes is a whole
		/// command that clicks the popup's second button, and Buttons/1 is clicked for the other
		/// answer.
		/// </summary>
		const string Root = "UI Root (2D)/", Lobby = Root + "UI_Lobby/", Top = Lobby + "UI_Top/Information/", Set = Root + "UI_Setting/";
		const string Games = Lobby + "Google Play Games/", Yes = "click " + Root + "UI_Popup/Buttons/2";

		/// <summary>Records what reaches the device stand-in, as "Class.method(args)".</summary>
		static List<string> RecordDevice()
		{
			var calls = new List<string>();
			// The hook is static, so every caller sets it back to null in a finally block; left
			// set, it would keep answering null to later tests. The args are joined with ", " so
			// an assertion can match a whole call as one string.
			AndroidJavaObject.DebugAnswer = (c, m, a) => { calls.Add(c + "." + m + "(" + string.Join(", ", a) + ")"); return null; };
			return calls;
		}

		[Fact]
		public void AReachedEventIsClaimedOnceFromItsPopupAndStaysClaimed()
		{
			var runner = FirstRunToLobby();
			// The first speed upgrade fulfils an event at once, so the lobby shows its popup and
			// lights the Event button's highlight until the reward is claimed.
			string screen = Run(runner, Lobby + "Total Information/Upgrade/Speed/Upgrade Button", "wait 2");   // C class first upgrade: -100 coin
			Assert.Contains("UI_EventPopup/Contents label=\"C Class Motorbike First Upgrade\"", screen);
			Assert.Contains("Event Button/Highlight", screen);

			screen = Run(runner, Root + "UI_EventPopup/Get Reward Button", "wait 1");
			Assert.Contains("UI_Event/Scroll View/0/Title label=\"C Class Motorbike First Upgrade\"", screen);
			screen = Run(runner, Root + "UI_Event/Scroll View/0/Get Reward Button", "wait 1");
			Assert.DoesNotContain("UI_Event/", screen);   // opened from the popup, the list closes when nothing is left to claim
			Assert.Contains("Coin Label label=\"1,100\"", screen);
			Assert.DoesNotContain("Event Button/Highlight", screen);

			// After a relaunch the claimed event still shows, in row 7, as Achieve with no Get
			// Reward button, and the coins stay at 1,100, so the claim was read back from the
			// save.
			screen = Run(RelaunchToLobby(runner), Lobby + "Event Button", "wait 1");
			Assert.Contains("Coin Label label=\"1,100\"", screen);
			Assert.Contains("UI_Event/Scroll View/7/Title label=\"C Class Motorbike First Upgrade\"", screen);
			Assert.Contains("UI_Event/Scroll View/7/Achieve", screen);
			Assert.DoesNotContain("Get Reward Button", screen);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void LeavingTheSettingsSavesAndAppliesThemAndTheNextStartKeepsThem()
		{
			var runner = FirstRunToLobby();
			Assert.Contains("Basic/User Mileage label=\"0km\"", Run(runner, Lobby + "Total Information/Tap/Basic Button", "wait 1"));
			// The commands only change the settings screen; the test name says they are saved and
			// applied when the screen is left by Back.
			Run(runner, Lobby + "Settings Button", "wait 1", Set + "Display/Graphics/Low", Set + "Display/Camera/Wide", Set + "Display/Driving Guide/Off",
				Set + "Tabs/Controller Button", Set + "Controller/Type/Button", Set + "Tabs/User Button", Set + "User/Language/Korean", Set + "Tabs/Display Button", Set + "Display/Speed Unit/MPH", Set + "Tabs/Audio Button",
				"drag " + Set + "Audio/BGM 0.4", "drag " + Set + "Audio/Effect 0.2");
			string screen = Run(runner, Set + "UI_Top/Title/Back Button", "wait 1");
			Assert.DoesNotContain("UI_Setting", screen);
			Assert.Contains("UI_Lobby/Race Button", screen);
			Assert.Equal(1, DistanceLOD.beginLevel);   // Low graphics: LOD from level 1 (High starts at 0)
			// Category 0 is the one the BGM slider set; the last argument compares to 3 decimal
			// places, since a dragged float need not be exactly 0.4.
			Assert.Equal(0.4f, AudioController.instance.categorys[0].volume, 3);
			Assert.Equal("Korean", Localization.language);
			Assert.Contains("UI_Lobby/Race Button/Label label=\"레이스\"", screen);   // the lobby's captions follow the language at once
			// The MPH choice also turns the lobby's mileage from "0km" into "0mi".
			Assert.Contains("Basic/User Mileage label=\"0mi\"", screen);

			runner = RelaunchToLobby(runner);
			Assert.Equal(0.4f, AudioController.instance.categorys[0].volume, 3);
			screen = Run(runner, Lobby + "Settings Button", "wait 1");
			Assert.Contains(Set + "Display/Graphics/Low sprite=Toggle - Setting toggle=on", screen);
			Assert.Contains(Set + "Display/Graphics/High sprite=Toggle - Setting toggle=off", screen);
			// The trailing newline makes the match end at 0.4, so a value such as 0.45 would fail.
			Assert.Contains(Set + "Audio/BGM value=0.4\n", Run(runner, Set + "Tabs/Audio Button"));
			GameSetting s = GameSetting.instance;
			// A tuple checks all six stored settings in one assertion; the effect volume is
			// rounded to 3 places because the dragged value need not be exactly 0.2.
			Assert.Equal((GameSetting.Graphics.Low, GameSetting.Camera.Wide, false, GameSetting.Controller.Button, "Korean", 0.2f),
				(s.graphics, s.camera, s.drivingGuide, s.controller, s.language, (float)Math.Round(s.effect, 3)));
		}

		[Fact]
		public void ACountryPickedFromTheWorldRecordTabOrTheSettingsFlagShowsInBothScreens()
		{
			var runner = FirstRunToLobby();
			// Four clicks on T step through the race tutorial before its reward explanation is
			// closed.
			string T = Root + "UI_Tutorial/Next Button";
			Run(runner, Lobby + "Race Button", "wait 2", T, "wait 1", T, "wait 1", T, "wait 1", T, "wait 1", Root + "UI_RaceRewardExplain/Close Button", "wait 1");
			string screen = Run(runner, Root + "UI_Race/Bottom/World Record Button", "wait 2");   // no country yet: the picker opens
			Assert.Contains("UI_SelectCountry/Scroll View/1/Flag 0/Label label=\"Germany\"", screen);
			Assert.Contains("UI_SelectCountry/Title Flag sprite=Germany", Run(runner, Root + "UI_SelectCountry/Scroll View/1/Flag 0", "wait 1"));

			// Quit closes the picker and the two Escapes back out of the race screens, so that the
			// lobby's Settings button can be clicked.
			screen = Run(runner, Root + "UI_SelectCountry/Quit Button", "wait 1", "press Escape", "wait 1", "press Escape", "wait 1",
				Lobby + "Settings Button", "wait 1", Set + "Tabs/User Button");
			Assert.Contains("UI_Setting/User/Country/Flag sprite=Germany", screen);
			// The settings flag opens the same picker; choosing row 0's third flag updates both
			// screens and GameSetting.country.
			screen = Run(runner, Set + "User/Country/Flag Button", "wait 1", Root + "UI_SelectCountry/Scroll View/0/Flag 2", "wait 1");
			Assert.Contains("UI_SelectCountry/Title Flag sprite=South-Korea", screen);
			Assert.Contains("UI_Setting/User/Country/Flag sprite=South-Korea", screen);
			Assert.Equal("South-Korea", GameSetting.instance.country);
		}

		[Fact]
		public void TheUserScreenCopiesTheIDAndSigningOutAndInRestartsIntoTheLobby()
		{
			var runner = FirstRunToLobby();
			List<string> device = RecordDevice();
			string screen;
			// Only the ID copy is recorded, and the hook is cleared right after.
			try { screen = Run(runner, Top + "User Button", "wait 1", Root + "UI_User/ID Copy Button", "wait 1"); }
			finally { AndroidJavaObject.DebugAnswer = null; }
			Assert.Contains("UI_Popup/Contents label=\"ID has been copied.\"", screen);
			Assert.Contains("android.content.ClipData.newPlainText(text, Real Moto ID: " + GameData.deviceUniqueID + ")", device);
			Assert.Contains("android.content.ClipboardManager.setPrimaryClip()", device);

			// "signin no" makes the game's sign-in prompt refuse. Logout restarts into the title
			// and Yes goes on as a guest. The finally block turns sign-in back on for later tests,
			// even when a step throws.
			try { screen = Run(runner, "signin no", Root + "UI_Popup/Buttons/1", "wait 1", Root + "UI_User/Logout Button", "wait 6", Yes, "wait 2", Touch, "wait 4", Top + "User Button", "wait 1"); }
			finally { runner.Execute("signin yes"); }
			Assert.StartsWith("scene: Lobby", screen);
			Assert.Contains("UI_User/User Name label=\"Guest\"", screen);
			// With sign-in allowed again, Login restarts the game and comes back signed in,
			// showing the service's user name.
			screen = Run(runner, Root + "UI_User/Login Button", "wait 6", Touch, "wait 4", Top + "User Button", "wait 1");
			Assert.StartsWith("scene: Lobby", screen);
			Assert.True(GameServiceHelper.isAuthenticated);
			Assert.Contains("UI_User/User Name label=\"" + GameServiceHelper.userName + "\"", screen);
			Assert.Contains("UI_User/Logout Button", screen);
		}

		[Fact]
		public void TheCloudSaveIsLoadedBackAndLoadingWithNothingSavedSaysSo()
		{
			// The save folder is shared by the whole test run and another test may have saved to
			// the cloud, so the file is deleted first to make the first load find nothing.
			string cloud = Path.Combine(Game.dataPath, "SavedGames", UI_Lobby.CLOUD_FILENAME);
			if (File.Exists(cloud)) File.Delete(cloud);
			var runner = FirstRunToLobby();
			Run(runner, Lobby + "Game Service Button", "wait 1");
			string screen = Run(runner, Games + "Load Cloud Button", "wait 1", Yes, "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"There is no data to be loaded from the Google Cloud.\"", screen);
			screen = Run(runner, Root + "UI_Popup/Buttons/1", "wait 1", Games + "Save Cloud Button", "wait 1", Yes, "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"It was stored in the Google Cloud.\"", screen);

			// The upgrade costs 100 coins after the save, so 1,000 drops to 900; loading the cloud
			// copy restarts the game and gives back the saved 1,000.
			screen = Run(runner, Root + "UI_Popup/Buttons/1", "wait 1", Lobby + "Total Information/Upgrade/Speed/Upgrade Button", "wait 2", "press Escape", "wait 1");
			Assert.Contains("Coin Label label=\"900\"", screen);
			screen = Run(runner, Games + "Load Cloud Button", "wait 1", Yes, "wait 6", Touch, "wait 4");
			Assert.StartsWith("scene: Lobby", screen);
			Assert.Contains("Coin Label label=\"1,000\"", screen);
		}

		[Fact]
		public void TheGameServiceMenuOpensWhenSignedInAndWithoutSignInAsksToSignIn()
		{
			Assert.Contains(Games + "Achievement Button", Run(FirstRunToLobby(), Lobby + "Game Service Button", "wait 1"));

			PlayGamesPlatform.DebugReset();
			var runner = Game.Start();
			try
			{
				Assert.Contains("Do you want to continue?", Run(runner, "signin no", "wait 6"));
				Run(runner, Yes, "wait 2", Touch, "wait 4", "press Escape", "wait 1", "press Escape", "wait 1");
				string screen = Run(runner, Lobby + "Game Service Button", "wait 1");
				Assert.Contains("UI_Popup/Contents label=\"You can use the Google Play Games must login.\"", screen);
				Assert.DoesNotContain("Google Play Games/Achievement Button", screen);
			}
			finally { runner.Execute("signin yes"); }
		}

		[Fact]
		public void TheFirstRunLobbyAndRaceTutorialsStepThroughTheirMessagesAndEnd()
		{
			// Cleared so that the end_tutorial check sees only this run's calls.
			IgaworksUnityPluginAOS.DebugCalls.Clear();
			var runner = Game.Start();
			string T = Root + "UI_Tutorial/", Message = "UI_Tutorial/UI_Message/Action/Contents label=";
			// Start is used instead of FirstRunToLobby because that helper steps through this
			// tutorial itself; the two Escapes close the first-run popups, leaving the tutorial's
			// first message.
			Assert.Contains(Message + "\"Here you can see the condition of your motorbike's engine oil and tires. They wear out as you ride, so press REPAIR to restore them.\"", Run(runner, "wait 6", Touch, "wait 4", "press Escape", "wait 1", "press Escape", "wait 1"));
			string screen = Run(runner, T + "Next Button", "wait 1");
			Assert.Contains(Message + "\"Tap UPGRADE to open the upgrade tab.\"", screen);
			Assert.DoesNotContain("UI_Tutorial/Next Button", screen);   // step 2 waits for the Upgrade tab
			Assert.Contains(Message + "\"Spend upgrade pieces and coins here to raise your motorbike's speed, torque, curve and brake.\"", Run(runner, Lobby + "Total Information/Tap/Upgrade Button", "wait 1"));
			Assert.Contains(Message + "\"Open SETTINGS to change the graphics, the controller, the sound and the language.\"", Run(runner, T + "Next Button", "wait 1"));
			Assert.Contains(Message + "\"Buy new motorbikes, suits and helmets in the SHOP, and choose what you ride in the GARAGE.\"", Run(runner, T + "Next Button", "wait 1"));
			Assert.DoesNotContain("UI_Tutorial", Run(runner, T + "Next Button", "wait 1"));
			Assert.Contains("Adbrix.firstTimeExperience(end_tutorial)", IgaworksUnityPluginAOS.DebugCalls);

			// The race tutorial appears only on this first visit to the race screen and has four
			// messages.
			Assert.Contains(Message + "\"These are the CAMPAIGN rewards: coins and experience for your finishing position and for clearing a race.\"", Run(runner, Lobby + "Race Button", "wait 2"));   // the race tutorial, on the first race screen
			Assert.Contains(Message + "\"These are the WORLD RECORD rewards: oil for your world rank in the time attack.\"", Run(runner, T + "Next Button", "wait 1"));
			Assert.Contains(Message + "\"These are the PRACTICE rewards: a small reward for finishing, and more for a new record.\"", Run(runner, T + "Next Button", "wait 1"));
			Assert.Contains(Message + "\"Choose a class and a race type here to see its campaign rewards.\"", Run(runner, T + "Next Button", "wait 1"));
			Assert.DoesNotContain("UI_Tutorial", Run(runner, T + "Next Button", "wait 1"));
		}

		[Fact]
		public void TheTopBarCameraCapturesSavesAJpegAndSharesIt()
		{
			var runner = FirstRunToLobby();
			string screen = Run(runner, Top + "Camera Button", "wait 1");
			Assert.Contains("UI_Capture/Action/Android/Save Button", screen);
			List<string> device = RecordDevice();
			try { screen = Run(runner, Root + "UI_Capture/Action/Android/Share Button", "wait 1", Root + "UI_Capture/Action/Android/Save Button", "wait 1"); }
			finally { AndroidJavaObject.DebugAnswer = null; }
			Assert.Contains("UI_Popup/Contents label=\"It has been saved.\"", screen);
			Assert.DoesNotContain("UI_Capture", screen);

			string[] files = device.Where(c => c.StartsWith("android.net.Uri.parse(file://")).Select(c => c.Substring(29, c.Length - 30)).Distinct().ToArray();
			// The captured JPEG files are deleted in the finally block, so they do not pile up in
			// the save folder.
			try
			{
				Assert.True(File.Exists(files.Last()));
				Assert.Contains("android.content.Intent.setAction(android.intent.action.SEND)", device);
				Assert.Contains("android.content.Intent.putExtra(android.intent.extra.STREAM, file://" + files.First() + ")", device);
				Assert.Contains("android.content.Intent.putExtra(android.intent.extra.TEXT, Real Moto)", device);
				Assert.Contains("android.content.Intent.putExtra(android.intent.extra.SUBJECT, Real Moto)", device);
				Assert.Contains("android.content.Intent.setType(image/jpeg)", device);
				Assert.Contains("com.unity3d.player.UnityPlayerActivity.startActivity(UnityEngine.AndroidJavaObject)", device);
			}
			finally { foreach (string f in files) File.Delete(f); }
		}

		[Fact]
		public void ALaunchDeepLinkRewardIsPaidOnceInTheLobbyWithItsPopupAndALiveOpsLinkOpensTheOilShop()
		{
			var runner = FirstRunToLobby();
			int coin = GameData.instance.coin.value;
			runner.Execute("quit");
			// The variable is read when the game launches, so it is set after quitting and before
			// Relaunch, and cleared in the finally block so no later launch pays the reward.
			Environment.SetEnvironmentVariable("GAME_LAUNCH_DEEPLINK", "{\"coin\": 500}");
			string screen;
			try { screen = Run(runner = Relaunch(), "wait 6", Touch, "wait 4"); }
			finally { Environment.SetEnvironmentVariable("GAME_LAUNCH_DEEPLINK", null); }
			Assert.Contains("UI_ProductPopup/Image sprite=(Coin) 5000", screen);
			Assert.Contains("UI_ProductPopup/Contents label=\"+500\"", screen);
			// N0 formats the sum with thousands separators, as the coin label does, e.g. 1100 as
			// "1,100".
			Assert.Contains("Coin Label label=\"" + (coin + 500).ToString("N0") + "\"", Run(runner, Root + "UI_ProductPopup/OK Button", "wait 1"));
			// A deep link that arrives while the game runs and names a UI opens that screen, here
			// the oil shop.
			Assert.Contains("UI_PurchaseOil/Title label=\"OIL\"", Run(runner, "deeplink {\"showui\":\"UI_PurchaseOil\"}", "wait 1"));

			// The next launch, without the variable, shows no popup and the coins stay at coin +
			// 500, so the reward was paid only once.
			screen = Run(RelaunchToLobby(runner), "wait 1");
			Assert.DoesNotContain("UI_ProductPopup", screen);
			Assert.Contains("Coin Label label=\"" + (coin + 500).ToString("N0") + "\"", screen);
		}
	}
}
