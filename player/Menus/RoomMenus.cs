/*
 * Builds two room menus as standalone objects. Each puts a controller component and a view
 * component on one GameObject. StatisticsMenu creates four Statistic groups on the view and fills
 * them with labels and bars on one paper. Stat and Bar place each item by a row number alone, so
 * the row numbers passed in set the whole printout's layout. ManiaMenu lays out the dispatch
 * buttons and labels, then builds one garage for each ambulance the controller allows and adds
 * each to the view's GarageDoorList.
 */
using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The statistics printout of the Filing Room: general, diagnoses and treatments, profit, permanent effects.
		/// </summary>
		static GameObject StatisticsMenu()
		{
			GameObject go = Make.Obj("StatisticsMenu");
			StatisticsController menu = go.AddComponent<StatisticsController>();
			Statistic.StatisticView view = go.AddComponent<Statistic.StatisticView>();
			menu.CloseButton = Make.Button("StatisticsClose", go, 80f, 80f).At(450f, 330f, -1f).gameObject;
			menu.EffectMaxMoney = 1f;
			menu.EffectMaxFame = 1f;
			menu.EffectMaxDiscount = 0.5f;
			menu.EffectMaxOpenDay = 60f;
			menu.EffectMaxPatientTtl = 30f;
			menu.EffectMaxVipSpawn = 5f;

			view.StatisticPanel = Make.Panel("StatisticsPanel", go);
			// Every label and bar is parented to this 800 by 600 content, the same size as the
			// paper under it, so they move and hide with it.
			GameObject content = Make.Hit("StatisticsContent", view.StatisticPanel.gameObject, 800f, 600f);
			view.ContentObj = content;
			view.BackgroundSprite = Make.Sprite("StatisticsPaper", content, 800f, 600f);
			view.PrinterPanel = Make.Sprite("Printer", go, 200f, 700f).gameObject.At(450f, 0f, -1f);
			view.PrinterIndicator = Make.Sprite("PrinterIndicator", view.PrinterPanel, 40f, 20f).gameObject;

			view.GeneralMenu = new Statistic.General();
			Statistic.General general = view.GeneralMenu;
			general.DaysPlayed = Stat("DaysPlayed", content, 0);
			general.TotalRooms = Stat("TotalRooms", content, 1);
			general.MostPatientsVisited = Stat("MostPatientsVisited", content, 2);
			general.MostReferred = Stat("MostReferred", content, 3);
			general.MostDiagnosed = Stat("MostDiagnosed", content, 4);
			general.MostTreated = Stat("MostTreated", content, 5);

			view.DiagnoseAndTreatmentMenu = new Statistic.DiagnoseAndTreatment();
			Statistic.DiagnoseAndTreatment cases = view.DiagnoseAndTreatmentMenu;
			cases.PatientReferred = Stat("PatientReferred", content, 6);
			cases.PatientDiagnose = Stat("PatientDiagnosed", content, 7);
			cases.PatientMisdiagnose = Stat("PatientMisdiagnosed", content, 8);
			cases.PatientTreated = Stat("PatientTreated", content, 9);
			cases.PatientMistreated = Stat("PatientMistreated", content, 10);
			cases.VipReferred = Stat("VipReferred", content, 11);
			cases.VipDiagnose = Stat("VipDiagnosed", content, 12);
			cases.VipMisdiagnose = Stat("VipMisdiagnosed", content, 13);
			cases.VipTreated = Stat("VipTreated", content, 14);
			cases.VipMistreated = Stat("VipMistreated", content, 15);
			// Each bar takes the row of the label it belongs to: the bar at row 7 sits beside
			// PatientDiagnosed, and the bar at row 14 beside VipTreated.
			cases.PatientDiagnoseSprite = Bar("PatientDiagnoseBar", content, 7);
			cases.PatientTreatedSprite = Bar("PatientTreatedBar", content, 9);
			cases.VipDiagnoseSprite = Bar("VipDiagnoseBar", content, 12);
			cases.VipTreatedSprite = Bar("VipTreatedBar", content, 14);

			view.ProfitMenu = new Statistic.Profit();
			Statistic.Profit profit = view.ProfitMenu;
			profit.BonusEarned = Stat("BonusEarned", content, 16);
			profit.BiggestCombo = Stat("BiggestCombo", content, 17);
			profit.PayingTreated = Stat("PayingTreated", content, 18);
			profit.MoneyEarned = Stat("MoneyEarned", content, 19);
			profit.HighestMoneyDaily = Stat("HighestMoneyDaily", content, 20);

			view.PermanentEffectsMenu = new Statistic.PermanentEffects();
			Statistic.PermanentEffects effects = view.PermanentEffectsMenu;
			// The permanent effects are bars with no labels, on rows 21 to 26 of the right column.
			// Row 21 gives x 370 and y 280 - 40 * 7 = 0.
			effects.MoneyBoost = Bar("MoneyBoost", content, 21);
			effects.FameBoost = Bar("FameBoost", content, 22);
			effects.DiscountBoost = Bar("DiscountBoost", content, 23);
			effects.OpenDayBoost = Bar("OpenDayBoost", content, 24);
			effects.PatientTtlBoost = Bar("PatientTtlBoost", content, 25);
			effects.VipSpawnDayBoost = Bar("VipSpawnDayBoost", content, 26);
			return go;
		}

		/// <summary>
		/// Rows 0 to 13 fill the left column at x -200, and rows 14 and up fill the right column at
		/// x 200. The row % 14 term restarts the height for the second column, 40 lower per row
		/// from 280. Row 9 gives (-200, -80); row 16 gives (200, 200).
		/// </summary>
		static UILabel Stat(string name, GameObject parent, int row)
		{
			return Make.Label(name, parent, 300f).At(row < 14 ? -200f : 200f, 280f - 40f * (row % 14), -1f);
		}

		/// <summary>
		/// Uses the same rows and heights as Stat, shifted 170 to the right of the label's column:
		/// -200 + 170 = -30 on the left, 200 + 170 = 370 on the right.
		/// </summary>
		static UISprite Bar(string name, GameObject parent, int row)
		{
			return Make.Sprite(name, parent, 150f, 20f).At(row < 14 ? -30f : 370f, 280f - 40f * (row % 14), -1f);
		}

		/// <summary>
		/// The Ambulance Dispatch: switch the rushes on or off and choose how many ambulances, one garage door each.
		/// </summary>
		static GameObject ManiaMenu()
		{
			GameObject go = Make.Obj("ManiaMenu");
			ManiaController menu = go.AddComponent<ManiaController>();
			ManiaView view = go.AddComponent<ManiaView>();
			view.CloseButton = ManiaButton("ManiaClose", go, 400f, 260f);
			view.EnableButton = ManiaButton("ManiaEnable", go, -150f, -220f);
			view.DisableButton = ManiaButton("ManiaDisable", go, 150f, -220f);
			view.AddInvestmentButton = ManiaButton("ManiaAdd", go, 300f, -120f);
			view.ReduceInvestmentButton = ManiaButton("ManiaReduce", go, -300f, -120f);
			view.OperatingAmbulanceLabel = Make.Label("OperatingAmbulances", go, 300f).At(0f, -80f, -1f);
			view.OperatingCostLabel = Make.Label("OperatingCost", go, 300f).At(0f, -140f, -1f);
			view.maxDoorLocalScale = 1f;
			view.minDoorLocalScale = 0.1f;
			view.DisableButtonColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			view.DisableSirenColor = new Color(0.3f, 0.3f, 0.3f, 1f);
			// The count comes from the controller's MaxAmbulance. Garages are 160 apart from x
			// -320, so five of them span -320 to 320 around the centre.
			for (int i = 0; i < menu.MaxAmbulance; i++)
			{
				Garage garage = new Garage();
				float x = -320f + 160f * i;
				garage.GarageDoorSprite = Make.Sprite("GarageDoor" + (i + 1), go, 140f, 120f).At(x, 100f, -1f);
				// The siren sits 90 above its door. Its bulb shares the spot at z -2, in front of
				// the light.
				garage.SirenLightSprite = Make.Sprite("SirenLight" + (i + 1), go, 40f, 40f).At(x, 190f, -1f);
				garage.SirenBulbSprite = Make.Sprite("SirenBulb" + (i + 1), go, 20f, 20f).At(x, 190f, -2f);
				view.GarageDoorList.Add(garage);
			}
			return go;
		}

		/// <summary>
		/// Each button is a 160 by 60 sprite with a box collider of the same size, so the sprite
		/// itself takes the clicks. The buttons differ only in name and position.
		/// </summary>
		static UISprite ManiaButton(string name, GameObject parent, float x, float y)
		{
			UISprite sprite = Make.Sprite(name, parent, 160f, 60f).At(x, y, -1f);
			Make.Box(sprite, 160f, 60f);
			return sprite;
		}
	}
}
