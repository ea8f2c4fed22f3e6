using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		[Fact]
		public void ValueSurvivesSaveAndReloadButNotATamperedHash()
		{
			Assert.NotNull(Game.dataPath);
			PlayerPrefsTool.category = null;
			PlayerPrefsTool.SetInt("Test.Coin", 1234);
			PlayerPrefsTool.Save();
			Mibelio.PlayerPrefs.table.Clear();
			Mibelio.PlayerPrefs.Load();
			Assert.Equal(1234, PlayerPrefsTool.GetInt("Test.Coin"));

			Mibelio.PlayerPrefs.SetString("Test.Coin_A", new string('0', 32));
			Mibelio.PlayerPrefs.Save();
			Mibelio.PlayerPrefs.table.Clear();
			Mibelio.PlayerPrefs.Load();
			Assert.Equal(5, PlayerPrefsTool.GetInt("Test.Coin", 5));
		}
	}
}
