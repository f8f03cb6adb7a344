/*
 * Drives the summary menu. On each enable it fills labels from SummaryData, flags new daily money
 * and fame records and builds a bonus-treatment panel from up to four laboratories. It then slides
 * the summary panel in, followed by the bonus panel, before it accepts a click. The icon grid is
 * laid out once, on the first enable, and emptied by Reset. Each lab icon also raises a capped
 * purchase count in Log. A click after the entrance resets state and SummaryData and broadcasts
 * CheckLevelUp.
 */
using UnityEngine;
using Dranorel;
using Dranorel.Utility;
using System;
using Game.Data;
using System.Collections;
using System.Collections.Generic;

public class SummaryMenuController : DranorelBehaviour 
{
	public enum SummaryDataType
	{
		MoneyEarn, MoneyBonus, FameEarn, FameBonus, PatientDiagnosed, PatientReferred, PatientTreated, TOTAL
	};
	
	public enum BonusTreatmentSlot
	{
		TopLeft, TopRight, BtmLeft, BtmRight
	};

	public Dictionary<SummaryDataType, UILabel> ResultLabels = new Dictionary<SummaryDataType, UILabel>();
	public UILabel LabelSummaryTitle;

	public UILabel MoneyLabel;
	public UILabel MoneyBousLabel;
	public UILabel FameLabel;
	public UILabel FameBonusLabel;
	public UILabel PatientDiagnoseLabel;
	public UILabel PatientReferedLabel;
	public UILabel PatientTreatedLabel;

	public UISprite NewRecordFame;
	public UISprite NewRecordMoney;

	public GameObject BonusTreatmentBackGround;
	public GameObject SummaryMenu;
	public GameObject TapToContinue;
	public GameObject BubbleParticle;

	/// <summary>
	/// Speed in world units per second for both slide-ins.
	/// </summary>
	public float AnimationSpeed;
	public GameObject BonusTreatmentLocalStart;
	public UIFont LabelFont;

	/// <summary>
	/// Holds the bonus icons; its Count tells CreateTreatmentIcon whether an earlier lab already
	/// produced an icon during this enable.
	/// </summary>
	private WGrid _bonusTreatmentGrid = new WGrid();
	private Vector3 UICameraBtmPoint;
	private Vector3 UICameraTopPoint;
	/// <summary>
	/// Set after the first enable so the grid layout runs only once per component.
	/// </summary>
	private bool _startUpFlag;

	/// <summary>
	/// ENTERING while the panels slide in; OnClick acts only in CLICKABLE.
	/// </summary>
	private SummaryState _summaryState;
	public enum SummaryState
	{
		ENTERING,
		CLICKABLE
	}

	protected override void Awake()
	{
		// World-space bottom-left and top-right corners of the UI camera view, used as off-screen
		// start points for the slide-ins.
		UICameraBtmPoint = CameraCollection.Ui.ViewportToWorldPoint(new Vector3(0.0F, 0.0F, 0.0F));
		UICameraTopPoint = CameraCollection.Ui.ViewportToWorldPoint(new Vector3(1.0F, 1.0F, 0.0F));

		// debug warning for null sprite
		if (NewRecordFame == null) 
		{
			UnityEngine.Debug.LogError("NewRecord for fame sprite is not assigned!");
		}
		if (NewRecordMoney == null)
		{
			UnityEngine.Debug.LogError("NewRecord for money sprite is not assigned!");
		}

		NewRecordFame.gameObject.SetActive(false);
		NewRecordMoney.gameObject.SetActive(false);

		TapToContinue.GetComponent<UILabel>().text = "<Click to continue>";
	}
	
	public override void OnEnable()
	{
		if(!_startUpFlag)
		{
			InitGridSpace();
			_startUpFlag = true;
			AssignLabels();

		}  else 
		{
			// just assign labels
			AssignLabels();
		}

		// Record checks read the stored daily highs from Log before SummaryData.UpdateLog runs.
		CheckNewRecord();
		SummaryData.UpdateLog();
		// DaysTicked already counts the day being summarised: 1 after the first day.
		LabelSummaryTitle.text = string.Format("Summary : Day {0}", WTimer.DaysTicked);

		// Decides whether the bonus panel stays active, which AnimateMenu then reads through
		// activeSelf.
		GetBonusTreatmentLogic();

		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper);

		var Apps = Dranorel.Apps.Instance;
		if(Apps.IsTutorialActivate())
		{
			Apps.GetTutorial.SummaryMenuSetup(this);
		}

