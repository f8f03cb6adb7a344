using UnityEngine;

namespace Host
{
	/// <summary>
	/// The five awards, as the AwardManager's inspector holds them: each a set of log goals and the comic that
	/// plays when they are met. After the fifth the ending comic plays.
	/// </summary>
	static class Awards
	{
		// Log name, type, goal, the condition the award menu shows, and the log's prefix when it is not "Log".
		static readonly string[][][] Conditions =
		{
			new[] { new[] { "RoomWorking.Count", "INTEGER", "3", "Have 3 rooms working" }, new[] { "PatientsTreated.Treated", "INTEGER", "10", "Treat 10 patients" } },
			new[] { new[] { "RoomWorking.Count", "INTEGER", "5", "Have 5 rooms working" }, new[] { "PatientsTreated.Treated", "INTEGER", "40", "Treat 40 patients" } },
			new[] { new[] { "Level", "INTEGER", "11", "Reach level 11 (Resident)", "Character" }, new[] { "RoomWorking.Count", "INTEGER", "7", "Have 7 rooms working" } },
			new[] { new[] { "PatientsTreated.Treated", "INTEGER", "150", "Treat 150 patients" }, new[] { "VIPTreated.VIP", "INTEGER", "5", "Treat 5 VIPs" } },
			new[] { new[] { "Level", "INTEGER", "31", "Reach level 31 (Consultant)", "Character" }, new[] { "RoomWorking.Count", "INTEGER", "10", "Have 10 rooms working" } },
		};

		public static AwardGoal[] Goals()
		{
			AwardGoal[] goals = new AwardGoal[Conditions.Length];
			for (int i = 0; i < goals.Length; i++)
			{
				AwardGoal goal = new AwardGoal();
				goal.LogGoalList = new LogGoal[Conditions[i].Length];
				for (int j = 0; j < goal.LogGoalList.Length; j++)
				{
					string[] c = Conditions[i][j];
					LogGoal log = new LogGoal();
					log.LogName = c[0];
					log.Type = (LogGoal.GoalType)System.Enum.Parse(typeof(LogGoal.GoalType), c[1]);
					log.Goal = c[2];
					log.AwardConditionPromptPopDown = c[3];
					log.LogPrefix = c.Length > 4 ? c[4] : log.LogPrefix;
					goal.LogGoalList[j] = log;
				}
				goal.AwardCutSceneMgrPrefab = Comic(i + 1);
				goals[i] = goal;
			}
			return goals;
		}

		/// <summary>
		/// Two comic panels, then the medal flies to its place on the medal bar.
		/// </summary>
		static AwardCutSceneManager Comic(int award)
		{
			using (Engine.PrefabScope())
			{
				AwardCutSceneManager comic = Make.Add<AwardCutSceneManager>("AwardComic" + award, (GameObject)null);
				comic.MedalSprite = Make.Sprite("AwardMedal", comic, 120f, 120f).gameObject.At(0f, 0f, -5f);
				comic.RetroLight = Make.Sprite("AwardRetroLight", comic, 400f, 400f).At(0f, 0f, -4f);
				comic.CutScenePrefab = new CutSceneController[2];
				for (int i = 0; i < comic.CutScenePrefab.Length; i++)
				{
					AwardCutSceneController controller = Make.ComicPanel<AwardCutSceneController>("AwardPanel" + (i + 1));
					controller.gameObject.AddComponent<Renderer>();
					controller.FadeIn = i == comic.CutScenePrefab.Length - 1;
					comic.CutScenePrefab[i] = controller;
				}
				return comic;
			}
		}

		/// <summary>
		/// The ending comic, after the last award.
		/// </summary>
		public static GameObject Ending()
		{
			EndingCutSceneManager ending = Make.Add<EndingCutSceneManager>("EndingCutSceneMgr", (GameObject)null);
			ending.CutScenePrefab = new CutSceneController[2];
			for (int i = 0; i < ending.CutScenePrefab.Length; i++)
			{
				EndingCutSceneController controller = Make.ComicPanel<EndingCutSceneController>("EndingPanel" + (i + 1));
				controller.gameObject.AddComponent<Renderer>();
				controller.EndingLabel1 = Make.Label("EndingLabel1", controller, 600f).gameObject.At(0f, 200f, -1f);
				Make.Box(controller.EndingLabel1, 600f, 60f);
				controller.EndingLabel2 = Make.Label("EndingLabel2", controller, 600f).gameObject.At(0f, -200f, -1f);
				Make.Box(controller.EndingLabel2, 600f, 60f);
				ending.CutScenePrefab[i] = controller;
			}
			return ending.gameObject;
		}

		/// <summary>
		/// The award menu that drops below the medal bar: the next award's conditions, ticked when met.
		/// </summary>
		public static GameObject Menu()
		{
			AwardMenuController menu = Make.Add<AwardMenuController>("AwardMenu", (GameObject)null);
			menu.LabelDoctorName = Make.Label("AwardDoctorName", menu, 300f).At(0f, 120f);
			menu.CloseButton = Make.Sprite("AwardClose", menu, 60f, 60f).At(170f, 120f, -1f);
			Make.Box(menu.CloseButton, 60f, 60f);
			menu.awardConditionList = new AwardConditionObject[3];
			for (int i = 0; i < menu.awardConditionList.Length; i++)
			{
				AwardConditionObject row = new AwardConditionObject();
				float y = 50f - 60f * i;
				row.AwardConditionLabel = Make.Label("AwardCondition" + (i + 1), menu, 300f).At(20f, y);
				row.Checkbox = Make.Sprite("AwardCheckbox" + (i + 1), menu, 30f, 30f).At(-160f, y);
				row.Tick = Make.Sprite("AwardTick" + (i + 1), row.Checkbox, 30f, 30f).At(0f, 0f, -1f);
				menu.awardConditionList[i] = row;
			}
			return menu.gameObject;
		}
	}
}
