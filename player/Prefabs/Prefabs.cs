/*
 * Registers build functions with UnityEngine.Resources under resource paths, so loading a path
 * builds its object. Add records each path in a set and passes it on only the first time, so
 * repeated calls register nothing twice. Register covers the fixed paths, and the menu paths
 * through Menus.Register. RegisterFromData adds a props path for each room the rooms table names,
 * plus the reception and the Doctor's Room.
 */
using System.Collections.Generic;
using Dranorel;
using Dranorel.Utility;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The resources the code loads by path, each built the first time it is loaded.
	/// </summary>
	static class Prefabs
	{
		/// <summary>
		/// The set persists across calls, so for any path the first builder given wins and later
		/// ones are dropped.
		/// </summary>
		static readonly HashSet<string> Registered = new HashSet<string>();

		static void Add(string path, System.Func<GameObject> build)
		{
			if (Registered.Add(path))
			{
				UnityEngine.Resources.Register(path, build);
			}
		}

		public static void Register()
		{
			// Menus.Register is handed Add itself, so menu paths pass the same duplicate check.
			Menus.Register(Add);

			Add("Prefabs/Environment/Dimmer", () => Make.Sprite("Dimmer", (GameObject)null, 1f, 1f).gameObject);
			Add("Prefabs/Environment/Flash", () => Make.Sprite("Flash", (GameObject)null, 1024f, 768f).gameObject);
			Add("Prefabs/Environment/Cloud", Cloud);
			Add("Prefabs/Environment/BirdObject", Bird);
			Add("Fonts/AlphaFridgeMagnets", () => Make.Obj("AlphaFridgeMagnets").AddComponent<UIFont>().gameObject);

			// The bound i <= 6 gives seven rooftops, Rooftop0 to Rooftop6. Each is as wide as one
			// room cell.
			for (int i = 0; i <= 6; i++)
			{
				string name = "Rooftop" + i;
				// Because name is declared inside the loop, each lambda captures its own copy, and
				// the build that runs later makes the matching rooftop.
				Add("Prefabs/Rooftops/" + name, () => Make.Sprite(name, (GameObject)null, Room.Width, 200f).gameObject);
			}
			Add("Prefabs/Rooftops/Fence", Fence);

			// Pooled objects keep their world size, so these are sized in world units.
			Add("Prefabs/RetroLight", () => Widget("RetroLight", 6f));
			Add("Prefabs/TutorialHighlightBox", () => Widget("TutorialHighlightBox", 4f));
			Add("Prefabs/TutorialPointer", () => Make.Sprite("TutorialPointer", (GameObject)null, 2f, 2f).gameObject.AddComponent<TutorialPointer>().gameObject);
			Add("Prefabs/Menus/TutorialPopUp", TutorialPopUp);
		}

		/// <summary>
		/// A prop for every room the game database names and the two starting rooms; the reception's shows the day.
		/// </summary>
		public static void RegisterFromData()
		{
			Add("Props/Reception", Reception);
			// This name is camelized by the same extension as the table's names, so if the table
			// names the Doctor's Room too, the second Add is ignored.
			Add("Props/" + "Doctor's Room".Camelize(), () => Make.Sprite("DoctorsRoomProps", (GameObject)null, 600f, 300f).gameObject);
			foreach (Dictionary<string, object> row in WSql.Exec("SELECT name FROM rooms"))
			{
				// The camelized name serves as the path's last part and, with "Props" after it, as
				// the sprite's name.
				string name = (row["name"] as string).Camelize();
				Add("Props/" + name, () => Make.Sprite(name + "Props", (GameObject)null, 600f, 300f).gameObject);
			}
		}

		static GameObject Reception()
		{
			GameObject go = Make.Sprite("ReceptionProps", (GameObject)null, 600f, 300f).gameObject;
			ReceptionDayCounter counter = go.AddComponent<ReceptionDayCounter>();
			counter.DayCounterFont = Make.Label("DayCounter", go).At(0f, 120f);
			counter.Prefix = "Days";
			// The open and closed sprites have the same size and place on the door.
			RoomDoor door = Make.Add<RoomDoor>("Door", go);
			door.Open = Make.Sprite("DoorOpen", door, 100f, 200f).gameObject;
			door.Close = Make.Sprite("DoorClosed", door, 100f, 200f).gameObject;
			return go;
		}

		static GameObject Fence()
		{
			RoofFenceBehaviour fence = Make.Add<RoofFenceBehaviour>("Fence", (GameObject)null);
			// The two fences mirror each other, 960 apart.
			fence.LeftFence = Make.Sprite("LeftFence", fence, 20f, 100f).At(-480f, 0f);
			fence.RightFence = Make.Sprite("RightFence", fence, 20f, 100f).At(480f, 0f);
			return fence.gameObject;
		}

		/// <summary>
		/// A square sprite of the given side with a WidgetMotor on it, returned as its GameObject.
		/// </summary>
		static GameObject Widget(string name, float size)
		{
			UISprite sprite = Make.Sprite(name, (GameObject)null, size, size);
			sprite.gameObject.AddComponent<WidgetMotor>();
			return sprite.gameObject;
		}

		static GameObject Cloud()
		{
			UISprite cloud = Make.Sprite("Cloud", (GameObject)null, 6f, 2.5f);
			Make.Box(cloud, 6f, 2.5f);
			cloud.gameObject.AddComponent<CloudScript>();
			return cloud.gameObject;
		}

		static GameObject Bird()
		{
			GameObject go = Make.Obj("BirdObject");
			go.AddComponent<Motor>().MaxSpeed = 5f;
			Make.Box(go, 1f, 0.6f);
			Make.Skeleton("BirdSkeleton", go);
			// Inside Prefabs the name Bird means this method, so global:: is needed to reach the
			// component type; TutorialPopUp below has the same clash.
			go.AddComponent<global::Bird>();
			return go;
		}

		/// <summary>
		/// The nurse who talks the player through the tutorial, in a bubble that is tapped to go on.
		/// </summary>
		static GameObject TutorialPopUp()
		{
			UISprite bubble = Make.Sprite("TutorialPopUp", (GameObject)null, 500f, 200f);
			Make.Box(bubble, 500f, 200f);
			global::TutorialPopUp popUp = bubble.gameObject.AddComponent<global::TutorialPopUp>();
			// The instruction label, 450 by 150, fits inside the 500 by 200 bubble, whose collider
			// takes the tap; the nurse stands 300 to its left.
			popUp.LabelInstruction = Make.Label("TutorialInstruction", bubble, 450f, 150f);
			popUp.HighlightedColor = new Color(1f, 0.5f, 0f, 1f);
			popUp.NurseDummyObject = Make.Obj("NurseDummy", bubble).At(-300f, 0f);
			Make.Skeleton("NurseSkeleton", popUp.NurseDummyObject);
			return bubble.gameObject;
		}
	}
}
