using Dranorel;
using Games;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// The options, from the main menu and from the game: switches, back to the main menu, reset, cheats.
	/// </summary>
	public class OptionTests : PlayTest
	{
		static OptionMenuController Menu
		{
			get { return (OptionMenuController)Object.FindObjectOfType(typeof(OptionMenuController)); }
		}

		static bool Clickable(string name)
		{
			GameObject go = GameObject.Find(name);
			return go != null && go.collider.enabled;
		}

		[Fact]
		public void OptionsSwitchOnTheMainMenuAndHold()
		{
			Do("click PellaRaSplash", "click Options");
			Assert.True(Menu.MusicTick.activeSelf);
			Do("click Music", "click Sfx", "click FullScreen");
			Assert.False(Menu.MusicTick.activeSelf || Menu.SfxTick.activeSelf || Menu.fullScreenTick.activeSelf);
			Assert.False(SoundManager.IsEnabledBgm || SoundManager.IsEnabledSfx);
			Assert.False(Screen.fullScreen);
			Assert.Equal(0, PlayerPrefs.GetInt("shouldGoFullScreen"));

			Assert.Contains("[url] http://", Printed(() => Do("click Dranorel")));

			Do("click Close");
			Assert.False(Shown("OptionMenu"));
			Assert.True(Shown("Play"));

			// A new game's options read the switches again.
			NewGame();
			Do("click QuestMenu", "click Options");
			Assert.False(Menu.MusicTick.activeSelf || Menu.SfxTick.activeSelf || Menu.fullScreenTick.activeSelf);
			Do("click Music");
			Assert.True(SoundManager.IsEnabledBgm);
		}

		[Fact]
		public void CloseGoesBackToTheStateItWasOpenedFromAndResetOnlyAtNight()
		{
			Night();
			Do("click Options");
			Assert.Equal(State.Type.PAUSE, State.Current);
			Assert.True(Clickable("Reset"));
			Do("click Close");
			Assert.False(Shown("OptionMenu"));
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);

			// In the day the game stays paused, and Reset is refused.
			Do("click PlayButton");
			Assert.Equal(State.Type.DIAGNOSE_PHASE, State.Current);
			Do("click Options");
			Assert.False(Clickable("Reset"));
			Do("click Close");
			Assert.False(Shown("OptionMenu"));
			Assert.Equal(State.Type.PAUSE, State.Current);
		}

		[Fact]
		public void MainMenuReturnsWithoutTheSplash()
		{
			// From the day, paused.
			Night();
			Do("click PlayButton", "click Options");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("MainMenu"));
			Do("click MainMenu");
			Assert.Equal("SplashScreen", Application.loadedLevelName);
			Assert.False(Shown("PellaRaSplash"));
			Assert.True(Shown("Play"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void ResetAsksThenQuits()
		{
			Night();
			Do("click Options", "click Reset");
			Assert.True(Shown("ResetContainer"));
			Assert.False(Clickable("Close"));
			Do("click ResetClose");
			Assert.False(Shown("ResetContainer"));
			Assert.True(Clickable("Close"));
			Assert.False(Player.Ended);

			Do("click Reset");
			Assert.False(Player.Do("click ResetConfirm"));
			Assert.True(Player.Ended);
		}

		[Fact]
		public void CheatButtonsAndCodes()
		{
			Night();
			Do("click Options");
			Assert.False(Shown("Google") || Shown("Facebook") || Shown("Credits") || Shown("Inpot"));

			// The code hides the credits button and never shows it; shown, it opens the credits, and closing
			// them shows the cheat buttons.
			Menu.Credits.SetActive(true);
			Do("click Credits");
			Assert.True(Shown("CreditContainer"));
			Assert.False(Shown("Close"));
			Do("click CreditContainer");
			Assert.False(Shown("CreditContainer"));
			int money = Configure.GetInt("Character.Money");
			Do("click Google", "click Facebook");
			Assert.Equal(money + 1000, Configure.GetInt("Character.Money"));
			Assert.Equal(2, Configure.GetInt("Character.Level"));

			// The code input is never shown again: its text is set as if typed, and acts on Close.
			Menu.Inpot.text = "nothing";
			Do("click Close");
			Assert.False(Apps.ICHEATED || RoomManager.TERUSBINA || RoomManager.DEBUG);
			Do("click Options");
			UIInput code = Menu.Inpot;
			code.text = "BuildFast";
			Do("click Close");
			Assert.True(Apps.ICHEATED && RoomManager.TERUSBINA && RoomManager.DEBUG);
			Assert.Equal(string.Empty, code.text);
		}
	}
}
