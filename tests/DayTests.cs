using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Dranorel.Event;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using StateType = Games.State.Type;

namespace Tests
{
	/// <summary>
	/// The game scene's day: the hospital loads, the day opens, pauses and ends, people come and go, taps and the
	/// ticker show their lines.
	/// </summary>
	public class DayTests : PlayTest
	{
		static string Text(string name)
		{
			GameObject go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<UILabel>().text;
		}

		/// <summary>
		/// A new game: the quest card shows first and a click puts it away, leaving the night before the first day.
		/// </summary>
		void Enter(float dayInSeconds = 60f)
		{
			NewGame();
			Configure.SetFloat("Timer.DayPerSeconds", dayInSeconds);
			Do("click QuestMenu");
			Assert.Equal(StateType.BUILDING_PHASE, Games.State.Current);
		}

		[Fact]
		public void LoadingBuildsTheHospitalFromTheProfile()
		{
			NewGame();
			// A built registry and a triage room two days from done, as bought on day 0 of this profile.
			WSql.ExecUser("INSERT INTO rooms (name,x,y,ttl,created,room_id,ability_id,feed,color_id,image) VALUES "
				+ "('Registry',2,0,0,0,1,0,'The registry keeps every patient record.',1,'icn_eff_symptom_2731x1536'), "
				+ "('Triage Room',0,1,2,0,2,0,'Nurses check every patient here first.',2,'icn_eff_symptom_2731x1536')");
			Configure.SetInt("Character.Money", 1234);
			Configure.Flush();
			Do("click QuestMenu", "click Options", "click MainMenu", "wait 1", "click Play", "wait 2");
			Assert.Equal(Apps.LoadSceneName, Application.loadedLevelName);

			// The working rooms and the one under construction, each where the profile put it.
			Assert.Equal(new[] { "Doctor's Room", "Reception", "Registry" }, Rooms.WorkingRooms.Select(r => r.RoomName).OrderBy(n => n));
			RoomController triage = Assert.Single(Rooms.ConstructRooms);
			Assert.Equal("Triage Room", triage.RoomName);
			Assert.Equal(new Vector2(0f, 1f), triage.Grid);
			Assert.Equal(RoomController.State.Constructing, triage.Status);
			// Plots to buy beside the rooms, and the spawner found.
			Assert.NotNull(GameObject.Find("RoomCollection/(3.0, 0.0)/Buyspace"));
			Assert.NotNull(Apps.Game._spawner);
			Assert.Equal("1234", Text("MoneyLabel"));
			Assert.Equal("1", Text("LevelLabel"));
		}
	}
}
