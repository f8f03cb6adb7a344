/*
 * Runs a scripted first-play walkthrough. Other game components pass their objects to the public
 * Setup methods, which store them in a cache keyed by step, attach click listeners, or both. Most
 * click handlers clear the current marks and move _tutCurrentStep forward by one, and many then
 * look up the next step's objects to mark. Marks are rotating lights, arrow pointers and fading
 * boxes taken from the "Gui" spawn pool and tracked in lists so a step can return them all at
 * once. Dialog goes to a pop-up that Awake creates; timed parts are coroutines that wait a fixed
 * delay or poll a flag each frame. Call order matters: a handler's cache lookup needs its Setup to
 * have run first, and a Setup that adds a cache entry can run only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Event = Dranorel.Event;

/// <summary>
/// Lives on its own GameObject, which SummaryPopUp destroys to end the walkthrough.
/// </summary>
public class Tutorial : DranorelBehaviour {
	/// <summary>
	/// Pending instruction that ExecuteTutorialMenuControl turns into a broadcast; NONE broadcasts
	/// nothing.
	/// </summary>
	public enum TutorialMenuControl {
		NONE,
		RESPONSIVE_ENABLE,
		RESPONSIVE_DISABLE
	}
	/// <summary>
	/// Steps in play order. Handlers advance with += 1, so the declared member order is the walk
	/// order; inserting, removing or reordering members changes which cache entry each handler
	/// reads.
	/// </summary>
	public enum TutStep {
		WELCOME_PLAYER,
		REFER_TO_MONEY,
		REFER_TO_FAME,
		REFER_TO_MEDAL,
		CLICK_ADD_NEW_ROOM,
		CLICK_BUY_REGISTRY,
		CLICK_RESTOCK_BUTTON,
		RESTOCK_ICE_PACKS,
		CLICK_PLAY_BUTTON, 
		DIAGNOSE_AND_TREAT_PATIENT,
		DIAGNOSE_AND_TREAT_PATIENT2,
		SUMMARY_MENU
	}

	
	public GameObject RetroLightPrefab;
	public GameObject TutorialPointerPrefab;
	public GameObject TutorialHighlightPrefab;
	
	/// <summary>
	/// Starts at WELCOME_PLAYER (0) and is only moved forward one step at a time. Handlers that
	/// read _tutorialObjCache[_tutCurrentStep] rely on it matching the step whose Setup filled that
	/// entry.
	/// </summary>
	TutStep _tutCurrentStep = TutStep.WELCOME_PLAYER;

	/// <summary>
	/// Created in Awake under UICenter and destroyed in SummaryPopUp.
	/// </summary>
	TutorialPopUp _tutorialPopUp;
	/// <summary>
	/// Single slot shared by every CreateDelayCallback coroutine; when a pending delay ends it
	/// calls whatever callback was stored last.
	/// </summary>
	CallbackAfterDelay _callbackAfterDelay;

	/// <summary>
	/// Objects per step, filled by the Setup methods with Dictionary.Add. A second Setup for the
	/// same step throws ArgumentException, and reading a step whose Setup has not run throws
	/// KeyNotFoundException. Cleared in SummaryPopUp.
	/// </summary>
	Dictionary <TutStep, List<GameObject>> _tutorialObjCache = new Dictionary <TutStep, List<GameObject>>();
	
	/// <summary>
	/// Spawned lights, pointers and highlight boxes are tracked here so each DeSpawnAll method can
	/// return every one to the pool and then empty its list.
	/// </summary>
	List <GameObject> _retroLightList = new List<GameObject>();
	List <GameObject> _tutorialPointerList = new List<GameObject>();
	List <GameObject> _highlightBoxList = new List<GameObject>();
	List <GameObject> _alteredObject = new List<GameObject>();

	private delegate void CallbackAfterDelay();

	/// <summary>
	/// Not assigned in this class; SummaryMenuSetup passes it to WSql.ExecUser before saving the
	/// tutorial flag.
	/// </summary>
	public string RegistryQueryCache;
	/// <summary>
	/// Counts clicks on the ice-pack buy button; OnClickBuyIcePack moves on at 10, the amount the
	/// restock dialog asks for.
	/// </summary>
	public int buyIcePackCounter;

	/// <summary>
	/// Set by AfterTreatFirstPatient; DiagnosisTutBox picks its dialog text from it.
	/// </summary>
	public bool FirstPatientDiagnosed;
	/// <summary>
	/// Set by AfterTreatSecondPatient; AfterInitialPatientDiagnosed polls it once per frame.
	/// </summary>
	public bool SecondPatientDianosed;

	/// <summary>
	/// Patient the arrow follows and whose state PatientEnterHospital polls.
	/// </summary>
	public Patient CurrPatient;

	/// <summary>
	/// Stores the callback in the shared slot that CreateDelayCallback calls after its wait.
	/// </summary>
	private void SetCallbackForDelay(CallbackAfterDelay callback) {
		_callbackAfterDelay = new CallbackAfterDelay(callback);
	}

	/// <summary>
	/// Loads the three marking prefabs, spawns the pop-up under UICenter at local z -6 while
	/// keeping its x and y, and sets the game state to TUTORIAL_BUILDING.
	/// </summary>
	protected override void Awake() {
		RetroLightPrefab = Dranorel.Resources.Load ("Prefabs/RetroLight");
		TutorialPointerPrefab = Dranorel.Resources.Load("Prefabs/TutorialPointer");
		TutorialHighlightPrefab = Dranorel.Resources.Load ("Prefabs/TutorialHighlightBox");
		GameObject tutorialPopUpPrefab = Dranorel.Resources.Load("Prefabs/Menus/TutorialPopUp");
		GameObject tutorialPopUpObj = NGUITools.AddChild (Apps.Panel.UICenter.gameObject, tutorialPopUpPrefab);
		tutorialPopUpObj.transform.localPosition = new Vector3 (tutorialPopUpObj.transform.localPosition.x, tutorialPopUpObj.transform.localPosition.y, -6f);
		_tutorialPopUp = tutorialPopUpObj.GetComponent<TutorialPopUp>(); 

		Games.State.Current = Games.State.Type.TUTORIAL_BUILDING;
	}

	/// <summary>
	/// Runs once: broadcasts ResponsiveDisable, then opens the welcome dialog after a 2 second
	/// wait.
	/// </summary>
	protected override void UpdateOnce() {
		Event.NamedDispatcher.Broadcast ( Event.Name.ResponsiveDisable, Event.Type.RequireListener);

		StartCoroutine (CreateDelayCallback (2f, ReferToPlayer));
	}

	public TutorialPopUp TutPopUp{
		get {return _tutorialPopUp;}
	}

	/// <summary>
	/// Removes the whole UIEventListener component, so every click handler on that object is
	/// dropped, not just the tutorial's. An object without a listener only logs a warning.
	/// </summary>
	public void DestroyUIListener (GameObject gameObj) {
		UIEventListener listener = gameObj.GetComponent<UIEventListener>();
		if (listener != null) {
			Destroy (listener);
		} else {
			Debug.LogWarning ("There is no listener attached to game object: " + gameObj.name);
		}
	}

	/// <summary>
	/// Saves the callback first, waits, then calls whatever is in the shared slot at that moment. A
	/// second CreateDelayCallback started during the wait replaces the stored callback for both.
	/// </summary>
	IEnumerator CreateDelayCallback (float delay, CallbackAfterDelay callback) {
		SetCallbackForDelay (callback);
		yield return new WaitForSeconds (delay);
		_callbackAfterDelay ();
	}

	/// <summary>
	/// Starts the arrow on the patient, yields once per frame until the patient's state leaves
	/// NONE, then shows the diagnosis dialog.
	/// </summary>
	IEnumerator PatientEnterHospital() {
		StartCoroutine (ArrowFollowObject (CurrPatient.gameObject));
		while (CurrPatient.CurrentState == Patient.State.NONE)
			yield return null;
		DiagnosisTutBox ();
		Debug.Log ("[Tutorial] FirstPatient had already enter!" );
	}

	/// <summary>
	/// Keeps a pointer on the target in the Default layer until _clickedDiagnose turns true when a
	/// diagnosis menu opens, then returns only that pointer. TreatmentMenuSetup resets the flag so
	/// the next patient's arrow waits again.
	/// </summary>
	IEnumerator ArrowFollowObject(GameObject targetObj) {
		GameObject tutPointer = SpawnTutorialPointer (targetObj, -20f, 10f, "Default");
		Debug.Log ("[TUTORIAL] Arrow following target!!");
		while (!_clickedDiagnose) {
			yield return null;
		}
		DeSpawnCurrentTutPointer (tutPointer);
		Debug.Log ("[TUTORIAL] Arrow following target END!!");
	}

	#region Pooling for Retro Lights and Tutorial Pointer
	
	/// <summary>
	/// Takes a pointer from the Gui pool and aims it at a world position. layerName picks the
	/// parent: GUI uses UICenter, Default uses Main, and any other name leaves the parent null. A
	/// null pool result only logs an error. Each pointer is added to _tutorialPointerList so
	/// DeSpawnAllTutorialPointer can return it.
	/// </summary>
	public GameObject SpawnTutorialPointer (Vector3 pos, TutorialPointer.PointingLocation pointingLocation , float zDepth, float distFromGoal, string layerName ="GUI") {
		Transform parentTransform = null;

		if (layerName == "GUI") {
			parentTransform = Apps.Panel.UICenter.gameObject.transform;
		} else if (layerName == "Default") {
			parentTransform = Apps.Panel.Main.gameObject.transform;
		}

		GameObject tutPointer = SpawnManager.Instance.GetPool ("Gui").Create (TutorialPointerPrefab, parentTransform, Vector3.zero, Quaternion.identity);
		if (!tutPointer) {
			Debug.LogError ("tutorial pointer not set for GUI!");
		}

		TutorialPointer pointerController = tutPointer.GetComponent<TutorialPointer>();
		Debug.Log ("Is Animating: " + pointerController._isAnimating);
		pointerController.PointToLocation (pos, pointingLocation, zDepth, distFromGoal);
		tutPointer.layer = LayerMask.NameToLayer (layerName);
		_tutorialPointerList.Add (tutPointer);
		return tutPointer; 
	}

	/// <summary>
	/// Same as the position overload, except the pointer is aimed at a GameObject through the
	/// GameObject overload of PointToLocation.
	/// </summary>
	public GameObject SpawnTutorialPointer (GameObject gameObj, float zDepth, float distFromGoal, string layerName ="GUI") {
		Transform parentTransform = null;
		
		if (layerName == "GUI") {
			parentTransform = Apps.Panel.UICenter.gameObject.transform;
		} else if (layerName == "Default") {
			parentTransform = Apps.Panel.Main.gameObject.transform;
		}
		
		GameObject tutPointer = SpawnManager.Instance.GetPool ("Gui").Create (TutorialPointerPrefab, parentTransform, Vector3.zero, Quaternion.identity);
		if (!tutPointer) {
			Debug.LogError ("tutorial pointer not set for GUI!");
		}
		
		TutorialPointer pointerController = tutPointer.GetComponent<TutorialPointer>();
		Debug.Log ("Is Animating: " + pointerController._isAnimating);
		pointerController.PointToLocation (gameObj, zDepth, distFromGoal);
		tutPointer.layer = LayerMask.NameToLayer (layerName);
		_tutorialPointerList.Add (tutPointer);
		return tutPointer; 
	}

	/// <summary>
	/// Deactivates every tracked pointer and returns it to the Gui pool. The list is cleared only
	/// after the loop, so the enumeration is not disturbed.
	/// </summary>
	void DeSpawnAllTutorialPointer () {
		foreach (GameObject obj in _tutorialPointerList) {
			TutorialPointer pointerControl = obj.GetComponent<TutorialPointer>();
			pointerControl.DeactivatePointer();
			SpawnManager.Instance.GetPool("Gui").Destroy (obj);
		}
		_tutorialPointerList.Clear();
	}

	/// <summary>
	/// Returns a single pointer and drops it from the list, leaving the other pointers in place;
	/// the arrow coroutine uses it when it ends.
	/// </summary>
	void DeSpawnCurrentTutPointer (GameObject obj) {
		TutorialPointer pointerControl = obj.GetComponent<TutorialPointer>();
		pointerControl.DeactivatePointer();
		SpawnManager.Instance.GetPool("Gui").Destroy (obj);
		_tutorialPointerList.Remove (obj);
	}

	/// <summary>
	/// Spawns a fading box under parent. pos supplies local x and y, zDepth replaces z, and scale
	/// is applied as given.
	/// </summary>
	GameObject SpawnHighlightBox(GameObject parent, Vector3 pos, Vector3 scale, float zDepth, string layerName = "GUI")  {
		GameObject highlightBox = SpawnManager.Instance.GetPool("Gui").Create(TutorialHighlightPrefab, parent.transform, pos , Quaternion.identity);
		if (!highlightBox) {
			Debug.LogError ("SpawnPool not set for GUI!");
		}
		highlightBox.transform.localScale = scale;
		highlightBox.transform.parent = parent.transform;
		highlightBox.transform.localPosition = new Vector3 (pos.x, pos.y, zDepth);
		highlightBox.GetComponent<WidgetMotor>().FadeInAndOut(0.01f, 0.05f, 0.2f, 0.9f);
		highlightBox.layer = LayerMask.NameToLayer (layerName);
		_highlightBoxList.Add (highlightBox); 
		return highlightBox;
	}
	
	/// <summary>
	/// Returns every tracked highlight box to the pool; only the two treatment setups call it.
	/// </summary>
	void DeSpawnAllHightLightBox() {
		foreach (GameObject obj in _highlightBoxList) {
			SpawnManager.Instance.GetPool("Gui").Destroy(obj);
		}
		_highlightBoxList.Clear();
	}

	/// <summary>
	/// Spawns a looping rotating light under parent with unit scale. zDepthOffset is added to the
	/// local z the pool produced, so the default of 0 leaves z as it is.
	/// </summary>
	public GameObject SpawnRetroLight (GameObject parent, Vector3 pos, Quaternion rot, string layerName = "GUI", float zDepthOffset  = 0f) {
		GameObject retroLight = SpawnManager.Instance.GetPool("Gui").Create(RetroLightPrefab, parent.transform, pos , rot);
		if (!retroLight) {
			Debug.LogError ("SpawnPool not set for GUI!");
		}
		retroLight.transform.localScale = Vector3.one;
		retroLight.transform.localPosition = new Vector3 (retroLight.transform.localPosition.x, retroLight.transform.localPosition.y,
		                                                  retroLight.transform.localPosition.z + zDepthOffset);
		retroLight.GetComponent<WidgetMotor>().RotateLooping(Vector3.forward);
		retroLight.layer = LayerMask.NameToLayer (layerName);
		_retroLightList.Add (retroLight);
		return retroLight;
	}

	/// <summary>
	/// Like the other overload, but x and y scale are multiplied after the reset to one. A
	/// multiplier of 1.5 gives (1.5, 1.5, 1); z always stays 1.
	/// </summary>
	public GameObject SpawnRetroLight (GameObject parent, Vector3 pos, float scaleMultiplier, Quaternion rot, string layerName = "GUI", float zDepthOffset  = 0f) {
		GameObject retroLight = SpawnManager.Instance.GetPool("Gui").Create(RetroLightPrefab, parent.transform, pos , rot);
		if (!retroLight) {
			Debug.LogError ("SpawnPool not set for GUI!");
		}
		retroLight.transform.localScale = Vector3.one;
		retroLight.transform.localScale = new Vector3 (retroLight.transform.localScale.x * scaleMultiplier,
		                                               retroLight.transform.localScale.y * scaleMultiplier, 1f);
		retroLight.transform.localPosition = new Vector3 (retroLight.transform.localPosition.x, retroLight.transform.localPosition.y,
		                                                  retroLight.transform.localPosition.z + zDepthOffset);
		retroLight.GetComponent<WidgetMotor>().RotateLooping(Vector3.forward);
		retroLight.layer = LayerMask.NameToLayer (layerName);
		_retroLightList.Add (retroLight);
		return retroLight;
	}
	/// <summary>
	/// Returns every tracked light to the pool and empties the list. Click handlers pair it with
	/// DeSpawnAllTutorialPointer to clear a step's marks.
	/// </summary>
	public void DeSpawnAllRetroLights() {
		foreach (GameObject obj in _retroLightList) {
			SpawnManager.Instance.GetPool("Gui").Destroy(obj);
		}
		_retroLightList.Clear();
	}
	#endregion
	
	/// <summary>
	/// Step WELCOME_PLAYER builds the greeting from the DB.Player setting. It wires the pop-up's
	/// click to OnClickPopUp and its finished animation to OnAnimateFinish.
	/// </summary>
	private void ReferToPlayer() {
		//References player name.
		string playerName = Configure.GetString("DB.Player");
		// In "[color]text[-]", the first bracket starts a colored run and [-] ends it; every
		// highlighted word in this class uses this pattern.
		string welcomePopUp = "Welcome, [" + _tutorialPopUp.HighLightColor + "] Dr. " + playerName + "[-]! Tap where the arrows point to continue.";
		_tutorialPopUp.InsertDialog (welcomePopUp, TutorialPopUp.POP_UP_LOCATION.CENTER, true);
		_tutorialPopUp.SetDelegateOnClick (OnClickPopUp);
		_tutorialPopUp.SetDelegateOnCompleteAnimate (OnAnimateFinish);
	}

	void OnAnimateFinish() {
		Debug.LogWarning ("OnAnimateFinish");
		// Points at the pop-up once it finishes animating, so the player knows to tap it.
		SpawnTutorialPointer(_tutorialPopUp.transform.position, TutorialPointer.PointingLocation.SOUTH_EAST, -15f, 7f);
	}

	/// <summary>
	/// Moves from WELCOME_PLAYER to REFER_TO_MONEY; adding 1 to an enum moves to the next declared
	/// member. MoneyManagerSetup must already have run, or the lookup throws.
	/// </summary>
	void OnClickPopUp() {
		DeSpawnAllTutorialPointer();
		_tutCurrentStep+= 1;
		ReferToCash(_tutorialObjCache[_tutCurrentStep]);
	}
	
	/// <summary>
	/// Caches the money bar for REFER_TO_MONEY and listens for its click.
	/// </summary>
	public void MoneyManagerSetup(MoneyManager moneyManager) {
		List <GameObject> moneyBarList = new List<GameObject>();
		moneyBarList.Add(moneyManager.gameObject);	
		Debug.Log ("[TUTORIAL] Set Money Manager to tutorial!");
		_tutorialObjCache.Add(TutStep.REFER_TO_MONEY, moneyBarList);

		UIEventListener.Get(moneyManager.gameObject).onClick += OnClickMoneyBar;
	}

	/// <summary>
	/// Enables the object's colliders so it can take the click that advances the step, then lights
	/// and points at it. The mark is offset from the object's position by half the collider size on
	/// each axis: a size of (4, 2, 0) moves it by (2, 1, 0).
	/// </summary>
	void ReferToCash (List <GameObject> gameObjList) {
		foreach (GameObject gameObj in gameObjList) {
			EnableAllCollider(gameObj);
			Vector3 moneyPosition = gameObj.transform.position + gameObj.collider.bounds.size * 0.5f;
			SpawnRetroLight(gameObj, moneyPosition, Quaternion.identity, "GUI");
			SpawnTutorialPointer(moneyPosition, TutorialPointer.PointingLocation.SOUTH_EAST, -15f, 7f);
		}

		string cashDialog = "Diagnose and treat your patients to earn more [" + _tutorialPopUp.HighLightColor + "]cash[-].";
		_tutorialPopUp.InsertDialog (cashDialog, TutorialPopUp.POP_UP_LOCATION.CENTER, false);
	}

	/// <summary>
	/// Ends REFER_TO_MONEY: clears marks, disables the bar's colliders and moves to REFER_TO_FAME.
	/// It then removes the listener so the bar cannot fire again.
	/// </summary>
	void OnClickMoneyBar(GameObject go) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DisableAllCollider(go);
		_tutCurrentStep+= 1;
		ReferToFame(_tutorialObjCache[_tutCurrentStep]);
		DestroyUIListener (go);
	}
	
	/// <summary>
	/// Caches the fame bar for REFER_TO_FAME and listens for its click.
	/// </summary>
	public void FameManagerSetup(FameManager fameManager) {
		Debug.Log ("[TUTORIAL] Set Fame Manager to tutorial!");
		List <GameObject> fameBarList = new List<GameObject>();
		fameBarList.Add(fameManager.gameObject);	
		_tutorialObjCache.Add(TutStep.REFER_TO_FAME, fameBarList);

		UIEventListener.Get(fameManager.gameObject).onClick += OnClickFameBar;
	}

	/// <summary>
	/// Marks each object like ReferToCash, but with a 1.5x light and a south-facing pointer set 8
	/// units away.
	/// </summary>
	void ReferToFame (List <GameObject> gameObjList) {
		foreach (GameObject gameObj in gameObjList) {
			EnableAllCollider (gameObj);
			Vector3 fameBarPosition = gameObj.transform.position + gameObj.collider.bounds.size * 0.5f;
			SpawnRetroLight(gameObj, fameBarPosition, 1.5f, Quaternion.identity, "GUI");
			SpawnTutorialPointer(fameBarPosition, TutorialPointer.PointingLocation.SOUTH, -15f, 8f);
		}

		string fameDialog = "... and increase your [" + _tutorialPopUp.HighLightColor + "]fame[-]!";
		_tutorialPopUp.InsertDialog (fameDialog, TutorialPopUp.POP_UP_LOCATION.BTM_CENTER, false);
	}

	/// <summary>
	/// Ends REFER_TO_FAME and moves to REFER_TO_MEDAL; MedalManagerSetup must have run before this
	/// click.
	/// </summary>
	void OnClickFameBar(GameObject go) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DisableAllCollider(go);
		_tutCurrentStep+= 1;
		Debug.Log ("the next step: " + _tutCurrentStep);
		ReferToMedal(_tutorialObjCache[_tutCurrentStep]);
		DestroyUIListener (go);
	}

	/// <summary>
	/// Caches the medal object for REFER_TO_MEDAL and listens for its click.
	/// </summary>
	public void MedalManagerSetup(MedalManager medalManager) {
		Debug.Log ("[TUTORIAL] Set MedalManager to tutorial!");
		List <GameObject> medalObjList = new List<GameObject>();
		medalObjList.Add(medalManager.gameObject);	
		_tutorialObjCache.Add(TutStep.REFER_TO_MEDAL, medalObjList);
		
		UIEventListener.Get(medalManager.gameObject).onClick += OnClickMedalObj;
	}

	/// <summary>
	/// Marks each medal at its own position with a 2x light. The dialog is set inside the loop, so
	/// it is set once per object.
	/// </summary>
	void ReferToMedal (List <GameObject> gameObjList) {
		foreach (GameObject gameObj in gameObjList) {
			EnableAllCollider (gameObj);
			SpawnRetroLight(gameObj, gameObj.transform.position, 2f, Quaternion.identity, "GUI");
			SpawnTutorialPointer(gameObj.transform.position, TutorialPointer.PointingLocation.SOUTH_WEST, -15f, 7f);
			string medalDialog = "Earn these [" + _tutorialPopUp.HighLightColor + "]awards[-] to save your hospital.";
			_tutorialPopUp.InsertDialog (medalDialog, TutorialPopUp.POP_UP_LOCATION.BTM_CENTER, false);
		}
	}

	/// <summary>
	/// Clears the medal marks without advancing; the step stays REFER_TO_MEDAL until the award
	/// menu's close button is clicked.
	/// </summary>
	void OnClickMedalObj(GameObject go) {
		Debug.Log ("This is medal bar");
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DisableAllCollider(go);
        DestroyUIListener(go);
    }

	/// <summary>
	/// Marks the award menu's close button. The light goes under the button's parent, and the
	/// pointer sits 10 units below the button.
	/// </summary>
	public void AwardManagerSetup(AwardMenuController awardMenu) {
		GameObject closeButtonObj = awardMenu.CloseButton.gameObject;
		Transform parentTransform = closeButtonObj.transform.parent;

		UIEventListener.Get(closeButtonObj).onClick += OnClickAwardCloseBtn;
		SpawnRetroLight(parentTransform.gameObject, closeButtonObj.transform.position, Quaternion.identity, "GUI", 0f);
		SpawnTutorialPointer(closeButtonObj.transform.position + Vector3.down * 10f, TutorialPointer.PointingLocation.SOUTH_EAST, -15f, 7f);
	}
	
	/// <summary>
	/// Moves from REFER_TO_MEDAL to CLICK_ADD_NEW_ROOM and marks the room buy spaces;
	/// RoomManagerSetup must have run.
	/// </summary>
	void OnClickAwardCloseBtn(GameObject go) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DestroyUIListener (go);
		_tutCurrentStep += 1;
		ReferToRoomManager (_tutorialObjCache [_tutCurrentStep]);
	}

	/// <summary>
	/// Scans Rooms.BuyingRooms. Each room with a buy space gets a listener on that buy space and is
	/// cached for CLICK_ADD_NEW_ROOM; rooms without one are skipped with a warning. The roomManager
	/// argument is not read.
	/// </summary>
	public void RoomManagerSetup(RoomManager roomManager) {
		List <GameObject> roomControllerList = new List<GameObject>();
		Debug.Log ("[TUTORIAL]tutorial count!!!: " + Rooms.BuyingRooms.Count);
		foreach (GameObject currBuySpace in Rooms.BuyingRooms) {
			RoomController roomController = currBuySpace.GetComponent<RoomController>();
			if (roomController.Buyspace != null) {
				UIEventListener.Get(roomController.Buyspace).onClick += OnClickRoomController;
				roomControllerList.Add(roomController.gameObject);
			} else {
				Debug.LogWarning ("BUYING IS NULL!!!");
			}
		}
		_tutorialObjCache.Add(TutStep.CLICK_ADD_NEW_ROOM, roomControllerList);
	}

	/// <summary>
	/// A click on any one buy space ends the step. Listeners are removed from all cached buy spaces
	/// so the others go quiet, the step moves to CLICK_BUY_REGISTRY, and the control becomes
	/// RESPONSIVE_DISABLE for ExecuteTutorialMenuControl.
	/// </summary>
	void OnClickRoomController(GameObject go) {
		Debug.Log ("Clicked a room controller");
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		List <GameObject> roomControllerList = _tutorialObjCache[_tutCurrentStep];
		foreach (GameObject roomCtrl in roomControllerList) {
			RoomController currRoomController = roomCtrl.GetComponent<RoomController>();
			DestroyUIListener (currRoomController.Buyspace);
		}
		_tutCurrentStep += 1;
		TutorialControl = TutorialMenuControl.RESPONSIVE_DISABLE;
	}

	/// <summary>
	/// Enables camera touch, then activates each room and its buy space, enables the collider and
	/// refreshes the button color. Marks go in the Default layer, so the pointer is parented under
	/// Main.
	/// </summary>
	private void ReferToRoomManager (List <GameObject> gameObjList) {
		Apps.Cam.controller.EnableTouching(); //For Tutorial, allow yourself to click.
		Debug.Log ("List of gameObject: " + gameObjList.Count);
		foreach (GameObject gameObj in gameObjList) {
			RoomController currRoomCon = gameObj.GetComponent <RoomController>();
			currRoomCon.gameObject.SetActive(true);
			currRoomCon.Buyspace.gameObject.SetActive(true);
			currRoomCon.Buyspace.collider.enabled = true;
			currRoomCon.Buyspace.GetComponent<UIButton>().UpdateColor(true, true);
			Vector3 buySpacePos = currRoomCon.Buyspace.transform.position;
			SpawnRetroLight(currRoomCon.gameObject, buySpacePos, 2f, Quaternion.identity, "Default");
			SpawnTutorialPointer(buySpacePos, TutorialPointer.PointingLocation.NORTH, -15f, 9f, "Default");
		}
		
		string buildDialog = "Tap here to [" + _tutorialPopUp.HighLightColor + "]build[-] more rooms.";
		_tutorialPopUp.InsertDialog (buildDialog, TutorialPopUp.POP_UP_LOCATION.BTM_LEFT, false);
	}

	/// <summary>
	/// Caches the building menu for CLICK_BUY_REGISTRY and locks it down. The close and tab buttons
	/// lose their colliders and the room grid container is disabled, leaving the registry as the
	/// only way forward.
	/// </summary>
	public void BuildingMenuSetup (BuildingMenuController buildingMenuController) {
	
		Debug.Log ("[TUTORIAL] Set BuildingMenuController to tutorial");
		//Remove close button, and tab buttons
		buildingMenuController.CloseButton.collider.enabled = false;
		buildingMenuController.AdministrativeTabButton.collider.enabled = false;
		buildingMenuController.DiagnosisTabButton.collider.enabled = false;
		buildingMenuController.VipTabButton.collider.enabled = false;
		
		List <GameObject> buildingMenuList = new List<GameObject>();
		buildingMenuList.Add(buildingMenuController.gameObject);	
		_tutorialObjCache.Add(TutStep.CLICK_BUY_REGISTRY, buildingMenuList);
		buildingMenuController.RoomLists.GridContainer.enabled = false;
		string buildRegistry = "Different rooms have [" + _tutorialPopUp.HighLightColor + "]different functions[-]. Build a [" + _tutorialPopUp.HighLightColor + "]registry[-] now.";
		_tutorialPopUp.InsertDialog (buildRegistry, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);
		
	}
	
	/// <summary>
	/// Marks the registry icon and listens on its parent. A RoomId other than 1 only logs an error,
	/// and setup continues.
	/// </summary>
	public void BuildingIconSetup (BuildingMenuIconContainer iconContainer) {
		Debug.Log ("[TUTORIAL] Set BuildingMenuIconContainer to tutorial");

		if (iconContainer.RoomId != 1) {
			Debug.LogError ("The tutorial setup for icon container is not a registry room!!!");
		}
		//Set up of where the pointer will point towards and set up.
		GameObject registryObj = iconContainer.gameObject;
		GameObject parentObj = iconContainer.Parent.gameObject;
		
		//Add OnClick Listener
		UIEventListener.Get (parentObj).onClick += OnClickRegistryIcon;
		
		//Set up Retro light
		Vector3 registryPos = registryObj.transform.position + registryObj.collider.bounds.size*0.15f;
		// The light sits 15% of the collider size away from the icon's position and uses the
		// ScrollView layer.
		SpawnRetroLight (parentObj, registryPos, 1.3f, Quaternion.identity, "ScrollView");

		//Set up Tutorial Pointer
		float distFromTarget = 3.5f;
		// With a distance of 3.5 the pointer is moved by (-3.5, -3.5, 0) from the light, down and
		// to the left.
		Vector3 displacement = (Vector3.left + Vector3.down) * distFromTarget;
		SpawnTutorialPointer (registryPos+displacement, TutorialPointer.PointingLocation.NORTH_WEST, -15f, 5f);
	}

	/// <summary>
	/// Removes the icon listener and disables each cached menu's buy button, keeping the step at
	/// CLICK_BUY_REGISTRY for PrepareToClick. The control is written through the field, which skips
	/// the setter's log. After 1 second, PrepareToClick turns the buttons back on.
	/// </summary>
	void OnClickRegistryIcon (GameObject go) {
		Debug.Log ("Clicked on buy registry Icon");
		
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DestroyUIListener (go);

		//turn off colliders to prevent other things
		List <GameObject> buildingMenuList = _tutorialObjCache[_tutCurrentStep];

		foreach (GameObject iconCont in buildingMenuList) {
			GameObject buyButton = iconCont.GetComponent<BuildingMenuController>().RoomInformation.BuyButton.gameObject;
			buyButton.collider.enabled = false;
		}
		_tutorialMenuControl = TutorialMenuControl.RESPONSIVE_DISABLE;
		StartCoroutine (CreateDelayCallback (1f, PrepareToClick));
	}

	/// <summary>
	/// Still on CLICK_BUY_REGISTRY: re-enables each buy button, marks it with a pointer 2 units to
	/// its left, and listens for its click.
	/// </summary>
	void PrepareToClick() {
		List <GameObject> buildingMenuList = _tutorialObjCache[_tutCurrentStep];
		
		foreach (GameObject iconCont in buildingMenuList) {
			GameObject buyButton = iconCont.GetComponent<BuildingMenuController>().RoomInformation.BuyButton.gameObject;
			buyButton.collider.enabled = true;
			SpawnRetroLight(buyButton.gameObject, buyButton.transform.position, Quaternion.identity, "GUI");
			Debug.Log ("buyButton POSITION!!!!: " + buyButton.transform.position);
			Vector3 buyButtonDisplacement = Vector3.left * 2f;
			SpawnTutorialPointer(buyButton.transform.position+buyButtonDisplacement, TutorialPointer.PointingLocation.EAST, -15f, 10f);
			UIEventListener.Get(buyButton).onClick += OnClickBuyButton;
		}
	}
	
	/// <summary>
	/// Moves to CLICK_RESTOCK_BUTTON, broadcasts ResponsiveDisable and marks the restock button;
	/// RestockButtonSetup must have run.
	/// </summary>
	void OnClickBuyButton (GameObject go) {
		Debug.Log ("Clicked on buy button");
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		_tutCurrentStep += 1;
		Event.NamedDispatcher.Broadcast (Event.Name.ResponsiveDisable, Event.Type.RequireListener);
		ReferToRestockButton (_tutorialObjCache [_tutCurrentStep]);
	}
	
	/// <summary>
	/// Caches the restock button for CLICK_RESTOCK_BUTTON and listens on it. The button comes from
	/// RestockButton.Butts, not from the feederManager argument.
	/// </summary>
	public void RestockButtonSetup(FeederManager feederManager) {
		Debug.Log ("[TUTORIAL] Set FeederManager(RestockButton) to tutorial");
		
		List <GameObject> feederManagerList = new List<GameObject>();
		GameObject restockButton = RestockButton.Butts.gameObject;
		feederManagerList.Add(restockButton);	

		UIEventListener.Get (restockButton).onClick += OnClickRestockBtn;
		_tutorialObjCache.Add(TutStep.CLICK_RESTOCK_BUTTON, feederManagerList);
	}
	
	/// <summary>
	/// Activates each button, enables its collider, refreshes its color, and marks it with a
	/// west-facing pointer.
	/// </summary>
	void ReferToRestockButton (List <GameObject> gameObjList) {
		foreach (GameObject gameObj in gameObjList) {
			gameObj.SetActive (true);
			gameObj.collider.enabled = true;
			gameObj.GetComponent<UIButton>().UpdateColor(true, true);
			SpawnRetroLight(gameObj, gameObj.transform.position, Quaternion.identity, "GUI");
			SpawnTutorialPointer(gameObj.transform.position, TutorialPointer.PointingLocation.WEST, -15f, 10f);
		}
		string restockIcePacks = "Buy [" + _tutorialPopUp.HighLightColor + "]10 'Ice Packs'[-] to treat your patients.";
		_tutorialPopUp.InsertDialog (restockIcePacks, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);
	}
	
	/// <summary>
	/// Moves to RESTOCK_ICE_PACKS without marking anything; the next marks come from
	/// RestockMenuSetup.
	/// </summary>
	void OnClickRestockBtn(GameObject go) {
		Debug.Log ("Clicked on restock button");
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DestroyUIListener (go);
		_tutCurrentStep += 1;
	}
	
	/// <summary>
	/// Locks the restock menu by turning off the close button's collider and the grid container. It
	/// marks the first grid item's buy button, listens on it, and caches the menu for
	/// RESTOCK_ICE_PACKS.
	/// </summary>
	public void RestockMenuSetup(RestockMenuController restockMenuController) {
		Debug.Log ("[TUTORIAL] Set RestockMenuController to tutorial");
		
		//disable Colider for close button, and Scrollview
		restockMenuController.CloseButton.collider.enabled = false;
		restockMenuController.GridContainer.enabled = false;
		GameObject restockIcon = restockMenuController.Grid.GetStackObject(0).GetComponent<RestockMenuIcon>().BuyButton.gameObject;
		
		//Celebratory/Catch Attention
		SpawnRetroLight (restockIcon, restockIcon.transform.position, Quaternion.identity, "ScrollView");
		SpawnTutorialPointer (restockIcon.transform.position, TutorialPointer.PointingLocation.NORTH_EAST, -15f, 2f);

		List <GameObject> restockMenuList = new List<GameObject>();
		restockMenuList.Add(restockMenuController.gameObject);	
		_tutorialObjCache.Add(TutStep.RESTOCK_ICE_PACKS, restockMenuList);
		UIEventListener.Get(restockIcon).onClick += OnClickBuyIcePack;
	}
	
	/// <summary>
	/// Each click raises the counter, so clicks 1 to 9 do nothing else. At the tenth, the buy
	/// button loses its listener and collider, and the menu's close button is re-enabled, listened
	/// on and marked as the confirm step.
	/// </summary>
	void OnClickBuyIcePack(GameObject go) {
		buyIcePackCounter += 1;
		if (buyIcePackCounter >= 10) {
			DeSpawnAllRetroLights();
			DeSpawnAllTutorialPointer();
			DestroyUIListener (go);
			go.collider.enabled = false;
			List<GameObject> restockMenuList = _tutorialObjCache[_tutCurrentStep];
			RestockMenuController restockMenuCtrl = restockMenuList[0].GetComponent<RestockMenuController>();
			UIButton confirmButton = restockMenuCtrl.CloseButton;
			confirmButton.collider.enabled = true;
			confirmButton.UpdateColor (true, true);
			UIEventListener.Get (confirmButton.gameObject).onClick += OnClickRestockConfirm;
			
			SpawnRetroLight(confirmButton.gameObject, confirmButton.transform.position, Quaternion.identity, "GUI");
			SpawnTutorialPointer (confirmButton.transform.position, TutorialPointer.PointingLocation.NORTH_EAST, -15f, 5f);
		}
	}
	
	/// <summary>
	/// Moves to CLICK_PLAY_BUTTON and marks the play button; PlaySetupButton must have run.
	/// </summary>
	void OnClickRestockConfirm (GameObject go) {
		Debug.Log ("On click confirm");
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		_tutCurrentStep += 1;
		ReferToPlayButton (_tutorialObjCache [_tutCurrentStep]);
	}
	
	/// <summary>
	/// Caches the play button manager for CLICK_PLAY_BUTTON. The listener goes on its foreground
	/// sprite, whose collider ReferToPlayButton enables.
	/// </summary>
	public void PlaySetupButton(PlayButtonManager playButtonManager) {
		Debug.Log ("[TUTORIAL] Set PlayButtonManager to tutorial");
		List <GameObject> playButtonList = new List<GameObject>();
		playButtonList.Add(playButtonManager.gameObject);	
		_tutorialObjCache.Add(TutStep.CLICK_PLAY_BUTTON, playButtonList);

		UIEventListener.Get(playButtonManager.ForegroundSprite.gameObject).onClick += OnClickPlayButton;
	}
	
	/// <summary>
	/// Reads only the first list entry; it enables the sprite's collider and sets ForceTutorial
	/// before marking.
	/// </summary>
	public void ReferToPlayButton (List <GameObject> gameObjList) {
		Debug.LogWarning ("REFER TO PLAY BUTTON!");
		PlayButtonManager playButtonMgr = gameObjList [0].GetComponent<PlayButtonManager>();
		playButtonMgr.ForegroundSprite.collider.enabled = true;
		playButtonMgr.ForceTutorial = true;
		SpawnRetroLight(playButtonMgr.gameObject, playButtonMgr.transform.position, Quaternion.identity, "GUI");
		SpawnTutorialPointer (playButtonMgr.transform.position, TutorialPointer.PointingLocation.SOUTH_WEST, -15f, 7f);

		string playButtonPopUp = "Press [" + _tutorialPopUp.HighLightColor + "]'Play'[-] to start your day.";
		_tutorialPopUp.InsertDialog (playButtonPopUp, TutorialPopUp.POP_UP_LOCATION.BTM_LEFT, false);
	}
	
	/// <summary>
	/// Ends CLICK_PLAY_BUTTON: clears ForceTutorial, removes the sprite's listener and moves to
	/// DIAGNOSE_AND_TREAT_PATIENT. It then pauses the ticker, sets the tutorial morning background
	/// and hides the pop-up until the diagnosis dialog reopens it.
	/// </summary>
	void OnClickPlayButton(GameObject go) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		List <GameObject> playButtonList = _tutorialObjCache[_tutCurrentStep];
		PlayButtonManager playButtonMgr = playButtonList [0].GetComponent<PlayButtonManager>();
		playButtonMgr.ForceTutorial = false;
		DestroyUIListener(playButtonMgr.ForegroundSprite.gameObject);
		_tutCurrentStep += 1;

		Debug.Log ("_tutCurrentStep: " + _tutCurrentStep);

		WTimer.PauseTickerOnly();
		Apps.Background.SetTutorialMorning ();

		_tutorialPopUp.DeactivatePopUp ();
	}

	//When the patient object setup is complete, the tutorial follows the patient.
	public void TutorialPatientSetup(GameObject PatientObj) {
		// A missing Patient component only logs an error; the coroutine started below still reads
		// CurrPatient.
		CurrPatient = PatientObj.GetComponent<Patient>();
		if (CurrPatient == null) {
			Debug.LogError ("[Tutorial] First patient was not cached!!");
		}
		StartCoroutine (PatientEnterHospital ());
	}
	
	/// <summary>
	/// Records the first patient as done, hides the pop-up and clears marks, so DiagnosisTutBox
	/// shows the second-patient text next time.
	/// </summary>
	public void AfterTreatFirstPatient() {
		FirstPatientDiagnosed = true;
		TutPopUp.DeactivatePopUp();
		DeSpawnAllRetroLights ();
		DeSpawnAllTutorialPointer ();
	}
	
	/// <summary>
	/// Sets the flag that AfterInitialPatientDiagnosed waits for, and clears marks.
	/// </summary>
	public void AfterTreatSecondPatient() {
		SecondPatientDianosed = true;
		DeSpawnAllRetroLights ();
		DeSpawnAllTutorialPointer ();
	}
	
	/// <summary>
	/// Becomes true when a diagnosis menu opens, which ends ArrowFollowObject's wait;
	/// TreatmentMenuSetup resets it.
	/// </summary>
	bool _clickedDiagnose = false;
	/// <summary>
	/// Reopens the pop-up with the first-patient hint until FirstPatientDiagnosed is set, and the
	/// second-patient hint after that.
	/// </summary>
	void DiagnosisTutBox() {

		_tutorialPopUp.ActivatePopUp();
		string m_popUpDialog = string.Empty;
		if (!FirstPatientDiagnosed) {
			m_popUpDialog =  "[" + _tutorialPopUp.HighLightColor + "]Tap[-] on your patient. The icon gives a clue regarding their ailment.";
		} else {
			m_popUpDialog = "Look here, another patient! Remember, the icon gives a clue as to their ailment.";
		}
		_tutorialPopUp.InsertDialog (m_popUpDialog, TutorialPopUp.POP_UP_LOCATION.TOP_RIGHT, false);
	}
	
	/// <summary>
	/// First patient's diagnosis: ends the arrow wait and caches the menu for
	/// DIAGNOSE_AND_TREAT_PATIENT. It boxes the symptom panel and leaves only the correct answer
	/// clickable.
	/// </summary>
	public void DiagnosisMenuSetup (DiagnosisMenuController diagnosisMenu) {
		DeSpawnAllRetroLights();
		_clickedDiagnose = true;
		List<GameObject> diagnosisMenuList = new List<GameObject>();
		diagnosisMenuList.Add(diagnosisMenu.gameObject);	
		_tutorialObjCache.Add(TutStep.DIAGNOSE_AND_TREAT_PATIENT, diagnosisMenuList);

		//dialog box of patient ailment.
		GameObject symptomPanel = diagnosisMenu.symptoms.gameObject;
		Bounds symptomPanelBounds = NGUIMath.CalculateRelativeWidgetBounds (symptomPanel.transform);
		// The box is 20% larger than the panel bounds in x and y: a 200 x 100 panel gives 240 x
		// 120.
		Vector3 highlightBoxScale = new Vector3(symptomPanelBounds.size.x*1.2f, symptomPanelBounds.size.y*1.2f, 1f);
		SpawnHighlightBox(symptomPanel, symptomPanelBounds.center, highlightBoxScale, -5f, "GUI");
		
		//Arrow pointing at the correct diagnosis treatment.
		int correctNumber = diagnosisMenu.DiagnosisCorrectAnswer;
		GameObject leftBtn = diagnosisMenu.LeftButton.gameObject;
		GameObject topBtn = diagnosisMenu.TopButton.gameObject;
		GameObject rightBtn = diagnosisMenu.RightButton.gameObject;
		GameObject refButton = diagnosisMenu.ReferToDoctorButton.gameObject;

		leftBtn.collider.enabled = false;
		topBtn.collider.enabled = false;
		rightBtn.collider.enabled = false;
		refButton.collider.enabled = false;

		List<GameObject> buttonList = new List<GameObject>();
		buttonList.Add (leftBtn);
		buttonList.Add (topBtn);
		buttonList.Add (rightBtn);
		buttonList.Add (refButton);

		GameObject diagnosisList = diagnosisMenu.Left.transform.parent.gameObject;

		Collider diagnosisCollider = null;
		Vector3 diagnosisPos = Vector3.zero;
		// DiagnosisCorrectAnswer must be 0, 1 or 2 for left, top or right. Any other value leaves
		// diagnosisCollider null, and the enable below throws NullReferenceException.
		if (correctNumber == 0) {
			diagnosisCollider = leftBtn.collider;
			diagnosisPos = diagnosisMenu.Left.transform.position;
		}
		else if (correctNumber == 1) {
			diagnosisCollider = topBtn.collider;
			diagnosisPos = diagnosisMenu.Top.transform.position;
		}
		else if (correctNumber == 2) {
			diagnosisCollider = rightBtn.collider;
			diagnosisPos = diagnosisMenu.Right.transform.position;
		}
		diagnosisCollider.enabled = true;

		//Just in the odd case that our code somehow fails.
		for (int i = 0; i < buttonList.Count; i++) {
			// Every button whose collider is still disabled has that collider component destroyed,
			// so only the correct answer keeps one. The refer button is always among those
			// destroyed.
			if (buttonList[i].collider.enabled == false) {
				DranorelBehaviour.Destroy (buttonList[i].collider);
				Debug.Log ("buttonList: " + buttonList[i].collider.enabled);
			}
		}
		// The light goes under the diagnosis list, the parent of Left, at the correct answer's
		// position.
		SpawnRetroLight(diagnosisList, diagnosisPos, Quaternion.identity, "GUI");
		SpawnTutorialPointer(diagnosisPos, TutorialPointer.PointingLocation.NORTH, -15f, 7f);

		string diagnosisTreatment = "The [" + _tutorialPopUp.HighLightColor + "]symptoms[-] on the left indicates [" + _tutorialPopUp.HighLightColor + "]'Ankle Sprain'[-].";
		Vector3 popUpPos = Vector3.down * 3f;
		// The dialog is shifted 3 units down from its TOP_CENTER place.
		_tutorialPopUp.InsertDialog (diagnosisTreatment, popUpPos, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);
	}
	
	
	/// <summary>
	/// Second patient: same as DiagnosisMenuSetup, but it caches for DIAGNOSE_AND_TREAT_PATIENT2
	/// and shows a closing hint. The refer button's collider is turned off once more before the
	/// answer is chosen.
	/// </summary>
	public void DiagnosisMenuSetup2 (DiagnosisMenuController diagnosisMenu) {
		DeSpawnAllRetroLights();
		_clickedDiagnose = true;
		List<GameObject> diagnosisMenuList = new List<GameObject>();
		diagnosisMenuList.Add(diagnosisMenu.gameObject);	
		_tutorialObjCache.Add(TutStep.DIAGNOSE_AND_TREAT_PATIENT2, diagnosisMenuList);

		//dialog box of patient ailment.
		GameObject symptomPanel = diagnosisMenu.symptoms.gameObject;
		Bounds symptomPanelBounds = NGUIMath.CalculateRelativeWidgetBounds (symptomPanel.transform);
		Vector3 highlightBoxScale = new Vector3(symptomPanelBounds.size.x*1.2f, symptomPanelBounds.size.y*1.2f, 1f);
		SpawnHighlightBox(symptomPanel, symptomPanelBounds.center, highlightBoxScale, -5f, "GUI");
		
		//Arrow pointing at the correct diagnosis treatment.
		int correctNumber = diagnosisMenu.DiagnosisCorrectAnswer;
		GameObject leftBtn = diagnosisMenu.LeftButton.gameObject;
		GameObject topBtn = diagnosisMenu.TopButton.gameObject;
		GameObject rightBtn = diagnosisMenu.RightButton.gameObject;
		GameObject refButton = diagnosisMenu.ReferToDoctorButton.gameObject;
		
		leftBtn.collider.enabled = false;
		topBtn.collider.enabled = false;
		rightBtn.collider.enabled = false;
		refButton.collider.enabled = false;
		
		List<GameObject> buttonList = new List<GameObject>();
		buttonList.Add (leftBtn);
		buttonList.Add (topBtn);
		buttonList.Add (rightBtn);
		buttonList.Add (refButton);
		
		GameObject diagnosisList = diagnosisMenu.Left.transform.parent.gameObject;
		
		Collider diagnosisCollider = null;
		Vector3 diagnosisPos = Vector3.zero;

		//Refer to doctor Button undergoes diff procedure than the rest of the button.
		diagnosisMenu.ReferToDoctorButton.collider.enabled = false;
		if (correctNumber == 0) {
			diagnosisCollider = leftBtn.collider;
			diagnosisPos = diagnosisMenu.Left.transform.position;
		}
		else if (correctNumber == 1) {
			diagnosisCollider = topBtn.collider;
			diagnosisPos = diagnosisMenu.Top.transform.position;
		}
		else if (correctNumber == 2) {
			diagnosisCollider = rightBtn.collider;
			diagnosisPos = diagnosisMenu.Right.transform.position;
		}
		diagnosisCollider.enabled = true;
		
		//Just in the odd case that our code somehow fails.
		for (int i = 0; i < buttonList.Count; i++) {
			if (buttonList[i].collider.enabled == false) {
				DranorelBehaviour.Destroy (buttonList[i].collider);
				Debug.Log ("buttonList: " + buttonList[i].collider.enabled);
			}
		}
		SpawnRetroLight(diagnosisList, diagnosisPos, Quaternion.identity, "GUI");
		SpawnTutorialPointer(diagnosisPos, TutorialPointer.PointingLocation.NORTH, -15f, 7f);
		
		string diagnosisTreatment = "You probably would know what to do from here now on.";
		Vector3 popUpPos = Vector3.down * 3f;
		_tutorialPopUp.InsertDialog (diagnosisTreatment, popUpPos, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);
	}

	/// <summary>
	/// Clears all marks, deactivates the treatment buttons and re-enables one. The loop keeps the
	/// last unlocked item among indexes 0 to 2: with items 0 and 2 unlocked, it picks Treat3.
	/// Unlocked items past index 2 are ignored, and if none qualify currTreatBtn stays null. The
	/// step then moves to DIAGNOSE_AND_TREAT_PATIENT2, and _clickedDiagnose is reset for the next
	/// patient's arrow.
	/// </summary>
	public void TreatmentMenuSetup (TreatmentView tv) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DeSpawnAllHightLightBox();

		List<Treatment> treatmentItemList = tv.TreatmentItemList;
		//Turn off treatment list's button, so it is not responsive.
		tv.TButtons.Deactivate();
		GameObject currTreatBtn = null;
		// Just in the odd off case that our code somehow fails.
		for (int i = 0; i < treatmentItemList.Count; i++) {
			Debug.Log ("[TUTORIAL]Treatment item name: " + treatmentItemList[i].Named);
			Debug.Log ("[TUTORIAL] Item lock status: " + treatmentItemList[i].IsLocked);
			Debug.Log ("[TUTORIAL] Item correct status: " + treatmentItemList[i].Correct);
			if (!treatmentItemList[i].IsLocked) {
				if (i == 0) {
					currTreatBtn = tv.TButtons.Treat1.Button.gameObject;
				} else if (i == 1) {
					currTreatBtn = tv.TButtons.Treat2.Button.gameObject;
				} else if (i == 2) {
					currTreatBtn = tv.TButtons.Treat3.Button.gameObject;
				}
			}
		}

		currTreatBtn.collider.enabled = true;
		// Marks sit 40% of the collider size away from the button's position.
		Vector3 highlightTreatEffect = currTreatBtn.collider.bounds.size * 0.4f;

		SpawnRetroLight (currTreatBtn, currTreatBtn.transform.position + highlightTreatEffect, Quaternion.identity, "GUI");
		SpawnTutorialPointer (currTreatBtn.transform.position + highlightTreatEffect, TutorialPointer.PointingLocation.NORTH, -15f, 7f);
		// RESPONSIVE_ENABLE takes effect only when ExecuteTutorialMenuControl runs.
		TutorialControl = TutorialMenuControl.RESPONSIVE_ENABLE;

		_tutCurrentStep += 1;
		string treatmentMenuDialog = "An [" + _tutorialPopUp.HighLightColor + "]'Ice Pack'[-] would relieve your patient's pain.";
		_tutorialPopUp.InsertDialog (treatmentMenuDialog, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);

		_clickedDiagnose = false;
	}
	
	/// <summary>
	/// Second treatment: only Treat4, the refer button, stays clickable, marked 35% of its collider
	/// size away from its position. The step moves to SUMMARY_MENU and the closing coroutine
	/// starts.
	/// </summary>
	public void TreatmentMenuSetup2 (TreatmentView tv) {
		DeSpawnAllRetroLights();
		DeSpawnAllTutorialPointer();
		DeSpawnAllHightLightBox();

		//Turn off treatment list's button, so it is not responsive.
		tv.TButtons.Deactivate();
		
		GameObject referButton = null;
		referButton = tv.TButtons.Treat4.Button.gameObject;

		referButton.collider.enabled = true;
		Vector3 highlightTreatEffect = referButton.collider.bounds.size * 0.35f;
		SpawnRetroLight (referButton, referButton.transform.position + highlightTreatEffect, Quaternion.identity, "GUI");
		SpawnTutorialPointer (referButton.transform.position + highlightTreatEffect, TutorialPointer.PointingLocation.NORTH, -15f, 7f);
		TutorialControl = TutorialMenuControl.RESPONSIVE_ENABLE;

		_tutCurrentStep += 1;
		string treatmentMenuDialog = "You can always [" + _tutorialPopUp.HighLightColor + "] refer the patient to another doctor[-]. You earn a bit of a money, but no fame! Try it now!";
		_tutorialPopUp.InsertDialog (treatmentMenuDialog, TutorialPopUp.POP_UP_LOCATION.TOP_CENTER, false);

		StartCoroutine (AfterInitialPatientDiagnosed ());
	}

	/// <summary>
	/// Polls once per frame for the second patient, then shows the combo hint and hides the pop-up
	/// after 6 seconds.
	/// </summary>
	IEnumerator AfterInitialPatientDiagnosed() {
		//Wait until second patient is diagnosed

		while (!SecondPatientDianosed)
			yield return null;

		string treatmentMenuDialog = "Treat patients in a row correctly to earn [" + _tutorialPopUp.HighLightColor + "]combo[-] bonuses. You're on your own now!";
		_tutorialPopUp.InsertDialog (treatmentMenuDialog, TutorialPopUp.POP_UP_LOCATION.BTM_CENTER, false);
		StartCoroutine (CreateDelayCallback (6f, DeactivatePopUp));
	}

	void DeactivatePopUp() {
		_tutorialPopUp.DeactivatePopUp ();
	}
	
	/// <summary>
	/// Caches the summary menu for SUMMARY_MENU, shows the closing pop-up and points at it. The
	/// pop-up's click calls SummaryPopUp.
	/// </summary>
	public void SummaryMenuSetup (SummaryMenuController summaryMenuController) {
		List <GameObject> summaryMenu = new List<GameObject>();
		summaryMenu.Add(summaryMenuController.gameObject);	
		summaryMenuController.collider.enabled = false; //Turning off the collier, so player cannot click on the once it is instantiated
		_tutorialObjCache.Add(TutStep.SUMMARY_MENU, summaryMenu);

		//=========/Summary Section
		// The cached registry query runs before the tutorial flag is set, and Flush at the end
		// persists the flag.
		WSql.ExecUser(RegistryQueryCache);
		Configure.SetBool ("Tutorial.Key", true);

		_tutorialPopUp.ActivatePopUp();
		string endTutorialMsg = "Tutorial completed! [" + _tutorialPopUp.HighLightColor + "]Build, diagnose[-] and [" + _tutorialPopUp.HighLightColor +
			"]treat[-] to save your hospital from the evil tycoon! Tap [" + _tutorialPopUp.HighLightColor + "]Open Hospital[-] to start your next day.";
		Vector3 popUpPos = Vector3.down * 3f;
		_tutorialPopUp.InsertDialog(endTutorialMsg, popUpPos, TutorialPopUp.POP_UP_LOCATION.BTM_CENTER, true);
		_tutorialPopUp.SetDelegateOnClick (SummaryPopUp);
		SpawnTutorialPointer (_tutorialPopUp.transform.position, TutorialPointer.PointingLocation.EAST, -15f, 15f);
		Configure.Flush ();
	}

	void FinishPopUpAnimate() {
		Debug.LogError ("Finish Pop up Animate");
		SpawnTutorialPointer (_tutorialPopUp.transform.position, TutorialPointer.PointingLocation.EAST, -15f, 15f);
	}
	
	/// <summary>
	/// Final step: destroys the pop-up, gives the summary menu its collider back and removes its
	/// listener. It reads the step's entry before clearing the cache, then destroys this object.
	/// </summary>
	void SummaryPopUp() {
		DeSpawnAllTutorialPointer ();
		DranorelBehaviour.Destroy(_tutorialPopUp.gameObject);

		//Allow user to click Summary Control.
		List<GameObject> summaryMenu = _tutorialObjCache [_tutCurrentStep];
		SummaryMenuController summaryController = summaryMenu [0].GetComponent<SummaryMenuController> ();
		summaryController.collider.enabled = true;
		DestroyUIListener (summaryMenu [0]);

		//End tutorial code! Destroy Tutorial gameObject
		Debug.LogWarning ("myTutorialStep: " + _tutCurrentStep);
		_tutorialObjCache.Clear ();
		DranorelBehaviour.Destroy(gameObject);
		Debug.LogWarning ("END OF TUTORIAL! :3 ");
	}
	
	#region Tutorial MenuControl
	TutorialMenuControl _tutorialMenuControl;
	/// <summary>
	/// The setter logs every change; OnClickRegistryIcon writes the field directly and skips the
	/// log.
	/// </summary>
	private TutorialMenuControl TutorialControl {
		get {
			return _tutorialMenuControl;
		}
		set {
			Debug.LogWarning ("Tutorial control set to: " + value);
			_tutorialMenuControl = value;
		}
	}
	/// <summary>
	/// RESPONSIVE_DISABLE sends ResponsiveDisable, RESPONSIVE_ENABLE sends ResponsiveEnable, and
	/// NONE, the initial value, sends nothing. The stored value is not reset, so repeated calls
	/// send the same broadcast again.
	/// </summary>
	public void ExecuteTutorialMenuControl() {
		if (_tutorialMenuControl == TutorialMenuControl.RESPONSIVE_DISABLE) {
			Event.NamedDispatcher.Broadcast (Event.Name.ResponsiveDisable, Event.Type.RequireListener);
		} else if (_tutorialMenuControl == TutorialMenuControl.RESPONSIVE_ENABLE) {
			Event.NamedDispatcher.Broadcast (Event.Name.ResponsiveEnable, Event.Type.RequireListener);
		}
		Debug.Log ("[TUTORIAL] current tutorialMenuControl: " + _tutorialMenuControl);
	}
	
	/// <summary>
	/// Covers the object and every child found by GetComponentsInChildren, which by default skips
	/// inactive children.
	/// </summary>
	private void DisableAllCollider(GameObject gameObj) {
		Collider[] colliderList = gameObj.GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliderList.Length; i++) {
			colliderList[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Counterpart of DisableAllCollider; ReferToCash, ReferToFame and ReferToMedal call it before
	/// marking so the target can be clicked.
	/// </summary>
	private void EnableAllCollider(GameObject gameObj) {
		Collider[] colliderList = gameObj.GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliderList.Length; i++) {
			colliderList[i].enabled = true;
		}
	}
	
	private void RevertColliderStatus() {
		foreach (GameObject gameObj in _alteredObject) {
			if (gameObj.collider.enabled) {
				gameObj.collider.enabled = false;
			} else {
				gameObj.collider.enabled = true;
			}
		}
		_alteredObject.Clear();
	}
	#endregion
		
}
