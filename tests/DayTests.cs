using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Dranorel.Event;
using UnityEngine;
using Xunit;
using StateType = Games.State.Type;

namespace Tests
{
	/// <summary>
	/// The game scene's day: the hospital loads, the day opens, pauses and ends, people come and go, taps and the
	/// ticker show their lines.
	/// </summary>
	public class DayTests : PlayTest
	{
		[Fact]
		public void LoadingBuildsTheHospitalFromTheProfile()
		{
			NewGame();
			// Two days open: the rooms bought on day 0 are built, the triage room bought on day 1 is not.
			object[][] rooms =
			{
				new object[] { "Registry", 2, 0, 0, 0, 1, 0, "The registry keeps every patient record.", 1, "icn_eff_symptom_2731x1536" },
				new object[] { "Blood Test Room", 3, 0, 2, 0, 3, 0, "Blood samples are tested here.", 1, "icn_eff_symptom_2731x1536" },
				new object[] { "Radiology Room", 4, 0, 0, 0, 4, 0, "Scans are taken here.", 10, "icn_eff_symptom_2731x1536" },
				new object[] { "Endoscopy Room", 5, 0, 0, 0, 5, 0, "A tiny camera looks inside the stomach.", 1, "icn_eff_symptom_2731x1536" },
				new object[] { "Laboratory", 6, 0, 0, 0, 10, 2, "The lab brews fresh treatments.", 1, "icn_eff_lab_2731x1536" },
				new object[] { "Triage Room", 0, 1, 2, 1, 2, 0, "Nurses check every patient here first.", 2, "icn_eff_symptom_2731x1536" },
			};
			foreach (object[] room in rooms)
			{
				Sql(PlayerDb, "INSERT INTO rooms (name,x,y,ttl,created,room_id,ability_id,feed,color_id,image) VALUES (@0,@1,@2,@3,@4,@5,@6,@7,@8,@9)", room);
			}
			Configure.SetInt("Character.Money", 1234);
			Log.SetInt("DaysOpen.Days", 2);
			Configure.Flush();
			Do("click QuestMenu", "click Options", "click MainMenu", "wait 1", "click Play", "wait 2");
			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);

			// The working rooms and the one under construction, each where the profile put it.
			Assert.Equal(new[] { "Blood Test Room", "Doctor's Room", "Endoscopy Room", "Laboratory", "Radiology Room", "Reception", "Registry" },
				Rooms.WorkingRooms.Select(r => r.RoomName).OrderBy(n => n));
			RoomController triage = Assert.Single(Rooms.ConstructRooms);
			Assert.Equal("Triage Room", triage.RoomName);
			Assert.Equal(new Vector2(0f, 1f), triage.Grid);
			Assert.Equal(RoomController.State.Constructing, triage.Status);
			// A colour id with no colour set keeps the starting tint.
			RoomController radiology = Rooms.WorkingRooms.First(r => r.RoomName == "Radiology Room");
			Assert.Equal(new Color(0.5882f, 0.9137f, 1), radiology.CenterRoom.color);
			Assert.Equal(new Color(0.5882f, 0.9137f, 1), radiology.LowerRoom.color);
			// Plots to buy beside the rooms, and the spawner found.
			Assert.NotNull(GameObject.Find("RoomCollection/(7.0, 0.0)/Buyspace"));
			Assert.NotNull(Apps.Game._spawner);
			Assert.Equal("1234", Text("MoneyLabel"));
			Assert.Equal("1", Text("LevelLabel"));
			Assert.Equal("2 Days", Text("DayCounter"));

			// Seven working rooms ask for a nurse, the room under construction for a builder.
			Assert.Single(Apps.Game.TargetPanel.GetComponentsInChildren<NonPlayablePeople>());
			Assert.Single(Apps.Game.TargetPanel.GetComponentsInChildren<ConstructionWorker>());
			// The nurse greets on a tap.
			Do("click QuestMenu", "wait 3", "click Nurse");
			Assert.Equal("Hi, I'm a Nurse", Text("FeedText"));
		}