		AnimateMenu();
	}

	private void Reset()
	{
		// Empties the icon grid so the next enable starts with no bonus icons.
		_bonusTreatmentGrid.Flush();
		NewRecordFame.gameObject.SetActive(false);
		NewRecordMoney.gameObject.SetActive(false);
	}

	private void InitGridSpace()
	{
		_bonusTreatmentGrid.Attached = BonusTreatmentBackGround;
		_bonusTreatmentGrid.Pivot = WGrid.PushPivot.TopLeft;
		_bonusTreatmentGrid.Arrangement = WGrid.PushDirection.VerticalToHoriztal;
		_bonusTreatmentGrid.ContainerName = "Bonus Treatment Grid";
		// Keeps the marker's local x and y but places the icons at z -1.
		_bonusTreatmentGrid.LocalStart = new Vector3(BonusTreatmentLocalStart.transform.localPosition.x, BonusTreatmentLocalStart.transform.localPosition.y, -1.0F);
		// Cells are 5.5 by 6, and two rows by two columns give four slots, matching the cap of
		// four labs.
		_bonusTreatmentGrid.Grid = new Vector2(5.5F, 6.0F);
		_bonusTreatmentGrid.RowLength = 2;
		_bonusTreatmentGrid.ColLength = 2;
		_bonusTreatmentGrid.GridSize();
	}

	private void CheckNewRecord()
	{
		WidgetMotor wMotor = null;

		// check money earn this day 
		int prevHighestMoney = Log.GetInt("HighestMoneyDaily");
		// The daily total is earn plus bonus, truncated to int: 120.7 + 30 gives 150. A record
		// needs strictly more than the stored high, so a tie shows nothing.
		int currMoney = (int)(SummaryData.MoneyBonus + SummaryData.MoneyEarn);
		UnityEngine.Debug.Log("CurrMoney: " + currMoney);
		UnityEngine.Debug.Log("prevHighestMoney: " + prevHighestMoney);

		// check highest money
		if(currMoney > prevHighestMoney)
		{
			NewRecordMoney.gameObject.SetActive(true);
			wMotor = NewRecordMoney.GetComponent<WidgetMotor>();
			wMotor.Reset();
			wMotor.Pumping(5.0F, 50.0F);
		}

		// check fame earn this day
		prevHighestMoney = Log.GetInt("HighestFameDaily");
		currMoney = (int)(SummaryData.FameBonus + SummaryData.FameEarn);
		UnityEngine.Debug.Log("CurrFame: " + currMoney);
		UnityEngine.Debug.Log("prevHighestFame: " + prevHighestMoney);

		// check highest fame
		if(currMoney > prevHighestMoney)
		{
			NewRecordFame.gameObject.SetActive(true);
			wMotor = NewRecordFame.GetComponent<WidgetMotor>();
			wMotor.Reset();
			wMotor.Pumping(5.0F, 50.0F);
		}
	}

	private void GetBonusTreatmentLogic()
	{
		// Builds a comma-separated id list, e.g. ids 3, 7 and 9 give "3,7,9".
		string roomIDstring = string.Empty;
		int count = Apps.Labotary.LabotaryRoomId.Count;
		for(int i = 0; i < count; i++)
		{
			if(i == 0)
			{
				roomIDstring += Apps.Labotary.LabotaryRoomList[i];
				continue;
			}

			roomIDstring += "," + Apps.Labotary.LabotaryRoomList[i];
		}

		string gq = string.Format("SELECT rooms.name, rooms.room_id FROM rooms WHERE rooms.room_id in({0})", roomIDstring);
		var grq = WSql.ExecUser(gq);
		
		// With no matching rooms the bonus panel is hidden, so AnimateMenu skips its slide-in.
		if(grq.Count <= 0) // impossible, but just incase
		{  
			BonusTreatmentBackGround.SetActive(false);
			return;
		}

		// array to contain room ids that will be used to get treatment
		List<int> roomId = new List<int>();
		
		// get highest possible allocation for treatment to appear	
		int cycle = 0;
		// cycle is the number of labs to use, capped at four: 6 rooms give 4 and 2 rooms give 2.
		if(grq.Count < 4)
		{
			cycle = grq.Count;
		} else
		{
			cycle = 4;
		}

		UnityEngine.Debug.Log("[Max generating]: " + cycle);
		// add the last laboratory the player made
		roomId.Add((int)grq[grq.Count - 1]["room_id"]);

		// loop to get the laboratory from possible list currently unlocked
		// loop to append random laboratory
		for(int i = 0; i < cycle - 1; i++)
		{
			UnityEngine.Debug.Log("Entering the while loop filtering!");
			bool valid = false;
			// Each pass draws until it finds an id not yet picked. Int Range excludes its upper
			// bound, so idx covers 0 to Count - 2 and never the final row, which was taken before
			// the loop.
			int idx = 0, safe = 0;
			while(!valid)
			{
				// get random laboratory as possible allocation for treatment
				idx = UnityEngine.Random.Range(0, grq.Count - 1);

				// check if room id in laboratory array
				if(!roomId.Contains((int)grq[idx]["room_id"]))
				{
					valid = true;
				}

				// just incase if the lab working are alot and unable to create more!
				safe += 1;
				// After 10000 draws the whole method returns before any icon is created.
				if(safe > 10000)
				{
					UnityEngine.Debug.LogError("Infinite Loop");
					return;
				}
			}

			// append it into the array
			roomId.Add((int)grq[idx]["room_id"]);
		}
		
		for(int i = 0; i < roomId.Count; i++)
		{
			// Int Range(3, 6) yields 3, 4 or 5 items per lab.
			int numOfTreatmentSpawn = UnityEngine.Random.Range(3, 6);
			CreateTreatmentIcon(roomId[i], numOfTreatmentSpawn);
		}
	}
	
	private void CreateTreatmentIcon(int roomId, int numOfItemsSpawn)
	{
		// A non-working lab hides the bonus panel only while no earlier lab has added icons; a later
		// successful lab shows it again.
		if(!CheckLabWorking(roomId))
		{
			UnityEngine.Debug.Log("Lab still not working");
			if(_bonusTreatmentGrid.Count == 0)
			{
				BonusTreatmentBackGround.SetActive(false);
			}
			return;
		}
		
		LabotaryData lData = Apps.Labotary.GetLabotaryData(roomId);
		
		// safety first, you never know! xD
		if(lData == null)
		{
			return;
		}

		// get treatment data by the level id
		int level_id_max = lData.TreatmentLevelMax;
		int level_id_min = lData.TreatmentLevelMin;
		
		// Picks treatments inside the lab's level band that are also at or below the fame level:
		// fame level 4 with a band of 2..6 allows levels 2 to 4.
		string q = string.Format("SELECT treatments.id, treatments.name FROM treatments WHERE treatments.level_id <= {0} AND treatments.level_id BETWEEN {1} AND {2}", FameManager.Level, level_id_min, level_id_max);

		var rq = WSql.Exec(q);
		
		if(rq.Count <= 0)
		{
			UnityEngine.Debug.LogWarning("No Item(s) Found");
			if(_bonusTreatmentGrid.Count == 0)
			{
				BonusTreatmentBackGround.SetActive(false);
			}
			return;
		} else
		{
			if(!BonusTreatmentBackGround.activeSelf)
			{
				UnityEngine.Debug.Log("There is a lab working and produce item!");
				BonusTreatmentBackGround.SetActive(true);
			}
		}

		// One random treatment per lab; two labs may pick the same treatment, and each then pushes
		// its own icon.
		int randomItem = UnityEngine.Random.Range(0, rq.Count);
		UnityEngine.Debug.Log("number of treatment items available: " + rq.Count);

		string treatmentName = (string)rq[randomItem]["name"];
		string brandIcon = WString.LowerCaseJoinWord(treatmentName);
		UnityEngine.Debug.Log("TreatmentName: " + brandIcon);

		// attach the sprite
		var treatmentIconPrefab = Dranorel.Resources.Load("Icons/BonusTreatment/BonusTreatmentIcon");

		// add in the grid
		treatmentIconPrefab = _bonusTreatmentGrid.PushGameObject(treatmentIconPrefab);

		UnityEngine.Debug.Log("Can generate bonus icon!");
		
		var smbCmp = treatmentIconPrefab.GetComponent<SummaryBonusIcon>();
		smbCmp.PushIconDetails(brandIcon, treatmentName, numOfItemsSpawn);

		// do some effect
		float floatDelay = UnityEngine.Random.Range(1.0F, 2.0F);
		smbCmp.PlayFloatingAnimation(50.0f, floatDelay);

		// update how many item can buy
		string treatmentItemPurchased = "TreatmentItemPurchase." + WString.Camelize(rq[randomItem]["name"] as string);
		int itemCountNow = Log.GetInt(treatmentItemPurchased, 0);
		if(itemCountNow < 10)
		{
			itemCountNow += numOfItemsSpawn;
			if(itemCountNow > 10)
			{
				itemCountNow = 10;
			}

			Log.SetInt(treatmentItemPurchased, itemCountNow);
		}
	}
	
	// return false if not working
	private bool CheckLabWorking(int labId)
	{
		if(Rooms.WorkingRoomID.Contains(labId))
		{
			return true;
		}
		
		return false;
	}
		
	private void AssignLabels()
	{
		// Money and fame are truncated for display, so 99.9 shows 99.
		MoneyLabel.text = string.Empty + (int)SummaryData.MoneyEarn;
		MoneyBousLabel.text = string.Empty + (int)SummaryData.MoneyBonus;

		FameLabel.text = string.Empty + (int)SummaryData.FameEarn;
		FameBonusLabel.text = string.Empty + (int)SummaryData.FameBonus;

		PatientDiagnoseLabel.text = SummaryData.PatientDiagnosed.ToString();
		PatientReferedLabel.text = SummaryData.PatientReferred.ToString();
		PatientTreatedLabel.text = SummaryData.PatientTreated.ToString();
	}
	
	private void AnimateMenu()
	{
		_summaryState = SummaryState.ENTERING;
		
		TapToContinue.SetActive(false);
		BubbleParticle.SetActive(false);

		// The current positions are the layout targets; both panels are then moved off-screen and
		// slid back to them.
		Vector3 summaryMenuGoal = SummaryMenu.transform.position;
		Vector3 beakerMenuGoal = BonusTreatmentBackGround.transform.position;

		// The summary panel starts at the left screen edge, shifted left by its collider
		// half-width. The bonus panel starts past the right edge in the same way.
		SummaryMenu.transform.position = new Vector3(UICameraBtmPoint.x - SummaryMenu.collider.bounds.extents.x, 
													SummaryMenu.transform.position.y,
													SummaryMenu.transform.position.z);

		if(BonusTreatmentBackGround.activeSelf)
		{
			BonusTreatmentBackGround.transform.position = new Vector3(UICameraTopPoint.x + BonusTreatmentBackGround.collider.bounds.extents.x,
																	BonusTreatmentBackGround.transform.position.y,
																	BonusTreatmentBackGround.transform.position.z);
		}


		StartCoroutine(AnimateSummaryMenu(summaryMenuGoal, beakerMenuGoal));
	}

	private IEnumerator AnimateSummaryMenu(Vector3 summaryMenuGoal, Vector3 beakerMenuGoal)
	{
		// The panels move one after the other: first the summary panel, then the bonus panel only
		// if it is active.
		Vector3 summaryDir = summaryMenuGoal - SummaryMenu.transform.position;
		// Z is zeroed so that depth differences count neither toward the distance nor the
		// direction.
		summaryDir.z = 0.0F;

		// The loop stops within 1.1 units (1.21 is 1.1 squared) and then snaps exactly to the
		// goal.
		while (summaryDir.sqrMagnitude > 1.21F) 
		{
			SummaryMenu.transform.Translate(summaryDir.normalized * AnimationSpeed * Time.deltaTime, Space.World);
			summaryDir = summaryMenuGoal - SummaryMenu.transform.position;
			summaryDir.z = 0.0F;

			yield return null;
		}

		SummaryMenu.transform.position = summaryMenuGoal;

		if(BonusTreatmentBackGround.activeSelf)
		{
			summaryDir = beakerMenuGoal - BonusTreatmentBackGround.transform.position;
			summaryDir.z = 0.0F;
			
			while (summaryDir.sqrMagnitude > 1.21F) 
			{
				BonusTreatmentBackGround.transform.Translate(summaryDir.normalized * AnimationSpeed * Time.deltaTime, Space.World);
				summaryDir = beakerMenuGoal - BonusTreatmentBackGround.transform.position;
				summaryDir.z = 0.0F;
				
				yield return null;
			}

			SfxManager.PlaySfx(SfxManager.SfxName.sfx_summary_beaker);
			SfxManager.PlaySfx(SfxManager.SfxName.sfx_summary_bubble);
			// Clicks become effective only once the last panel has arrived.
			_summaryState = SummaryState.CLICKABLE;
			TapToContinue.SetActive(true);
			BubbleParticle.SetActive(true);
			BonusTreatmentBackGround.transform.position = beakerMenuGoal;
		} else
		{
			_summaryState = SummaryState.CLICKABLE;
			TapToContinue.SetActive(true);
		}
	}
	
	// to confirm click, well because we have some tap label
	public void OnClick()
	{
		// Clicks during the slide-in are ignored.
		if(_summaryState == SummaryState.CLICKABLE)
		{
			Reset();
			SummaryData.Reset();

			Dranorel.Event.NamedDispatcher.Broadcast(Dranorel.Event.Name.CheckLevelUp, Dranorel.Event.Type.RequireListener);
		}
	}
}
