using UnityEngine;

namespace Host
{
	/// <summary>
	/// The room the grid copies into every cell: the walls, the working, construction and buy spaces, the props
	/// holder, the name tag, the colours and the rooftop; and the puff that plays when a room opens.
	/// </summary>
	static class Room
	{
		// One grid cell in the grid's local units (21 x 10 cells of 46), drawn from its bottom-left corner.
		public const float Width = 966f;
		public const float Height = 460f;

		public static GameObject Prefab()
		{
			using (Engine.PrefabScope())
			{
				GameObject go = Make.Obj("Room");
				RoomController room = go.AddComponent<RoomController>();

				room.Wallspace = Space("Wallspace", go, false);
				room.UpperRoom = Make.Sprite("UpperRoom", room.Wallspace, Width, Height / 3f).At(Width / 2f, Height * 5f / 6f);
				room.CenterRoom = Make.Sprite("CenterRoom", room.Wallspace, Width, Height / 3f).At(Width / 2f, Height / 2f);
				room.LowerRoom = Make.Sprite("LowerRoom", room.Wallspace, Width, Height / 3f).At(Width / 2f, Height / 6f);

				room.Workingspace = Space("Workingspace", go, true);
				room.Propspace = Make.Obj("Propspace", go).At(Width / 2f, Height / 2f, -1f);

				room.NameTagContainer = Make.Obj("NameTag", go).At(Width / 2f, Height - 40f, -2f);
				room.RoomNameSign = Make.Label("RoomName", room.NameTagContainer, 400f);
				room.RoomAbilitySign = Make.Sprite("RoomAbilitySign", room.NameTagContainer, 40f, 40f).At(-240f, 0f);

				room.Constructspace = Space("Constructspace", go, true);
				room.ConstructionSign = Make.Label("ConstructionSign", room.Constructspace, 300f).At(Width / 2f, Height / 2f, -2f);

				GameObject buy = Space("Buyspace", go, true);
				RoomBuyButtonController button = buy.AddComponent<RoomBuyButtonController>();
				buy.AddComponent<UIButton>();
				button.Controller = room;
				button.NewSprite = Make.Sprite("BuyNew", buy, 60f, 60f, "").At(Width - 60f, Height - 60f, -1f);
				room.Buyspace = buy;

				go.AddComponent<RoomColorController>().RC = room;
				go.AddComponent<RooftopController>().RC = room;
				return go;
			}
		}

		/// <summary>
		/// A part of the room covering the whole cell, clickable if it needs to be.
		/// </summary>
		static GameObject Space(string name, GameObject room, bool clickable)
		{
			GameObject go = Make.Obj(name, room);
			if (clickable)
			{
				BoxCollider box = Make.Box(go, Width, Height);
				box.center = new Vector3(Width / 2f, Height / 2f, 0f);
			}
			return go;
		}

		public static GameObject Puff()
		{
			using (Engine.PrefabScope())
			{
				return Make.Particles("PuffParticle");
			}
		}
	}
}
