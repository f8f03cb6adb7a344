/*
 * Runs the diagnosis screen for one patient. SetPatientInfo opens the screen. Activate(true)
 * builds up to four symptom slots. GenerateOptions then queries the disease database for the
 * patient's disease, its symptoms and up to two other diseases, and RandomizeDiseases deals those
 * choices onto the left, top and right buttons. A click is checked against the slot stored in
 * _whereisdis: a right answer pays fame and money and opens the treatment view, a wrong one plays
 * a failure animation and closes the menu. Options, _correctDisease, _patient and _whereisdis
 * carry state between these steps, so options must be generated and dealt before any click.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;

[System.Serializable]
public class DiagnosisMenuController : DranorelBehaviour {
	public DNTMenuBackgroundFilter SymptomsBackground;
	public TreatmentView TView;
	public SymptomLists symptoms;
	public Symptoms symptomsObject;
	public UILabel NameLabel;
	public UILabel LeftTitleLabel;
	public UILabel MainTitleLabel;
	public GameObject SymptomsContainer;
	public UIButton LeftButton;
	public UIButton RightButton;
	public UIButton TopButton;
	public UISprite Left;
	public UISprite Right;
	public UISprite Top;
	public UILabel LeftLabel;
	public UILabel RightLabel;
	public UILabel TopLabel;
	public UIButton ReferToDoctorButton;
	public CorrectIconAnim DiseaseCorrect1;
	public CorrectIconAnim DiseaseCorrect2;
	public CorrectIconAnim DiseaseCorrect3;
	public WrongActionBehaviour DiseaseWrongAction;
	public DNTEarnAnimation ShootingAnimate;

	/// <summary>
	/// Symptom slot components, created in Activate and indexed 0 to 3. GenerateSymptomsList fills
	/// them using the same index as the query rows.
	/// </summary>
	List<Symptoms> symptomsList = new List<Symptoms>();
	public string DiseaseIconPrefix = "icon_disease_";
	
	/// <summary>
	/// Disease id that GenerateOptions uses when no patient has been set.
	/// </summary>
	public int _test_id = 1;

	/// <summary>
	/// Candidate diseases. GenerateOptions adds the correct disease first and then others, and
	/// PushDisease caps the list at three. RandomizeDiseases replaces it with the list in display
	/// order.
	/// </summary>
	List<Diseases> Options = new List<Diseases>(3);

	Diseases _correctDisease;
	Patient _patient;

	public bool HasData = false;

	/// <summary>
	/// Display slot of the correct disease: 0 left, 1 top, 2 right, matching SetDiseaseAt and
	/// DiagnoseIconOnClick.
	/// </summary>
	int _whereisdis;

	/// <summary>
	/// When true, GenerateOptions ignores the patient's or test disease id and picks a random one
	/// in the range zero to the disease row count, exclusive.
	/// </summary>
	public bool RandomID = false;

	public GameObject DiagnoseLayouts;
	public GameObject SpriteDiagnosisFrameBar;

	protected override void Awake() {
		base.Awake();
		
		// All three choice buttons share one handler, which tells them apart by the GameObject it
		// receives.
		Dispatcher.Listen(Dranorel.Event.Input.OnClick, LeftButton.gameObject, DiagnoseIconOnClick, true);
		Dispatcher.Listen(Dranorel.Event.Input.OnClick, RightButton.gameObject, DiagnoseIconOnClick, true);
		Dispatcher.Listen(Dranorel.Event.Input.OnClick, TopButton.gameObject, DiagnoseIconOnClick, true);
		Dispatcher.Listen(Dranorel.Event.Input.OnClick, ReferToDoctorButton.gameObject, ReferToDoctorClick, true);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		// Removes exactly the four listeners that Awake registered.
		Dispatcher.Remove(Dranorel.Event.Input.OnClick, LeftButton.gameObject, DiagnoseIconOnClick);
		Dispatcher.Remove(Dranorel.Event.Input.OnClick, RightButton.gameObject, DiagnoseIconOnClick);
		Dispatcher.Remove(Dranorel.Event.Input.OnClick, TopButton.gameObject, DiagnoseIconOnClick);
		Dispatcher.Remove(Dranorel.Event.Input.OnClick, ReferToDoctorButton.gameObject, ReferToDoctorClick);
	}
	
	/// <summary>
	/// Hides the menu, the treatment view and the diagnosis camera and clears HasData, so the next
	/// SetPatientInfo starts from a hidden state.
	/// </summary>
	protected void OnDisable() {
		Activate(false);
		TView.Activate(false);
		ActivateDiagnosisCamera(false);
		HasData = false;
	}
	
	/// <summary>
	/// Acts only while this GameObject is inactive, so a call while the menu is already showing
	/// does nothing. _patient must be assigned before Activate(true), because GenerateOptions reads
	/// it.
	/// </summary>
	public void SetPatientInfo(Patient value) {
		if(!this.gameObject.activeSelf) {
			_patient = value;
			PatientData patientData = _patient._patientData;
			NameLabel.text = patientData.Name+"'s Report";
			TView.Patientdata = patientData;
			Activate(true);
			TView.Activate(false);
			Apps.Menu.Activate(MenuType.Diagnosis, false);
			ActivateDiagnosisCamera(true);
			HasData = true;
			Apps apps = Apps.Instance;
			// In the tutorial, the first setup runs until FirstPatientDiagnosed is set, and the
			// second runs only after that and before SecondPatientDianosed is set.
			if(apps.IsTutorialActivate()){
				if(!apps.GetTutorial.FirstPatientDiagnosed) {
					apps.GetTutorial.DiagnosisMenuSetup(this);
				}
				if(!apps.GetTutorial.SecondPatientDianosed && apps.GetTutorial.FirstPatientDiagnosed){
					apps.GetTutorial.DiagnosisMenuSetup2(this);
				}
			}
		}
	}

	/// <summary>
	/// Maps slot 0 to left, 1 to top and 2 to right. If the atlas lacks the icon, the previous
	/// sprite stays but the label still shows the new name. Any other slot only logs an error.
	/// </summary>
	void SetDiseaseAt(int pos, Diseases disease) {
		string spriteName = DiseaseIconPrefix+WString.Slug(disease.Name, "_");
		switch(pos) {
			case 0:
				if (Left.atlas.GetListOfSprites().Contains(spriteName)) {
					Left.spriteName = spriteName;
				}
				else {
					Debug.LogWarning("Sprite name " + spriteName + " does not exists.");
				}
				LeftLabel.text = disease.Name;
				break;
			case 1:
				if (Top.atlas.GetListOfSprites().Contains(spriteName)) {
					Top.spriteName = spriteName;
				}
				else {
					Debug.LogWarning("Sprite name " + spriteName + " does not exists.");
				}
				TopLabel.text = disease.Name;
				break;
			case 2:
				if (Right.atlas.GetListOfSprites().Contains(spriteName)) {
					Right.spriteName = spriteName;
				}
				else {
					Debug.LogWarning("Sprite name " + spriteName + " does not exists.");
				}
				RightLabel.text = disease.Name;
				break;
			default:
				Debug.LogError("Out of range");
				break;
		}
	}

	/// <summary>
	/// Slot index of the correct disease, valid after RandomizeDiseases has run.
	/// </summary>
	public int DiagnosisCorrectAnswer {
		get {
			return _whereisdis;
		}
	}

	/// <summary>
	/// Draws three options without replacement and puts them in display order. With fewer entries
	/// in Options than GenerateOptions tries to supply, it fills only as many slots. The slot where
	/// the ThisIsIt disease lands is stored in _whereisdis for the click check.
	/// </summary>
	void RandomizeDiseases() {
		List<Diseases> rand = new List<Diseases>(3);
		// Each pass picks a random remaining entry and removes it, so no disease shows twice. The
		// loop index becomes the display slot. Example: Options [A(correct), B, C]. Picks C, then
		// A, then B put A in slot 1, so _whereisdis = 1 (Top).
		for(int i = 0; i < 3 && Options.Count > 0; i++) {
			int index = UnityEngine.Random.Range(0, Options.Count);
			Diseases dis = Options[index];
			if(dis.ThisIsIt) {
				_whereisdis = i;
				Debug.Log("Correct Answer at :" + i);
			}
			SetDiseaseAt(i, dis);
			Options.RemoveAt(index);
			rand.Add(dis);
		}
		// After the loop Options holds exactly the diseases shown, in slot order.
		Options.Clear();
		Options = rand;

	}

	/// <summary>
	/// Refuses once three diseases are held. The return value tells callers whether to add the id
	/// to their exclusion clause.
	/// </summary>
	bool PushDisease(int id, string dname) {
		if(Options.Count > 2) {
			return false;
		}
		Options.Add(Diseases.SetDiseases(id, dname));
		return true;
	}

	/// <summary>
	/// Needs _correctDisease from GenerateOptions, since the payout is based on its Money value.
	/// Resets only the fame multiplier, reports the patient as evaluated, updates the summary
	/// counters and closes the menu.
	/// </summary>
	public void ReferToDoctorClick(GameObject go) {
		int earned_money = (int)Apps.Money.EarnFor(EarnType.REFER_TO_DOCTOR, _correctDisease.Money);
		Apps.Fame.ResetBonusMultiplier ();
		_patient.DiagnoseEvaluation(true, EarnType.REFER_TO_DOCTOR);

		if(_patient._patientData.IsVip) {
			SummaryData.VipReferred++;
		}
		else {
			SummaryData.PatientReferred++;
		}

		SummaryData.MoneyEarn += earned_money;
		_referToDoctorLogEvent();
		Apps.Menu.Deactivate(false);
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_refertodoctor, false);

		Apps apps = Apps.Instance;
		// During the diagnose tutorial, referring the second patient advances the tutorial.
		if(Games.State.Current == Games.State.Type.TUTORIAL_DIAGNOSE && !apps.GetTutorial.SecondPatientDianosed) {
			apps.GetTutorial.AfterTreatSecondPatient();
		}
	}

	/// <summary>
	/// First hides every background sprite, then shows one per row. A symptom is unlocked when its
	/// room_id is 0, when its room is in Rooms.WorkingRoomID, or during the diagnose tutorial.
	/// Otherwise its feed tells the player the room is not built. symptom_count must not exceed
	/// symptomsList.Count (four after Activate) or the indexing throws.
	/// </summary>
	void GenerateSymptomsList(List<Dictionary<string,object>> symptoms, int symptom_count) {
		for(int i=0; i<SymptomsBackground.SpriteList.Length; i++) {
			SymptomsBackground.SpriteList[i].gameObject.SetActive(false);
		}

		for(int i=0; i<symptom_count; i++) {
			bool hasRoom = Rooms.WorkingRoomID.Contains((int)symptoms[i]["room_id"]);
			if((int)symptoms[i]["room_id"] == 0 || hasRoom || Games.State.Current == Games.State.Type.TUTORIAL_DIAGNOSE) {
				symptomsList[i].IsLocked = false;
				symptomsList[i].Name = symptoms[i]["name"] as string;
				symptomsList[i].Feed = symptoms[i]["descriptions"] as string;
			} else {
				symptomsList[i].IsLocked = true;
				symptomsList[i].Feed = symptoms[i]["room_name"] as string;
				symptomsList[i].Feed += " not yet built!";
			}

			// The label's name becomes its slot index, for example "2", which SymptomsLabelOnClick
			// converts back to find the slot.
			symptomsList[i].Label.gameObject.name = string.Format("{0}", i);
			symptomsList[i].SetActive(true);
			SymptomsBackground.SpriteList[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fills Options with the correct disease plus up to two others, in three passes. Pass one uses
	/// the same category; pass two uses other categories at or below the fame level; pass three
	/// uses other categories at any level. Each pass stops early once three options are held.
	/// </summary>
	void GenerateOptions() {
		Options.Clear();
		StringBuilder exceptions = new StringBuilder(string.Empty);
		StringBuilder sql = new StringBuilder("SELECT symptoms.room_id, ");
		int correctDiseaseCategory = 0;
		string diseaseName = string.Empty;

		// Without a patient, the test id is used, and the disease name and category are read from
		// extra query columns instead of the patient data.
		bool correctDiseaseIsSet = (_patient == null);
		int correctDiseaseId = correctDiseaseIsSet ? _test_id : _patient._patientData.DiseaseId;

		if(RandomID) {
			List<Dictionary<string, object>> ccol = WSql.Exec("SELECT count(*) FROM diseases");
			correctDiseaseId = UnityEngine.Random.Range(0, (int)ccol[0]["count(*)"]);
		}

		string randomOrder = " ORDER BY RANDOM()";
		string rawsql = "SELECT diseases.id, diseases.name FROM diseases WHERE ";
		sql.Append("symptoms.name, symptoms.descriptions,");
		sql.Append("diseases.id, diseases.fame,");
		sql.Append("diseases.money, ");

		if(correctDiseaseIsSet) {
			sql.Append("diseases.name as disname, ");
			sql.Append("diseases.disease_category_id as dis_cat_id, ");
		}
		
		sql.Append("rooms.name as room_name ");

		sql.Append("FROM disease_symptoms ");
		sql.Append("LEFT JOIN symptoms ON (disease_symptoms.symptom_id = symptoms.id) ");
		sql.Append("LEFT JOIN diseases ON (disease_symptoms.disease_id = diseases.id) ");
		sql.Append("LEFT JOIN rooms ON (symptoms.room_id = rooms.id) ");
		sql.AppendFormat("WHERE diseases.id={0} AND 1=1", correctDiseaseId);

		// Returns one row per symptom of the disease. The joined disease columns repeat on each
		// row, so row 0 supplies name, category, fame and money.
		List<Dictionary<string, object>> results = WSql.Exec(sql.ToString());

		int size = results.Count;

		// With no rows, the menu closes and Options stays empty, so RandomizeDiseases deals
		// nothing.
		if(size <= 0) {
			Debug.LogError("Disease Error!!! " + sql);
			Apps.Menu.Deactivate(false);
			return;
		}

		diseaseName = correctDiseaseIsSet ? results[0]["disname"] as string : _patient._patientData.DiseaseName;
		correctDiseaseCategory = correctDiseaseIsSet ? (int)results[0]["dis_cat_id"] : _patient._patientData.DiseaseCategoryId;

		_correctDisease = Diseases.SetDiseases(correctDiseaseId, diseaseName);
		_correctDisease.ThisIsIt = true;
		_correctDisease.Fame = System.Convert.ToSingle(results[0]["fame"]);
		_correctDisease.Money = System.Convert.ToSingle(results[0]["money"]);
		Options.Clear();
		Options.Add(_correctDisease);
		
		GenerateSymptomsList(results, size);
		
		// Builds the exclusion clause. The first term has no AND because it follows the WHERE in
		// rawsql. Example after adding ids 7 and 9 to correct id 3: " diseases.id <> 3 AND
		// diseases.id <> 7 AND diseases.id <> 9".
		exceptions.AppendFormat(" diseases.id <> {0}", correctDiseaseId);

		//get other item that same category
		sql.Length = 0;
		// Pass one: other diseases in the correct disease's category, in random order.
		sql.Append(rawsql);
		sql.Append(exceptions);
		sql.AppendFormat(" AND diseases.disease_category_id={0}", correctDiseaseCategory);
		sql.Append(randomOrder);
		
		List<Dictionary<string, object>> other_disease = WSql.Exec(sql.ToString());
		
		for(int i=0; i<other_disease.Count; i++) {
			int disid = (int)other_disease[i]["id"];
			if(PushDisease(disid, other_disease[i]["name"] as string)) {
				exceptions.AppendFormat(" AND diseases.id <> {0}", disid);
			}
		}
		
		if(Options.Count > 2) {
			return;
		}
		
		//get other item that not same category
		sql.Length = 0;
		sql.Append(rawsql);
		sql.Append(exceptions);
		sql.AppendFormat(" AND diseases.disease_category_id <> {0}", correctDiseaseCategory);
		sql.AppendFormat(" AND diseases.level_id <= {0}", FameManager.Level);
		sql.Append(randomOrder);

		List<Dictionary<string, object>> other_disease2 = WSql.Exec(sql.ToString());

		int d2count = other_disease2.Count;
		for(int i=0; i<d2count; i++) {
			int disid = (int)other_disease2[i]["id"];
			if(PushDisease(disid, other_disease2[i]["name"] as string)) {
				exceptions.AppendFormat(" AND diseases.id<>{0}", disid);
			}
		}
		
		if(Options.Count > 2) {
			return;
		}
		
		//other disease level not match
		sql.Length = 0;
		// Pass three drops the level limit. Its ids are not added to the exclusion clause because
		// no later query uses it.
		sql.Append(rawsql);
		sql.Append(exceptions);
		sql.AppendFormat(" AND diseases.disease_category_id <> {0}", correctDiseaseCategory);
		sql.Append(randomOrder);
		
		List<Dictionary<string, object>> other_disease3 = WSql.Exec(sql.ToString());

		if(other_disease3.Count > 0) {
			for(int i=0; i<other_disease3.Count; i++) {
				PushDisease((int)other_disease3[i]["id"], other_disease3[i]["name"] as string);
			}
		}
		else {
			// No disease in any other category was found, so fewer than three options may be
			// shown.
			Debug.LogWarning("WTF!!");
		}
	}
	
	/// <summary>
	/// The label name is the slot index written by GenerateSymptomsList. Any "l" is stripped before
	/// the integer conversion. The feed shows either the symptom description or the room-not-built
	/// notice.
	/// </summary>
	void SymptomsLabelOnClick(GameObject go) {
		string labelName = go.name.ToLower();
		int index = (int)Convertor.GetTypeValue(Dranorel.Type.Integer, labelName.Replace("l",""));
		Apps.Feed.DisplayFeed(symptomsList[index].Feed, Feeder.Type.MISC);
	}

	/// <summary>
	/// Hides all four buttons so no second answer or referral can be given. The coroutines turn the
	/// buttons back on. On a miss, the correct slot's marker is shown and the wrong-action sprite
	/// for the clicked button is enabled: 1 for left, 2 for top, 3 for right.
	/// </summary>
	void DiagnoseIconOnClick(GameObject go) {
		LeftButton.gameObject.SetActive(false);
		TopButton.gameObject.SetActive(false);
		RightButton.gameObject.SetActive(false);
		ReferToDoctorButton.gameObject.SetActive(false);
		bool correct = false;
		switch (_whereisdis) {
			case 0:
				if(go == LeftButton.gameObject) {
					correct = true;
					ShootingAnimate.ShotAllTo(LeftButton.tweenTarget.transform.position);
				}
				else {
					DiseaseCorrect1.SetActive (true);
					if(go == TopButton.gameObject){
						DiseaseWrongAction.EnableSprite2 = true;
					}
					else{
						DiseaseWrongAction.EnableSprite3 = true;
					}
				}
				break;
			case 1:
				if(go == TopButton.gameObject) {
					correct = true;
					ShootingAnimate.ShotAllTo(TopButton.tweenTarget.transform.position);
				}
				else {
					DiseaseCorrect2.SetActive (true);
					if(go == LeftButton.gameObject){
						DiseaseWrongAction.EnableSprite1 = true;
					}
					else{
						DiseaseWrongAction.EnableSprite3 = true;
					}
				}
				break;
			case 2:
				if(go == RightButton.gameObject) {
					correct = true;
					ShootingAnimate.ShotAllTo(RightButton.tweenTarget.transform.position);
				}
				else {
					DiseaseCorrect3.SetActive (true);
					if(go == TopButton.gameObject){
						DiseaseWrongAction.EnableSprite2 = true;
					}
					else{
						DiseaseWrongAction.EnableSprite1 = true;
					}
				}
				break;
		}
		if(correct) {
			// Started by name, which refers to the goToTreatment coroutine.
			StartCoroutine("goToTreatment");
		}
		else {
			StartCoroutine(_incorrectDiagnose());
		}
	}

	/// <summary>
	/// Records two counters: one per disease name and one total.
	/// </summary>
	void _referToDoctorLogEvent() {
		Log.Increase("ReferToDoctor." + WString.Camelize(_correctDisease.Name));
		Log.Increase("ReferToDoctor");
	}

	/// <summary>
	/// Updates the correct or incorrect counters, plus the misdiagnosis tally on a miss.
	/// </summary>
	void _diagnose_symptoms(bool correct) {
		if(correct) {
			Log.Increase("DiagnoseSymptomsCorrect." + WString.Camelize(_correctDisease.Name));
			Log.Increase("DiagnoseSymptomsCorrect");
		}
		else {
			Log.Increase("DiagnoseSymptomsInorrect." + WString.Camelize(_correctDisease.Name));
			Log.Increase("DiagnoseSymptomsInorrect");
			if(_patient._patientData.IsVip) {
				SummaryData.VipMisdiagnosed++;
			}
			else {
				SummaryData.PatientMisdiagnosed++;
			}
		}
	}

	/// <summary>
	/// Waits at least one second, then until the wrong-action animation stops. It then hides the
	/// correct marker, records the miss, resets both bonus multipliers, reports a failed evaluation
	/// and closes the menu. The buttons are turned back on only at the end.
	/// </summary>
	IEnumerator _incorrectDiagnose() {
		DiseaseWrongAction.Play();
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_incorrect, false);
		yield return new WaitForSeconds(1);
		while(DiseaseWrongAction.IsPlaying){
			yield return new WaitForEndOfFrame();
		}
		switch (_whereisdis) {
			case 0:
				DiseaseCorrect1.SetActive (false);
				break;
			case 1:
				DiseaseCorrect2.SetActive (false);
				break;
			case 2:
				DiseaseCorrect3.SetActive (false);
				break;
		}
		_diagnose_symptoms(false);
		Apps.Money.ResetBonusMultiplier ();
		Apps.Fame.ResetBonusMultiplier ();
		_patient.DiagnoseEvaluation(false, EarnType.REFER_TO_DOCTOR);
		Apps.Menu.Deactivate(false);
		LeftButton.gameObject.SetActive(true);
		TopButton.gameObject.SetActive(true);
		RightButton.gameObject.SetActive(true);
		ReferToDoctorButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fame and money are earned immediately, but the view switches and the summary updates only
	/// after the earn animation stops playing.
	/// </summary>
	IEnumerator goToTreatment() {
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_correct, false);
		int fame = (int)Apps.Fame.EarnFor(EarnType.CORRECT_DISEASE, _correctDisease.Fame);
		int money = (int)Apps.Money.EarnFor(EarnType.CORRECT_DISEASE, _correctDisease.Money);

		while(ShootingAnimate.Playing) {
			yield return new WaitForEndOfFrame();
		}

		Activate(false);
		TView.Activate (true);
		LeftButton.gameObject.SetActive(true);
		TopButton.gameObject.SetActive(true);
		RightButton.gameObject.SetActive(true);
		ReferToDoctorButton.gameObject.SetActive(true);

		if(_patient._patientData.IsVip) {
			SummaryData.VipDiagnosed++;
		}
		else {
			SummaryData.PatientDiagnosed++;
		}

		SummaryData.MoneyEarn += money;
		SummaryData.FameEarn += fame;
		Apps.Feed.ClearFeed();
		_diagnose_symptoms(true);
	}

	/// <summary>
	/// Forwards to the current patient, so _patient must be set.
	/// </summary>
	public void DiagnoseEvaluation(bool eval, EarnType earntype = EarnType.REFER_TO_DOCTOR) {
		_patient.DiagnoseEvaluation(eval, earntype);
	}

	/// <summary>
	/// Showing reuses the symptom slots, creating up to four on first use and subscribing each new
	/// label's click once. It then resets titles and markers and generates and deals new options.
	/// Both showing and hiding set the visibility of the container, buttons and labels.
	/// </summary>
	public void Activate(bool set_active) {
		if(set_active) {
			ShootingAnimate.Clear();
			//move labels
			symptoms.Deactivate();
			for(int i=0; i<4; i++) {
				Symptoms s;
				UILabel label = symptoms.GetLabel(i);
				// A new slot is instantiated only when the list has no entry at this index yet.
				// The label click is subscribed only then, so a handler is never added twice.
				if(symptomsList.Count <= i) {
					GameObject slot = NGUITools.AddChild(symptoms.gameObject, symptomsObject.gameObject);
					s = slot.GetComponent<Symptoms>();
					symptomsList.Add(s);

					//mouse events
					UIEventListener.Get(label.gameObject).onClick += SymptomsLabelOnClick;
				}
				else {
					s = symptomsList[i];
				}
				s.Label = label;
				s.Icon = symptoms.GetSprite(i);
				s.Position = i;
			}

			//text 
			LeftTitleLabel.text = "Symptoms";
			MainTitleLabel.text = "Diagnose Me!";

			//correct answer
			DiseaseCorrect1.SetActive (false);
			DiseaseCorrect2.SetActive (false);
			DiseaseCorrect3.SetActive (false);
			DiseaseWrongAction.Clear();
			GenerateOptions();
			RandomizeDiseases();
		}

		SymptomsContainer.SetActive(set_active);
		LeftButton.gameObject.SetActive(set_active);
		RightButton.gameObject.SetActive(set_active);
		TopButton.gameObject.SetActive(set_active);
		LeftLabel.gameObject.SetActive(set_active);
		RightLabel.gameObject.SetActive(set_active);
		TopLabel.gameObject.SetActive(set_active);
		ReferToDoctorButton.gameObject.SetActive(set_active);
	}

	/// <summary>
	/// Forwards the flag to the camera controller on the diagnose camera.
	/// </summary>
	void ActivateDiagnosisCamera(bool flag) {
		CameraCollection.Diagnose.GetComponent<DiagnoseCameraController>().ActivateCamera(flag);
	}

}
