/*
 * Tests the event dispatchers, the Configure settings store, the grid, the caches, model lookup,
 * value conversion and string helpers, most of them through static state shared by the whole
 * program. xUnit builds a new instance of a test class for each test, so the constructors clear
 * that state first and every test starts empty. ConfigureTests points both settings folders at a
 * temporary directory: a private Settings.json holds the shipped defaults, and a profile folder
 * holds the player's values. Its Dispose restores the paths, reloads Configure and deletes the
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine, the dispatchers and Configure are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class DispatcherTests
	{
		/// <summary>
		/// Without this reset, a listener added in an earlier test would still receive this test's
		/// broadcasts.
		/// </summary>
		public DispatcherTests()
		{
			Engine.Clear();
			NamedDispatcher.Clear();
		}

		class Counter
		{
			public List<int> Got = new List<int>();
			public void OnTick(int n) { Got.Add(n); }
		}

		class TickListener : MonoBehaviour
		{
			public int Calls;
			public void OnTick() { Calls++; }
		}

		[Fact]
		public void BroadcastDeliversAtOnceAndRemovalMatchesByValue()
		{
			Counter counter = new Counter();
			NamedDispatcher<int>.AddListener(Name.TickTicked, new Callback<int>(counter.OnTick));
			// The listener has the value as soon as Broadcast returns, with no engine frame in
			// between.
			NamedDispatcher<int>.Broadcast(Name.TickTicked, 5);
			Assert.Equal(new[] { 5 }, counter.Got);

			// A new delegate over the same method and object removes the first.
			NamedDispatcher<int>.RemoveListener(Name.TickTicked, new Callback<int>(counter.OnTick));
			NamedDispatcher<int>.Broadcast(Name.TickTicked, 6);
			Assert.Equal(new[] { 5 }, counter.Got);
		}

		[Fact]
		public void ListenerRemovingItselfDoesNotStopTheOthers()
		{
			int first = 0, second = 0;
			Callback self = null;
			// self is declared as null first so the anonymous method can capture the variable and
			// remove its own delegate. So first counts only the first broadcast (1), while second
			// counts both (2).
			self = delegate { first++; NamedDispatcher.RemoveListener(Name.RoomNew, self); };
			NamedDispatcher.AddListener(Name.RoomNew, self);
			NamedDispatcher.AddListener(Name.RoomNew, delegate { second++; });
			NamedDispatcher.Broadcast(Name.RoomNew);
			NamedDispatcher.Broadcast(Name.RoomNew);
			Assert.Equal(1, first);
			Assert.Equal(2, second);
		}

		[Fact]
		public void ListenersOfDestroyedObjectsAreDropped()
		{
			TickListener listener = new GameObject("Listener").AddComponent<TickListener>();
			NamedDispatcher.AddListener(Name.CameraUpdatePosition, listener.OnTick);
			NamedDispatcher.Broadcast(Name.CameraUpdatePosition);
			Object.Destroy(listener.gameObject);
			// Destroy is deferred, so one engine frame of 0.1 s carries it out before the second
			// broadcast. The count then stays at 1.
			Engine.Frame(0.1f);
			NamedDispatcher.Broadcast(Name.CameraUpdatePosition);
			Assert.Equal(1, listener.Calls);
		}

		[Fact]
		public void DispatcherForwardsClicksAndHoversUntilRemoved()
		{
			GameObject button = new GameObject("Button");
			List<GameObject> clicked = new List<GameObject>();
			List<bool> hovered = new List<bool>();
			Callback<GameObject> onClick = delegate(GameObject go) { clicked.Add(go); };
			Dispatcher.Listen(Dranorel.Event.Input.OnClick, button, onClick, true);
			Dispatcher.Listen(Dranorel.Event.Input.OnHover, button, new Callback<GameObject, bool>(delegate(GameObject go, bool over) { hovered.Add(over); }));

			// SendMessage calls OnClick on the button's components, and the callback added by
			// Listen is reached that way.
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			button.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
			Dispatcher.Remove(Dranorel.Event.Input.OnClick, button, onClick);
			// This click comes after Remove, so clicked keeps the button only once.
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

			Assert.Equal(new[] { button }, clicked);
			Assert.Equal(new[] { true }, hovered);
			Assert.NotNull(button.GetComponent<UIButton>());
		}
	}

	public class ConfigureTests : IDisposable
	{
		string _root;
		/// <summary>
		/// Captured at construction so Dispose can put the global path back for later tests.
		/// </summary>
		string _streamingAssets = Application.streamingAssetsPath;

		public ConfigureTests()
		{
			_root = Path.Combine(Path.GetTempPath(), "configure-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(_root, "private"));
			// These are the shipped defaults that the fallback and FindKeys tests read: 60, 99,
			// and the Gauze count of 2.
			File.WriteAllText(Path.Combine(_root, "private", "Settings.json"),
				"{ \"Timer.DayPerSeconds\": 60.0, \"Items.DefaultMax\": 99, \"Log.TreatmentItemPurchase.Gauze\": 2 }");
			Application.streamingAssetsPath = Path.Combine(_root, "private");
			UseProfile("A");
		}

		public void Dispose()
		{
			// The paths are restored and Configure reloaded before the folder is deleted, so no
			// loaded settings still point into it.
			Application.streamingAssetsPath = _streamingAssets;
			Apps.Paths.Public = null;
			Configure.Reload();
			Directory.Delete(_root, true);
		}

		void UseProfile(string name)
		{
			// The profile path ends in a separator, and each profile name gets a folder of its own
			// under the root.
			Apps.Paths.Public = Path.Combine(_root, name) + "/";
			Directory.CreateDirectory(Apps.Paths.Public);
			// Reloading after the switch drops values kept in memory and reads this profile's
			// settings.
			Configure.Reload();
		}

		[Fact]
		public void ValuesKeepTheirTypeAcrossFlushAndReload()
		{
			Configure.Bootstrap();
			Configure.SetInt("Award.Level", 3);
			Configure.SetFloat("Mania.Chance", 100f);
			Configure.SetFloat("Bonus.Buying.Money", 0.1f);
			Configure.SetBool("Mania.Flag", true);
			Configure.Set("Quest.Observe.Key", "RoomWorking");
			Configure.SetArray("Folder.Rooms", new List<int> { 4, 7 });
			// Flush writes to the profile and Reload reads back from it, so the asserts check
			// types after a round trip: 3 stays an int, while 100f stays a float although it is
			// whole.
			Configure.Flush();
			Configure.Reload();

			Assert.Equal(3, Assert.IsType<int>(Configure.Get("Award.Level")));
			Assert.Equal(100f, Assert.IsType<float>(Configure.Get("Mania.Chance")));
			Assert.Equal(0.1f, Assert.IsType<float>(Configure.Get("Bonus.Buying.Money")));
			Assert.True(Assert.IsType<bool>(Configure.Get("Mania.Flag")));
			Assert.Equal("RoomWorking", Configure.Get("Quest.Observe.Key"));
			// The array comes back as a List<object> of boxed ints, not as the List<int> that was
			// set.
			Assert.Equal(new List<object> { 4, 7 }, Configure.Prefs["Folder.Rooms"] as List<object>);
			// int and float read either way
			Assert.Equal(3f, Configure.GetFloat("Award.Level"));
			Assert.Equal(100, Configure.GetInt("Mania.Chance"));
		}

		[Fact]
		public void MissingKeysFallBackToShippedDefaultsThenToTheCallers()
		{
			// The profile has no value, so the shipped 60 wins over the caller's 1.
			Assert.Equal(60f, Configure.GetFloat("Timer.DayPerSeconds", 1f));
			Assert.Equal(99, Configure.GetInt("Items.DefaultMax", 1));
			// With no value anywhere and no caller default, a string reads as empty.
			Assert.Equal(string.Empty, Configure.GetString("DB.Player"));
			Assert.Equal(7, Configure.GetInt("Vip.DaysPass", 7));
			Assert.False(Configure.HasKey("Mania.Flag"));

			Configure.SetInt("Items.DefaultMax", 5);
			Assert.Equal(5, Configure.GetInt("Items.DefaultMax", 1));
			// DeleteKey removes only the profile's value, and the shipped 99 shows again.
			Configure.DeleteKey("Items.DefaultMax");
			Assert.Equal(99, Configure.GetInt("Items.DefaultMax", 1));
		}

		[Fact]
		public void SetsStayInMemoryUntilFlushAndEachProfileHasItsOwn()
		{
			Configure.SetInt("Character.Level", 4);
			// The set was never flushed, so Reload loses it and the caller's 1 comes back.
			Configure.Reload();
			Assert.Equal(1, Configure.GetInt("Character.Level", 1));

			Configure.SetInt("Character.Level", 4);
			Configure.Flush();
			// Profile B is a fresh folder and does not see A's flushed 4. Switching back to A
			// finds it again.
			UseProfile("B");
			Assert.Equal(1, Configure.GetInt("Character.Level", 1));
			UseProfile("A");
			Assert.Equal(4, Configure.GetInt("Character.Level", 1));
		}

		[Fact]
		public void CountersAndFindKeysWorkOnFullKeys()
		{
			// A missing counter starts from 0: 0+1=1, then 1+2=3, then 3−1=2.
			Assert.Equal(1, Configure.Increase("Log.TreatmentItemPurchase.IcePack"));
			Assert.Equal(3, Configure.Increase("Log.TreatmentItemPurchase.IcePack", 2));
			Assert.Equal(2, Configure.Decrease("Log.TreatmentItemPurchase.IcePack"));
			Configure.SetInt("Log.TreatmentItemPurchaseTotal", 9);

			// Gauze comes from the shipped file and IcePack from the profile. Total shares the
			// text but not the dotted prefix, and is left out.
			Dictionary<string, object> found = Configure.FindKeys("Log.TreatmentItemPurchase", Dranorel.Find.Condition.Is.EqualTo);
			Assert.Equal(new[] { "Log.TreatmentItemPurchase.Gauze", "Log.TreatmentItemPurchase.IcePack" }, found.Keys);
			Assert.Equal(2, (int)found["Log.TreatmentItemPurchase.IcePack"]);
		}

		[Fact]
		public void LogAndTmpKeepToTheirOwnKeys()
		{
			Configure.SetInt("Character.Level", 4);
			// Log keys are stored under "Log.", so DeleteAll clears this one but leaves
			// Character.Level at 4.
			Log.SetInt("DaysOpen.Days", 2);
			Log.DeleteAll();
			Assert.False(Configure.HasKey("Log.DaysOpen.Days"));
			Assert.Equal(4, Configure.GetInt("Character.Level", 1));

			// A float count is kept, as an int one is.
			Assert.Equal(1.5f, (float)Tmp.Increase("Boost", 1.5f));
			// Float counts add up: 1.5 + 1.5 = 3.
			Assert.Equal(3f, (float)Tmp.Increase("Boost", 1.5f));
			Assert.Equal(3f, Tmp.GetFloat("Boost"));
		}
	}

	public class GridTests
	{
		public GridTests()
		{
			Engine.Clear();
		}

		[Fact]
		public void PushedObjectsAreFoundByTheirStackIndexAndTheLastPops()
		{
			GameObject icon = new GameObject("Icon");
			// Whichever order the cells fill in, stack index i must give back the i-th pushed
			// object. The six pushes fill 2 × 3 cells.
			foreach (WGrid.PushDirection arrangement in new[] { WGrid.PushDirection.HorizontalToVertical, WGrid.PushDirection.VerticalToHoriztal })
			{
				// Pushed before any GridSize, as AddToGrid allows.
				WGrid grid = new WGrid { RowLength = 2, ColLength = 3, Pivot = WGrid.PushPivot.TopLeft, Arrangement = arrangement };
				grid.SetContainer(new GameObject("List"));
				List<GameObject> pushed = new List<GameObject>();
				for (int i = 0; i < 6; i++)
				{
					pushed.Add(grid.PushGameObject(icon));
				}
				for (int i = 0; i < 6; i++)
				{
					Assert.Same(pushed[i], grid.GetStackObject(i));
				}
				// Pop takes the last pushed object, so index 5 is empty afterwards.
				Assert.Same(pushed[5], grid.PopGameObject());
				Assert.Null(grid.GetStackObject(5));
			}
		}
	}

	public class CacheTests
	{
		public CacheTests()
		{
			Engine.Clear();
		}

		[Fact]
		public void ASetUpCacheKeepsWhatIsWrittenAndWhatIsSetAgainAfterARemove()
		{
			CacheCollection.Setup("drawer", 2);
			CacheCollection.Write("player_name", "John", "drawer");
			Assert.Equal("John", CacheCollection.Read("player_name", "drawer"));

			CacheData data = new GameObject("Data").AddComponent<CacheData>();
			data.ConfigName = "drawer";
			data.Set("age", 12);
			data.Remove("age");
			// A set after a remove must stay, both now and after 1.2 seconds of engine frames.
			data.Set("age", 13);
			Assert.Equal(13, data.Get("age"));
			Engine.Run(1.2f);
			Assert.Equal(13, data.Get("age"));
		}

		[Fact]
		public void TheIconCacheFlushesAgainAndRefills()
		{
			UnityEngine.Resources.Register("Icons/Rooms/TestIcon", () => new GameObject("TestIcon"));
			// Two flushes in a row must not fail, and the icon registered under
			// Icons/Rooms/TestIcon must still load afterwards.
			MenuIconCaching.Flush();
			MenuIconCaching.Flush();
			Assert.NotNull(MenuIconCaching.AddIcon("Test"));
		}

		[Fact]
		public void APrefabUnloadedToNoneIsLetGoAndLoadsAgain()
		{
			UnityEngine.Resources.Register("Tests/Unloaded", () => new GameObject("Unloaded"));
			Assert.NotNull(Dranorel.Resources.Load("Tests/Unloaded"));
			// Printed captures the console, so unloading and flushing must print no error line.
			Assert.DoesNotContain("[error]", PlayTest.Printed(() =>
			{
				Dranorel.Resources.UnLoad("Tests/Unloaded");
				Dranorel.Resources.Flush();
			}));
			// After the flush, the prefab loads again rather than staying released.
			Assert.NotNull(Dranorel.Resources.Load("Tests/Unloaded"));
		}
	}

	public class ModelTests
	{
		[Fact]
		public void EachFindQueriesWithItsOwnIdAndArguments()
		{
			Model model = new Model("treatments");
			model.ID = 1;
			// FindOnce queries with the current ID on each call: 1 gives Ice Pack, and 2 gives
			// Painkillers.
			Assert.Equal("Ice Pack", model.FindOnce()["name"]);
			model.ID = 2;
			Assert.Equal("Painkillers", model.FindOnce()["name"]);
			// A condition argument picks row 3 whatever the model's ID is.
			Assert.Equal("Cough Syrup", model.FindOnce("treatments.id=3")["name"]);
		}
	}

	public class ConvertorTests
	{
		[Fact]
		public void DatabaseValuesComeBackAsTheTypesTheirReadersUnbox()
		{
			// The long and double type names come back as int and float, the types the readers
			// unbox.
			Assert.Equal(42, Assert.IsType<int>(Convertor.getTypeValue(typeof(long).ToString(), "42")));
			// 2.5 is formatted with the current culture, as the parser reads it.
			Assert.Equal(2.5f, Assert.IsType<float>(Convertor.getTypeValue(typeof(double).ToString(), 2.5.ToString())));
			Assert.Equal("Ice Pack", Convertor.getTypeValue(typeof(string).ToString(), "Ice Pack"));
			Assert.Equal(7, (int)Convertor.GetTypeValue(Dranorel.Type.Integer, "7"));
		}

		[Fact]
		public void NumbersAreReadFromAnyBox()
		{
			// 3.9 gives 3: the float is truncated, not rounded.
			Assert.Equal(3, Convertor.ToInt(3.9f));
			Assert.Equal(4, Convertor.ToInt((object)4));
			Assert.Equal(2f, Convertor.ToFloat((object)2));
			Assert.Equal(1.5f, ((object)"1.5").ToFloat());
		}
	}

	public class WStringTests
	{
		[Fact]
		public void LogKeysAreCamelizedAndSpriteNamesLowerCase()
		{
			// Each word is capitalized and the spaces dropped, and text already in that form is
			// left as it is.
			Assert.Equal("IcePack", "ice pack".Camelize());
			Assert.Equal("RoomWorking", "RoomWorking".Camelize());
			// Slug lowercases and joins words with "_" by default, and drops the apostrophe with a
			// "-" separator.
			Assert.Equal("common_cold", "Common Cold".Slug());
			Assert.Equal("doctors-room", WString.Slug("Doctor's Room", "-"));
			Assert.Equal("icepack", "Ice Pack".LowerCaseJoinWord());
			// Only the ".db" suffix is removed, leaving "105".
			Assert.Equal("105", "105.db".ReplaceSuffix(".db", string.Empty));
		}
	}
}