		[Fact]
		public void TheDayOpensPausesResumesAndEndsWithTheCountSaved()
		{
			Night();
			Configure.SetFloat("Timer.DayPerSeconds", 30f);
			// Whole extra seconds lengthen the day.
			Configure.SetFloat("Timer.Extra", 3.7f);
			Do("click PlayButton");
			Assert.Equal(StateType.DIAGNOSE_PHASE, Games.State.Current);
			Assert.True(WTimer.IsTicked);
			Assert.Equal(33, WTimer.MaxTicksPerDay);
			Do("wait 5");
			UISprite button = GameObject.Find("PlayButton").GetComponent<UISprite>();
			Assert.Equal((33f - WTimer.Ticked) / 33f, button.fillAmount);
			Assert.InRange(WTimer.Ticked, 5, 6);

			// Paused, the clock and the world stand still.
			Do("click PlayButton");
			Assert.Equal(StateType.PAUSE, Games.State.Current);
			Assert.Equal(0f, Time.timeScale);
			int ticked = WTimer.Ticked;
			Do("wait 5");
			Assert.Equal(ticked, WTimer.Ticked);

			Do("click PlayButton");
			Assert.Equal(StateType.DIAGNOSE_PHASE, Games.State.Current);
			Assert.Equal(1f, Time.timeScale);
			// A patient's report open as the day runs out holds its end until the report closes.
			Tap(NextPatient());
			Do("wait 30");
			Assert.Equal(33, WTimer.Ticked);
			Assert.Equal(StateType.DIAGNOSE_PHASE, Games.State.Current);
			Do("click ReferToDoctor", "wait 1");
			Assert.Equal(StateType.SUMMARY, Games.State.Current);
			Assert.False(WTimer.IsTicked);
			Assert.Equal(0, WTimer.Ticked);
			Assert.Equal("Summary : Day 1", Text("SummaryTitle"));
			// Everyone has left.
			Assert.DoesNotContain(Apps.Game.TargetPanel.Cast<Transform>(), t => t.gameObject.activeSelf);
			// A click on the play button in the summary does nothing.
			GameObject.Find("PlayButton").SendMessage("OnClick");
			Assert.Equal(StateType.SUMMARY, Games.State.Current);
			// The day count was written out.
			Configure.Reload();
			Assert.Equal(1, Log.GetInt("DaysOpen.Days"));
		}

		[Fact]
		public void PatientsComeWithANameAndADiseaseAndLeaveAngryWhenKeptWaiting()
		{
			Night();
			Do("click PlayButton", "wait 3");
			Doctor doctor = Apps.Game.GetDoctor();
			Assert.True(doctor.gameObject.activeInHierarchy);
			Do("wait 12");
			Patient first = Apps.Game.TargetPanel.GetComponentsInChildren<Patient>().First();
			HashSet<int> diseases = new HashSet<int>(Sql(GameDb, "SELECT id FROM diseases WHERE level_id <= @0", 1).Select(System.Convert.ToInt32));
			Assert.NotEmpty(first.Name);
			Assert.Contains(first._patientData.DiseaseId, diseases);
			// The wait does not run while the patient is still walking in.
			Assert.Equal(Patient.State.SPAWN, first.CurrentState);
			for (int i = 0; i < 30; i++)
			{
				first.UpdateOnTick(i);
			}
			Assert.True(first.collider.enabled);

			// Not seen in time, the patient turns angry, takes no taps and leaves.
			bool angry = false, gone = false;
			for (int i = 0; i < 40 && !gone; i++)
			{
				Do("wait 1");
				bool leaving = first.CurrentState == Patient.State.GO_TO_DOOR || first.CurrentState == Patient.State.RETURN || first.CurrentState == Patient.State.EXIT;
				if (first.gameObject.activeSelf && leaving && !first.collider.enabled)
				{
					angry = true;
				}
				else if (angry)
				{
					// Back in the pool, or out again as a new patient.
					gone = !first.gameObject.activeSelf || first.CurrentState == Patient.State.SPAWN;
				}
			}
			Assert.True(angry);
			Assert.True(gone);
		}

		/// <summary>
		/// The ticker's lines as they change, by label.
		/// </summary>
		static List<string> Record(string label, System.Action run)
		{
			List<string> seen = new List<string>();
			System.Action<UILabel> changed = l => { if (l.gameObject.name == label) seen.Add(l.text); };
			UILabel.TextChanged += changed;
			try
			{
				run();
			}
			finally
			{
				UILabel.TextChanged -= changed;
			}
			return seen;
		}

		[Fact]
		public void TapsShowTheirLinesInTheTicker()
		{
			Night();
			Do("click Money");
			Assert.Equal("Current money 500", Text("FeedText"));
			Do("click Fame");
			Assert.Matches("^Next level requires [0-9]+ fame$", Text("FeedText"));
			Do("click RoadSign");
			Assert.Equal("Drive slowly: hospital ahead", Text("FeedText"));
			// A room at night tells what it is.
			List<string> room = Record("FeedLongText", () => Do("click Workingspace#1", "wait 5"));
			Assert.Contains(room, t => t.EndsWith("patients come in!"));

			Do("click PlayButton", "wait 10", "click Doctor");
			Assert.Equal("Hi, I am Dr. Alice", Text("FeedText"));
		}

