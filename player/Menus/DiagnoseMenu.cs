/*
 * Builds the diagnosis menu as one root object. The symptom column is on the left, three disease
 * choices are on the right, and a treatment view with four treatment buttons sits over the same
 * area. Helpers make the repeated pieces: correct marks linked to the icon and label they mark,
 * wrong marks with three animated sprites, earn stars with unstarted particles, and treatment
 * icons. The symptom template is made inside Engine.PrefabScope, as Art makes its atlas, with no
 * parent in the menu.
 */
using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The patient's report: four symptom rows, three diseases to choose from (left, top, right) and refer to a
		/// doctor; then the treatment view with three items and refer. The options are copies of the disease and
		/// treatment templates in the game scene.
		/// </summary>
		static GameObject DiagnoseMenu()
		{
			DiagnosisMenuController menu = Make.Add<DiagnosisMenuController>("DiagnoseMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			menu.NameLabel = Make.Label("PatientReport", go, 400f).At(-250f, 330f, -1f);
			menu.LeftTitleLabel = Make.Label("LeftTitle", go).At(-250f, 250f, -1f);
			menu.MainTitleLabel = Make.Label("MainTitle", go).At(200f, 330f, -1f);
			// The diagnose camera frames the patient in this bar's area.
			menu.SpriteDiagnosisFrameBar = Make.Sprite("DiagnosisFrameBar", go, 300f, 300f).gameObject.At(-250f, -200f, -1f);
			Make.Box(menu.SpriteDiagnosisFrameBar, 300f, 300f);

			GameObject container = Make.Obj("SymptomsContainer", go).At(-250f, 0f, -1f);
			menu.SymptomsContainer = container;
			DNTMenuBackgroundFilter rows = Make.Add<DNTMenuBackgroundFilter>("SymptomsBackground", container);
			rows.SpriteList = new UISprite[4];
			SymptomLists list = Make.Add<SymptomLists>("SymptomList", container);
			UILabel[] labels = new UILabel[4];
			UISprite[] icons = new UISprite[4];
			for (int i = 0; i < 4; i++)
			{
				// Row y steps down by 100 from 150, giving 150, 50, -50 and -150. Each background
				// row sits at z 1, behind its label and icon at 0, and each label gets its own 300
				// by 80 collider.
				float y = 150f - 100f * i;
				rows.SpriteList[i] = Make.Sprite("SymptomRow" + (i + 1), rows, 400f, 90f).At(0f, y, 1f);
				labels[i] = Make.Label("Symptom" + (i + 1), list, 300f).At(40f, y);
				Make.Box(labels[i], 300f, 80f);
				icons[i] = Make.Sprite("SymptomIcon" + (i + 1), list, 60f, 60f).At(-150f, y);
			}
			// The symptom list takes its four labels and four icons in separate fields, filled
			// here in the loop's order.
			list.First = labels[0];
			list.Second = labels[1];
			list.Third = labels[2];
			list.Fourth = labels[3];
			list.SFirst = icons[0];
			list.SSecond = icons[1];
			list.SThird = icons[2];
			list.SFourth = icons[3];
			menu.SymptomsBackground = rows;
			menu.symptoms = list;
			using (Engine.PrefabScope())
			{
				menu.symptomsObject = Make.Add<Symptoms>("Symptom", (GameObject)null);
			}

			// The three diseases to choose from.
			menu.LeftButton = Make.Button("DiseaseLeft", go, 180f, 180f).At(100f, 0f, -1f);
			// Button builds on a UISprite, so each choice's sprite is read from the button's own
			// object. Its name label sits 110 below the button's centre.
			menu.Left = menu.LeftButton.GetComponent<UISprite>();
			menu.LeftLabel = Make.Label("DiseaseLeftName", go).At(100f, -110f, -1f);
			menu.TopButton = Make.Button("DiseaseTop", go, 180f, 180f).At(250f, 150f, -1f);
			menu.Top = menu.TopButton.GetComponent<UISprite>();
			menu.TopLabel = Make.Label("DiseaseTopName", go).At(250f, 40f, -1f);
			menu.RightButton = Make.Button("DiseaseRight", go, 180f, 180f).At(400f, 0f, -1f);
			menu.Right = menu.RightButton.GetComponent<UISprite>();
			menu.RightLabel = Make.Label("DiseaseRightName", go).At(400f, -110f, -1f);
			menu.ReferToDoctorButton = Make.Button("ReferToDoctor", go, 200f, 70f).At(250f, -280f, -1f);
			// Each correct mark is linked to one choice's sprite and label, while a single wrong
			// mark serves all three choices.
			menu.DiseaseCorrect1 = Correct("DiseaseCorrectLeft", go, menu.Left, menu.LeftLabel);
			menu.DiseaseCorrect2 = Correct("DiseaseCorrectTop", go, menu.Top, menu.TopLabel);
			menu.DiseaseCorrect3 = Correct("DiseaseCorrectRight", go, menu.Right, menu.RightLabel);
			menu.DiseaseWrongAction = Wrong("DiseaseWrong", go);

			DNTEarnAnimation shoot = Make.Add<DNTEarnAnimation>("EarnAnimation", go);
			shoot.ShootToMoney = Star("ShootToMoney", shoot);
			shoot.ShootToFame = Star("ShootToFame", shoot);
			menu.ShootingAnimate = shoot;

			// The treatment view wakes before its buttons, whose refer handler it sets.
			TreatmentView view = Make.Add<TreatmentView>("TreatmentView", go).At(250f, 0f, -1f);
			view.DNTMenu = menu;
			// The view sits at x 250 in the menu, so its disease label at -500 lands at -250, the
			// same x as the symptom column.
			view.DiseaseLabelName = Make.Label("TreatmentDisease", view).At(-500f, 100f);
			view.DiseaseIconInTreatment = Make.Sprite("TreatmentDiseaseIcon", view, 120f, 120f).At(-500f, 200f);
			view.TreatmentWrongAction = Wrong("TreatmentWrong", view.gameObject);

			TreatmentButtons buttons = Make.Add<TreatmentButtons>("TreatmentButtons", view);
			// Treat1 to Treat3 stand left, top and right, like the disease choices. Treat4 is the
			// refer button at y -280, 70 high instead of 180, and it alone has no correct mark.
			buttons.Treat1 = Treat("Treat1", buttons, -150f, 0f, false);
			buttons.Treat2 = Treat("Treat2", buttons, 0f, 150f, false);
			buttons.Treat3 = Treat("Treat3", buttons, 150f, 0f, false);
			buttons.Treat4 = Treat("Treat4", buttons, 0f, -280f, true);
			buttons.Correct1 = Correct("TreatCorrect1", buttons.gameObject, buttons.Treat1.Sprite, buttons.Treat1.Label);
			buttons.Correct2 = Correct("TreatCorrect2", buttons.gameObject, buttons.Treat2.Sprite, buttons.Treat2.Label);
			buttons.Correct3 = Correct("TreatCorrect3", buttons.gameObject, buttons.Treat3.Sprite, buttons.Treat3.Label);
			view.TButtons = buttons;
			menu.TView = view;
			return go;
		}

		static ShootingStar Star(string name, Component parent)
		{
			ShootingStar star = Make.Add<ShootingStar>(name, parent);
			star.Party = star.gameObject.AddComponent<ParticleSystem>();
			// Turned off so the stars' particles do not start as soon as the object is made.
			star.Party.playOnAwake = false;
			return star;
		}

		static CorrectIconAnim Correct(string name, GameObject parent, UISprite icon, UILabel label)
		{
			CorrectIconAnim anim = Make.Add<CorrectIconAnim>(name, parent);
			anim.LinkedIcon = icon;
			anim.LinkedLabel = label;
			return anim;
		}

		static WrongActionBehaviour Wrong(string name, GameObject parent)
		{
			// The wrong mark's object sits at z -2 under its parent, and its three sprites are
			// each 100 by 100 with a UISpriteAnimation.
			WrongActionBehaviour wrong = Make.Add<WrongActionBehaviour>(name, parent).At(0f, 0f, -2f);
			wrong.Sprite1 = Make.Sprite(name + "1", wrong, 100f, 100f).gameObject.AddComponent<UISpriteAnimation>();
			wrong.Sprite2 = Make.Sprite(name + "2", wrong, 100f, 100f).gameObject.AddComponent<UISpriteAnimation>();
			wrong.Sprite3 = Make.Sprite(name + "3", wrong, 100f, 100f).gameObject.AddComponent<UISpriteAnimation>();
			return wrong;
		}

		static TreatmentIcon Treat(string name, Component parent, float x, float y, bool refer)
		{
			TreatmentIcon icon = Make.Add<TreatmentIcon>(name, parent).At(x, y);
			icon.Button = Make.Button(name + "Button", icon, 180f, refer ? 70f : 180f);
			// The item sprite starts at 1 by 1, like the building icon's picture.
			icon.Sprite = Make.Sprite(name + "Image", icon, 1f, 1f).At(0f, 0f, -1f);
			icon.Label = Make.Label(name + "Name", icon).At(0f, -110f);
			icon.QtyLabel = Make.Label(name + "Stock", icon, 60f).At(70f, 70f, -2f);
			icon.Lock = Make.Sprite(name + "Lock", icon, 60f, 60f).At(0f, 0f, -2f);
			icon.ReferToDoctor = refer;
			return icon;
		}
	}
}
