/*
 * Builds and runs the three-choice treatment step of diagnosis. GenerateTreatments picks the
 * disease from a random row, from TestID or from the assigned patient, then fills _treatList
 * through up to four widening SQL rules. PushTreatment caps the list at three entries, and the
 * rules stop once RandomizeTreatmentsIfPossible shuffles them onto the three buttons with stock
 * counts. A button click spends stock, then either awards fame and money or flags the wrong choice
 * and reveals the correct ones. A coroutine then waits for the animation before evaluating the
 * diagnosis and closing the menu.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;

public class TreatmentView : MonoBehaviour {

	public DiagnosisMenuController DNTMenu;
	public UILabel DiseaseLabelName;
	public UISprite DiseaseIconInTreatment;
	public WrongActionBehaviour TreatmentWrongAction;
	public TreatmentButtons TButtons;
	
	private List<Treatment>	_treatList 		= new List<Treatment>();
	/// <summary>
	/// Index of the last entry, not a count: -1 means empty and 2 means the list is full at three.
	/// </summary>
	private int 			_treatListCount = -1;
	private PatientData		_patient		= null;
	
	public List<Treatment> TreatmentItemList {
		get { return _treatList; }
	}
	
	public PatientData Patientdata {
		get { return _patient; }
		set { _patient = value; }
	}
	
	public int TestID = 1;
	public bool RandomID = false;
	
	void Awake () {
		// register events
		TButtons.ButtonClick += TreatmentIconOnClick;
		TButtons.ReferClick += DNTMenu.ReferToDoctorClick;
	}
	
	private bool RandomizeTreatmentsIfPossible()
	{
		// Needs three entries (index 2); otherwise the caller moves on to the next rule.
		if(_treatListCount < 2) return false;
		
		List<Treatment> newRandomTreatment = new List<Treatment>(3);
		for(int i = 0; i < 3; ++i)
		{
			// Int Random.Range excludes the upper bound, so this picks among the entries still
			// left; removing each pick afterwards draws three without repeats, in random order.
			int randomIndex = UnityEngine.Random.Range(0, _treatListCount + 1);
			Treatment t = _treatList[randomIndex];
			
			if(t == null) {
				return false;
			}
			
			// Stock comes from the purchase counter in Log, defaulting to 0.
			int getCount = Log.GetInt("TreatmentItemPurchase." + t.Named.Camelize(), 0);
			bool purchasedItem = getCount > 0;			
			if(!purchasedItem)
			{
				//pre-purchase ice pack
				if(!t.IsLocked && Games.State.Current == Games.State.Type.TUTORIAL_DIAGNOSE)
				{
					// In the diagnosis tutorial, an unlocked, unbought item with ID 1 takes its
					// stock from the tutorial counter instead.
					if(t.ID == 1/*ice pack*/)
					{
						getCount = Apps.Instance.GetTutorial.buyIcePackCounter;
					}
				}
			}
			
			TreatmentIcon ti = null;
			
			// The pick order decides the slot, so Treat1 to Treat3 receive the shuffled treatments
			// in order.
			if(i == 0) {
				ti = TButtons.Treat1;
			} else if(i == 1) {
				ti = TButtons.Treat2;
			} else if(i == 2) {
				ti = TButtons.Treat3;
			}
			
			Debug.Log("At " + i + " Correct " + t.Correct);
			
			ti.Named = t.Named;
			ti.SetQty(getCount);
			
			// Feed holds the warning that the click handler shows for a locked or out-of-stock
			// choice.
			if(t.IsLocked) {
				t.Feed = "Item locked";
				ti.SetLocked(true);
			} else if(getCount <= 0) {
				t.Feed = "No " + t.Named + " in stock";
				ti.SetLocked(false);
			} else {
				ti.SetLocked(false);				
			}	
			
			t.Qty = getCount;
			
			_treatList.RemoveAt(randomIndex);
			_treatListCount--;
			newRandomTreatment.Add(t);
		}
		
		// The shuffled list replaces the old one, so indices 0 to 2 now match the three buttons.
		_treatList.Clear();
		_treatList = newRandomTreatment;
		
		return true;
	}
	
	private void _clear_treatment_list()
	{
		
		if(_treatListCount > -1) {			
			
			for(int i = 0; i < _treatListCount; i++)
			{
				
				Treatment treat = _treatList[i];
				
				GameObject go = treat.gameObject;
				
				_treatList.RemoveAt(i);

				Destroy(go);
				
			}
			
		}
		
		// Ends empty with the counter back at -1, which PushTreatment and _searchTreatments read
		// as no entries yet.
		_treatList.Clear();
		_treatListCount = -1;
		
	}
	
	public void GenerateTreatments()
	{

		_clear_treatment_list();
				
		StringBuilder exceptions 	= new StringBuilder(string.Empty);
		string 				  diseaseName 	= string.Empty;
		// With no patient assigned, the disease comes from the database: a random row when
		// RandomID is set, otherwise the TestID row.
		bool 			      randomize		= _patient == null;
		int					  diseaseId		= 0;
		int					  diseaseLevel	= FameManager.Level;
		
		if(RandomID && randomize) {
			
			List<Dictionary<string, object>> randomdList = WSql.Exec(
				string.Format("SELECT id,name, disease_category_id, level_id FROM diseases ORDER BY RANDOM() LIMIT 1")
			);
			
			if(randomdList.Count > 0) {
				diseaseId 		= (int) randomdList[0]["id"];
				diseaseName 	=      randomdList[0]["name"] as string;
				diseaseLevel	= (int) randomdList[0]["level_id"];
			}
			
		}
		else if(randomize) {
			
			diseaseId = TestID;
			
			List<Dictionary<string, object>> rdList = WSql.Exec(
				string.Format("SELECT id,name, disease_category_id,level_id FROM diseases WHERE diseases.id={0}",diseaseId)
			);
			
			if(rdList.Count > 0) {
				diseaseName 	=     rdList[0]["name"] as string;
				diseaseLevel	=(int)rdList[0]["level_id"];
			}
			else {
				Debug.LogWarning("Invalid ID :" + diseaseId);
				// An unknown TestID leaves the treatment list empty and the labels untouched.
				return;
			}
		}
		else {
			diseaseId 		= _patient.DiseaseId;
			diseaseName 	= _patient.DiseaseName;
		}
		
		DiseaseLabelName.text = diseaseName;
		DiseaseIconInTreatment.spriteName = DNTMenu.DiseaseIconPrefix + diseaseName.Slug();		
		
		/////// CORRECT TREATMENT
		List<Dictionary<string, object>> tempList = _searchTreatments(string.Format("diseases.id={0} AND treatments.level_id<={1}", diseaseId, diseaseLevel));
		
		if(tempList.Count > 0) {
			for(int i = 0; i < tempList.Count; ++i) 
			{				
				// Treatments matching the disease and unlocked at its level are pushed as correct;
				// each pushed ID is added to exceptions so later rules cannot pick it again.
				if(PushTreatment(tempList[i], false, true))
				{
					exceptions.AppendFormat("AND treatments.id <> {0} ", (int)tempList[i]["treatment_id"]);
				}
			}
		}
		
		// Again here, because we don't always have a correct treatment at a particular dieases
		// as we don't have enough data in the db tables
		if(RandomizeTreatmentsIfPossible()) {
			return;
		}
		
		/////// RULE 2
		tempList = _searchTreatments(string.Format("diseases.id<>{0} AND treatments.level_id<={1} {2} ", diseaseId, diseaseLevel, exceptions.ToString()));
		
		// Rule 2: unlocked treatments tied to other diseases, usable but wrong.
		if(tempList.Count > 0) {
			for(int i = 0; i < tempList.Count; ++i) 
			{				
				if(PushTreatment(tempList[i],false, false))
				{
					exceptions.AppendFormat("AND treatments.id<>{0} ", (int)tempList[i]["treatment_id"]);
				}
			}
		}
		
		if(RandomizeTreatmentsIfPossible()) {
			return;
		}
		/////// RULE 3
		tempList = _searchTreatments(
			string.Format("diseases.id<>{0} AND treatments.level_id>{1} {2}", diseaseId, diseaseLevel, exceptions.ToString()));
		
		// Rule 3: other diseases' treatments above the level, pushed as locked.
		if(tempList.Count > 0) {
			for(int i = 0; i < tempList.Count; ++i) 
			{
				if(PushTreatment(tempList[i], true, false))
				{
					exceptions.AppendFormat("AND treatments.id<>{0} ", (int)tempList[i]["treatment_id"]);
				}
			}
		}
		
		if(RandomizeTreatmentsIfPossible()) {
			return;
		}
		/////// RULE 4
		
		tempList = _searchTreatments(
			string.Format("diseases.id<={0} AND treatments.level_id> {1} {2}", diseaseId, diseaseLevel,exceptions.ToString()));
		
		// Rule 4: diseases with IDs up to this one and treatments above the level, also locked. If
		// all rules together find fewer than three, the method returns without shuffling or
		// filling the buttons.
		if(tempList.Count > 0) {
			for(int i = 0; i < tempList.Count; ++i) 
			{	
				if(PushTreatment(tempList[i], true, false))
				{
					exceptions.AppendFormat("AND treatments.id<>{0} ", (int)tempList[i]["treatment_id"]);
				}
			}
		}
		
		if(RandomizeTreatmentsIfPossible()) {
			return;
		}
				
	}

	private bool PushTreatment(Dictionary<string, object> data, bool isLocked, bool isCorrect)
	{
		// Caps the list at three; a false return also keeps the treatment's ID out of exceptions.
		if(_treatListCount >= 2) return false;
		
		Treatment t_treatment 	= Treatment.SetTreatments((int) data["treatment_id"]);
		t_treatment.Named 		= data["treatment_name"] as string;
		t_treatment.Fame		= Convert.ToSingle(data["treatment_fame"]);
		t_treatment.Correct		= isCorrect;		// pass correct answer
		t_treatment.Feed		= data["descriptions"] as string;
		t_treatment.Money		= Convert.ToSingle(data["income"]);
		t_treatment.IsLocked 	= isLocked;
		
		
		_treatList.Add(t_treatment);
		
		_treatListCount ++;
		
		return true;
	}
	
	private List<Dictionary<string, object>> _searchTreatments(string _where) {
		
		// Asks only for the free slots: an empty list (-1) gives LIMIT 3, and one pushed correct
		// treatment (0) gives LIMIT 2.
		int missing = 2 - _treatListCount;
		// GROUP BY treatments.id keeps one row per treatment even when several diseases share it.
		string  q   = String.Format(
			"SELECT DISTINCT disease_treatments.treatment_id, treatments.name as treatment_name, treatments.cost as treatment_cost, " +
			"treatments.fame as treatment_fame, treatments.income, treatments.descriptions " + 
			"FROM disease_treatments LEFT JOIN diseases ON (disease_treatments.disease_id = diseases.id) " + 
			"LEFT JOIN treatments ON (disease_treatments.treatment_id = treatments.id) " + 
			"WHERE {0} " +
			"AND 1 = 1 " + 
			" GROUP BY treatments.id ORDER BY RANDOM() LIMIT {1}",
			_where,
			missing
		);
			
		return WSql.Exec(q);
	}
	
	
	//events listener
	public void TreatmentIconOnClick(GameObject go)
	{
		Treatment t = null;
		
		int index = 0;
		
		int fameObtain 		= 0;
		int moneyObtain 	= 0;
		
		// Maps the clicked button object to its slot in the shuffled list.
		if(go == TButtons.Treat1.Button.gameObject) {
			t = _treatList[0];
			index = 0;
		}
		else if(go == TButtons.Treat2.Button.gameObject) {
			t = _treatList[1];
			index = 1;
		}
		
		if(go == TButtons.Treat3.Button.gameObject)  {
			t = _treatList[2];
			index = 2;
		}
		
		// Locked or empty stock only shows the stored feed message and leaves the buttons active.
		if(t.IsLocked || t.Qty <= 0)
		{
			Apps.Feed.DisplayFeed(t.Feed, Feeder.Type.WARNING);
		}
		else
		{
			TButtons.Deactivate();
		
			// One unit of stock is used whether the choice is right or wrong.
			Log.Decrease("TreatmentItemPurchase." + t.Named.Camelize());
			
			if(t.Correct)
			{
				fameObtain = (int) Apps.Fame.EarnFor(EarnType.CORRECT_TREATMENT, t.Fame);
				moneyObtain = (int) Apps.Money.EarnFor(EarnType.CORRECT_TREATMENT, t.Money);
				
				if(_patient.IsVip) SummaryData.VipTreated++;
				else SummaryData.PatientTreated++;
				SummaryData.MoneyEarn += moneyObtain;
				SummaryData.FameEarn += fameObtain;
				
				_treatment_log_event(true, t.Named);
				
				Apps apps = Apps.Instance;
				// In the tutorial, a correct treatment also decrements the tutorial's ice pack
				// counter and may advance the first-patient step.
				if(Games.State.Current == Games.State.Type.TUTORIAL_DIAGNOSE) {
					
					apps.GetTutorial.buyIcePackCounter--;
					
					if(!apps.GetTutorial.FirstPatientDiagnosed)
					{					
						apps.GetTutorial.AfterTreatFirstPatient();					
					}
				}
				
				DNTMenu.ShootingAnimate.ShotAllTo(go.transform.position);	
				StartCoroutine(_beforeDeactivate());
			}
			else
			{
				
				// A wrong choice resets the money bonus multiplier.
				Apps.Money.ResetBonusMultiplier();
				
				// Marks the chosen slot as wrong and shows the correct marker on each other slot
				// that holds a correct treatment.
				switch(index) {
				case 0:
					TreatmentWrongAction.EnableSprite1 = true;
				
					if(_treatList[1].Correct) {
						TButtons.Correct2.SetActive(true);
					}
				
					if(_treatList[2].Correct) {
						TButtons.Correct3.SetActive(true);
					}
				break;
				
				case 1:
					TreatmentWrongAction.EnableSprite2 = true;
				
					if(_treatList[0].Correct) {
						TButtons.Correct1.SetActive(true);
					}
				
					if(_treatList[2].Correct) {
						TButtons.Correct3.SetActive(true);
					}
				break;
				
				case 2:
					TreatmentWrongAction.EnableSprite3 = true;
				
					if(_treatList[0].Correct) {
						TButtons.Correct1.SetActive(true);
					}
				
					if(_treatList[1].Correct) {
						TButtons.Correct2.SetActive(true);
					}
				break;					
				
				}
				
				TreatmentWrongAction.Play();
				
				StartCoroutine(_incorrectTreats(t.Named));
				
				
			}			
			
			
		}
	}
	
	private IEnumerator _incorrectTreats(string tname)
	{
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_incorrect, false);
		
		// Waits at least one second, then checks each frame until the wrong-action animation
		// stops, before logging and closing with a failed evaluation.
		yield return new WaitForSeconds(1f);
		
		while(TreatmentWrongAction.IsPlaying) {
			yield return new WaitForEndOfFrame();
		}
		_treatment_log_event(false, tname);
		
		DNTMenu.DiagnoseEvaluation(false, EarnType.REFER_TO_DOCTOR);
		
		Apps.Menu.Deactivate();
	}
	
	private IEnumerator _beforeDeactivate() 
	{
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_correct, false);
		
		yield return new WaitForSeconds(1f);
				
		// Same pattern for the success path, waiting on the shooting animation.
		while(DNTMenu.ShootingAnimate.Playing) {
			yield return new WaitForEndOfFrame();
		}
		
		DNTMenu.DiagnoseEvaluation(true, EarnType.CORRECT_TREATMENT);
		
		Apps.Menu.Deactivate();
	}
	
	public void Activate(bool set_active) {
		if(set_active) {
			
			// Clearing first drops any treatments left from the previous patient before new ones
			// are generated.
			_clear_treatment_list();
		
			DNTMenu.LeftTitleLabel.text = "Diagnosis";
			DNTMenu.MainTitleLabel.text = "Treatments!";
		
			GenerateTreatments();
		
			TreatmentWrongAction.Clear();
		
			TButtons.Activate();
		}
		else {
			TButtons.Disable();
			_clear_treatment_list();			
		}
		
		DiseaseIconInTreatment.gameObject.SetActive(set_active);
		DiseaseLabelName.gameObject.SetActive(set_active);
		
		if(set_active) {
			
			Apps a = Apps.Instance;
			
			// Tutorial hooks: the first setup runs until the first patient is diagnosed, and the
			// second only between the first and second diagnosis.
			if(a.IsTutorialActivate()) 
			{
				if(!a.GetTutorial.FirstPatientDiagnosed) {
					a.GetTutorial.TreatmentMenuSetup(this);
				}
				
				if(!a.GetTutorial.SecondPatientDianosed && a.GetTutorial.FirstPatientDiagnosed) 
				{
					a.GetTutorial.TreatmentMenuSetup2(this);
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Reads Patientdata.DiseaseName and _patient.IsVip, so a patient must be assigned when this
	/// runs.
	/// </summary>
	private void _treatment_log_event(bool correct, string treatment)
	{
		if(correct) {
			Log.Increase("TreatmentItemUseCorrect." + treatment.Camelize());
			Log.Increase("DiseaseTreatmentCorrect." + Patientdata.DiseaseName.Camelize());
		}
		else
		{
			Log.Increase("TreatmentItemUseIncorrectly." + treatment.Camelize());
			Log.Increase("DiseaseTreatmentIncorrect." + Patientdata.DiseaseName.Camelize());
			
			if(_patient.IsVip) SummaryData.VipMistreated ++;
			else SummaryData.PatientMistreated ++;
		}
	}
	
}
