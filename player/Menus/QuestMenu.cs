/*
 * Builds the quest card as a standalone object: a QuestMenu component on a 600 by 700 box
 * collider, with labels, tick, close button and fireworks holder placed in the card's local pixels
 * at z -1, in front of the card. The stamps and tick for a completed quest hang under one group,
 * and the card's GameObject is returned.
 */
using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The quest card: what to do, the reward, the completed stamps; a click on the card goes on.
		/// </summary>
		static GameObject QuestMenu()
		{
			QuestMenu menu = Make.Add<QuestMenu>("QuestMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			Make.Box(go, 600f, 700f);
			menu.NameLabel = Make.Label("QuestTitle", go, 500f).At(0f, 280f, -1f);
			menu.QuestName = Make.Label("QuestName", go, 500f).At(0f, 150f, -1f);
			menu.FameValue = Make.Label("QuestFame", go, 120f).At(-100f, 50f, -1f);
			menu.MoneyValue = Make.Label("QuestMoney", go, 120f).At(100f, 50f, -1f);
			menu.TickSymbol = Make.Sprite("QuestTick", go, 60f, 60f).At(200f, 150f, -1f);
			menu.TapToContinue = Make.Label("QuestTapToContinue", go, 300f).At(0f, -300f, -1f);
			menu.CloseButton = Make.Button("QuestClose", go, 80f, 80f).At(260f, 310f, -1f);
			menu.Fireworks = Make.Obj("QuestFireworks", go, false);

			// The completed group sits at z -2, one step nearer than the rest, so its stamps draw
			// over the quest text. The menu holds the group and each piece in it.
			GameObject done = Make.Obj("QuestCompleted", go).At(0f, 0f, -2f);
			menu.CompletedChildrens = done;
			menu.CompletedStamp1 = Make.Sprite("QuestStamp1", done, 200f, 100f).gameObject;
			menu.CompletedStamp2 = Make.Sprite("QuestStamp2", done, 200f, 100f).gameObject;
			menu.CompletedTick = Make.Sprite("QuestCompletedTick", done, 60f, 60f).gameObject;

			// At x 450 the info panel lies to the right of the card, which spans -300 to 300.
			menu.QuestMenuInfo = Make.Sprite("QuestInfo", go, 300f, 400f).gameObject.At(450f, 0f, -1f);
			return go;
		}
	}
}
