using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Dranorel.Utility;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// Diagnosing and treating the day's patients, and the earning, level and choice rules they rest on.
	/// </summary>
	public class TreatTests : PlayTest
	{
		static readonly string[] DiseaseButtons = { "DiseaseLeft", "DiseaseTop", "DiseaseRight" };

		static string Face(Patient patient)
		{
			return patient.GetComponentsInChildren<EmoticonManager>(true)[0].GetComponent<UISprite>().spriteName;
		}

		/// <summary>
		/// The open patient's report, or null.
		/// </summary>
		static DiagnosisMenuController Report()
		{
			return Object.FindObjectOfType(typeof(DiagnosisMenuController)) as DiagnosisMenuController;
		}

		/// <summary>
		/// Taps the next patient, which opens its report.
		/// </summary>
		static Patient SeeNextPatient(string part = "")
		{
			Patient patient = NextPatient();
			Tap(patient, part);
			Assert.Equal(patient.Name + "'s Report", Report().NameLabel.text);
			return patient;
		}

		static void DiagnoseRight()
		{
			Do("click " + DiseaseButtons[Report().DiagnosisCorrectAnswer], "wait 2");
		}

		[Fact]
		public void DiagnoseWrongOrRightThenRefer()
		{
			Night();
			Do("click PlayButton");
			Patient first = SeeNextPatient("/Emoticon");
			DiagnosisMenuController menu = Report();
			// The one disease of level 1; its fall shows only in the Registry, not built yet.
			Assert.Equal(new[] { "Swelling", "Sharp Pain", "??????" }, new[] { menu.symptoms.First.text, menu.symptoms.Second.text, menu.symptoms.Third.text });
			Do("click 2");
			Assert.Equal("Registry not yet built!", Text("FeedText"));

			// A wrong answer shows the right one and sends the patient off angry, earning nothing.
			Do("click " + DiseaseButtons[(menu.DiagnosisCorrectAnswer + 1) % 3]);
			UILabel[] names = { menu.LeftLabel, menu.TopLabel, menu.RightLabel };
			Assert.True(names[menu.DiagnosisCorrectAnswer].alpha < 1f);
			Do("wait 2");
			Assert.Null(Report());
			Assert.Equal(1, Log.GetInt("DiagnoseSymptomsInorrect", 0));
			Assert.Equal("icon_face_angry", Face(first));
			Assert.Equal(500f, Apps.Money.Current);
			Assert.Equal(0f, Apps.Fame.Current);
			// A tap after the verdict opens nothing, nor one in pause.
			Tap(first);
			Assert.Null(Report());
			Patient second = NextPatient();
			Do("click PlayButton");
			Tap(second);
			Assert.Null(Report());
			Do("click PlayButton");

			// A right answer earns the disease's fame and money and goes on to the treatments.
			Tap(second);
			DiagnoseRight();
			Assert.Equal(5f, Apps.Fame.Current);
			Assert.Equal(520f, Apps.Money.Current);
			Assert.Equal(1, Log.GetInt("DiagnoseSymptomsCorrect", 0));
			Assert.Equal("Treatments!", menu.MainTitleLabel.text);
			// Referred from there: the disease's money at the Cost.Refer.Money ratio (0.3 of 20); the patient leaves content.
			Do("click Treat4Button", "wait 2");
			Assert.Null(Report());
			Assert.Equal(526f, Apps.Money.Current);
			Assert.Equal(1, Log.GetInt("ReferToDoctor", 0));
			Assert.Contains(second.CurrentState, new[] { Patient.State.GO_TO_DOOR, Patient.State.RETURN, Patient.State.EXIT });
			Assert.StartsWith("icon_disease", Face(second));
		}

		[Fact]
		public void TreatPatientsRightAndWrong()
		{
			// A saved doctor of level 2, where Ice Pack, Painkillers and Cough Syrup cure or fail both diseases.
			NewGame();
			Configure.SetInt("Character.Level", 2);
			Configure.Flush();
			Continue();
			Do("click QuestMenu");
			Do("click Restock", "click RestockBuy#1", "click RestockBuy#2", "click RestockBuy#3", "click RestockMenuClose");
			Do("click PlayButton");

			Patient first = SeeNextPatient();
			DiagnoseRight();
			TreatmentView view = Report().TView;
			Assert.Equal(3, view.TreatmentItemList.Count);
			// Painkillers treat either disease.
			int right = view.TreatmentItemList.FindIndex(t => t.Named == "Painkillers");
			Assert.True(view.TreatmentItemList[right].Correct);
			Assert.Equal("1", Text("Treat" + (right + 1) + "Stock"));
			float money = Apps.Money.Current;
			float fame = Apps.Fame.Current;
			Do("click Treat" + (right + 1) + "Button", "wait 2");
			Assert.Equal(0, Log.GetInt("TreatmentItemPurchase.Painkillers", -1));
			Assert.Equal(money + 40f, Apps.Money.Current);
			Assert.Equal(fame + 12f, Apps.Fame.Current);
			Assert.Equal("Money Combo x1 (+10%)", Text("MoneyComboLabel"));
			Assert.Equal(1, Log.GetInt("TreatmentItemUseCorrect.Painkillers", 0));
			Assert.Equal("icon_face_happy", Face(first));
			// On its way out of the office its wait has stopped: ticks do not turn it angry.
			for (int i = 0; i < 50 && first.CurrentState == Patient.State.DIAGNOSE; i++)
			{
				Do("wait 0.1");
			}
			Assert.Equal(Patient.State.GO_TO_DOOR, first.CurrentState);
			for (int i = 0; i < 30; i++)
			{
				first.UpdateOnTick(i);
			}
			Assert.Equal("icon_face_happy", Face(first));

			Patient second = SeeNextPatient();
			DiagnoseRight();
			List<Treatment> items = view.TreatmentItemList;
			// Out of stock only warns.
			Do("click Treat" + (items.FindIndex(t => t.Named == "Painkillers") + 1) + "Button");
			Assert.Equal("No Painkillers in stock", Text("FeedText"));
			int wrong = items.FindIndex(t => !t.Correct);
			int shown = items.FindIndex(t => t.Correct && t.Named != "Painkillers");
			string wrongName = items[wrong].Named;
			money = Apps.Money.Current;
			Do("click Treat" + (wrong + 1) + "Button");
			CorrectIconAnim[] marks = { view.TButtons.Correct1, view.TButtons.Correct2, view.TButtons.Correct3 };
			Assert.True(marks[shown].LinkedLabel.alpha < 1f);
			Do("wait 2");
			Assert.Null(Report());
			Assert.Equal(0, Log.GetInt("TreatmentItemPurchase." + wrongName.Camelize(), -1));
			Assert.Equal(1, Log.GetInt("TreatmentItemUseIncorrectly." + wrongName.Camelize(), 0));
			Assert.Equal(money, Apps.Money.Current);
			Assert.Equal(1f, Apps.Money.MultiplierBonus);
			Assert.Equal("icon_face_angry", Face(second));
		}

		[Fact]
		public void EarningsAddTheVipBoostTheComboAndTheBonus()
		{
			NewGame();
			Configure.SetFloat("Vip.Boost.Money", 0.5f);
			Configure.SetFloat("Bonus.Correct.Money", 0.1f);
			Configure.SetFloat("Vip.Boost.Fame", 0.2f);
			MoneyManager money = Apps.Money;
			FameManager fame = Apps.Fame;

			// The boost first, then the combo multiplier; a right treatment adds its bonus and raises the combo.
			Assert.Equal(30f, money.EarnFor(EarnType.CORRECT_DISEASE, 20f), 3);
			Assert.Equal(49.5f, money.EarnFor(EarnType.CORRECT_TREATMENT, 30f), 3);
			Assert.Equal(1.1f, money.MultiplierBonus, 3);
			Assert.Equal(33f, money.EarnFor(EarnType.CORRECT_DISEASE, 20f), 3);
			Assert.Equal(54.45f, money.EarnFor(EarnType.CORRECT_TREATMENT, 30f), 3);
			Assert.Equal(1.2f, money.MultiplierBonus, 3);

			// Fame keeps its own boost, combo and (here no) bonus.
			Assert.Equal(12f, fame.EarnFor(EarnType.CORRECT_TREATMENT, 10f), 3);
			Assert.Equal(13.2f, fame.EarnFor(EarnType.CORRECT_TREATMENT, 10f), 3);
			Assert.Equal(25.2f, fame.Current, 3);

			// A referral earns the Cost.Refer ratio of the money plus the boost on that, and ends the combo.
			Assert.Equal(9f, money.EarnFor(EarnType.REFER_TO_DOCTOR, 20f), 3);
			Assert.Equal(1f, money.MultiplierBonus);
			Assert.Equal(500f + 30f + 49.5f + 33f + 54.45f + 9f, money.Current, 2);
			Assert.Equal("675", money.MoneyLabel.text);

			// A bonus of 1 or more is a flat amount on top.
			Configure.SetFloat("Bonus.Correct.Money", 5f);
			Assert.Equal(50f, money.EarnFor(EarnType.CORRECT_TREATMENT, 30f), 3);
		}

		[Fact]
		public void FameRaisesOneLevelAtATimeUpToFifty()
		{
			NewGame();
			FameManager fame = Apps.Fame;
			fame.EarnFor(EarnType.GENERIC, 29f);
			Assert.Equal(1, FameManager.Level);
			fame.EarnFor(EarnType.GENERIC, 1f);
			Assert.Equal(2, Configure.GetInt("Character.Level"));
			Assert.Equal("2", fame.LevelLabel.text);

			// 1030 fame is past the thresholds up to level 8 (1080), one level per call.
			fame.EarnFor(EarnType.GENERIC, 1000f);
			Assert.Equal(3, FameManager.Level);
			Assert.Equal("Intern", fame.PlayerTitle.text);
			for (int i = 0; i < 6; i++)
			{
				fame.EarnFor(EarnType.GENERIC, 0f);
			}
			Assert.Equal(8, FameManager.Level);
			Assert.Equal("Junior Doctor", fame.PlayerTitle.text);
			Assert.Equal("Junior Doctor", Log.GetString("ObtainTitle"));

			fame.EarnFor(EarnType.GENERIC, 100000f);
			for (int i = 0; i < 60; i++)
			{
				fame.EarnFor(EarnType.GENERIC, 0f);
			}
			Assert.Equal(50, FameManager.Level);
			Assert.Equal("Hospital Director", fame.PlayerTitle.text);
			float top = fame.Current;
			fame.EarnFor(EarnType.GENERIC, 500f);
			Assert.Equal(top, fame.Current);
			Assert.Equal(50, FameManager.Level);
		}

		[Fact]
		public void ThreeDiseasesAndThreeTreatmentsWithOneRight()
		{
			NewGame();
			// With no patient the report shows disease 1, Ankle Sprain, at level 1.
			DiagnosisMenuController menu = (DiagnosisMenuController)Apps.Menu.FetchMenu(MenuType.Diagnosis);
			HashSet<int> diseaseSlots = new HashSet<int>();
			HashSet<int> treatmentSlots = new HashSet<int>();
			for (int i = 0; i < 30; i++)
			{
				menu.Activate(true);
				string[] diseases = { menu.LeftLabel.text, menu.TopLabel.text, menu.RightLabel.text };
				Assert.Equal(3, diseases.Distinct().Count());
				Assert.Equal("Ankle Sprain", diseases[menu.DiagnosisCorrectAnswer]);
				diseaseSlots.Add(menu.DiagnosisCorrectAnswer);

				menu.TView.GenerateTreatments();
				List<Treatment> items = menu.TView.TreatmentItemList;
				Assert.Equal(3, items.Select(t => t.Named).Distinct().Count());
				Treatment right = Assert.Single(items, t => t.Correct);
				Assert.Equal("Ice Pack", right.Named);
				// The others are of higher levels, locked.
				Assert.All(items.Where(t => t != right), t => Assert.True(t.IsLocked));
				TreatmentButtons buttons = menu.TView.TButtons;
				Assert.Equal(items.Select(t => t.Named), new[] { buttons.Treat1.Named, buttons.Treat2.Named, buttons.Treat3.Named });
				treatmentSlots.Add(items.IndexOf(right));
			}
			// The right one lands on any of the three.
			Assert.Equal(3, diseaseSlots.Count);
			Assert.Equal(3, treatmentSlots.Count);

			// A disease with no symptoms gives no options: the report closes and deals none.
			menu._test_id = 0;
			menu.Activate(true);
			Assert.False(Apps.MenuActive);
		}
	}
}
