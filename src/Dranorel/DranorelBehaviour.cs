/*
 * Base component that layers one-time and event-driven hooks on Unity's lifecycle. Awake
 * subscribes three private forwarders to the tick, day and timer events of the named dispatcher
 * and starts a coroutine that waits for OnEnable or Start before calling OnEnableAfterStart.
 * OnDestroy removes those subscriptions. Update runs UpdateOnce on the first frame only, and
 * SetActive splits activation into overridable before and after steps.
 */
namespace Dranorel {
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DranorelBehaviour : MonoBehaviour {
	private bool _hasUpdated = false;
	[HideInInspector]
	private bool _hasStarted = false;
	/// <summary>
	/// Set by the first OnEnable, which Unity calls after Awake and before Start.
	/// </summary>
	private bool _onenablestarted = false;

	
	protected void SetLayerRecursively(GameObject go, int newLayer){
		if(go == null){
			return;
		}
		
		go.layer = newLayer;
		foreach(Transform trans in go.transform){
			if(null == trans){
				continue;
			}
			
			this.SetLayerRecursively(trans.gameObject, newLayer);
		}
	}
	
	[HideInInspector]
	public bool HasUpdated {
		get {return _hasUpdated;}
	}
	
	/// <summary>
	/// Subclasses overriding Update must call this base version or UpdateOnce never runs.
	/// </summary>
	public virtual void Update() {
		if(!_hasUpdated) {
			UpdateOnce();
			_hasUpdated = true;
		}
	}
	
	private bool _isEnable = false;
	
	IEnumerator _waittilstartandenable(){
		// Exits once either flag is set; the first OnEnable usually sets _onenablestarted, so
		// OnEnableAfterStart runs on a later frame.
		while ( ! _hasStarted  &&  ! _onenablestarted ){
			yield return null;
		}
		
		this.OnEnableAfterStart();
		yield return null;
	}

	public virtual void OnEnable() {
		// The first enable only records itself; enables after Start call OnEnableAfterStart
		// directly.
		if(_hasStarted == false || _onenablestarted == false) {
			_onenablestarted = true;
			return;
		}
		this.OnEnableAfterStart();
	}
	protected virtual void OnEnableAfterStart() {}
	
	public bool HasStarted {
		get {return _hasStarted;}
	}
	
	protected virtual void Start() {
		_hasStarted = true;
	}
	
	protected virtual void OnDestroy() {
		Dranorel.Event.NamedDispatcher<int>.RemoveListener(Dranorel.Event.Name.TickTicked, new Callback<int>(this._updateOnTick));
		Dranorel.Event.NamedDispatcher<int>.RemoveListener(Dranorel.Event.Name.DayTicked, new Callback<int>(this._updateOnDay));
		Dranorel.Event.NamedDispatcher<WTimer.ListeningMode>.RemoveListener(Dranorel.Event.Name.UpdateOnTimer, new Callback<WTimer.ListeningMode>(this._updateOnTimer));
	}
	
	protected virtual void Awake() {
		Dranorel.Event.NamedDispatcher<int>.AddListener(Dranorel.Event.Name.TickTicked, new Callback<int>(this._updateOnTick));
		Dranorel.Event.NamedDispatcher<int>.AddListener(Dranorel.Event.Name.DayTicked, new Callback<int>(this._updateOnDay));
		Dranorel.Event.NamedDispatcher<WTimer.ListeningMode>.AddListener(Dranorel.Event.Name.UpdateOnTimer, new Callback<WTimer.ListeningMode>(this._updateOnTimer));
		this.StartCoroutine(this._waittilstartandenable());
	}

	private void _updateOnTick(int no_of_tick_so_far) {
		this.UpdateOnTick(no_of_tick_so_far);
	}
	public virtual void UpdateOnTick(int no_of_tick_so_far){}
	
	protected virtual void OnGUI() {
		GUI.enabled = false;
	}
	
	
	private void _updateOnDay(int no) {
		this.UpdateOnDay(no);
	}
	
	protected virtual void UpdateOnDay(int no_of_days_passed) {}
	
	
	private void _updateOnTimer(WTimer.ListeningMode what_tick_is_it) {
		this.UpdateOnTimer(what_tick_is_it);
	}
	
	public virtual void UpdateOnTimer(WTimer.ListeningMode what_tick_is_it){}
	
	protected virtual void UpdateOnce() {
	}
	
	public GameObject FindParent(string parentName) {
		bool searching = true;
		
		// Requires a parent, since the walk starts at transform.parent. For Root > A > B > this,
		// FindParent("A") checks B then A and returns A; FindParent("X") reaches Root unmatched
		// and returns null.
		GameObject parent = transform.parent.gameObject;
		while(searching) {
			if(parent.name == parentName) {
				searching = false;
			}
			else if(transform.root.gameObject == parent) {
				parent = null;
				searching = false;
			}
			else {
				parent = parent.transform.parent.gameObject;	
			}
		}
		return parent;
	}
	
	
	public static void Destroy(Object obj)
	{
		global::NGUITools.Destroy(obj);
	}
	
	protected void Error(string msg)
	{
		Debug.LogError("Column " + msg + " missing");
	}

	public bool IsEnabled {
		get { return _isEnable || gameObject.activeInHierarchy; }
	}
	
	protected virtual void OnAfterActive() {}
	protected virtual void OnBeforeActive() {}
	protected virtual void OnActive() {
		gameObject.SetActive(true);
		this.OnAfterActive();
	}
	
	
	protected virtual void OnAfterDeactive() {}
	protected virtual void OnDeactive() {
		gameObject.SetActive(false);
		this.OnAfterDeactive();
	}
	
	/// <summary>
	/// True only records the flag and calls OnBeforeActive, without OnActive, so the GameObject is
	/// not switched on here; false runs OnDeactive, which deactivates it.
	/// </summary>
	public void SetActive(bool act_as) {
		_isEnable = act_as;
		if(act_as == false) {
			OnDeactive();
		}
		else{
			OnBeforeActive();
		}
	}
	
	
}
}
