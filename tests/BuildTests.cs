using System.IO;
using System.Linq;
using Dranorel;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The night's spending: building rooms on the plots and restocking treatment items.
	/// </summary>
	public class BuildTests : PlayTest
	{
		static string Feed
		{
			get { return Apps.Feed.DescriptionLabel.text; }
		}

		static BuildingMenuController Building
		{
			get { return Apps.Menu.BuildingMenuObject; }
		}

		static RestockMenuIcon Item(string name)
		{
			return Apps.Menu.RestockMenuObject.GridContainer.GetComponentsInChildren<RestockMenuIcon>().First(icon => icon.Name == name);
		}

		static RoomController Room(string name)
		{
			return Rooms.Grid.Content.Values.Select(go => go.GetComponent<RoomController>()).First(room => room.RoomName == name);
		}

		[Fact]
		public void BuyingARoomOnAPlotBuildsItAndClosesTheMenu()
		{
			Night();
			Do("click Buyspace");
			Assert.True(Building.gameObject.activeSelf);
			Assert.Equal("Diagnosis", Building.Title.text);
			// The diagnosis rooms: the Registry at level 1, the rest locked and showing their level.
			Assert.Equal(new[] { "Registry", "Level 2", "Level 3", "Level 4", "Level 6" },
				Building.RoomLists.GridContainer.GetComponentsInChildren<BuildingMenuIconContainer>().Select(icon => icon.Label.text));

			Do("click BuildingIcon#1");
			Assert.Equal("Registry", Building.RoomInformation.NameLabel.text);
			Assert.Equal("300", Building.RoomInformation.CostLabel.text);

			Do("click Buy");
			Assert.Equal(200f, Apps.Money.Current);
			Assert.False(Building.gameObject.activeSelf);
			Assert.Single(Sql(PlayerDb, "SELECT name FROM rooms WHERE name = @0", "Registry"));
			// The Registry takes no days: it works at once, beside the reception and the office.
			RoomController registry = Room("Registry");
			Assert.Equal(RoomController.State.Working, registry.Status);
			Assert.Equal(3, Log.GetInt("RoomWorking.Count"));
			// A plot opens above it.
			Assert.True(Rooms.Grid.ContainsKey(new Vector2(registry.Grid.x, registry.Grid.y + 1f)));
		}

		[Fact]
		public void RoomMenuChecksLevelMoneyAndDiscountAndClosesAfterItsSlide()
		{
			Night();
			Do("click Buyspace", "click BuildingMenuClose");
			// The close button waits for the menu's slide to finish.
			Assert.True(Building.gameObject.activeSelf);

			Do("click BuildingIcon#2");
			Assert.Equal("Room unlocked at level 2", Feed);
			Assert.False(Building.InformationIsDisplay);

			// Too little money: the Buy button refuses.
			Apps.Money.EarnFor(EarnType.BUY_ROOM, -250f);
			Do("click BuildingIcon#1", "click Buy");
			Assert.Equal("Insufficient funds", Feed);
			Assert.Equal(250f, Apps.Money.Current);
			Assert.True(Building.gameObject.activeSelf);

			// The buying bonus takes its share off the cost, checked when the room is shown again.
			Configure.SetFloat("Bonus.Buying.Money", 0.5f);
			Do("click RoomInfoBack", "click BuildingIcon#1");
			Assert.Equal("150", Building.RoomInformation.CostLabel.text);
			Do("wait 1", "click BuildingMenuClose");
			Assert.False(Building.gameObject.activeSelf);

			// Money equal to the cost is enough.
			Apps.Money.EarnFor(EarnType.BUY_ROOM, -100f);
			Do("click Buyspace", "click BuildingIcon#1", "click Buy");
			Assert.Equal(0f, Apps.Money.Current);
			Assert.Equal(RoomController.State.Working, Room("Registry").Status);
		}

		[Fact]
		public void TheListShowsAndHidesAtOnceAndTheRoomCardSwingsToRest()
		{
			Night();
			Do("click Buyspace", "wait 1", "click BuildingIcon#1");
			BMListIconCollection list = Building.RoomLists;
			// Shown at once while it fades out, the list stays, in full; hidden at once while it fades in, it stays hidden.
			list.SetActive(true, true);
			Do("wait 10");
			Assert.True(list.GridContainer.gameObject.activeSelf);
			Assert.Equal(1f, list.GridContainer.panel.alpha);
			list.SetActive(true);
			list.SetActive(false, true);
			Do("wait 1");
			Assert.False(list.GridContainer.gameObject.activeSelf);

			// The room card's swing comes to rest when stopped, and swings again when played.
			Swing swing = Building.RoomInformation.Swinger;
			swing.Stop();
			for (int i = 0; i < 5; i++)
			{
				Do("wait 0.5");
				Assert.Equal(0f, swing.transform.localRotation.z);
			}
			swing.Play();
			Do("wait 0.2");
			Assert.NotEqual(0f, swing.transform.localRotation.z);
		}

		[Fact]
		public void ARoomWorksAfterItsDaysOfConstruction()
		{
			Night();
			// A level 4 doctor with the Accounts Office's price: two days to build, a bonus when it works.
			Configure.SetInt("Character.Level", 4);
			Configure.SetFloat("Timer.DayPerSeconds", 20f);
			Apps.Money.EarnFor(EarnType.GENERIC, 1000f);
			Do("click Buyspace", "click AdminTab", "click BuildingIcon#3", "click Buy");
			Assert.Equal("Accounts Office", Building.RoomInformation.NameLabel.text);
			RoomController office = Room("Accounts Office");
			Assert.Equal(RoomController.State.Constructing, office.Status);
			Assert.Equal("2 Days\nRemaining", office.ConstructionSign.text);
			Assert.Single(Apps.Game.TargetPanel.GetComponentsInChildren<ConstructionWorker>());

			for (int day = 1; day <= 2; day++)
			{
				Do("click PlayButton", "wait 25");
				Assert.Equal(Games.State.Type.SUMMARY, Games.State.Current);
				Assert.Equal(RoomController.State.Constructing, office.Status);
				Do("wait 5", "click SummaryMenu2", "wait 5");
				Assert.Equal(Games.State.Type.BUILDING_PHASE, Games.State.Current);
			}
			// At the second summary the camera flew over and the room opened.
			Assert.Equal(RoomController.State.Working, office.Status);
			Assert.Empty(Apps.Game.TargetPanel.GetComponentsInChildren<ConstructionWorker>());
			Assert.Equal(3, Log.GetInt("RoomWorking.Count"));
			Assert.Equal(0.1f, Configure.GetFloat("Bonus.Correct.Money"), 4);
		}

		[Fact]
		public void RestockingBuysATreatmentAndClosingSaves()
		{
			Night();
			Do("click Restock");
			RestockMenuIcon icePack = Item("Ice Pack");
			Assert.Equal("$ 10", icePack.CostLabel.text);
			Assert.Equal("x0", icePack.Label.text);

			Do("click RestockBuy#1");
			Assert.Equal(490f, Apps.Money.Current);
			Assert.Equal("x1", icePack.Label.text);
			Assert.Equal(1, Log.GetInt("TreatmentItemPurchase.IcePack"));

			Do("wait 1", "click RestockMenuClose");
			Assert.False(Apps.Menu.RestockMenuObject.gameObject.activeSelf);
			string saved = File.ReadAllText(Directory.GetFiles(Folder, "Settings.json", SearchOption.AllDirectories).Single());
			Assert.Contains("\"Log.TreatmentItemPurchase.IcePack\": 1", saved);
		}

		[Fact]
		public void RestockChecksDiscountMoneyStockCapAndLevel()
		{
			Night();
			// Each discount truncates: 10 less a quarter is 7, less half is 3.
			Configure.SetFloat("Bonus.Buying.MoneyIcePack", 0.25f);
			Configure.SetFloat("Bonus.Buying.Money", 0.5f);
			Configure.SetInt("Items.Max.1", 2);
			Do("click Restock");
			RestockMenuIcon icePack = Item("Ice Pack");
			Assert.Equal("$ 3", icePack.CostLabel.text);

			// The money must be above the cost.
			Apps.Money.EarnFor(EarnType.BUY_ROOM, -497f);
			Do("click RestockBuy#1");
			Assert.Equal("Insufficient fund.", Feed);
			Assert.Equal("x0", icePack.Label.text);

			// Reopened with more money, it sells up to the stock cap.
			Apps.Money.EarnFor(EarnType.GENERIC, 4f);
			Do("wait 1", "click RestockMenuClose", "click Restock");
			Do("click RestockBuy#1", "click RestockBuy#1", "click RestockBuy#1");
			Assert.Equal("Maximum capacity for items to be stocked.", Feed);
			Assert.Equal("x2", icePack.Label.text);
			Assert.Equal(1f, Apps.Money.Current);

			// A treatment above the doctor's level shows the level it opens at and sells nothing.
			RestockMenuIcon painkillers = Item("Painkillers");
			Assert.True(painkillers.IsLocked);
			Assert.Equal("Level 2", painkillers.Label.text);
			Do("click RestockItem#2");
			Assert.Equal("Requires Level 2 to unlock", Feed);
		}
	}
}
