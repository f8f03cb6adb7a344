using System;
using System.Collections.Generic;
using System.Reflection;
using Dranorel;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The two jobs a working room starts: the VIP patient (VIP Suite) and the mania rush (Ambulance Dispatch).
	/// </summary>
	public class VipManiaTests : PlayTest
	{
		// The vips rows of game.sql: fame and money boosts by name.
		static readonly Dictionary<string, float[]> Vips = new Dictionary<string, float[]>
		{
			{ "Tycoon", new[] { 0.1f, 0.3f } },
			{ "Diva", new[] { 0.3f, 0.1f } },
		};

		/// <summary>
		/// A new game whose player DB holds the room as RoomManager's INSERT stores it, built (no days left);
		/// then the game is started again and continued, into the night before the first day.
		/// </summary>
		void ContinueWithRoom(string name, int roomId, int abilityId)
		{
			NewGame();
			Sql(PlayerDb, "INSERT INTO rooms (name,x,y,ttl,created,room_id,ability_id,feed, color_id, image)" +
				" VALUES (@0,@1,@2,@3,@4,@5,@6,@7,@8,@9)", name, 2, 0, 0, 0, roomId, abilityId, "", 0, "");
			Continue();
			Do("click QuestMenu");
			Assert.Equal(Games.State.Type.BUILDING_PHASE, Games.State.Current);
		}

		/// <summary>
		/// Waits a second at a time, at most limit seconds, until done holds.
		/// </summary>
		static void WaitUntil(Func<bool> done, int limit = 70)
		{
			for (int i = 0; i < limit && !done(); i++)
			{
				Do("wait 1");
			}
			Assert.True(done());
		}

		/// <summary>
		/// Taps the patient until it takes the tap (it must have walked in), then picks its disease.
		/// </summary>
		static void Diagnose(string patient, string disease)
		{
			WaitUntil(delegate { Do("click " + patient); return Shown("DiseaseTop"); }, 30);
			foreach (string choice in new[] { "DiseaseLeft", "DiseaseTop", "DiseaseRight" })
			{
				if (Text(choice + "Name") == disease)
				{
					Do("click " + choice);
					return;
				}
			}
			Assert.Fail(disease + " is not offered");
		}

		static void Treat(string item)
		{
			Do("wait 3");
			int i = Array.FindIndex(new[] { 1, 2, 3 }, delegate(int n) { return Text("Treat" + n + "Name") == item; });
			Do("click Treat" + (i + 1) + "Button", "wait 3");
		}

		static object Call(object target, string method)
		{
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
		}

		[Fact]
		public void VipComesEarlyAndItsBoostsRaiseEarningsTillTheDayEnds()
		{
			ContinueWithRoom("VIP Suite", 20, 5);
			Assert.True(Configure.GetBool("Vip.SpawnFlag"));

			// Patients wait the whole day, so one that came before the VIP is still there after it.
			Configure.SetFloat("Bonus.Patient.Time", 60f);
			// A level-1 hospital sees only Ankle Sprain (money 20), which an Ice Pack treats: two are bought tonight.
			Do("click Restock", "click RestockBuy", "click RestockBuy", "click RestockMenuClose", "wait 1", "click PlayButton");
			WaitUntil(delegate { return Shown("Vip(Clone)"); });
			Vip vip = GameObject.Find("Vip(Clone)").GetComponent<Vip>();
			float[] boost = Vips[vip.Name];

			Diagnose("Vip", vip._patientData.DiseaseName);
			Treat("Ice Pack");
			Assert.Equal(boost[0], Configure.GetFloat("Vip.Boost.Fame"));
			Assert.Equal(boost[1], Configure.GetFloat("Vip.Boost.Money"));
			Assert.Equal(0, Configure.GetInt("Vip.Boost.Duration"));
			Assert.Equal("VIP boost +" + Math.Round(boost[0] * 100) + "%", Text("FameVipBoost"));
			Assert.Equal("VIP boost +" + Math.Round(boost[1] * 100) + "%", Text("MoneyVipBoost"));
			Assert.True(Shown("MoneyGlow") && Shown("FameGlow"));

			// The next patient's earnings carry the boost, before the combo multiplier.
			float money = Apps.Money.Current;
			float combo = Apps.Money.MultiplierBonus;
			Diagnose("Patient", "Ankle Sprain");
			Assert.Equal(20f * (1f + boost[1]) * combo, Apps.Money.Current - money, 2);
			Treat("Ice Pack");

			// A duration of 0 lasts the rest of the day.
			WaitUntil(delegate { return Games.State.Current == Games.State.Type.SUMMARY; });
			Assert.False(Configure.HasKey("Vip.Boost.Money") || Configure.HasKey("Vip.Boost.Fame") || Configure.HasKey("Vip.Boost.Duration"));
			Assert.False(Shown("MoneyVipBoost") || Shown("FameVipBoost") || Shown("MoneyGlow") || Shown("FameGlow"));
		}

		[Fact]
		public void AmbulanceDispatchBringsARushAndItsFeeIsPaidDaily()
		{
			List<string> feed = new List<string>();
			Action<UILabel> listen = delegate(UILabel label) { feed.Add(label.text); };
			UILabel.TextChanged += listen;
			try
			{
				ContinueWithRoom("Ambulance Dispatch", 48, 14);
				Do("click Emergency", "click ManiaAdd", "click ManiaAdd", "click ManiaDisable", "click ManiaEnable");
				Assert.Equal("$ 300", Text("OperatingCost"));
				Do("click ManiaClose");
				Assert.False(Shown("ManiaMenu(Clone)"));
				Assert.Equal(300, Configure.GetInt("Mania.Investment"));
				Assert.True(Configure.GetBool("Mania.Flag"));

				// The first day after the room works always brings the rush.
				Do("click PlayButton");
				Assert.Equal(200f, Apps.Money.Current);
				int visited = SummaryData.MostPatientVisited;
				WaitUntil(delegate { return Shown("ManiaAlertPopDown"); }, 40);
				WaitUntil(delegate { return Games.State.Current == Games.State.Type.SUMMARY; });
				// Four patients and one for each half of the three working rooms, and the ten of the rush.
				Assert.Equal(visited + 5 + 10, SummaryData.MostPatientVisited);

				// 200 does not pay for 300: the service switches off.
				WaitUntil(delegate { Do("click SummaryMenu2"); return Games.State.Current == Games.State.Type.BUILDING_PHASE; }, 10);
				Do("click PlayButton", "wait 1");
				Assert.Equal(200f, Apps.Money.Current);
				Assert.False(Configure.GetBool("Mania.Flag"));
				Assert.True(Shown("InsufficientPopDown"));
				Do("wait 5");
				Assert.Contains(feed, delegate(string text) { return text.Contains("funds for ambulance dispatch room."); });
			}
			finally
			{
				UILabel.TextChanged -= listen;
			}
		}

		[Fact]
		public void VipSpawnDayFollowsTheRoomsAndBoostsExpireAfterTheirDays()
		{
			NewGame();
			GameManager game = Apps.Game;

			// Each VIP room takes a day off the 7 to 9 days' wait, both ends included.
			Configure.SetInt("Vip.NumVipRoom", 2);
			HashSet<int> days = new HashSet<int>();
			for (int i = 0; i < 200; i++)
			{
				game.ResetVipDayToSpawn();
				days.Add(Configure.GetInt("Vip.DayToSpawn"));
			}
			Assert.Equal(new HashSet<int> { 5, 6, 7 }, days);
			Assert.Equal(0, Configure.GetInt("Vip.DaysPass"));

			// The VIP is due on its day, and the wait starts again.
			Configure.SetInt("Vip.NumVipRoom", 1);
			Configure.SetInt("Vip.DayToSpawn", 3);
			Configure.SetBool("Vip.SpawnFlag", false);
			Call(game, "UpdateVipDayPass");
			Call(game, "UpdateVipDayPass");
			Assert.Equal(2, Configure.GetInt("Vip.DaysPass"));
			Assert.False(Configure.GetBool("Vip.SpawnFlag"));
			Call(game, "UpdateVipDayPass");
			Assert.True(Configure.GetBool("Vip.SpawnFlag"));
			Assert.Equal(0, Configure.GetInt("Vip.DaysPass"));
			Assert.InRange(Configure.GetInt("Vip.DayToSpawn"), 6, 8);

			// Without a VIP room no days are counted.
			Configure.DeleteKey("Vip.NumVipRoom");
			Call(game, "UpdateVipDayPass");
			Assert.Equal(0, Configure.GetInt("Vip.DaysPass"));

			// A boost of duration 1 lasts through two day ends' counts: one more day, then it is gone.
			Configure.SetFloat("Vip.Boost.Money", 0.3f);
			Configure.SetInt("Vip.Boost.Duration", 1);
			Apps.Money.ActivateVipMultiplierLabel(0.3f);
			Transform label = Apps.Money.VipMultiplierLabel.transform;
			Do("wait 0.2");
			Call(game, "UpdateVipBoostPass");
			Assert.Equal(0, Configure.GetInt("Vip.Boost.Duration"));
			Assert.True(Configure.HasKey("Vip.Boost.Money") && Shown("MoneyVipBoost"));
			Call(game, "UpdateVipBoostPass");
			Assert.False(Configure.HasKey("Vip.Boost.Money") || Configure.HasKey("Vip.Boost.Duration") || Shown("MoneyVipBoost"));
			// Its label, put away while pumping, is back at its size, and pumps again for the next boost.
			Assert.Equal(Vector3.one, label.localScale);
			Apps.Money.ActivateVipMultiplierLabel(0.1f);
			Do("wait 0.2");
			Assert.True(label.localScale.x > 1f);
		}

		static void Banner(BonusMultiplierMotor.BonusMultiplierState state, BonusMultiplierMotor.Type type)
		{
			Dranorel.Event.NamedDispatcher<BonusMultiplierMotor.BonusMultiplierState, string, BonusMultiplierMotor.Type>.Broadcast(
				Dranorel.Event.Name.PlayBonusMultiplier, state, " Combo x2 (+20%)", type);
		}

		[Fact]
		public void EachComboBannerGoesBackOnlyForItsOwnType()
		{
			Night();
			Transform money = GameObject.Find("MoneyCombo").transform;
			Transform fame = GameObject.Find("FameCombo").transform;
			Vector3 home = money.position;
			Banner(BonusMultiplierMotor.BonusMultiplierState.Activate, BonusMultiplierMotor.Type.Fame);
			Banner(BonusMultiplierMotor.BonusMultiplierState.Activate, BonusMultiplierMotor.Type.Money);
			Do("wait 4");
			Assert.NotEqual(home.x, money.position.x);
			Vector3 shown = fame.position;

			Banner(BonusMultiplierMotor.BonusMultiplierState.Deactivate, BonusMultiplierMotor.Type.Money);
			Do("wait 3");
			Assert.Equal(home, money.position);
			Assert.Equal(shown, fame.position);
		}

		[Fact]
		public void InvestmentMovesInStepsOfAHundredUpToTheGarages()
		{
			Night();
			Apps.RoomMenu.AbilityActivate(14);
			Do("wait 1");
			ManiaView view = GameObject.Find("ManiaMenu(Clone)").GetComponent<ManiaView>();
			Func<int> open = delegate { return view.GarageDoorList.FindAll(delegate(Garage g) { return g.IsOpen; }).Count; };

			// Switched off, the steps do nothing.
			Do("click ManiaAdd");
			Assert.Equal("0", Text("OperatingAmbulances"));
			Assert.Equal(0, open());

			Do("click ManiaEnable");
			Assert.Equal("$ 100", Text("OperatingCost"));
			Do("click ManiaAdd", "click ManiaAdd", "click ManiaAdd", "click ManiaAdd", "click ManiaAdd");
			Assert.Equal("5", Text("OperatingAmbulances"));
			Assert.Equal("$ 500", Text("OperatingCost"));
			Assert.Equal(5, open());
			Do("click ManiaReduce", "click ManiaReduce", "click ManiaReduce", "click ManiaReduce", "click ManiaReduce");
			Assert.Equal("$ 100", Text("OperatingCost"));
			Assert.Equal(1, open());

			// Close saves the investment and its chance, log base 1000 of investment / 50.
			Do("click ManiaAdd", "click ManiaClose");
			Assert.Equal(200, Configure.GetInt("Mania.Investment"));
			Assert.Equal(Mathf.Log(4f, 1000f), Configure.GetFloat("Mania.Chance"), 4);
			Assert.True(Configure.GetBool("Mania.Flag"));
		}

		[Fact]
		public void DailyFeeIsRefusedOnShortMoney()
		{
			NewGame();
			GameManager game = Apps.Game;
			Configure.SetBool("Mania.Flag", true);
			Configure.SetInt("Mania.Investment", 300);

			// Exactly enough pays.
			Apps.Money.Current = 300f;
			game.CheckAutoRoomCost();
			Assert.Equal(0f, Apps.Money.Current);
			Assert.True(Configure.GetBool("Mania.Flag"));

			// Short: nothing is paid, the alert pops down and the service switches off.
			Apps.Money.Current = 299f;
			game.CheckAutoRoomCost();
			Do("wait 1");
			Assert.Equal(299f, Apps.Money.Current);
			Assert.False(Configure.GetBool("Mania.Flag"));
			Assert.True(Shown("InsufficientPopDown"));

			// Switched off, no fee is taken.
			Apps.Money.Current = 1000f;
			game.CheckAutoRoomCost();
			Assert.Equal(1000f, Apps.Money.Current);
		}
	}
}
