/*
 * Runs the level-up popup as a small state machine. Enabling it restores cached title positions
 * and starts the grow-then-punch entrance, whose iTween callback fires fireworks and, if a new
 * title was earned, chains a stamp animation that flies the title to the fame bar. The state
 * reaches IDLE only when those animations end. Only then does a click record this level's unlocks
 * in UnlockManager and play the spin-out exit, which opens the unlock menu if any unlock screen
 * was counted, or else closes the menus and resets fame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dranorel;
using Dranorel.Event;

public class LevelUpMenuController : DranorelBehaviour
{
	public enum MenuAnimationState
	{
		ENTERING,
		IDLE,
		EXITING
	}
	
	public iTween.EaseType scaleAnimationEaseType;
	public MenuAnimationState menuAnimationState;
	
	public GameObject LevelUpTitle;
	public GameObject CharacterTitle;
	
	public GameObject FireWork1Particle;
	public GameObject FireWork2Particle;
	
	public UILabel TapToContinue;
	
	public float LevelUpMenuInitialScale = 0.5f;
	public float CharacterTitleInitialScale = 2.0f;
	public float MenuAnimationTime = 1f;
	public float ScalePunch = 0.5f;
	public float OffSet = 3f;
		
	/// <summary>
	/// Captured once in Awake; OnEnable restores them because the title stamp moves CharacterTitle
	/// over to the fame bar.
	/// </summary>
	private Vector3 _initialLevelPos;
	private Vector3 _initialTitlePos;
	
	/// <summary>
	/// Fame bar collider bounds as of Awake, used to offset the stamp's target position.
	/// </summary>
	private Bounds _famebarBounds;
	
	public override void OnEnable()
	{
		
		Debug.Log("LevelUpMenuController OnEnable!");
		
		LevelUpTitle.transform.position = _initialLevelPos;			
		
		CharacterTitle.transform.position = _initialTitlePos;

		Debug.Log("_initialTitlePos: " + _initialTitlePos);
		
		Debug.Log("CharacterTitle: " + CharacterTitle.transform.position);

		CharacterTitle.SetActive(false);
		
		// Reset sets ENTERING at the end of each exit, so every enable replays the full entrance
		// from that state.
		StartCoroutine(PlayLevelUpEnterAnimation());
	}
	
	protected override void Awake()
	{
		_initialLevelPos = LevelUpTitle.transform.position;
		_initialTitlePos = CharacterTitle.transform.position;
		
		_famebarBounds = Apps.Fame.GetComponent<Collider>().bounds;
		
		TapToContinue.text = "<Click to continue>";
	}
	
	private void Reset()
	{
		menuAnimationState = MenuAnimationState.ENTERING;
		
		gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
		
		gameObject.transform.localScale = Vector3.one;
	}
	
	private IEnumerator PlayLevelUpEnterAnimation()
	{	
		// Shrinks to LevelUpMenuInitialScale times its current scale (0.5 halves it), then tweens
		// up to Vector3.one.
		LevelUpTitle.transform.localScale = LevelUpTitle.transform.localScale * LevelUpMenuInitialScale;
		
		iTween.ScaleTo(LevelUpTitle,
			iTween.Hash("scale", Vector3.one, "time", MenuAnimationTime, "easetype", scaleAnimationEaseType));
		
		// iTween removes its component when a tween ends, so polling for it each frame waits out
		// the scale before the punch starts.
		while(LevelUpTitle.GetComponent<iTween>() != null)
		{
			yield return null;
		}
		
		Debug.Log("Animation played finish");
		iTween.PunchScale(LevelUpTitle,
			iTween.Hash(
				"amount", Vector3.one * ScalePunch, 
				"time", MenuAnimationTime,
				"oncomplete","CompleteEnterAnimation",
				"oncompletetarget",gameObject));
	}
	
	private IEnumerator PlayLevelUpExitAnimation()
	{		
		Vector3 rotate = new Vector3(0, 0, -360);
		
		iTween.ScaleTo(gameObject, Vector3.zero, MenuAnimationTime);
		iTween.RotateAdd(gameObject, rotate, MenuAnimationTime);
		
		// Waits until no iTween remains on this object, meaning both the shrink and the 360 degree
		// spin have finished, before switching menus.
		while(gameObject.GetComponent<iTween>() != null)
		{
			yield return null;
		}
		
		if(UnlockManager.numOfScreen > 0)
		{
			Apps.Menu.Deactivate(true);
			Apps.Menu.Activate(MenuType.Unlock, false);
		}
		else
		{
			Apps.Menu.Deactivate();
		
			Apps.Game.CheckRoomBuild();
			
			Apps.Fame.ResetAfterLevelGain();
		}
		
		// Restores the rotation and scale undone by the exit tween and sets ENTERING for the next
		// showing.
		Reset();
	}
	
	private void OnClick() //called by NGUI
	{
		if(menuAnimationState == MenuAnimationState.IDLE)
		{		
			CheckForUnlocks();
			
			menuAnimationState = MenuAnimationState.EXITING;
			
			if(menuAnimationState == MenuAnimationState.EXITING)
			{
				StartCoroutine(PlayLevelUpExitAnimation());
			}	
		}		
		
	}	
	
	private void CheckForUnlocks()
	{
		int levelId = FameManager.Level;
		
		UnlockManager.ClearAllList();
		
		// From level 50 on nothing is looked up, so numOfScreen stays zero and the exit closes the
		// menus.
		if(levelId >= 50)
		{
			Debug.Log("Unlock Unavailable");
			return;
		}
		
		FolderMenuManager.Types typeCat		= FolderMenuManager.Types.RoomCategory;
		FolderMenuManager.Types typeRoom 	= FolderMenuManager.Types.Rooms;
		FolderMenuManager.Types typeItem 	= FolderMenuManager.Types.Items;
		
		int lastRoomCategoryRoom 	= FolderMenuManager.LastCommitLevel(typeCat);
		int lastRoomRoom 			= FolderMenuManager.LastCommitLevel(typeRoom);
		// Takes the later of the two commit levels as the lower bound, so rooms at or below it are
		// not queried again.
		int lastRoom = (lastRoomCategoryRoom> lastRoomRoom)? lastRoomCategoryRoom : lastRoomRoom;
		
		// Selects rooms in the range (lastRoom, levelId]; for example, level 5 with lastRoom 3
		// returns rooms of levels 4 and 5.
		string query = string.Format(
			"SELECT rooms.id, rooms.name, rooms.room_category_id as cat_id,level_id as levels " + 
			"FROM rooms " + 
			"WHERE level_id <= {0} AND level_id > {1}", levelId, lastRoom);
		
		
		Debug.Log(query);
		
		List<Dictionary<string, object>> tempList = WSql.Exec(query);
		
		
		
		// Room and its category unlocked
		
		if(tempList.Count > 0) {

			Debug.Log("There is unlock for rooms on level: " + levelId);
			
			bool roomAdded = false;
			for(int i = 0; i < tempList.Count; ++i) {
				
				// Only rooms of exactly this level are named on the unlock screen; rows from
				// skipped levels are still recorded below.
				if((int)tempList[i]["levels"] == levelId)
				{
					UnlockManager.GetNewRoomId.Add((string)tempList[i]["name"]);
					roomAdded = true;
				}
				
				FolderMenuManager.AddID(typeCat, (int) tempList[i]["cat_id"]);
				FolderMenuManager.AddID(typeRoom, (int) tempList[i]["id"]);
			}
			
			if(roomAdded)
				UnlockManager.numOfScreen ++;			
			
			FolderMenuManager.Save(typeCat);
			FolderMenuManager.Save(typeRoom);
			
		}
		
		// Item unlocked
		
		int lastItem = FolderMenuManager.LastCommitLevel(typeItem);
		
		// Same range scheme for treatments, bounded by the items' own commit level.
		query = string.Format(
			"SELECT treatments.id, treatments.name, treatments.level_id as levels " +
			"FROM treatments " +
			"WHERE level_id <= {0} AND level_id > {1}", 
			levelId, lastItem);
	
		Debug.Log(query);

		tempList = WSql.Exec(query);
		
		if(tempList.Count > 0){
			
			Debug.Log("There is unlock for treatments on level: " + levelId);

			bool itemAdded = false;
			
			for(int i = 0; i < tempList.Count; ++i){
				
				if((int)tempList[i]["levels"] == levelId)
				{
					UnlockManager.GetNewItemId.Add((string)tempList[i]["name"]);
					itemAdded = true;
				}
				
				FolderMenuManager.AddID(typeItem, (int) tempList[i]["id"]);
				
			}
			
			if(itemAdded)
				UnlockManager.numOfScreen ++;
			
			FolderMenuManager.Save(typeItem);
		}
		
		// Disease unlocked
		
		query = string.Format(
			"SELECT diseases.id, diseases.name " + 
			"FROM diseases " +
			"WHERE level_id = {0}", levelId);
		
		// Diseases use an exact level match and have no commit level; any matching row adds a
		// screen.
		tempList = WSql.Exec(query);
		
		if(tempList.Count > 0)
		{
			Debug.Log("There is unlock for diseases on level: " + levelId);
			for(int i = 0; i < tempList.Count; ++i)
			{
				UnlockManager.GetNewDiseaseId.Add((int)tempList[i]["id"]);
			}
			
			UnlockManager.numOfScreen ++;
		}
	}
	
		
	private IEnumerator StartFireWorks()
	{
		Vector3 offset = Vector3.zero;
		
		// Four bursts half a second apart: i = 0 and 2 use FireWork2Particle, 1 and 3 use
		// FireWork1Particle, and from i = 2 the offset places the second FireWork2 ten units below
		// its template and the second FireWork1 ten units above.
		for(int i = 0; i < 4; i++) {
		
			if(i > 1) {
				offset = Vector3.up * 10f;
			}
		
			if(i%2 == 0) {
				
				GameObject secondFireWork = (GameObject)Instantiate(FireWork2Particle, 
					FireWork2Particle.transform.position - offset, FireWork2Particle.transform.rotation);
				
				secondFireWork.transform.localScale = Vector3.one;
				
				// Each clone is destroyed through OnDestroyFireWorks when ParticleAutoDestroy
				// calls back.
				secondFireWork
					.GetComponent<ParticleAutoDestroy>().OnDurationParticle(this.OnDestroyFireWorks, 0.2f);
			}
			else {
			
				GameObject firstFireWork = (GameObject)Instantiate(FireWork1Particle,
					FireWork1Particle.transform.position + offset,FireWork1Particle.transform.rotation);
				
				firstFireWork.transform.localScale = Vector3.one;
				
				firstFireWork
					.GetComponent<ParticleAutoDestroy>().OnDurationParticle(this.OnDestroyFireWorks, 0.2f);
			}
			
				
			yield return new WaitForSeconds(0.5f);
		}
		
		Debug.Log("[LevelUp] end of spawning fireworks");	
	}
	
	private void CompleteEnterAnimation()
	{
		StartCoroutine(StartFireWorks());
		
		// Fireworks start on every call, but the title stamp or the switch to IDLE happens only
		// while still ENTERING.
		if(menuAnimationState == MenuAnimationState.ENTERING) {
			
			// Check for a new title
			if(Apps.Fame.NewTitleObtain) {
				
				Debug.Log("[LEVEL_UP]New title obtained!");
				
				TweenAlpha tween = CharacterTitle.GetComponent<TweenAlpha>();
				
				// A TweenAlpha left by an earlier showing is reset and the title tilted 20 degrees
				// before it reappears.
				if(tween != null) {
					tween.Reset();
					CharacterTitle.transform.Rotate(new Vector3(0, 0, 20f));	
				}
				
				
				
				CharacterTitle.SetActive(true);
				CharacterTitle.transform.localScale = Vector3.one * CharacterTitleInitialScale;
				
				UILabel totLabel = CharacterTitle.GetComponentInChildren<UILabel>();
				
				
				if(totLabel == null)
					Debug.LogError("[LEVEL_UP]the label not found");
				
				totLabel.text = Apps.Fame.CurrentTitle;
				
				// Quick shrink from CharacterTitleInitialScale to 0.5 over 0.2 seconds; its
				// oncomplete starts TitleAnimationStep1.
				iTween.ScaleTo(CharacterTitle, 
					iTween.Hash(
							"scale", new Vector3(0.5f,0.5f,0.5f),
							"time", 0.2f, 
							"easetype", iTween.EaseType.easeInCubic, 
							"oncomplete","TitleAnimationStep1", 
							"oncompletetarget", gameObject));
			}
			else {
				
				// Without a new title, the menu becomes clickable right after the punch.
				menuAnimationState = MenuAnimationState.IDLE;
			}
		}		
	}
	
	private void OnDestroyFireWorks(GameObject go)
	{
		Dranorel.DranorelBehaviour.Destroy(go);
	}
	
	private void TitleAnimationStep1() 
	{
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_tag_stamp, false);
		// The shake plays alongside the stamp sound; TitleStampDelay then lets it run for half a
		// second before the fly-off.
		iTween.ShakeRotation(CharacterTitle, new Vector3(0f, 0, 1f), 0.5f);
		
		StartCoroutine(this.TitleStampDelay());
	}
	
	private void TitleAnimationStep2()
	{
		CharacterTitle.SetActive(false);
		
		// Reached from the TweenAlpha callback, this ends the title chain and enables clicks.
		menuAnimationState = MenuAnimationState.IDLE;
	}
	
	private void TitleAnimationStep3()
	{
		
	}
	
	private IEnumerator TitleStampDelay()
	{
		yield return new WaitForSeconds(0.5f);
		
		// The target is the fame bar position shifted by the cached half-size extents, with z
		// forced to -1.
		Vector3 famebarPosition = Apps.Fame.gameObject.transform.position + _famebarBounds.extents;
		famebarPosition.z = -1f;
		
		iTween.MoveTo(CharacterTitle,
					  iTween.Hash(
									"position",famebarPosition,
                					"time",1.5f,
                					"easetype", iTween.EaseType.easeInOutQuad));
		
		iTween.ScaleTo(CharacterTitle, iTween.Hash("scale", Vector3.one * 0.4f, "time", 1.5f));

		iTween.RotateAdd(CharacterTitle, iTween.Hash(
		                                 					"amount", new Vector3(0, 0, 2140.55f),
		                                 					"time",1.5f,
		                                 					"easetype",iTween.EaseType.easeInOutQuad,
		                                 					"looptype",iTween.LoopType.none));
		
		TweenAlpha tween = CharacterTitle.GetComponent<TweenAlpha>();
		
		if(tween == null) {
			CharacterTitle.AddComponent<TweenAlpha>();
			tween = CharacterTitle.GetComponent<TweenAlpha>();
		}
		
		tween.duration = 2.0f;
		tween.from = 1f;
		tween.to = 0f;
		
		// TweenAlpha invokes TitleAnimationStep2 by name on this object when the 2 second fade
		// ends, which sets IDLE.
		tween.callWhenFinished = "TitleAnimationStep2";
		tween.eventReceiver = gameObject;
		
		tween.Reset();
		tween.Play(true);
		
	}
}
