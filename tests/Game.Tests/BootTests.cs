using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootReachesInitialize()
		{
			var runner = Game.Start();
			runner.Execute("wait 4");
			Assert.StartsWith("scene: Initialize", runner.Screen());
		}
	}
}
