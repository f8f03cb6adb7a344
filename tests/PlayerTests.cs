using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayerTests : PlayTest
	{
		[Fact]
		public void StartsAtTheMainMenuPlayWithNoProfileStartsANewGameAndQuitEnds()
		{
			Assert.Equal("SplashScreen", Application.loadedLevelName);
			Do("wait 3");
			Assert.True(Shown("Play"));
			Do("click Play");
			Assert.Equal("NewGameScene", Application.loadedLevelName);
			Assert.False(Player.Do("quit"));
			Assert.True(Player.Ended);
		}
	}
}
