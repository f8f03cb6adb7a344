using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A test that plays through the player's scenes, from a fresh launch in a save folder of its own.
	/// </summary>
	public abstract class PlayTest : IDisposable
	{
		protected readonly string Folder = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));

		protected PlayTest()
		{
			Player.Start(Folder);
		}

		public void Dispose()
		{
			Engine.Clear();
			if (Directory.Exists(Folder))
			{
				Directory.Delete(Folder, true);
			}
		}

		/// <summary>
		/// Typed commands, in order; each must leave the player running.
		/// </summary>
		protected static void Do(params string[] commands)
		{
			foreach (string command in commands)
			{
				Assert.True(Player.Do(command), command);
			}
		}

		/// <summary>
		/// From the main menu, a new profile through the intro and the character selection, into the game scene.
		/// </summary>
		protected static void NewGame(string name = "Alice", bool tutorial = false)
		{
			Do("wait 3", "click Play", "click Skip", "click Male", "type " + name, "click Start", tutorial ? "click Accept" : "click Deny", "wait 2");
			Assert.Equal(Dranorel.Apps.LoadSceneName, Application.loadedLevelName);
		}
	}
}
