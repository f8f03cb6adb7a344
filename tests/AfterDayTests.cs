using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Dranorel.Utility;
using Games;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// After the day: the summary, level-up and unlocks, quests, awards and statistics.
	/// </summary>
	public class AfterDayTests : PlayTest
	{
		/// <summary>
		/// The object of that name, or the copy of the prefab of that name.
		/// </summary>
		static GameObject Find(string name)
		{
			return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		}

		/// <summary>
		/// A new game (or the one just loaded) past the quest card and five seconds into the day.
		/// </summary>
		void OpenDay(bool fresh = true)
		{
			if (fresh)
			{
				NewGame();
			}
			Do("click QuestMenu", "wait 2", "click PlayButton", "wait 5");
		}

		static void EndDay()
		{
			Do("wait 75");
			Assert.Equal(State.Type.SUMMARY, State.Current);
		}

		[Fact]
		public void SummaryShowsTheDayAndItsRecordsAndALabsBonusThenTheNight()
		{
			// A Laboratory, bought at level 3 the first night, works from the second summary on.
			Night();
			Do("wait 2");
			Apps.Money.EarnFor(EarnType.GENERIC, 1000);
			Apps.Fame.EarnFor(EarnType.GENERIC, 40);
			Apps.Fame.EarnFor(EarnType.GENERIC, 100);
			Apps.Fame.ResetAfterLevelGain();
			Do("click Buyspace", "wait 2", "click AdminTab", "wait 2", "click BuildingIcon#2", "wait 1", "click Buy", "wait 2");

			Do("click PlayButton", "wait 5");
			SummaryData.MoneyEarn = 120f;
			SummaryData.FameEarn = 8f;
			SummaryData.PatientDiagnosed = 2;
			SummaryData.PatientTreated = 1;
			EndDay();
			Assert.StartsWith("Summary : Day ", Text("SummaryTitle"));
			Assert.Equal("120", Text("SummaryMoney"));
			Assert.Equal("8", Text("SummaryFame"));
			Assert.Equal("2", Text("SummaryDiagnosed"));
			Assert.Equal("1", Text("SummaryTreated"));
			Assert.NotNull(Find("NewRecordMoney"));
			Assert.NotNull(Find("NewRecordFame"));
			Assert.Null(Find("BonusTreatmentIcon"));
			Assert.Equal(120, Log.GetInt("HighestMoneyDaily"));

			Do("wait 3", "click SummaryMenu2");
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);
			Assert.Null(Find("SummaryMenu2"));

			// A day below the record in money and above it in fame: only fame is a new record.
			Do("click PlayButton", "wait 5");
			SummaryData.MoneyEarn = 50f;
			SummaryData.FameEarn = 9f;
			EndDay();
			Assert.Null(Find("NewRecordMoney"));
			Assert.NotNull(Find("NewRecordFame"));
			Assert.Equal(120, Log.GetInt("HighestMoneyDaily"));
			Assert.Equal(9, Log.GetInt("HighestFameDaily"));
			Do("wait 3", "click SummaryMenu2", "wait 8");
			Assert.Contains(10, Rooms.WorkingRoomID);

			Dictionary<string, int> stock = new Dictionary<string, int>();
			foreach (string item in new[] { "Ice Pack", "Painkillers", "Cough Syrup", "Antibiotics", "Rehydration Salts" })
			{
				stock[item] = Log.GetInt("TreatmentItemPurchase." + item.Camelize(), 0);
			}
			Do("click PlayButton");
			EndDay();
			string bonus = Text("BonusTreatmentIconName");
			int count = int.Parse(Text("BonusTreatmentIconCount"));
			Assert.InRange(count, 3, 5);
			Assert.Equal(System.Math.Min(stock[bonus] + count, 10), Log.GetInt("TreatmentItemPurchase." + bonus.Camelize()));
		}

		[Fact]
		public void LevelUpShowsTheNewTitleThenTheUnlocksOneNoteAtATime()
		{
			// Five levels in one day, from Intern to a Junior Doctor at level 6.
			OpenDay();
			for (int i = 0; i < 5; i++)
			{
				Apps.Fame.EarnFor(EarnType.GENERIC, Apps.Fame.EarnForNextValue + 1);
			}
			Assert.Equal(6, FameManager.Level);
			EndDay();
			Do("wait 3", "click SummaryMenu2", "wait 2");
			Assert.Equal(State.Type.LEVELING_POPUP, State.Current);
			Assert.NotNull(Find("LevelUpMenu"));
			Assert.Equal("Junior Doctor", Text("CharacterTitleText"));

			// Only what level 6 itself opens is shown; what the skipped levels opened is saved as new all the same.
			Do("wait 3", "click LevelUpMenu", "wait 3");
			Assert.Equal("Endoscopy Room", Text("UnlockRoomIconName"));
			Assert.Equal("Antacid", Text("UnlockTreatmentIconName"));
			// A click drops the paper straight toward the bottom-left corner while it spins.
			Transform paper = Find("UnlockRooms").transform;
			Vector3 start = paper.position;
			Vector3 corner = CameraCollection.Ui.ViewportToWorldPoint(Vector3.zero) - start;
			Do("click UnlockRooms");
			Vector3 moved = paper.position - start;
			Assert.True(paper.gameObject.activeSelf);
			Assert.Equal(corner.y / corner.x, moved.y / moved.x, 2);
			Do("wait 2");
			Assert.Null(Find("UnlockRooms"));
			Do("click UnlockItems", "wait 2");
			Assert.Equal(State.Type.LEVELING_POPUP, State.Current);
			Do("click UnlockDiseases", "wait 2");
			Assert.Null(Find("UnlockMenu"));
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);
			// Level 1's ids are left out: whether they count as new hangs on the level FameManager held when the scene loaded.
			Assert.Equal(new object[] { 2, 3, 4, 5, 10, 11, 15, 20 }, ((List<object>)Configure.Get("Menu.New.Rooms")).Where(id => (int)id > 1));
			Assert.Equal(new object[] { 2, 3, 4, 5, 6, 7, 8 }, ((List<object>)Configure.Get("Menu.New.Items")).Where(id => (int)id > 1));
			Assert.Equal(6, Configure.GetInt("Menu.Level.Rooms"));
			Assert.Equal(0, Apps.Fame.LevelGained);
		}

		[Fact]
		public void QuestCompletedByTheDayPaysWhenOpenedAndTheNextQuestLoads()
		{
			// The first quest shows at the start; open, it just closes.
			NewGame();
			Assert.Equal("Diagnose 3 patients correctly.", Text("QuestName"));
			Do("click QuestMenu", "wait 2");
			Assert.Null(Find("QuestMenu"));
			Assert.False(Quests.IsCompleted);

			Do("click PlayButton", "wait 5");
			for (int i = 0; i < 3; i++)
			{
				Assert.False(Quests.IsCompleted);
				Log.Increase("DiagnoseSymptomsCorrect");
			}
			Assert.True(Quests.IsCompleted);
			EndDay();

			// At night the completed quest opens by itself, its stamp dropping once even at 100 frames a second.
			Do("wait 3", "click SummaryMenu2");
			Engine.Run(1f, 0.01f);
			Assert.NotNull(Find("QuestMenu"));
			Assert.Equal(1f, Find("QuestStamp1").transform.localScale.x, 3);
			// A click slides out the cheque, the next pays it.
			Assert.Equal("Quest Completed!", Text("FeedText"));
			float money = Configure.GetFloat("Character.Money");
			float fame = Configure.GetFloat("Character.Fame");
			Do("click QuestMenu", "wait 2", "click QuestMenu", "wait 3");
			Assert.Equal(money + 50f, Configure.GetFloat("Character.Money"));
			Assert.Equal(fame + 10f, Configure.GetFloat("Character.Fame"));
			Assert.Equal(2, Configure.GetInt("Quest.Current.Id"));
			Assert.Equal("Buy 5 Ice Packs.", Text("QuestName"));
			Assert.False(Quests.IsCompleted);
		}

		static void SetQuest(string key, object target)
		{
			Dictionary<string, object> quest = new Dictionary<string, object>();
			quest["id"] = 9;
			quest["name"] = "@";
			quest["money"] = 0;
			quest["fame"] = 0;
			quest["req_key"] = key;
			quest["req_value"] = target;
			Quests.Current = quest;
		}

		[Fact]
		public void QuestTargetsNumericBooleanAndTitle()
		{
			Night();
			Do("wait 2");

			// A number counts on from what is logged when the quest is set.
			Log.SetInt("ReferToDoctor", 4);
			SetQuest("ReferToDoctor", 2);
			Assert.Equal(6, Configure.GetInt("Quest.Observe.Value"));
			Log.Increase("ReferToDoctor");
			Assert.False(Quests.IsCompleted);
			Log.Increase("ReferToDoctor");
			Assert.True(Quests.IsCompleted);

			// A boolean must be logged as the target.
			SetQuest("Tutorial.Finished", false);
			Assert.False(Quests.IsCompleted);
			Log.SetBool("Tutorial.Finished", true);
			Assert.False(Quests.IsCompleted);
			Log.SetBool("Tutorial.Finished", false);
			Assert.True(Quests.IsCompleted);

			// A title is met at the level that first bears it.
			SetQuest("ObtainTitle", "Junior Doctor");
			while (FameManager.Level < 5)
			{
				Apps.Fame.EarnFor(EarnType.GENERIC, Apps.Fame.EarnForNextValue + 1);
			}
			Log.SetString("ObtainTitle", "Intern");
			Assert.False(Quests.IsCompleted);
			Apps.Fame.EarnFor(EarnType.GENERIC, Apps.Fame.EarnForNextValue + 1);
			Assert.True(Quests.IsCompleted);
		}

		[Fact]
		public void AwardEarnedAfterTheSummaryPlaysItsComicAndTheLastTheEnding()
		{
			// The medal shows the first award's conditions, ticked when met.
			NewGame();
			Log.SetInt("PatientsTreated.Treated", 10);
			Do("click QuestMenu", "wait 2", "click Medals", "wait 2");
			Assert.Equal("Have 3 rooms working", Text("AwardCondition1"));
			Assert.Null(Find("AwardTick1"));
			Assert.NotNull(Find("AwardTick2"));
			Assert.Null(Find("AwardCondition3"));
			Do("click AwardClose", "wait 1");

			Do("click PlayButton", "wait 5");
			Log.SetInt("RoomWorking.Count", 3);
			EndDay();
			Do("wait 3", "click SummaryMenu2", "wait 2");
			Assert.Equal(State.Type.AWARD_COMIC_PHASE, State.Current);
			Assert.Equal(1, Log.GetInt("Award.Level"));
			Do("click AwardPanel1", "wait 2", "click AwardPanel2", "wait 5");
			Assert.Null(Find("AwardComic1"));
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);
			Assert.Equal("mgui_medal1_001", Find("Medal1").GetComponent<UISprite>().spriteName);

			// Back after the fourth award, the title moved on past Consultant, the fifth's goals met: its comic, the ending, the night.
			Log.SetInt("Award.Level", 4);
			Configure.SetInt("Character.Level", 36);
			Configure.Flush();
			Continue();
			OpenDay(false);
			Log.SetInt("RoomWorking.Count", 10);
			EndDay();
			Do("wait 3", "click SummaryMenu2", "wait 2", "click AwardPanel1", "wait 2", "click AwardPanel2", "wait 5");
			Assert.Equal(State.Type.ENDING_COMIC_PHASE, State.Current);
			Assert.Equal(5, Log.GetInt("Award.Level"));
			Do("click EndingPanel1", "wait 2", "click EndingPanel2", "wait 5");
			Assert.Null(Find("EndingCutSceneMgr"));
			Assert.Equal(State.Type.BUILDING_PHASE, State.Current);
		}

		[Fact]
		public void StatisticsOpenOnceTheFilingRoomWorks()
		{
			Night();
			Do("wait 2", "click Statistic", "wait 1");
			Assert.Equal("Filing Room not built.", Text("FeedText"));
			Assert.Null(Find("StatisticsMenu"));

			// The Filing Room, bought at level 2, works after a day.
			Apps.Money.EarnFor(EarnType.GENERIC, 100);
			Apps.Fame.EarnFor(EarnType.GENERIC, Apps.Fame.EarnForNextValue + 1);
			Apps.Fame.ResetAfterLevelGain();
			Do("click Buyspace", "wait 2", "click AdminTab", "wait 2", "click BuildingIcon", "wait 1", "click Buy", "wait 2");
			Do("click PlayButton", "wait 5");
			SummaryData.MoneyEarn = 70f;
			EndDay();
			Do("wait 3", "click SummaryMenu2", "wait 8");
			Configure.SetFloat("Bonus.Correct.Money", 0.5f);

			Do("click Statistic", "wait 3");
			Assert.NotNull(Find("StatisticsMenu"));
			Assert.Equal("1", Text("DaysPlayed"));
			Assert.Equal("3", Text("TotalRooms"));
			Assert.Equal("70", Text("HighestMoneyDaily"));
			Assert.Equal(0.5f, Find("MoneyBoost").GetComponent<UISprite>().fillAmount, 3);
			Do("click StatisticsClose", "wait 2");
			Assert.Null(Find("StatisticsMenu"));
		}

		static LogGoal Goal(LogGoal.GoalType type, string name, string goal)
		{
			LogGoal log = new LogGoal();
			log.Type = type;
			log.LogName = name;
			log.Goal = goal;
			return log;
		}

		[Fact]
		public void AwardGoalsMetOrNot()
		{
			NewGame();
			AwardManager awards = new GameObject("Awards").AddComponent<AwardManager>();
			AwardGoal award = new AwardGoal();
			award.LogGoalList = new[]
			{
				Goal(LogGoal.GoalType.INTEGER, "Cured", "3"), Goal(LogGoal.GoalType.BOOL, "Opened", "1"), Goal(LogGoal.GoalType.STRING, "Rank", "Resident"),
			};
			awards.AwardGoalList = new[] { award };

			Log.SetInt("Cured", 2);
			Log.SetBool("Opened", true);
			Log.SetString("Rank", "Intern");
			Assert.Equal(new[] { false, true, false }, awards.GetAwardConditionMet());
			Assert.False(awards.CheckRequirement());

			Log.SetInt("Cured", 4);
			Log.SetBool("Opened", false);
			Log.SetString("Rank", "Resident");
			Assert.Equal(new[] { true, false, true }, awards.GetAwardConditionMet());
			Assert.False(awards.CheckRequirement());
			Assert.Equal(0, awards.PlayerCurrAward);
		}
	}
}
