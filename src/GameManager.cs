/*
 * Runs each game day's population. The doctor, patients, an occasional VIP, a mania surge, helper
 * NPCs and construction workers are all spawned through the "People" pool under TargetPanel. A
 * named game-state event starts the day: a normal day or the tutorial day begins spawning.
 * UpdateOnTick feeds the tick count that the mania coroutine waits on. UpdateOnDay moves the game
 * to SUMMARY and advances VIP counters kept in Configure, so they persist between days.
 * CheckLevelUp, CheckRoomBuild and CheckAward chain the post-day states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dranorel;

public class GameManager : DranorelBehaviour
{
	public RoomManager Room;
	
	public Transform TargetPanel;
	
	public GameObject _spawner;
	public GameObject DoctorPrefab;
	public GameObject PatientPrefab;
	public GameObject VipPrefab;
	public GameObject NonPlayablePeoplePrefab;
	public GameObject ConstructionWorkerPrefab;
	
	public int MinPatient = 4;
	public float PatientBeginDelaySpawning = 10f;
	public float PatientEndDelaySpawning = 10f;
	public int ManiaNumPatients = 10;
	
	private int _maxPatient;
	
	/// <summary>
	/// This counts helper NPCs already spawned. It is capped at 6 by UpdateNPPSpawner and also
	/// selects each new NPC's skin.
	/// </summary>
	private int _currentNpp = 0;
	
	/// <summary>
	/// These are the seconds between regular patients, computed in SpawnSetup.
	/// </summary>
	private float _patientDelayIntervalSpawn;
	
	/// <summary>
	/// This tracks every object taken from the pool by SpawnPeopleObject until DeSpawnObject
	/// returns it.
	/// </summary>
	private List<GameObject> _spawnObjList = new List<GameObject>();
	
	private GameObject _playerDoctor;
	
	public int MinNumRoomNPC = 7;
	
	public Ambulance AmbulanceObject;
	
	public PopDownMenu PopDownMenuNotification;
	
	//Mania use
	public bool TutorialSpawnNormal = false;
	private bool _executeManiaFlag = false;	//a flag that will turn on when the player press the mania notification button
	
	//VIP SECTION
	public int DefaultMaxDayDelayVipSpawn = 9;
	public int DefaultMinDayDelayVipSpawn = 7;
	/// <summary>
	/// x is the minimum and y the maximum number of days until the next VIP. Each VIP room shortens
	/// both. For example, defaults 7 and 9 with 2 VIP rooms give 5..7.
	/// </summary>
	private Vector2 _currentVipDelayDayRange = Vector2.zero;
	private int _currSelectWorkerSkin = 0;
	/// <summary>
	/// UpdateOnTick sets this and UpdateOnDay resets it to 0. The mania coroutine polls it.
	/// </summary>
	private int _timeTicked = 0;
	
	protected override void Awake ()
	{
		base.Awake();
		
		// These three listeners are removed in OnDestroy with the same handlers. Each add has a
		// matching remove so a destroyed manager is not called.
		Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.CheckLevelUp, CheckLevelUp);
		Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.CheckAwardFufill, CheckAward);
		Dranorel.Event.NamedDispatcher<Games.State.Type, Games.State.Type>.AddListener(Dranorel.Event.Name.GameStateChangeBetween, StartDayEvent);
	}
	
	protected override void OnDestroy ()
	{
		Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.CheckLevelUp, CheckLevelUp);
		Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.CheckAwardFufill, CheckAward);
		Dranorel.Event.NamedDispatcher<Games.State.Type, Games.State.Type>.RemoveListener(Dranorel.Event.Name.GameStateChangeBetween, StartDayEvent);
	}
	
	public void InitSpawner()
	{
		// This is the world x of the viewport's left edge. The spawner is moved by x plus 10% of
		// x. For example, x = -10 moves it by -11, just beyond the edge.
		float x = CameraCollection.Main.ViewportToWorldPoint(new Vector3(0,0,0)).x;
	    _spawner = GameObject.FindGameObjectWithTag("Spawner");
		if(_spawner == null)
		{
			Debug.LogError("Obj Spawner not assigned in Game Manager");
			return;
		}
		
		_spawner.transform.Translate(x + (x * 0.1f), 0, 0);
		// The spawner is aligned vertically with the room grid's start row and set to z = -1.
		_spawner.transform.localPosition = new Vector3(_spawner.transform.localPosition.x, Rooms.Grid.LocalStart.y, -1);
	}
	
	protected override void Start ()
	{
		base.Start();
		
		if(TargetPanel == null)
		{
			Debug.LogError("Target Panel not assigned in Game Manager");
			return;
		}
		
		int numVipRoom = Configure.GetInt("Vip.NumVipRoom");
		_currentVipDelayDayRange.Set(DefaultMinDayDelayVipSpawn - numVipRoom, DefaultMaxDayDelayVipSpawn - numVipRoom);
		
		if(AmbulanceObject == null)
		{
			Debug.LogError("Please attach the ambulance obj in the scene to the GameManager script!!!");
		}
		
		if(PopDownMenuNotification == null)
		{
			Debug.LogError("Please attach the PopDownMenuNotification obj in the scene to the GameManager script!!!");
		}
	}
	
	protected override void UpdateOnce ()
	{
		UpdateNPPSpawner();
		// The initial NPC and construction-worker spawns happen once, after the first update
		// rather than in Start.
		StartCoroutine(InitConstructionWorker());
	}
	
	#region VIP METHODS
	public void ResetVipDayToSpawn()
	{
		int numVipRoom = Configure.GetInt("Vip.NumVipRoom");
		_currentVipDelayDayRange.Set(DefaultMinDayDelayVipSpawn - numVipRoom, DefaultMaxDayDelayVipSpawn - numVipRoom);
		// Adding 1 to the upper bound before truncating to int lets the maximum day be chosen.
		int dayToSpawn = (int)Random.Range(_currentVipDelayDayRange.x, _currentVipDelayDayRange.y + 1);
		Configure.SetInt("Vip.DaysPass", 0);
		Configure.SetInt("Vip.DayToSpawn", dayToSpawn);
		
		Debug.Log("[VIP]VIP day range to spawn: " + _currentVipDelayDayRange);
		Debug.Log("[VIP]Chosen day for vip to spawn: " + dayToSpawn);
	}
	
	private void UpdateVipDayPass()
	{
		// Without this key no VIP counting happens at all.
		if(!Configure.HasKey("Vip.NumVipRoom"))
		{
			return;
		}
		
		int daysPassed = Configure.GetInt("Vip.DaysPass");
		int dayToSpawn = Configure.GetInt("Vip.DayToSpawn");
		daysPassed++;
		
		Debug.Log("[VIP]CurrentDayPass: " + daysPassed);
		
		// For example, DayToSpawn 6 and DaysPass 5 gives 6 here, so the flag is set. The counter
		// then restarts with a freshly drawn target.
		if(daysPassed >= dayToSpawn)
		{
			Configure.SetBool("Vip.SpawnFlag", true);
			ResetVipDayToSpawn();
		}
		else
		{
			Configure.SetInt("Vip.DaysPass", daysPassed);
		}

		Configure.Flush();
	}
	
	private void UpdateVipBoostPass()
	{
		if(!Configure.HasKey("Vip.Boost.Duration"))
		{
			return;
		}

		// Duration drops one per day end. The boost is cleared on the day end after it reaches 0,
		// so a duration of 2 lasts through three day ends.
		int duration = Configure.GetInt("Vip.Boost.Duration");
		if(duration > 0)
		{
			Debug.Log("[VIP]Deduct boost duration!!");
			duration--;
			Configure.SetInt("Vip.Boost.Duration", duration);
		}
		else
		{	
			Apps.Fame.DeactivateGlow();
			Apps.Money.DeactivateGlow();
			
			Debug.Log("[VIP]Boost over, DELETE keys");
			Configure.DeleteKey("Vip.Boost.Money");
			Configure.DeleteKey("Vip.Boost.Fame");
			Configure.DeleteKey("Vip.Boost.Duration");
			Apps.Fame.DeactivateVipMultiplierLabel();
			Apps.Money.DeactivateVipMultiplierLabel();
			Configure.Flush();
		}
	}
	#endregion
	
	#region MANIA METHODS
	private void ConfigureManiaSpawn()
	{
		bool isEnabled = Configure.GetBool("Mania.Flag", false);
		if(isEnabled)
		{
			Debug.Log("Mania is enable!");
			// The mere presence of this key forces a mania. The key is then deleted, so later days
			// use the chance roll instead.
			if(Configure.HasKey("Mania.FirstTime"))
			{
				Debug.Log("Mania for the first time!");
				StartCoroutine(SpawnPatientManiaCoroutine(1.0f, 0.5f, ManiaNumPatients));
				Configure.DeleteKey("Mania.FirstTime");
			}
			else
			{
				float currChance = Configure.GetFloat("Mania.Chance", 0.0f);
				float calculatedChance = Random.Range(0.0f, 1.0f);
				
				Debug.Log("currChance: " + currChance);
				Debug.Log("calculatedChance: " + calculatedChance);
				
				// For example, a stored chance of 0.3 against a roll of 0.25 triggers mania, and a
				// roll of 0.4 does not.
				if(currChance >= calculatedChance)
				{
					Debug.Log("Mania will occur!");
					StartCoroutine(SpawnPatientManiaCoroutine(1.0f, 0.5f, ManiaNumPatients));
				}
			}
		}
		else
		{
			Debug.Log("Mania is disable!");
		}
	}
	
	public bool ExecuteMania
	{
		get
		{
			return _executeManiaFlag;
		}
		set
		{
			_executeManiaFlag = value;
		}
	}
	#endregion
	
	public int CurrentNpp
	{
		get
		{
			return _currentNpp;
		}
	}
	
	public GameObject SpawnPeopleObject(Vector3 spawnerPos, GameObject targetPrefab, float zDepthOffset = 0)
	{
		GameObject obj = SpawnManager.Instance.GetPool("People").Create(targetPrefab, TargetPanel, spawnerPos, Quaternion.identity);
		// The z shift lets callers layer patients and VIPs (-1) apart from other people. The
		// offset is applied in TargetPanel's local space.
		obj.transform.localPosition = obj.transform.localPosition + (Vector3.forward * zDepthOffset);
		_spawnObjList.Add(obj);
		return obj;
	}
	
	public void DeSpawnObject(GameObject instanceObj)
	{
		SpawnManager.Instance.GetPool("People").Destroy(instanceObj);
		_spawnObjList.Remove(instanceObj);
	}
	
	#region Spawning
	private void SpawnSetup()
	{
		// For example, MinPatient 4 with 5 working rooms gives 6.5, truncated to 6 patients.
		_maxPatient = (int)(MinPatient + (Rooms.WorkingRoomCount * 0.5f));
		// The spawn window is the day minus both margins, shared equally among patients. For
		// example, a 120 s day with 10 s margins gives 100 / 6 ≈ 16.7 s apart.
		_patientDelayIntervalSpawn = (WTimer.DayInSeconds - (PatientBeginDelaySpawning + PatientEndDelaySpawning)) / _maxPatient;
		
		#region MANIA SPAWN
		float dayPerSeconds = WTimer.DayInSeconds;
		
		// Days shorter than 60 s skip ConfigureManiaSpawn entirely. The mania trigger tick is
		// drawn from up to half the day, so this also keeps that range above its lower bound of
		// 10.
		if(dayPerSeconds < 60.0f)
		{
			Debug.LogWarning("Your day per seconds is too small for mania event! Please adjust your dayPerSeconds to 60.0f or above");
			return;
		}
		else
		{
			ConfigureManiaSpawn();
		}
		#endregion
	}
	
	private IEnumerator SpawnDoctorCoroutine(float timer)
	{
		int numSpawn = 1;	//because we only need 1 doctor
		while(numSpawn > 0)
		{
			yield return new WaitForSeconds(timer);
			_playerDoctor = SpawnPeopleObject(_spawner.transform.position, DoctorPrefab);
			numSpawn--;
		}
		
		yield return new WaitForSeconds(PatientBeginDelaySpawning);
		// A random range of 0 makes minDelay equal the interval, so regular-day patients arrive at
		// fixed spacing.
		StartCoroutine(SpawnPatientCoroutine(_patientDelayIntervalSpawn, 0.0f));
		yield return null;
	}

	private IEnumerator SpawnTutorialDoctor()
	{
		_playerDoctor = SpawnPeopleObject(_spawner.transform.position, DoctorPrefab);
		yield return new WaitForSeconds(PatientBeginDelaySpawning);
		StartCoroutine(SpawnTutorialPatient());
	}
	
	private IEnumerator SpawnTutorialPatient()
	{
		Apps apps = Apps.Instance;
		
		GameObject tempPatient = SpawnPeopleObject(_spawner.transform.position, PatientPrefab, -1);
		
		apps.GetTutorial.SpawnRetroLight(tempPatient, tempPatient.collider.bounds.center, Quaternion.identity, "People");
		apps.GetTutorial.TutorialPatientSetup(tempPatient);

		
		// Each tutorial patient is spawned only after the previous one is diagnosed, polling once
		// per frame.
		while(!apps.GetTutorial.FirstPatientDiagnosed)
		{
			yield return null;
		}

		tempPatient = SpawnPeopleObject(_spawner.transform.position, PatientPrefab, -1);
		apps.GetTutorial.SpawnRetroLight(tempPatient, tempPatient.collider.bounds.center, Quaternion.identity, "People");
		apps.GetTutorial.TutorialPatientSetup(tempPatient);
		
		//wait until the 2nd patient done diagnosing
		while(!apps.GetTutorial.SecondPatientDianosed)
		{
			yield return null;
		}
		
		// After the two guided patients, the clock resumes and normal spawning starts with delays
		// jittered by up to 3 s.
		WTimer.ResumeTickerOnly();
		StartCoroutine(SpawnPatientCoroutine(_patientDelayIntervalSpawn, 3.0f));
	}
	
	private IEnumerator SpawnPatientCoroutine(float maxDelayInterval, float intervalRandomRange)
	{
		float minDelay = maxDelayInterval - intervalRandomRange;
		int maxPatient = _maxPatient;
		
		// This clamp keeps the wait positive when the jitter is at least the interval.
		if(minDelay <= 0.0f)
		{
			minDelay = 1.0f;
		}

		int spawnVipAt = 0;
		bool vipFlag = Configure.GetBool("Vip.SpawnFlag");
		if(vipFlag)
		{
			// For example, 6 patients gives a draw between 3 and 6 truncated, say 4. Countdowns 6
			// and 5 spawn patients, and countdown 4 spawns the VIP in place of a patient.
			spawnVipAt = (int)Random.Range(maxPatient * 0.5f, (float)maxPatient);
		}
		
		float randomTime = 0.0f;
		
		while(maxPatient > 0)
		{
			randomTime = Random.Range(minDelay, maxDelayInterval);
			// The VIP comes once the countdown is down to spawnVipAt, after up to half the day's
			// patients.
			if(vipFlag && maxPatient <= spawnVipAt)
			{
				SpawnPeopleObject(_spawner.transform.position, VipPrefab, -1.0f);
				// Clearing the stored flag as soon as the VIP appears stops a later day from
				// spawning another without a new countdown.
				Configure.SetBool("Vip.SpawnFlag", false);
				vipFlag = false;
			}
			else
			{
				SpawnPeopleObject(_spawner.transform.position, PatientPrefab, -1);
			}
			
			SummaryData.MostPatientVisited++;
			maxPatient--;
			yield return new WaitForSeconds(randomTime);
		}
		
		Debug.Log("DONE SPAWNING: " + WTimer.Ticked);
	}
	
	private IEnumerator SpawnPatientManiaCoroutine(float maxDelayInterval, float intervalRandomRange, int numPatient)
	{
		AmbulanceObject.ManiaWillOccur = true;
		
		float minDelay = maxDelayInterval - intervalRandomRange;
		int maxPatient = numPatient;
		if(minDelay <= 0.0f)
		{
			minDelay = 1.0f;
		}

		Debug.Log("WTimer.DayInSeconds: " + WTimer.DayInSeconds);
		// The integer Range excludes its max. With a 60 s day, the trigger tick falls in 10..29.
		int maniaTimeTick = Random.Range(10, (int)(WTimer.DayInSeconds * 0.5f));
		Debug.Log("Chosen mania tick: " + maniaTimeTick);
		
		// The loop waits on _timeTicked, which only UpdateOnTick advances. It therefore depends on
		// the day ticker running.
		while(_timeTicked < maniaTimeTick)
		{
			yield return null;
		}
		
		AmbulanceObject.ManiaStart = true;
		
		//activate the notification
		PopDownMenuNotification.ActivateInsuffientFundPopUp(PopDownMenu.PopDownType.MANIA_ALERT);
		
		while(!_executeManiaFlag)
		{
			yield return null;
		}

		float randomTime = 0.0f;

		Debug.Log("SPAWN THE MANIA PATIENTS!!!");
		while(maxPatient > 0)
		{
			// With the arguments from ConfigureManiaSpawn, surge patients arrive 0.5 to 1.0 s
			// apart.
			randomTime = Random.Range(minDelay, maxDelayInterval);
			SpawnPeopleObject(_spawner.transform.position, PatientPrefab, -1);
			SummaryData.MostPatientVisited++;
			maxPatient--;
			yield return new WaitForSeconds(randomTime);
		}
		
		// The flag is reset so the next mania waits for a fresh button press.
		_executeManiaFlag = false;
	}
	
	public void UpdateNPPSpawner()
	{
		Debug.Log("CurrentNpp: " + _currentNpp);
		
		if(_currentNpp >= 6)
		{
			Debug.LogWarning("Reached the max spawning of NPC");
			return;
		}
		
		// Integer division gives one NPC per MinNumRoomNPC working rooms. For example, 21 rooms
		// with 7 per NPC allows 3.
		int maxNumSpawn = Rooms.WorkingRooms.Count / MinNumRoomNPC;
		int numToSpawn = maxNumSpawn - _currentNpp;
		
		if(numToSpawn <= 0)
		{
			return;
		}
		
		
		// Batches of 7 or more are cut to 6.
		if(numToSpawn >= 7)
		{
			numToSpawn = 6;
		}
		
		StartCoroutine(SpawnNppCoroutine(numToSpawn));
	}
	
	private IEnumerator SpawnNppCoroutine(int numNurse)
	{
		// This counts from the current total, so each NPC's skin index is its running number
		// starting at current+1.
		int currentNum = _currentNpp;
		
		while(numNurse > 0)
		{
			currentNum++;
			GameObject obj =  SpawnPeopleObject(_spawner.transform.position, NonPlayablePeoplePrefab);		
			obj.GetComponent<NonPlayablePeople>().SetSkinType((NonPlayablePeople.SkinType)currentNum);
			numNurse--;
			yield return new WaitForSeconds(1.0f);
		}
		
		// The shared count is written only after the last spawn, so it lags while the coroutine is
		// still running.
		_currentNpp = currentNum;
	}
	
	public void SpawnConstructionWorker(RoomController rc)
	{
		Vector3 startOffscreenPos = Vector3.zero;
		// With this reset the skin index is always 0 at this point.
		if(_currSelectWorkerSkin >= 1)
		{
			_currSelectWorkerSkin = 0;
		}
		
		///< init the door for the construction workers to start from
		Vector3 workerDoor = rc.GetRoomDoor(_spawner.transform.position.z);
		// The worker starts at the room's door in x and y, at the spawner's depth.
		startOffscreenPos.Set(workerDoor.x, workerDoor.y, _spawner.transform.position.z);
		GameObject singleWorker = SpawnPeopleObject(startOffscreenPos, ConstructionWorkerPrefab);
		singleWorker.GetComponent<ConstructionWorker>().SetSkinType(startOffscreenPos, (ConstructionWorker.WorkerSkinType)_currSelectWorkerSkin, rc);
	}
	
	private IEnumerator InitConstructionWorker()
	{
		Vector3 startOffscreenPos = Vector3.zero;
		if(_currSelectWorkerSkin >= 1)
		{
			_currSelectWorkerSkin = 0;
		}
		
		// One worker is spawned for each room under construction, 1 s apart.
		for(int i = 0; i < Rooms.ConstructRooms.Count; i++)
		{
			RoomController rc = Rooms.ConstructRooms[i];
			///< init the door for the construction workers to start from
			Vector3 workerDoor = rc.GetRoomDoor(_spawner.transform.position.z);
			startOffscreenPos.Set(workerDoor.x, workerDoor.y, _spawner.transform.position.z);
			GameObject singleWorker = SpawnPeopleObject(startOffscreenPos, ConstructionWorkerPrefab);
			singleWorker.GetComponent<ConstructionWorker>().SetSkinType(startOffscreenPos, (ConstructionWorker.WorkerSkinType)_currSelectWorkerSkin, rc);
			yield return new WaitForSeconds(1.0f);
		}
	}
	#endregion
	
	#region DranorelBehaviour
	public override void UpdateOnTick(int no_of_tick_so_far)
	{
		_timeTicked = no_of_tick_so_far;
	}
	
	protected override void UpdateOnDay (int no_of_days)
	{
		_timeTicked = 0;
		// The day end switches to SUMMARY before the VIP and NPC updates. The summary state is
		// then in place while counters advance.
		Games.State.Current = Games.State.Type.SUMMARY;
		
		//summary
		UpdateVipDayPass();
		UpdateVipBoostPass();

		UpdateNPPSpawner();
	}
	#endregion
	
	public void CheckLevelUp()
	{
		// While levels are pending the level-up popup is shown. Otherwise the chain goes on to the
		// room-build check and then to the award check.
		if(Apps.Fame.LevelGained > 0)
		{
			Games.State.Current = Games.State.Type.LEVELING_POPUP;		
			Apps.Menu.Activate(MenuType.LevelUp, false);
			SfxManager.PlaySfx(SfxManager.SfxName.sfx_bg_levelup, false);
		}
		else
		{
			Apps.Menu.Deactivate(false);
			CheckRoomBuild();
		}
	}
	
	public void CheckAward()
	{
		if(Apps.Award.CheckRequirement())
		{
			Debug.Log("Award fufill requirement");
			Games.State.Current = Games.State.Type.AWARD_COMIC_PHASE;
		}
		else
		{
			Debug.Log("No award fufill at this moment");
			Games.State.Current = Games.State.Type.BUILDING_PHASE;
		}
	}
	
	public void CheckRoomBuild()
	{
		// The room-build check is entered only from SUMMARY or LEVELING_POPUP with near-finished
		// rooms. Every other case falls through to CheckAward.
		if(Rooms.CloseToWorkingRooms.Count > 0
			&& ((Games.State.Current == Games.State.Type.SUMMARY)
				|| (Games.State.Current == Games.State.Type.LEVELING_POPUP)))
		{
			Games.State.Current = Games.State.Type.ROOM_BUILD_CHECK;
		}
		else 
		{
			CheckAward();
		}
	}
	
	
	private new void StartDayEvent(Games.State.Type prev, Games.State.Type current)
	{
		// The level is recorded at every state change, not only at day start.
		FameManager.charLevelWhenDayStarted = FameManager.Level;
		
		if(prev == Games.State.Type.None && current == Games.State.Type.DIAGNOSE_PHASE)
		{
			// The ambulance-room charge runs before SpawnSetup. If funds are short, Mania.Flag is
			// cleared first, so ConfigureManiaSpawn skips mania that day.
			CheckAutoRoomCost();
			SpawnSetup();
			StartCoroutine(SpawnDoctorCoroutine(2.0f));
		}
		else if(prev == Games.State.Type.TUTORIAL_BUILDING && current == Games.State.Type.TUTORIAL_DIAGNOSE)
		{
			SpawnSetup();
			StartCoroutine(SpawnTutorialDoctor ());
		}
	}
	
	public void CheckAutoRoomCost()
	{
		bool isEnabled = Configure.GetBool("Mania.Flag");
		if(isEnabled)
		{
			float maniaInvestment = Configure.GetFloat("Mania.Investment");
			if(Apps.Money.Current >= maniaInvestment)
			{
				// The investment is passed to EarnFor as a BUY_ITEMS entry only when current money
				// covers it.
				Apps.Money.EarnFor(EarnType.BUY_ITEMS, maniaInvestment);
			}
			else
			{
				Apps.Feed.DisplayFeed("Insufficient funds for ambulance dispatch room.", Feeder.Type.WARNING);
				PopDownMenuNotification.ActivateInsuffientFundPopUp(PopDownMenu.PopDownType.INSUFFICIENT_FUND);
				Configure.SetBool("Mania.Flag", false);
			}
		}
	}
	
	#region PROPERTIES
	public Doctor GetDoctor()
	{
		// _playerDoctor is only assigned once a doctor spawn coroutine has run.
		return _playerDoctor.GetComponent<Doctor>();
	}
	#endregion
}
