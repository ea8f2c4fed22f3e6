/*
 * Drives the game through scripted clicks, waits and key presses from the lobby, then checks the
 * returned screen text and GameData values. The areas covered are upgrades, repairs, oil
 * purchases, ads and real-money purchases. Several tests relaunch on the save through Reload to
 * check what was persisted. The last two work on the ad's TimeItemData directly: they rewrite its
 * stored day or start time through PlayerPrefsTool, then call Load so the item sees time as having
 * passed.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>Upgrades on the lobby's panel, repair, the purchase screens, ads and real money.</summary>
	public class UpgradePurchaseTests
	{
		/// <summary>
		/// Button 1 of the popup is used as its OK button and button 2 as its confirm button.
		/// </summary>
		const string Root = "UI Root (2D)/", Info = Root + "UI_Lobby/Total Information/", Top = Root + "UI_Lobby/UI_Top/Information/";
		const string OK = "click " + Root + "UI_Popup/Buttons/1", Yes = "click " + Root + "UI_Popup/Buttons/2";

		/// <summary>
		/// The screen text has one line per element in the form path label="text", so this builds a
		/// fragment that Contains can match.
		/// </summary>
		static string Label(string path, string text) { return path + " label=\"" + text + "\""; }

		/// <summary>A new process on the save file, to the lobby: what was saved.</summary>
		static GameData Reload(out CommandRunner runner)
		{
			// The runner is handed back through out so the test carries on in the relaunched game.
			runner = RelaunchToLobby();
			return GameData.instance;
		}

		static int[] Pieces(GameData d)
		{
			// The order is speed, torque, curve, brake, matching the arrays the tests compare
			// against.
			return new[] { d.upgradeSpeedPiece.value, d.upgradeTorquePiece.value, d.upgradeCurvePiece.value, d.upgradeBrakePiece.value };
		}

		[Fact]
		public void UpgradeSpendsAPieceAndTheStepsCoinsRaisesTheStatIsSavedAndEndsAtTheTopLevel()
		{
			var runner = FirstRunToLobby();
			string speed = Info + "Upgrade/Speed/";
			// Before any upgrade the next speed is 180; each level adds 5, so LV 3 reaches 195.
			Assert.Contains(Label(speed + "Next/Value1", "(0) 180"), runner.Screen());

			string screen = Run(runner, "click " + speed + "Upgrade Button", "wait 1");
			Assert.Contains(Label(speed + "Level", "LV 1"), screen);
			Assert.Contains(Label(speed + "Next/Value1", "(0) 185"), screen);
			// Speed starts with 3 pieces and one goes per level, so after three levels none are
			// left.
			Assert.Contains(Label(Info + "Upgrade/Pieces/Speed Piece", "2"), screen);
			Assert.Contains(Label(Top + "Coin Label", "900"), screen);

			screen = Run(runner, "click " + speed + "Upgrade Button", "wait 1", "click " + speed + "Upgrade Button", "wait 1");
			Assert.Contains(Label(speed + "Level", "LV 3"), screen);
			Assert.Contains(Label(speed + "Maximum/Value2", "(0) 195"), screen);
			Assert.Contains(Label(speed + "Maximum Level", "MAX"), screen);
			// At the top level the upgrade button disappears from the screen altogether.
			Assert.DoesNotContain(speed + "Upgrade Button", screen);
			Assert.Contains(Label(Top + "Coin Label", "400"), screen);   // 1,000 - 100 - 200 - 300

			// brake has no pieces: the piece shop is offered
			Assert.Contains("UI_Popup/Contents label=\"Upgrade piece is low.\"", Run(runner, "click " + Info + "Upgrade/Brake/Upgrade Button", "wait 1"));
			Assert.Contains(Root + "UI_PurchaseUpgradePiece/Scroll View/0/Title", Run(runner, OK, "wait 1"));
			Assert.Equal(0, GameData.instance.selectPurchaseMotorbike.upgradeBrakeLevel);

			GameData saved = Reload(out runner);
			Assert.Equal(3, saved.selectPurchaseMotorbike.upgradeSpeedLevel);
			// Only speed pieces were spent: torque and curve keep their 3 and brake keeps its 0.
			Assert.Equal(new[] { 0, 3, 3, 0 }, Pieces(saved));
			Assert.Equal(400, saved.coin.value);
			Assert.Equal(0, Runtime.exceptionCount);
		}

		[Fact]
		public void TooFewCoinsForAnUpgradeSaysCoinIsLowAndOffersTheCoinShop()
		{
			var runner = FirstRunToLobby();
			// 50 is below the first step's 100 coins, so neither the level nor the torque pieces
			// change.
			GameData.instance.coin.value = 50;
			Assert.Contains("UI_Popup/Contents label=\"Coin is low.\"", Run(runner, "click " + Info + "Upgrade/Torque/Upgrade Button", "wait 1"));
			Assert.Contains(Root + "UI_PurchaseCoin/Scroll View/0/Oil Button", Run(runner, OK, "wait 1"));
			Assert.Equal(0, GameData.instance.selectPurchaseMotorbike.upgradeTorqueLevel);
			Assert.Equal(3, GameData.instance.upgradeTorquePiece.value);
		}

		[Fact]
		public void RepairFitsTheNewItemAtFullConditionPaidInOilOrCoins()
		{
			var runner = FirstRunToLobby();
			GameData data = GameData.instance;
			GameData.PurchaseMotorbike bike = data.selectPurchaseMotorbike;
			// The condition shown is the share left: (20000 - 15000) / 20000 = 25% for the oil and
			// (30000 - 15000) / 30000 = 50% for the tire.
			bike.mileageAfterEngineOilChange = 15000;   // as if raced 15 km on the 20 km oil and the 30 km tire
			bike.mileageAfterTireChange = 15000;
			int oil = data.oil.value, coin = data.coin.value;
			string basic = Info + "Basic/", oilRows = Root + "UI_PurchaseEngineOil/Scroll View/", tireRows = Root + "UI_PurchaseTire/Scroll View/";

			string screen = Run(runner, "click " + Info + "Tap/Basic Button", "wait 1");
			Assert.Contains(Label(basic + "Engine Oil Condition Value", "25%"), screen);
			Assert.Contains(Label(basic + "Tire Condition Value", "50%"), screen);

			// Racing Oil for 3 oil
			screen = Run(runner, "click " + basic + "Engine Oil Repair Button", "wait 1", "click " + oilRows + "1/Oil Button", "wait 1", Yes, "wait 1");
			Assert.Contains(Label(Root + "UI_ProductPopup/Contents", "Racing Oil"), screen);
			Assert.Contains(Label(basic + "Engine Oil", "Racing Oil"), screen);
			Assert.Contains(Label(basic + "Engine Oil Condition Value", "100%"), screen);
			Assert.Equal(oil - 3, data.oil.value);

			// the same worn Street Tire again for 300 coins
			screen = Run(runner, "press Escape", "wait 1", "click " + basic + "Tire Repair Button", "wait 1", "click " + tireRows + "0/Coin Button", "wait 1", Yes, "wait 1");
			Assert.Contains(Label(basic + "Tire Condition Value", "100%"), screen);
			Assert.Equal(coin - 300, data.coin.value);

			// and once more at full condition
			screen = Run(runner, "press Escape", "wait 1", "click " + basic + "Tire Repair Button", "wait 1", "click " + tireRows + "0/Coin Button", "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"Already the highest performance.\"", screen);
			Assert.Equal(coin - 300, data.coin.value);
			// Oil row 1 and tire row 0 become the fitted IDs, and both mileages restart at 0.
			Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { bike.engineOilID, bike.mileageAfterEngineOilChange, bike.tireID, bike.mileageAfterTireChange });

			GameSetting.instance.speedUnit = GameSetting.SpeedUnit.MPH;   // the Racing Oil's 5 km/h is 3.1 mph
			// 5 km/h × 0.621 ≈ 3.1 mph, and the next speed is shown converted as 115.
			Assert.Contains(Label(Info + "Upgrade/Speed/Next/Value1", "(+3.1) 115"), Run(runner, "press Escape", "wait 1", "press Escape", "wait 1", "click " + Info + "Tap/Upgrade Button", "wait 1"));
		}

		[Fact]
		public void OilBuysCoinsHelmetsAndAPieceBoxWhoseMachineGrantsPiecesAndTooLittleOilSaysSo()
		{
			var runner = FirstRunToLobby();
			GameData data = GameData.instance;
			// The final save is compared against these starting values after 5 oil for coins, 3
			// for helmets and 10 for the box.
			int oil = data.oil.value, coin = data.coin.value, helmet = data.helmet.value, pieces = Pieces(data).Sum();

			string screen = Run(runner, "click " + Top + "Coin Button", "wait 1", "click " + Root + "UI_PurchaseCoin/Scroll View/0/Oil Button", "wait 1", Yes, "wait 1");
			Assert.Contains(Label(Root + "UI_ProductPopup/Contents", "+1,000"), screen);
			Run(runner, "press Escape", "wait 1", "click " + Top + "Helmet Button", "wait 1", "click " + Root + "UI_PurchaseHelmet/Scroll View/1/Oil Button", "wait 1", Yes, "wait 1");

			// the Gold box (10 oil): the machine spins and stops by itself, then OK
			string machine = Root + "UI_UpgradePieceGameMachine/";
			// The wait of 8 s gives the machine time to spin and stop by itself before the screen
			// is read.
			screen = Run(runner, "press Escape", "wait 1", "click " + Info + "Upgrade/Pieces/Piece Add Button", "wait 1",
				"click " + Root + "UI_PurchaseUpgradePiece/Scroll View/2/Oil Button", "wait 1", Yes, "wait 8");
			Assert.Contains(machine + "Simple OK Button sprite=Button - OK button\n", screen);
			int granted = Pieces(data).Sum() - pieces;
			// The box grants between 5 and 10 pieces in total, so only the range is checked.
			Assert.InRange(granted, 5, 10);
			// The machine's speed label shows the speed pieces gained, and speed started at 3.
			Assert.Contains(Label(machine + "Speed/Label", (data.upgradeSpeedPiece.value - 3).ToString()), screen);
			Assert.DoesNotContain(machine, Run(runner, "click " + machine + "Simple OK Button", "wait 1"));

			GameData saved = Reload(out runner);
			Assert.Equal(new[] { oil - 5 - 3 - 10, coin + 1000, helmet + 5, pieces + granted },
				new[] { saved.oil.value, saved.coin.value, saved.helmet.value, Pieces(saved).Sum() });

			// 2 oil is below the helmet row's price of 3, so the purchase stops at "Oil is low."
			// and helmets stay as saved.
			saved.oil.value = 2;
			screen = Run(runner, "click " + Top + "Helmet Button", "wait 1", "click " + Root + "UI_PurchaseHelmet/Scroll View/1/Oil Button", "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"Oil is low.\"", screen);
			Assert.Contains(Root + "UI_PurchaseOil/Scroll View/0/Advertise Button", Run(runner, OK, "wait 1"));
			Assert.Equal(helmet + 5, saved.helmet.value);
		}

		[Fact]
		public void AnAdPaysOnlyWhenWatchedToTheEndAndSpendsADailyTryAndStartsTheCooldown()
		{
			var runner = FirstRunToLobby();
			GameData data = GameData.instance;
			TimeItemData ad = data.oil_UpgradePieceAdvertise;
			int oil = data.oil.value;
			string button = Root + "UI_PurchaseOil/Scroll View/0/Advertise Button";
			// The number in brackets is the tries left today, 5 on a first run.
			Assert.Contains(Label(button + "/Label", "ADVERTISE (5)"), Run(runner, "click " + Top + "Oil Button", "wait 1"));

			// With no tries left the ad never opens; dayTry is restored to its maximum before the
			// next step.
			ad.dayTry = 0;
			string screen = Run(runner, "click " + button, "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"You can use the next day.\"", screen);
			Assert.DoesNotContain("UI_Advertise", screen);
			ad.dayTry = ad.dayMaxTry;

			// the ad network answers "finished" 1 s after the ad began (cut short, under the game's 3 s): not paid
			Advertisement.DebugPlayTime = 1f;
			// The play time goes back to 4 s in finally, so the later watch runs to the end even
			// if this assertion fails.
			try { Assert.Contains("Ad watch has failed.", Run(runner, OK, "wait 1", "click " + button, "wait 4")); }
			finally { Advertisement.DebugPlayTime = 4f; }
			Run(runner, OK, "wait 1");
			Assert.Equal(oil, data.oil.value);
			// A failed watch leaves the daily try unspent.
			Assert.Equal(5, ad.dayTry);

			// A wait of 6 s covers a 4 s ad plus the popup.
			screen = Run(runner, "click " + button, "wait 6");
			Assert.Contains(Label(Root + "UI_ProductPopup/Contents", "+3"), screen);
			Assert.Equal(oil + 3, data.oil.value);
			Assert.Equal(4, ad.dayTry);
			screen = Run(runner, "press Escape", "wait 1", "click " + Top + "Oil Button", "wait 1");
			// Once watched, the button is disabled and shows a countdown of at most 01:59.
			Assert.Contains(button + " sprite=Button - Advertise button(disabled)", screen);
			Assert.Matches("Advertise Button/Time label=\"0[01]:[0-5][0-9]\"", screen);
		}

		[Fact]
		public void RealMoneyGrantsNothingAndTellsThePlayer()
		{
			// this device answers no APK signature, so the game's own security check stops a real-money purchase before billing
			var runner = FirstRunToLobby();
			GameData data = GameData.instance;
			string screen = Run(runner, "click " + Top + "Oil Button", "wait 1", "click " + Root + "UI_PurchaseOil/Scroll View/1/Cash Button", "wait 1", Yes, "wait 1");
			Assert.Contains("UI_Popup/Contents label=\"Hack tool has been detected.\"", screen);
			// Both the label and the data stay at the starting 310 oil.
			Assert.Contains(Label(Top + "Oil Label", "310"), screen);
			Assert.Equal(310, data.oil.value);
			Assert.False(data.removeAdvertise);
		}

		static TimeItemData Advertise()
		{
			Start();
			return GameData.instance.oil_UpgradePieceAdvertise;   // one ad, 5 tries a day, ready again 60 s after it is watched
		}

		[Fact]
		public void DailyTriesRunOutAndComeBackOnAnotherDay()
		{
			// isDayTry holds while tries remain; at 5 - 5 = 0 it turns false, and UpdateDayTry on
			// the same day leaves 0.
			TimeItemData ad = Advertise();
			Assert.True(ad.isDayTry);
			ad.dayTry -= 5;
			Assert.False(ad.isDayTry);
			ad.UpdateDayTry();
			Assert.Equal(0, ad.dayTry);

			PlayerPrefsTool.category = GameData.playerPrefsCategory;
			// Day % 28 + 1 is always a valid day other than today: on the 28th it gives 1, and on
			// the 31st it gives 4. The category must be GameData's so that Load reads this entry.
			PlayerPrefsTool.Set(ad.key + ".day", DateTime.Now.Day % 28 + 1);   // the tries were spent on another day
			ad.Load();
			ad.UpdateDayTry();
			Assert.Equal(5, ad.dayTry);
		}

		[Fact]
		public void AWatchedAdIsReadyAgainAfterTheChargeTime()
		{
			TimeItemData ad = Advertise();
			// A value of 0 marks the ad as used; UpdateCharge returns true while the charge is
			// still running.
			ad.value = 0;
			Assert.True(ad.UpdateCharge());   // charging: the button shows the countdown
			Assert.Equal(0, ad.value);

			PlayerPrefsTool.category = GameData.playerPrefsCategory;
			// The start is stored in whole seconds; 61 s ago is past the 60 s charge, so
			// UpdateCharge returns false and sets the value back to 1.
			PlayerPrefsTool.Set(ad.key + ".ticks", DateTime.Now.Ticks / TimeSpan.TicksPerSecond - 61);   // the charge began 61 s ago
			ad.Load();
			Assert.False(ad.UpdateCharge());
			Assert.Equal(1, ad.value);
		}
	}
}
