/*
 * Pairs each path the game loads with a builder and passes both to the add callback. Menus are
 * wrapped so the built object comes back inactive. List icons, sticky notes and the ending comic
 * are passed through unwrapped and come back active. The builders live in this class's partial
 * files and in Awards.
 */
using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The menus the code loads from Prefabs/Menus, and the icons they fill their lists with.
	/// </summary>
	static partial class Menus
	{
		public static void Register(Action<string, Func<GameObject>> add)
		{
			// A menu is saved hidden: MenuManager shows it when it activates it.
			Action<string, Func<GameObject>> menu = (path, build) => add(path, () => Hidden(build()));
			menu("Prefabs/Menus/OptionMenu", () => OptionMenu(null));
			menu("Prefabs/Menus/SummaryMenu2", Summary);
			menu("Prefabs/Menus/IAPMenu", Shop);
			menu("Prefabs/Menus/BuildingMenu", BuildingMenu);
			menu("Prefabs/Menus/RestockMenu", RestockMenu);
			menu("Prefabs/Menus/QuestMenu", QuestMenu);
			menu("Prefabs/Menus/DiagnoseMenu", DiagnoseMenu);
			menu("Prefabs/Menus/AwardMenu", Awards.Menu);
			menu("Prefabs/Menus/LevelUpMenu", LevelUpMenu);
			menu("Prefabs/Menus/UnlockMenu", UnlockMenu);
			// The Filing Room's and the Ambulance Dispatch's menus, named from room_abilities.prefabs.
			menu("Prefabs/Menus/StatisticsMenu", StatisticsMenu);
			menu("Prefabs/Menus/ManiaMenu", ManiaMenu);
			add("Prefabs/Menus/RestockMenuIcon", RestockMenuIcon);
			add("Icons/BuildingMenuIcon", BuildingMenuIcon);
			add("Icons/BonusTreatment/BonusTreatmentIcon", () => BonusIcon("BonusTreatmentIcon"));
			add("Icons/BonusTreatment/UnlockTreatmentIcon", () => BonusIcon("UnlockTreatmentIcon"));
			add("Icons/BonusTreatment/UnlockRoomIcon", () => BonusIcon("UnlockRoomIcon"));
			for (int i = 1; i <= 3; i++)
			{
				// The copy is needed because a C# for loop has a single variable i. Without it,
				// the lambdas would read i after the loop, when it is 4, and every path would
				// build a four-place note.
				int count = i;
				add("Icons/BonusTreatment/UnlockStickyNote" + count, () => StickyNote(count));
			}
			add("Prefabs/Cutscenes/EndingCutSceneMgr", Awards.Ending);
		}

		static GameObject Hidden(GameObject go)
		{
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// The day's summary: earnings, patients, records, and the laboratories' bonus treatments.
		/// </summary>
		static GameObject Summary()
		{
			SummaryMenuController menu = Make.Add<SummaryMenuController>("SummaryMenu2", (GameObject)null);
			GameObject go = menu.gameObject;
			// The root's 1024 by 768 collider covers the whole screen, so a tap anywhere lands on
			// the menu.
			Make.Box(go, 1024f, 768f);
			menu.AnimationSpeed = 40f;

			GameObject paper = Make.Sprite("SummaryPaper", go, 500f, 600f).gameObject.At(-200f, 0f, -1f);
			Make.Box(paper, 500f, 600f);
			menu.SummaryMenu = paper;
			menu.LabelSummaryTitle = Make.Label("SummaryTitle", paper, 400f).At(0f, 250f);
			// The paper's rows step down by 50, from the money at 150 to the treated count at
			// -150. The two new-record badges sit at x 180 on the money and fame rows.
			menu.MoneyLabel = Make.Label("SummaryMoney", paper).At(0f, 150f);
			menu.MoneyBousLabel = Make.Label("SummaryMoneyBonus", paper).At(0f, 100f);
			menu.FameLabel = Make.Label("SummaryFame", paper).At(0f, 50f);
			menu.FameBonusLabel = Make.Label("SummaryFameBonus", paper).At(0f, 0f);
			menu.PatientDiagnoseLabel = Make.Label("SummaryDiagnosed", paper).At(0f, -50f);
			menu.PatientReferedLabel = Make.Label("SummaryReferred", paper).At(0f, -100f);
			menu.PatientTreatedLabel = Make.Label("SummaryTreated", paper).At(0f, -150f);
			menu.NewRecordMoney = Make.Sprite("NewRecordMoney", paper, 80f, 40f).At(180f, 150f);
			menu.NewRecordMoney.gameObject.AddComponent<WidgetMotor>();
			menu.NewRecordFame = Make.Sprite("NewRecordFame", paper, 80f, 40f).At(180f, 50f);
			menu.NewRecordFame.gameObject.AddComponent<WidgetMotor>();

			GameObject bonus = Make.Sprite("BonusTreatment", go, 350f, 500f).gameObject.At(300f, 0f, -1f);
			Make.Box(bonus, 350f, 500f);
			menu.BonusTreatmentBackGround = bonus;
			// The bonus panel is on the right at x 300 and the paper on the left at -200. The
			// start marker is at the panel's upper left, and the bubble object starts inactive.
			menu.BonusTreatmentLocalStart = Make.Obj("BonusTreatmentStart", bonus).At(-120f, 180f);
			menu.BubbleParticle = Make.Obj("BubbleParticle", bonus, false);

			// The tap prompt is made active and then switched off, so the summary opens without
			// it.
			menu.TapToContinue = Make.Label("TapToContinue", go, 300f).gameObject.At(0f, -340f, -1f);
			menu.TapToContinue.SetActive(false);
			return go;
		}

		static GameObject BonusIcon(string name)
		{
			GameObject go = Make.Obj(name);
			SummaryBonusIcon icon = go.AddComponent<SummaryBonusIcon>();
			icon.ImageSprite = Make.Sprite(name + "Image", go, 100f, 100f);
			icon.LabelName = Make.Label(name + "Name", go).At(0f, -70f);
			icon.LabelGenerateNumber = Make.Label(name + "Count", go, 60f).At(50f, 50f);
			return go;
		}

		/// <summary>
		/// The shop: an empty shell with a close button.
		/// </summary>
		static GameObject Shop()
		{
			IAPMenuController menu = Make.Add<IAPMenuController>("IAPMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			menu.CloseButton = Make.Button("ShopClose", go, 80f, 80f).At(350f, 250f, -1f);
			return go;
		}
	}
}
