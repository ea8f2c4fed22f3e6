using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>[lobby] data: every catalogue item that GameData names builds and shows (what the lobby, garage, shop and races create).</summary>
	public class LobbyDataTests
	{
		[Fact]
		public void EveryCatalogueItemBuilds()
		{
			var runner = Game.Start();
			runner.Execute("wait 6");
			runner.Execute("click UI Root (2D)/UI_Initialize/Title/Touch To Start");
			runner.Execute("wait 4");
			GameData data = GameData.instance;
			Transform stand = new GameObject("Stand").transform;
			foreach (MotorbikeData bike in data.motorbikeDatas)
			{
				MotorbikeController motorbike = data.CreateMotorbike(bike.ID, bike.defaultTireID);
				Assert.Equal(bike.ID, motorbike.data.ID);
				motorbike.InitializeShow(Vector3.zero, Vector3.zero, true);
				UI_Lobby.SetMotorbikeStand(motorbike, stand);
				foreach (int tire in bike.usableTireIDs) data.SetTireToMotorbike(motorbike, data.CreateTire(tire));
				foreach (int oil in bike.usableEngineOilIDs) Assert.NotNull(data.GetEngineOilData(oil));
				foreach (RiderData rider in data.riderDatas)
					foreach (SuitData suit in data.suitDatas)
						foreach (HelmetData helmet in data.helmetDatas)
							data.CreateRider(rider.ID, suit.ID, helmet.ID).InitializeShow(motorbike, RiderController.ShowType.All);
			}
			runner.Execute("wait 1");
			Assert.Equal(0, Runtime.exceptionCount);
		}
	}
}
