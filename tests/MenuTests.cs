using System.IO;
using Dranorel;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// The main menu and the save profiles: launch, new profile, play, choose, delete, quit.
	/// </summary>
	public class MenuTests : PlayTest
	{
		static string Slot(int n, string name = "")
		{
			return ProfileManager.BasePath + "/Profile" + n + "/" + name;
		}

		static SplashScene Splash
		{
			get { return (SplashScene)Object.FindObjectOfType(typeof(SplashScene)); }
		}

		static ProfileItem[] Rows()
		{
			return Splash.profileMenu.GetComponentsInChildren<ProfileItem>(true);
		}

		[Fact]
		public void LaunchShowsTheSplashThenTheMenuForTheProfile()
		{
			// The splash first; a click skips it.
			Assert.Equal("SplashScreen", Application.loadedLevelName);
			Assert.True(Shown("PellaRaSplash"));
			Assert.False(Shown("Play"));
			Do("click PellaRaSplash");
			Assert.True(Shown("Play"));
			Assert.StartsWith("Welcome to ", Text("TipText"));
			Assert.False(Splash.profileButton.isEnabled);
			Assert.True(Screen.fullScreen);
			Assert.Equal(1, PlayerPrefs.GetInt("shouldGoFullScreen"));

			NewGame("Alice");
			PlayerPrefs.SetInt("treated", 3);
			PlayerPrefs.Save();
			Relaunch();
			Assert.Equal("Welcome Back Dr.Alice", Text("TipText"));
			Assert.True(Splash.profileButton.isEnabled);
			Assert.False(PlayerPrefs.HasKey("treated"));
		}

		[Fact]
		public void NewProfileMakesTheFolderSettingsAndDatabase()
		{
			Do("wait 3", "click Play");
			Assert.Equal("NewGameScene", Application.loadedLevelName);

			// The intro panels go on by click once the last one has faded; the last leads to the character selection.
			Do("click IntroPanel1", "wait 1", "click IntroPanel2", "wait 1", "click IntroPanel3");
			Assert.True(Shown("Male"));
			Assert.False(Shown("Start"));
			Do("click Female", "type Alice", "click Start", "click Deny", "wait 2");

			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);
			Assert.Equal(Slot(1, "Alice/"), Apps.Paths.Public);
			Assert.True(File.Exists(Slot(1, "Alice/Alice")));
			Assert.True(File.Exists(Slot(1, "Alice/Settings.json")));
			Assert.Equal(0, Configure.GetInt("Character.Gender"));
			Assert.Equal("Alice", Configure.GetString("DB.Player"));
			// Denying the tutorial marks it done.
			Assert.True(Configure.GetBool("Tutorial.Key"));
		}

		[Fact]
		public void NameChecksDefaultValidatorAndDuplicates()
		{
			// An empty name takes the default.
			Do("click PellaRaSplash", "click Play", "click Skip", "click Male", "type", "click Start", "click Deny", "wait 2");
			Assert.True(Directory.Exists(Slot(1, "Doctor")));

			// A new game in the second slot: the default name is now taken.
			Relaunch();
			Do("click Profile", "click Slot#2", "click Skip", "click Female", "click Start");
			Assert.True(Shown("PopUpNameUsed"));
			Assert.False(Shown("TutorialSkipMenu"));
			Do("click NameUsedOk");
			Assert.False(Shown("PopUpNameUsed"));

			// Spaces and symbols are kept out of the name.
			Do("type Dr. Who 2!", "click Start", "click Accept", "wait 2");
			Assert.True(Directory.Exists(Slot(2, "DrWho2")));
			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);
		}

		[Fact]
		public void ASlotWhosePlayerFolderIsGoneListsAsNew()
		{
			NewGame("Alice");
			Directory.Delete(Slot(1, "Alice"), true);
			Relaunch();
			Do("click Profile");
			Assert.Equal(new[] { "New Profile", "New Profile", "New Profile" }, System.Array.ConvertAll(Rows(), r => r.profileNameLbl.text));
		}

		[Fact]
		public void PlayContinuesTheCurrentProfile()
		{
			NewGame("Alice");
			Relaunch();
			Configure.SetString("DB.Player", "stale");
			Do("click Play");
			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);
			// Apps.Reset dropped the loaded settings, so the profile's own are read again.
			Assert.Equal("Alice", Configure.GetString("DB.Player"));
		}

		[Fact]
		public void ChoosingAProfilePlaysIt()
		{
			NewGame("Alice");
			Relaunch();
			Do("click Profile", "click Slot#2", "click Skip", "click Male", "type Bob", "click Start", "click Deny", "wait 2");
			Relaunch();
			Assert.Equal("Welcome Back Dr.Bob", Text("TipText"));

			Do("click Profile");
			Assert.Equal(new[] { "Alice", "Bob", "New Profile" }, System.Array.ConvertAll(Rows(), r => r.profileNameLbl.text));
			Do("click Slot#1");
			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);
			Assert.Equal("Alice", Configure.GetString("DB.Player"));
			Assert.Equal(0, PlayerPrefs.GetInt("PreviousPlayerProfile"));
		}

		[Fact]
		public void DeleteAsksFirstAndRemovesTheSlot()
		{
			NewGame("Alice");
			Relaunch();
			Do("click Profile", "click Slot#3", "click Skip", "click Female", "type Cy", "click Start", "click Deny", "wait 2");
			Relaunch();
			Do("click Profile", "click Delete");
			Assert.Equal("Alice", Text("ConfirmationProfileName"));
			Do("click DeleteCancel");
			Assert.True(Directory.Exists(Slot(1)));
			Assert.Equal("Alice", Rows()[0].profileNameLbl.text);

			Do("click Delete", "click DeleteConfirm");
			Assert.False(Directory.Exists(Slot(1)));
			Assert.Equal("New Profile", Rows()[0].profileNameLbl.text);
			Assert.False(Rows()[0].deleteButton.gameObject.activeSelf);

			// Slot 1 empty when the menu is built: the profile in slot 3 still shows its Delete.
			Relaunch();
			Do("click Profile", "click Delete#3", "click DeleteConfirm");
			Assert.False(Directory.Exists(Slot(3)));
			Assert.False(PlayerPrefs.HasKey("PreviousPlayerProfile"));

			Do("click Back");
			Assert.StartsWith("Welcome to ", Text("TipText"));
		}

		[Fact]
		public void QuitEndsExceptWhileTheOptionsAreOpen()
		{
			Do("click PellaRaSplash", "click Options", "click Quit");
			Assert.False(Player.Ended);
			Do("click Close");
			Assert.False(Player.Do("click Quit"));
			Assert.True(Player.Ended);
		}

		[Fact]
		public void ProfileManagerPicksThePreviousTheFirstOrANewSlot()
		{
			Directory.CreateDirectory(Slot(2, "Bob"));
			Directory.CreateDirectory(Slot(3, "Cy"));

			// No saved choice: the first existing slot, saved.
			ProfileManager.GetPreviousProfilePath();
			Assert.Equal(ProfileManager.ProfileType.PROFILE2, ProfileManager.CurrProfileType);
			Assert.Equal(Slot(2, "Bob/"), ProfileManager.CurrentPath);
			Assert.Equal(1, PlayerPrefs.GetInt("PreviousPlayerProfile"));

			// The saved choice while its folder exists.
			PlayerPrefs.SetInt("PreviousPlayerProfile", 2);
			ProfileManager.GetPreviousProfilePath();
			Assert.Equal(Slot(3, "Cy/"), ProfileManager.CurrentPath);

			// Its folder gone: the first existing one again.
			Directory.Delete(Slot(3), true);
			ProfileManager.GetPreviousProfilePath();
			Assert.Equal(Slot(2, "Bob/"), ProfileManager.CurrentPath);

			// None left: a new first slot, with no player folder, and the choice forgotten.
			Directory.Delete(Slot(2), true);
			ProfileManager.GetPreviousProfilePath();
			Assert.Equal(ProfileManager.ProfileType.PROFILE1, ProfileManager.CurrProfileType);
			Assert.Equal(Slot(1), ProfileManager.CurrentPath);
			Assert.False(PlayerPrefs.HasKey("PreviousPlayerProfile"));
		}
	}
}
