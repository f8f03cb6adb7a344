using UnityEngine;
using System.Collections;
using Dranorel;

/// <summary>
/// Base for one comic panel. Subclasses supply Action, which runs on a click, on a drag of at least
/// DeltaDragForce, or after TimeScene seconds, depending on Type.
/// </summary>
public abstract class CutSceneController : MonoBehaviour {

	public TransitionType Type; //declare transition type to be either by click or drag or both
	public ScreenType ScrType; //declare screen type to be one of the 3 given screen resolutions
	public float TimeScene = 4f; //declare how long the cut scene will be until destroyed in seconds

	public float DeltaDragForce = 5f; //declare the minimum delta drag in UI needs to be in order to call transition
	
	private Camera _uiCamera; //the UI camera (most likely a camera with orthographic perspective)
	private CutSceneManager _cutSceneManager;

	// Use this for initialization
	protected virtual void Start () {
		// This line throws before the null check if no object carries the UICamera tag. The check
		// only catches a tagged object that has no Camera.
		_uiCamera = GameObject.FindGameObjectWithTag ("UICamera").GetComponent<Camera> ();
		if (_uiCamera == null) {
			Debug.LogError("UI camera is not tag with UICamera tag!");		
		}
		// The transition is wired before the collider is added. NGUI click and drag events only
		// reach objects that have a collider.
		SetupTransition ();
		if (gameObject.GetComponent<Collider>() == null) {
			gameObject.AddComponent<BoxCollider>();		
		}
	}
	
	public CutSceneManager CutSceneManager {
		get {return _cutSceneManager;}
	}
	
	public void RegisterSceneManager(CutSceneManager cutSceneManager){
		_cutSceneManager = cutSceneManager;	
	}
	
	public void DetachSceneManager(){
		_cutSceneManager = null;	
	}
	
	/// <summary>
	/// RegisterSceneManager must have been called first, or this throws.
	/// </summary>
	protected virtual void Notify(){
		_cutSceneManager.GetNotification(this);	
	}
	
	/// <summary>
	/// None, and any other value, wires nothing, so the panel never calls Action by itself.
	/// </summary>
	void SetupTransition(){
		if (Type == TransitionType.Click) {
			UIEventListener.Get (gameObject).onClick += IsClicked;		
		}else if (Type == TransitionType.Drag) {
			UIEventListener.Get(gameObject).onDrag+= IsDragged;
		}else if (Type == TransitionType.TimeBased) {
			StartCoroutine(CutSceneTimer());
		}else {
			Debug.Log("Cut scene: " + gameObject.name + "has no transition type!");
		}
	}

	void SetFullScreen() {
		var height = _uiCamera.orthographicSize;
		// This is integer division, so 1024x768 gives 1, not 1.33.
		var width = Screen.width / Screen.height;
		transform.localScale = new Vector3 (width, 1, height);
	}

	protected abstract void Action();
	
	protected Camera UiCamera{
		get {return _uiCamera;}	
	}

	void IsClicked(GameObject go){
		Action();
	}
	
	void IsDragged(GameObject go, Vector2 deltaDrag){
		if (deltaDrag.magnitude >= DeltaDragForce) {
			Action();
		}
	}
	
	IEnumerator CutSceneTimer(){
		yield return new WaitForSeconds(TimeScene);
		Action ();
	}
	
	protected IEnumerator FadeOut(){
		iTween.FadeTo(gameObject, 0, 2f);
		// Waits until iTween removes its component, which means the fade has finished, before
		// notifying the manager.
		while (gameObject.GetComponent<iTween>() != null) {
			yield return null;
		}
		Notify();
	}
	
	protected IEnumerator FadeOut(GameObject go, bool notify = false){
		iTween.FadeTo(go, 0, 2f);
		while (go.GetComponent<iTween>() != null) {
			yield return null;
		}
		if(notify){
			Notify ();
		}
	}
	
	

	public enum TransitionType{
		Click,
		Drag,
		TimeBased,
		None
	};

	public enum ScreenType{ Custom }

}
