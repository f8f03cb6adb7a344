/*
 * Build puts the hospital scene together in a fixed order. Data-driven sprites, skins and props
 * paths come first, then the state and Apps roots, the cameras, the panels, the HUD, the street,
 * and last the managers, which receive objects made earlier. Each helper returns what later steps
 * need. Panels yields the panel collection the rest parent into. Hud returns the quest button for
 * QuestManager. Street returns a Background bundle: the first sky, the stars, the decorations, the
 * ambulance and the pop-down. Scene.Root records every top object, so the player's commands can
 * find everything under it by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The hospital (Apps.LoadSceneName): the state, Apps and the managers it hands on, the cameras, the panels,
	/// the HUD (money, fame, medals, play button, options, sidebar, news ticker), the sky and the street, and the
	/// prefabs the game spawns. Rooms are built by RoomManager from the databases.
	/// </summary>
	static class GameScene
	{
		// The design height: UI and world objects are sized in pixels of a 1024x768 screen.
		const float Height = 768f;

		public static void Build()
		{
			// Sprites, VIP skins and the props paths come before any object is made, so the room
			// props can be loaded once rooms are built.
			Sprites.FromData();
			Art.VipSkins();
			Prefabs.RegisterFromData();

			// The state table first: sidebar buttons and the tutorial observe states from their Awake.
			Scene.Root("GameState").AddComponent<Games.State>();
			Scene.Root("Apps").AddComponent<Dranorel.Apps>();

			// Cameras runs before Panels because Panels stores the UI camera in the
			// CameraCollection made here.
			CameraCollection cams = Cameras();
			GameObject world = Scene.Root("World");
			Collection.Panel panels = Panels(cams, world);
			QuestButton quest = Hud(panels);
			Background background = Street(panels);
			Managers(panels, background, quest);
		}

		static CameraCollection Cameras()
		{
			GameObject go = Scene.Root("Cameras");
			CameraController controller = go.AddComponent<CameraController>();
			CameraCollection cams = go.AddComponent<CameraCollection>();
			cams.controller = controller;
			// The main and background cameras both take the controller's MINSCALE as their size;
			// the background camera sits 10 further back. The diagnose camera has no tag and
			// starts disabled.
			cams.main = Make.Camera("MainCamera", go, "MainCamera", controller.MINSCALE).At(0f, 0f, -10f);
			cams.background = Make.Camera("BackgroundCamera", go, "BackgroundCamera", controller.MINSCALE).At(0f, 0f, -20f);
			cams.diagnose = Make.Camera("DiagnoseCamera", go, null, 3f).At(0f, 0f, -10f);
			cams.diagnose.enabled = false;
			cams.diagnose.gameObject.AddComponent<DiagnoseCameraController>();

			ScrollView scroll = Make.Add<ScrollView>("ScrollViewCamera", go);
			Make.SetLayer(scroll.gameObject, Make.Layer("ScrollView"));
			// An orthographic size of 16 shows 32 world units of height. With the root scaled by
			// 32/768, one root unit is one pixel of the 768-high design screen, the same pairing
			// the UI root uses below.
			cams.scrollview = scroll.gameObject.AddComponent<Camera>();
			cams.scrollview.orthographicSize = 16f;
			scroll.camera = cams.scrollview;
			scroll.root = Make.Add<UIRoot>("ScrollViewRoot", scroll);
			scroll.root.transform.localScale = Vector3.one * (32f / Height);
			scroll.anchor = Make.Add<UIAnchor>("ScrollViewAnchor", scroll.root);
			// The template that menus copy for their scrolling lists.
			scroll.panel = Make.Panel("ScrollViewPanel", scroll.anchor.gameObject, false);

			// The touch controllers share the cameras' object, next to the CameraController and
			// the collection.
			go.AddComponent<TouchCameraController>();
			go.AddComponent<TouchMoveController>();
			go.AddComponent<TouchZoomController>();
			return cams;
		}

		static Collection.Panel Panels(CameraCollection cams, GameObject world)
		{
			GameObject ui = Scene.Root("UI Root");
			ui.layer = Make.Layer("GUI");
			ui.AddComponent<UIRoot>();
			ui.transform.localScale = Vector3.one * (32f / Height);
			cams.ui = Make.Camera("UICamera", ui, "UICamera", 16f).At(0f, 0f, -10f);

			Collection.Panel panels = ui.AddComponent<Collection.Panel>();
			// Offsets of ±512 and ±384 are the corners and edge midpoints of the 1024 by 768
			// design screen, so HUD items are placed from a screen edge; TopLeft is at (-512,
			// 384).
			panels.UITopLeft = Make.Panel("TopLeft", ui).At(-512f, 384f);
			panels.UITopRight = Make.Panel("TopRight", ui).At(512f, 384f);
			panels.UICenterLeft = Make.Panel("CenterLeft", ui).At(-512f, 0f);
			panels.UICenterRight = Make.Panel("CenterRight", ui).At(512f, 0f);
			panels.UICenter = Make.Panel("Center", ui);
			panels.UIBottomCenter = Make.Panel("BottomCenter", ui).At(0f, -384f);
			panels.UITopCenter = Make.Panel("TopCenter", ui).At(0f, 384f);
			panels.ScrollView = Make.Panel("ScrollView", ui);

			// The rooms and people: the grid's units are 46 to a world unit.
			panels.Main = Make.Panel("Main", world);
			// At 46 grid units to the world unit, a 966 by 460 room cell is 21 by 10 world units.
			// The background panel sits at z 10, behind Main.
			panels.Main.transform.localScale = Vector3.one / 46f;
			panels.Background = Make.Panel("Background", world).At(0f, 0f, 10f);
			return panels;
		}

		static QuestButton Hud(Collection.Panel panels)
		{
			GameObject topLeft = panels.UITopLeft.gameObject;

			// Money, fame and medals stack down from the top-left corner, 80 apart: y -50, -130
			// and -210.
			MoneyManager money = Earner<MoneyManager>("Money", topLeft, 150f, -50f);
			money.MoneyLabel = Make.Label("MoneyLabel", money);

			FameManager fame = Earner<FameManager>("Fame", topLeft, 150f, -130f);
			fame.LevelLabel = Make.Label("LevelLabel", fame, 60f).At(-80f, 0f);
			fame.ThermometerBar = Make.Sprite("ThermometerBar", fame, 150f, 20f);
			fame.PlayerTitle = Make.Label("PlayerTitle", fame).At(0f, -30f);

			MedalManager medals = Make.Add<MedalManager>("Medals", topLeft).At(150f, -210f);
			Make.Box(medals, 250f, 60f);
			// The five medals are 50 apart from x -100, giving -100 to 100 within the 250-wide
			// collider. Each starts on its dark sprite, with its dark ribbon 25 above.
			medals.MedalData = new MedalData[5];
			for (int i = 0; i < medals.MedalData.Length; i++)
			{
				MedalData medal = new MedalData();
				medal.Medal = Make.Sprite("Medal" + (i + 1), medals, 40f, 40f, "mgui_medal" + (i + 1) + "_dark").At(-100f + 50f * i, 0f);
				medal.MedalRibbon = Make.Sprite("MedalRibbon" + (i + 1), medal.Medal, 40f, 20f, "mgui_medal" + (i + 1) + "_ribbon_dark").At(0f, 25f);
				medals.MedalData[i] = medal;
			}

			Combo("MoneyCombo", topLeft, BonusMultiplierMotor.Type.Money, -290f);
			Combo("FameCombo", topLeft, BonusMultiplierMotor.Type.Fame, -340f);

			GameObject topRight = panels.UITopRight.gameObject;
			PlayButtonManager play = Make.Add<PlayButtonManager>("PlayButtonManager", topRight).At(-100f, -100f);
			play.ForegroundSprite = Make.Button("PlayButton", play, 120f, 120f).GetComponent<UISprite>();
			play.GameStateSprite = Make.Sprite("PlayButtonState", play, 60f, 60f, "ui_button_open_2731x1536");
			// The Options and Shop buttons sit below the play button, 100 in from the right edge
			// and 80 apart.
			MenuButton("Options", topRight, MenuType.Options, -260f);
			MenuButton("Shop", topRight, MenuType.IAP, -340f);

			Feeder(panels.UIBottomCenter.gameObject);
			QuestButton quest = SideBar(panels.UICenterLeft.gameObject);

			// No CheckBeforeDiagnoseMenu: it pauses the first day opened from the building phase and nothing in the
			// code closes it again, so with it the day would never run.
			return quest;
		}

		/// <summary>
		/// The earner component goes on the button's own object, so the button's clicks reach it.
		/// The glow sits behind at z 1, and the VIP boost label below carries a WidgetMotor and
		/// starts inactive.
		/// </summary>
		static T Earner<T>(string name, GameObject parent, float x, float y) where T : Dranorel.IEarnFactory
		{
			UIButton button = Make.Button(name, parent, 250f, 60f).At(x, y);
			T earner = button.gameObject.AddComponent<T>();
			earner.fontStyle = Art.Font;
			earner.ShootingPoint = Make.Sprite(name + "ShootingPoint", button, 10f, 10f).At(-100f, 0f);
			earner.GlowSprite = Make.Sprite(name + "Glow", button, 260f, 70f).gameObject.At(0f, 0f, 1f);
			earner.VipMultiplierLabel = Make.Label(name + "VipBoost", button).At(0f, -40f);
			earner.VipMultiplierLabel.gameObject.AddComponent<WidgetMotor>();
			earner.VipMultiplierLabel.gameObject.SetActive(false);
			return earner;
		}

		static void Combo(string name, GameObject parent, BonusMultiplierMotor.Type type, float y)
		{
			BonusMultiplierMotor combo = Make.Add<BonusMultiplierMotor>(name, parent).At(-200f, y);
			combo.BonusType = type;
			// The prefix is the enum's name, "Money" or "Fame".
			combo.Prefix = type.ToString();
			Make.Label(name + "Label", combo);
		}

		static void MenuButton(string name, GameObject parent, MenuType menu, float y)
		{
			UIButton button = Make.Button(name, parent, 80f, 80f).At(-100f, y);
			button.gameObject.AddComponent<ButtonBehaviour>().menu = menu;
		}

		static void Feeder(GameObject parent)
		{
			FeederManager feed = Make.Add<FeederManager>("Feeder", parent).At(0f, 40f);
			feed.FeedSprite = Make.Sprite("FeedBackground", feed, 700f, 50f);
			feed.LabelBackGroundSprite = Make.Sprite("FeedTypeBackground", feed, 100f, 50f).At(-400f, 0f);
			feed.DescriptionTypeLabel = Make.Label("FeedType", feed.LabelBackGroundSprite, 100f);
			feed.DescriptionLabel = Make.Label("FeedText", feed, 650f);
			feed.DescriptionLabelForLong = Make.Label("FeedLongText", feed, 650f);
			// One colour for each Feeder.Type: information, quest, warning, misc, VIP.
			feed.ColorList = new List<Color>
			{
				new Color(0.2f, 0.6f, 1f, 1f),
				new Color(0.3f, 0.8f, 0.3f, 1f),
				new Color(1f, 0.3f, 0.2f, 1f),
				new Color(0.7f, 0.7f, 0.7f, 1f),
				new Color(1f, 0.8f, 0.1f, 1f),
			};
			feed.gameObject.AddComponent<FeederRandomMotor>();
		}

		static QuestButton SideBar(GameObject parent)
		{
			// The sidebar buttons run 100 apart, from y 200 for Restock down to -100 for
			// Emergency.
			SideBarController bar = Make.Add<SideBarController>("SideBar", parent).At(60f, 0f);
			bar.Background = Make.Sprite("SideBarBackground", bar, 100f, 1f).gameObject;

			RestockButton restock = SideBarButton<RestockButton>("Restock", bar, 200f);
			restock.NewIcon = Make.Sprite("RestockNew", restock, 30f, 30f).At(30f, 30f);

			QuestButton quest = SideBarButton<QuestButton>("Quest", bar, 100f);
			quest.SpriteQuestNotifier = Make.Sprite("QuestNotifier", quest, 30f, 30f).At(30f, 30f);

			SideBarButton<StatisticButton>("Statistic", bar, 0f).StickyPosition = 300f;
			SideBarButton<EmergencyButton>("Emergency", bar, -100f);
			return quest;
		}

		static T SideBarButton<T>(string name, SideBarController bar, float y) where T : ISideBarButtonFactory
		{
			UIButton button = Make.Button(name, bar, 80f, 80f).At(0f, y);
			T side = button.gameObject.AddComponent<T>();
			// Each sidebar button gets a TweenColor that starts disabled.
			button.gameObject.AddComponent<TweenColor>().enabled = false;
			return side;
		}

		/// <summary>
		/// A bundle that carries what Street builds over to Managers.
		/// </summary>
		class Background
		{
			public BackgroundState Night;
			public GameObject Stars;
			public GameObject Deco;
			public Ambulance Ambulance;
			public PopDownMenu PopDown;
		}

		/// <summary>
		/// The sky that changes over the day, the street behind the hospital and the ambulance.
		/// </summary>
		static Background Street(Collection.Panel panels)
		{
			Background bg = new Background();
			GameObject back = panels.Background.gameObject;

			// Night, then morning, noon and evening, then night again: each passes on after its number of ticks.
			string[] skies = { "Night", "Morning", "Noon", "Evening", "Night2" };
			int[] ticks = { 2, 20, 20, 25, 1 };
			BackgroundState next = null;
			// The loop runs backwards so each sky can point at the one built just before it.
			// Night2 is made first, with no target, so IsEnd is true. Evening then targets Night2,
			// and so on until Night targets Morning. After the loop, next holds Night, the start.
			// The z of 20 + i puts Night at 20, in front of Night2 at 24.
			for (int i = skies.Length - 1; i >= 0; i--)
			{
				BackgroundState sky = Make.Add<BackgroundState>(skies[i], back, i == 0).At(0f, 0f, 20f + i);
				sky.gameObject.AddComponent<Renderer>();
				sky.TimeToTransition = ticks[i];
				sky.TargetBackground = next;
				sky.IsEnd = next == null;
				next = sky;
			}
			bg.Night = next;
			bg.Stars = Make.Obj("ParticleNightStar", back, false);
			for (int i = 0; i < 5; i++)
			{
				// Five small stars, each with a 0.5 by 0.5 collider of its own and a StarScript.
				UISprite star = Make.Sprite("Star" + (i + 1), bg.Stars, 0.5f, 0.5f);
				Make.Box(star, 0.5f, 0.5f);
				star.gameObject.AddComponent<StarScript>();
			}
			bg.Deco = Make.Obj("Deco", back, false);

			BackgroundDynamicImage city = Make.Add<BackgroundDynamicImage>("BackgroundDynamicImage", back);
			city.Buildings = Marker("Buildings", city.gameObject, 60f);
			city.Pole = Marker("Pole", city.gameObject, 30f);
			city.Road = Marker("Road", city.gameObject, 30f);
			GameObject road = Make.Obj("RoadFence", panels.Main).At(0f, -600f);
			// A sign by the road that shows its line in the ticker when tapped.
			FeedDispatcher sign = Make.Add<FeedDispatcher>("RoadSign", road).At(-300f, 60f, -1f);
			Make.Box(sign, 120f, 80f);
			sign.DisplayFeed = "Drive slowly: hospital ahead";
			sign.Type = global::Feeder.Type.INFORMATION;

			// The ambulance and the road sit under Main, so their positions are grid units: x -800
			// is 800 / 46, about 17 world units left of Main's origin.
			Ambulance ambulance = Make.Add<Ambulance>("Ambulance", panels.Main).At(-800f, -560f, -2f);
			ambulance.gameObject.AddComponent<Motor>().MaxSpeed = 10f;
			Make.Box(ambulance, 300f, 150f);
			Make.Skeleton("AmbulanceSkeleton", ambulance.gameObject);
			bg.Ambulance = ambulance;

			// The cars that drive past during the day.
			for (int i = 0; i < 3; i++)
			{
				RandomVehicle car = Make.Add<RandomVehicle>("Vehicle" + (i + 1), panels.Main).At(0f, -600f, -1.5f);
				car.gameObject.AddComponent<Motor>().MaxSpeed = 8f;
				Make.Box(car, 250f, 120f);
				Make.Skeleton("VehicleSkeleton", car.gameObject);
				// The delays for the three cars are 2, 5 and 8.
				car.TrafficDelay = 2f + 3f * i;
			}

			// Both pop-downs are 500 by 120 in the same place, 300 above the centre at z -5, and
			// start inactive.
			PopDownMenu pop = Make.Add<PopDownMenu>("PopDownMenu", panels.UICenter, false).At(0f, 300f, -5f);
			UISprite funds = Make.Sprite("InsufficientPopDown", pop, 500f, 120f);
			Make.Box(funds, 500f, 120f);
			funds.gameObject.SetActive(false);
			UISprite mania = Make.Sprite("ManiaAlertPopDown", pop, 500f, 120f);
			Make.Box(mania, 500f, 120f);
			mania.gameObject.SetActive(false);
			pop.InsufficientPopDown = funds.gameObject;
			pop.ManiaAlertPopDown = mania.gameObject;
			bg.PopDown = pop;
			return bg;
		}

		static BackgroundMarker Marker(string name, GameObject parent, float width)
		{
			BackgroundMarker marker = Make.Add<BackgroundMarker>(name, parent);
			marker.EndMarker = Make.Obj(name + "End", marker).At(width, 0f).transform;
			return marker;
		}

		static void Managers(Collection.Panel panels, Background bg, QuestButton quest)
		{
			GameObject go = Scene.Root("Managers");

			BackgroundManager sky = go.AddComponent<BackgroundManager>();
			sky.StartState = bg.Night;
			sky.ParticleNightStar = bg.Stars;
			sky.TargetPanel = panels.Background;

			// The People holder sits on the People layer, the same layer the person prefabs set,
			// and becomes GameManager's TargetPanel for spawned characters.
			GameObject people = Make.Obj("People", panels.Main);
			Make.SetLayer(people, Make.Layer("People"));
			Make.Obj("Spawner", panels.Main).tag = "Spawner";

			GameManager game = go.AddComponent<GameManager>();
			game.TargetPanel = people.transform;
			// Each prefab is built right here, inside its own PrefabScope, and handed to
			// GameManager.
			game.DoctorPrefab = People.Doctor();
			game.PatientPrefab = People.Patient();
			game.VipPrefab = People.Vip();
			game.NonPlayablePeoplePrefab = People.Nurse();
			game.ConstructionWorkerPrefab = People.Worker();
			game.AmbulanceObject = bg.Ambulance;
			game.PopDownMenuNotification = bg.PopDown;

			// RoomManager builds the grid in its Awake from the Rooms lists.
			Rooms rooms = go.AddComponent<Rooms>();
			RoomManager roomManager = go.AddComponent<RoomManager>();
			roomManager.rooms = rooms;
			roomManager.RoomObject = Room.Prefab();
			roomManager.PuffParticle = Room.Puff();
			roomManager.Deco = bg.Deco;
			game.Room = roomManager;

			go.AddComponent<DranorelScreen>();
			go.AddComponent<MenuManager>();
			go.AddComponent<RoomMenuManager>();
			go.AddComponent<RoomAbility>();

			FolderMenuManager folders = go.AddComponent<FolderMenuManager>();
			// The three types match ObserveKey and LastLvlKey by index: Rooms goes with
			// "Menu.New.Rooms" and "Menu.Level.Rooms".
			folders.type = new FolderMenuManager.Types[]
			{
				FolderMenuManager.Types.Rooms, FolderMenuManager.Types.Items, FolderMenuManager.Types.RoomCategory
			};
			folders.ObserveKey = new string[] { "Menu.New.Rooms", "Menu.New.Items", "Menu.New.RoomCategory" };
			folders.LastLvlKey = new string[] { "Menu.Level.Rooms", "Menu.Level.Items", "Menu.Level.RoomCategory" };

			go.AddComponent<Quests>();
			QuestManager quests = go.AddComponent<QuestManager>();
			// The quest button that Hud returned from the sidebar.
			quests.button = quest;

			AwardManager awards = go.AddComponent<AwardManager>();
			awards.AwardGoalList = Awards.Goals();

			// Each laboratory grants treatments of a level range, the first lab the lowest.
			LabotaryManager labs = go.AddComponent<LabotaryManager>();
			// Lab i covers levels 1 + 2i to 3 + 2i, giving 1–3, 3–5, 5–7 and 7–9; neighbouring
			// labs share their boundary level.
			labs.LabotaryDataArr = new LabotaryData[4];
			for (int i = 0; i < labs.LabotaryDataArr.Length; i++)
			{
				labs.LabotaryDataArr[i] = new LabotaryData();
				labs.LabotaryDataArr[i].TreatmentLevelMin = 1 + 2 * i;
				labs.LabotaryDataArr[i].TreatmentLevelMax = 3 + 2 * i;
			}

			// Holds every skin; hidden, it only tells the patients which skins there are.
			SkeletonAnimation skins = Make.Skeleton("DynamicSkinManager", go);
			skins.gameObject.AddComponent<Renderer>();
			skins.gameObject.AddComponent<DynamicSkinManager>();

			// The diagnose menu copies these for its options; they wake with the scene, before the menu first opens.
			Make.Add<Diseases>("DiseaseTemplate", Make.Obj("Diseases", go));
			Make.Add<Treatment>("TreatmentTemplate", Make.Obj("Treatments", go));

			// Sound.Managers adds the sound managers to the same Managers root.
			Sound.Managers(go);
		}
	}
}
