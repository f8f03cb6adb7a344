using Dranorel;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using StateType = Games.State.Type;

namespace Tests
{
	public class TutorialTests : PlayTest
	{
		static int Registries()
		{
			return Sql(PlayerDb, "SELECT id FROM rooms WHERE room_id = @0", 1).Count;
		}

		static bool TutorialShown()
		{
			return Object.FindObjectOfType(typeof(Tutorial)) != null || GameObject.Find("TutorialPopUp(Clone)") != null;
		}

		/// <summary>
		/// The arrow points at one of these; the others take no clicks or are hidden by then.
		/// </summary>
		static void ClickPointed(params string[] names)
		{
			foreach (string name in names)
			{
				Do("click " + name);
			}
		}

		[Fact]
		public void TutorialLeadsFromTheFirstEntryThroughTwoPatientsToTheSummaryAndLeaves()
		{
			NewGame("Alice", true);
			Assert.Equal(StateType.TUTORIAL_BUILDING, Games.State.Current);

			// The welcome, then money, fame and the medals, whose award menu is closed again.
			Do("wait 8", "click TutorialPopUp", "click Money", "wait 5", "click Fame", "wait 5", "click Medals", "wait 1", "click AwardClose");

			// The arrows over the plots point down at them and bob toward them; pointed again, they face the new goal.
			Do("wait 2");
			TutorialPointer arrow = (TutorialPointer)Object.FindObjectOfType(typeof(TutorialPointer));
			Vector3 start = arrow.transform.position;
			Faces(Vector3.down, arrow);
			arrow.AnimationSpeed = 1f;
			Do("wait 0.5");
			arrow.AnimationSpeed = 0f;
			Assert.Equal(start.x, arrow.transform.position.x, 3);
			Assert.True(arrow.transform.position.y < start.y);
			arrow.PointToLocation(start + Vector3.down * 9f, TutorialPointer.PointingLocation.WEST, -15f, 9f);
			Faces(Vector3.right, arrow);
			arrow.PointToLocation(GameObject.Find("Buyspace"), -15f, 9f);
			Faces(Vector3.down, arrow);

			// A plot, the registry, its Buy: the room stands, but its insert waits for the summary.
			Do("click Buyspace", "wait 1", "click BuildingIcon", "wait 1.5", "click Buy");
			Assert.Equal(0, Registries());

			// Ten ice packs, the menu closed, Play.
			Do("wait 1", "click Restock");
			for (int i = 0; i < 10; i++)
			{
				Do("click RestockBuy");
			}
			Do("click RestockMenuClose", "wait 1", "click PlayButton");
			Assert.Equal(StateType.TUTORIAL_DIAGNOSE, Games.State.Current);

			// The first patient: the disease the arrow points at, then the ice pack.
			Do("wait 18", "click Emoticon", "wait 1");
			ClickPointed("DiseaseLeft", "DiseaseTop", "DiseaseRight");
			Do("wait 2");
			ClickPointed("Treat1Button", "Treat2Button", "Treat3Button");
			Assert.True(Apps.Instance.GetTutorial.FirstPatientDiagnosed);

			// The second patient, referred to another doctor.
			Do("wait 15", "click Emoticon", "wait 1");
			ClickPointed("DiseaseLeft", "DiseaseTop", "DiseaseRight");
			Do("wait 2", "click Treat4Button");
			Assert.True(Apps.Instance.GetTutorial.SecondPatientDianosed);
			Assert.Equal(0, Registries());

			// The day runs out; at the summary the registry's insert runs and the key is set.
			Do("wait 60");
			Assert.Equal(StateType.SUMMARY, Games.State.Current);
			Assert.Equal(1, Registries());
			Assert.True(Configure.GetBool("Tutorial.Key"));

			// Its last pop-up tapped, the tutorial leaves.
			Do("wait 8", "click TutorialPopUp", "wait 1");
			Assert.False(TutorialShown());

			// The next day as usual: the summary and the quest card tapped, Play, patients come.
			Do("click SummaryMenu2", "wait 3", "click QuestMenu", "wait 3", "click PlayButton", "wait 15");
			Assert.Equal(StateType.DIAGNOSE_PHASE, Games.State.Current);
			Assert.True(SummaryData.MostPatientVisited > 0);
			Assert.False(TutorialShown());

			// The key was saved: the next launch opens the hospital with the registry, without the tutorial.
			Continue();
			Assert.NotEqual(StateType.TUTORIAL_BUILDING, Games.State.Current);
			Assert.False(TutorialShown());
			Assert.Equal(1, Registries());
		}

		static void Faces(Vector3 direction, TutorialPointer arrow)
		{
			Assert.True(Vector3.Distance(direction, arrow.transform.up) < 0.001f, arrow.transform.up.ToString());
		}

		[Fact]
		public void SkippedTutorialStaysOff()
		{
			NewGame("Bob", false);
			Assert.NotEqual(StateType.TUTORIAL_BUILDING, Games.State.Current);
			Assert.False(TutorialShown());
			Assert.Null(Apps.Instance.GetTutorial);

			Continue();
			Assert.False(TutorialShown());
			Assert.Null(Apps.Instance.GetTutorial);
		}
	}
}
