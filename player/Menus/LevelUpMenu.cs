using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The level-up card with its fireworks and, for a new title, the title stamp; a click goes on.
		/// </summary>
		static GameObject LevelUpMenu()
		{
			LevelUpMenuController menu = Make.Add<LevelUpMenuController>("LevelUpMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			Make.Box(go, 600f, 500f);
			menu.LevelUpTitle = Make.Label("LevelUpTitle", go, 400f).gameObject.At(0f, 150f, -1f);
			menu.CharacterTitle = Make.Obj("CharacterTitle", go, false).At(0f, 0f, -1f);
			menu.CharacterTitle.AddComponent<TweenAlpha>().enabled = false;
			Make.Label("CharacterTitleText", menu.CharacterTitle, 400f);
			menu.TapToContinue = Make.Label("LevelUpTapToContinue", go, 300f).At(0f, -200f, -1f);
			menu.FireWork1Particle = Make.Particles("Firework1");
			menu.FireWork2Particle = Make.Particles("Firework2");
			return go;
		}

		/// <summary>
		/// The unlock papers after a level-up: new rooms, new items, new diseases, each clicked away in turn.
		/// </summary>
		static GameObject UnlockMenu()
		{
			UnlockMenuManager menu = Make.Add<UnlockMenuManager>("UnlockMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			menu.UnlockRoomMenu = UnlockPaper<UnlockRoomMenuController>("UnlockRooms", go);
			menu.UnlockItemMenu = UnlockPaper<UnlockItemMenuController>("UnlockItems", go);
			menu.UnlockDiseaseMenu = UnlockPaper<UnlockDiseaseMenuController>("UnlockDiseases", go);
			menu.UnlockMenuBase = Make.Sprite("UnlockMenuBase", go, 600f, 500f).gameObject.At(0f, 0f, 1f);
			menu.LabelTapToConinue = Make.Label("UnlockTapToContinue", go, 300f).At(0f, -260f, -1f);
			return go;
		}

		static T UnlockPaper<T>(string name, GameObject parent) where T : IUnlockMenu
		{
			UISprite paper = Make.Sprite(name, parent, 600f, 500f);
			Make.Box(paper, 600f, 500f);
			T menu = paper.gameObject.AddComponent<T>();
			menu.PaperBaseTransform = Make.Obj(name + "Base", paper).At(0f, 250f);
			paper.gameObject.SetActive(false);
			return menu;
		}

		/// <summary>
		/// A sticky note with places for count icons.
		/// </summary>
		static GameObject StickyNote(int count)
		{
			GameObject go = Make.Sprite("UnlockStickyNote" + count, (GameObject)null, 500f, 250f).gameObject;
			UnlockStickyNote note = go.AddComponent<UnlockStickyNote>();
			note._stickyNoteList = new GameObject[count];
			for (int i = 0; i < count; i++)
			{
				note._stickyNoteList[i] = Make.Obj("StickyPlace" + (i + 1), go).At(-150f * (count - 1) / 2f + 150f * i, 0f, -1f);
			}
			return go;
		}
	}
}
