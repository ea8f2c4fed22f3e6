using System.IO;
using Player;
using Xunit;

namespace Game.Tests
{
	using static Game;

	/// <summary>Buying bikes, suits and helmets in the shop, the shop's refusals, and equipping owned items in the garage.</summary>
	public class GarageShopTests
	{
		const string Shop = "UI Root (2D)/UI_Shop/", Garage = "UI Root (2D)/UI_Garage/";
		const string No = "click UI Root (2D)/UI_Popup/Buttons/1", OK = No, Yes = "click UI Root (2D)/UI_Popup/Buttons/2";

		/// <summary>A buy button, "buy?" Yes, "purchased" OK, then "use it?" Yes or No.</summary>
		static string Buy(CommandRunner runner, string button, bool use)
		{
			return Run(runner, "click " + Shop + button, "wait 1", Yes, "wait 1", OK, "wait 1", use ? Yes : No, "wait 1");
		}

		/// <summary>Buys the blue RC300 (shown after one click on the row's picture) and the Racing Suit for coins, the Sport Helmet for oil.</summary>
		static void BuyBikeSuitHelmet(CommandRunner runner, bool useBike)
		{
			runner.Execute("click " + Shop + "Motorbike List/0/Image");
			Buy(runner, "Motorbike List/0/Coin Button", useBike);
			runner.Execute("click " + Shop + "Bottom/Suit Button");
			Buy(runner, "Suit List/1/Coin Button", false);
			runner.Execute("click " + Shop + "Bottom/Helmet Button");
			Buy(runner, "Helmet List/1/Oil Button", false);
		}

		[Fact]
		public void ShopSellsABikeAndASuitForCoinsAndAHelmetForOil()
		{
			var runner = FirstRunToLobby();
			Run(runner, "click UI Root (2D)/UI_Lobby/Shop Button", "wait 3");
			GameData data = GameData.instance;
			int coin = data.coin.value, oil = data.oil.value;
			BuyBikeSuitHelmet(runner, true);

			Assert.Equal(coin - 300 - 500, data.coin.value);
			Assert.Equal(oil - 5, data.oil.value);
			Assert.Equal(1, data.selectPurchaseMotorbike.ID);   // "use it?" Yes
			Assert.Contains("Motorbike Explain/Model label=\"2015 RC300 Blue\"", Run(runner, "click " + Shop + "UI_Top/Information/Quit Button", "wait 3"));
			Assert.Equal(0, UnityEngine.Runtime.exceptionCount);

			Run(Relaunch(), "wait 6");
			data = GameData.instance;
			Assert.Equal(coin - 800, data.coin.value);
			Assert.Equal(oil - 5, data.oil.value);
			Assert.True(data.ContainsPurchaseMotorbike(1) && data.ContainsPurchaseSuit(1) && data.ContainsPurchaseHelmet(1));
		}

		[Fact]
		public void ShopRefusesTooLowALevelTooFewCoinsAndTooLittleOilAndSellsNothing()
		{
			var runner = FirstRunToLobby();
			Run(runner, "click UI Root (2D)/UI_Lobby/Shop Button", "wait 3");
			GameData data = GameData.instance;
			int coin = data.coin.value;

			runner.Execute("click " + Shop + "Bottom/Helmet Button");
			Assert.Contains("UI_Popup/Contents label=\"This product can be purchased from more than 5 levels.\"", Run(runner, "click " + Shop + "Helmet List/3/Coin Button", "wait 1"));
			runner.Execute(OK);
			runner.Execute("click " + Shop + "Bottom/Suit Button");
			Assert.Contains("UI_Popup/Contents label=\"Coin is low.\"", Run(runner, "click " + Shop + "Suit List/2/Coin Button", "wait 1"));
			Assert.Contains("UI_PurchaseCoin/", Run(runner, OK, "wait 1"));   // OK opens the coin shop

			data.oil.value = 10;   // the start's oil without the first run's one-off 300-oil bonus; the gold VX600 costs 20
			Run(runner, "click UI Root (2D)/UI_PurchaseCoin/Close Button", "wait 1", "click " + Shop + "Bottom/Motorbike Button", "wait 1");
			Run(runner, "click " + Shop + "Motorbike List/1/Image", "click " + Shop + "Motorbike List/1/Image", "click " + Shop + "Motorbike List/1/Image");
			Assert.Contains("UI_Popup/Contents label=\"Oil is low.\"", Run(runner, "click " + Shop + "Motorbike List/1/Oil Button", "wait 1"));

			Assert.Equal(coin, data.coin.value);
			Assert.Equal(10, data.oil.value);
			Assert.False(data.ContainsPurchaseHelmet(3) || data.ContainsPurchaseSuit(2) || data.ContainsPurchaseMotorbike(5));
		}

		[Fact]
		public void GarageEquipsAnotherOwnedBikeSuitAndHelmetAndTheChoiceIsSaved()
		{
			var runner = FirstRunToLobby();
			Run(runner, "click UI Root (2D)/UI_Lobby/Shop Button", "wait 3");
			BuyBikeSuitHelmet(runner, false);
			Run(runner, "click " + Shop + "UI_Top/Information/Quit Button", "wait 3", "click UI Root (2D)/UI_Lobby/Garage Button", "wait 3");

			string screen = Run(runner, "click " + Garage + "Motorbike List/1/Select Button", "wait 1",
				"click " + Garage + "Bottom/Suit Button", "wait 1", "click " + Garage + "Suit List/1/Select Button", "wait 1",
				"click " + Garage + "Bottom/Helmet Button", "wait 1", "click " + Garage + "Helmet List/1/Select Button", "wait 1");
			Assert.Contains("Helmet List/1/Select Button sprite=Button - Select button(disabled)", screen);   // the selected row can't be picked again
			Assert.Contains("Motorbike Explain/Model label=\"2015 RC300 Blue\"", Run(runner, "click " + Garage + "UI_Top/Information/Quit Button", "wait 3"));
			Assert.Equal(0, UnityEngine.Runtime.exceptionCount);

			Run(Relaunch(), "wait 6");
			GameData data = GameData.instance;   // what the next race reads: GameData's selected bike, suit and helmet
			Assert.Equal(1, data.selectMotorbike.data.ID);
			Assert.Equal(1, data.selectPurchaseSuit.ID);
			Assert.Equal(1, data.selectPurchaseHelmet.ID);
		}
	}
}