		[Fact]
		public void TheTickerShowsShortLinesAWhileScrollsLongOnesAndTipsBetweenDays()
		{
			Night();
			FeederManager feed = Apps.Feed;
			// A short line shows whole in its type's label and colour, then goes.
			Do("click Money");
			Assert.Equal("Info", Text("FeedType"));
			Assert.Equal(feed.ColorList[(int)Feeder.Type.INFORMATION], feed.DescriptionTypeLabel.color);
			Assert.Equal("Current money 500", Text("FeedText"));
			Do("wait 1");
			Assert.Equal("Current money 500", Text("FeedText"));
			Do("wait 3");
			Assert.Equal(string.Empty, feed.DescriptionLabel.text);
			// No line at all is an empty short one.
			Do("click Money");
			feed.DisplayFeed(null, Feeder.Type.INFORMATION);
			Assert.Equal(string.Empty, feed.DescriptionLabel.text);

			// A long one scrolls.
			string line = "The ambulance is on its way with three more patients for you";
			List<string> shown = Record("FeedLongText", () => { feed.DisplayFeed(line, Feeder.Type.WARNING); Do("wait 0.5"); Assert.Equal("Alert", Text("FeedType")); Do("wait 8"); });
			Assert.Equal(feed.ColorList[(int)Feeder.Type.WARNING], feed.DescriptionLabelForLong.color);
			// It comes in from the right and leaves to the left, never shown whole.
			Assert.DoesNotContain(line, shown);
			Assert.Contains(shown, t => t.StartsWith(" ") && t.Trim().Length > 10 && line.StartsWith(t.Trim()));
			Assert.Contains(shown, t => t.Length > 0 && t.Length < 20 && line.EndsWith(t));

			// Idle tips come between days, not during one.
			List<string> types = Record("FeedType", () => Do("wait 12"));
			Assert.Contains("Misc", types);
			types = Record("FeedType", () => Do("click PlayButton", "wait 12"));
			Assert.DoesNotContain("Misc", types);
		}
	}

	/// <summary>
	/// The rules the day rests on: the state's flags and broadcasts, the clock.
	/// </summary>
	public class DayRuleTests : System.IDisposable
	{
		public DayRuleTests()
		{
			Engine.Clear();
			Apps.Reset();
			Apps.Paths.Public = null;
			Time.timeScale = 1f;
		}

		public void Dispose()
		{
			Engine.Clear();
			Apps.Reset();
			WTimer.ShouldNotEndDay = false;
			// The tick length outlives a launch; the settings have none, so put back its first value.
			WTimer.TickInSeconds = 1f;
			Time.timeScale = 1f;
		}

		[Fact]
		public void TheStateMarksTheDayAndTellsItsListenersInOrder()
		{
			new GameObject("GameState").AddComponent<Games.State>();
			List<string> heard = new List<string>();
			Games.State.AddObserveState(StateType.PAUSE, () => heard.Add("observer"));
			Games.State.AddChangeState(t => heard.Add("change " + t));
			NamedDispatcher<StateType, StateType>.AddListener(Name.GameStateChangeBetween, (a, b) => heard.Add(a + ">" + b));
			NamedDispatcher<StateType>.AddListener(Name.GameStateChanged, t => heard.Add("changed " + t));

			// The night before the first day; a summary with no day opened ends none.
			Games.State.Current = StateType.BUILDING_PHASE;
			Games.State.Current = StateType.SUMMARY;
			Assert.True(Games.State.IsAtNight);
			Assert.False(Games.State.IsStartOfDay);
			Assert.False(Games.State.IsEndOfDay);

			// The day opens: the clock starts and the buttons answer.
			Games.State.Current = StateType.DIAGNOSE_PHASE;
			Assert.True(Games.State.IsStartOfDay);
			Assert.False(Games.State.IsAtNight);
			Assert.True(Games.State.Response);
			Assert.True(WTimer.IsTicked);

			heard.Clear();
			Games.State.Current = StateType.PAUSE;
			Assert.Equal(new[] { "observer", "change PAUSE", "DIAGNOSE_PHASE>PAUSE", "changed PAUSE" }, heard);
			Assert.False(Games.State.Response);
			Assert.Equal(0f, Time.timeScale);
			Games.State.Current = StateType.DIAGNOSE_PHASE;
			Assert.Equal(1f, Time.timeScale);

			// The summary ends the day; the night after keeps it ended.
			Games.State.Current = StateType.SUMMARY;
			Assert.True(Games.State.IsEndOfDay);
			Assert.False(Games.State.IsStartOfDay);
			Games.State.Current = StateType.BUILDING_PHASE;
			Assert.True(Games.State.IsAtNight);
			Assert.True(Games.State.IsEndOfDay);
		}

		[Fact]
		public void ARemovedObserverAndASecondPauseLeaveTheDayToRun()
		{
			new GameObject("GameState").AddComponent<Games.State>();
			int observed = 0;
			List<StateType> changes = new List<StateType>();
			Callback observer = () => observed++;
			Games.State.AddObserveState(StateType.PAUSE, observer);
			Games.State.RemoveObserveState(StateType.PAUSE, observer);
			Games.State.AddChangeState(changes.Add);

			Games.State.Current = StateType.DIAGNOSE_PHASE;
			Games.State.Current = StateType.PAUSE;
			Assert.Equal(0, observed);
			Assert.Equal(new[] { StateType.DIAGNOSE_PHASE, StateType.PAUSE }, changes);
			// Paused twice, the resume still brings back the day's pace.
			WTimer.Pause();
			Games.State.Current = StateType.DIAGNOSE_PHASE;
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
