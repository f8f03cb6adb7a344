using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PlayerTests : IDisposable
	{
		readonly string _folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

		public PlayerTests()
		{
			Engine.Clear();
		}

		public void Dispose()
		{
			Engine.Clear();
			if (Directory.Exists(_folder))
			{
				Directory.Delete(_folder, true);
			}
		}

		[Fact]
		public void PlayWithNoProfileStartsANewGameAndQuitEnds()
		{
			Player.Start(_folder);
			Assert.Equal("SplashScreen", Application.loadedLevelName);

			// The splash plays, then the main menu shows.
			Assert.True(Player.Do("wait 3"));
			Assert.True(GameObject.Find("Play") != null);

			Assert.True(Player.Do("click Play"));
			Assert.Equal("NewGameScene", Application.loadedLevelName);

			Assert.False(Player.Do("quit"));
			Assert.True(Player.Ended);
		}
	}
}
