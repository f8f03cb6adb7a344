/*
 * Plays an ending sequence: Start lifts both labels above the camera's top edge and fades this
 * object in from transparent, then iTween's oncomplete message runs AnimateLabel, which drops the
 * labels back one after the other and enables input. A click, drag or timer reaches Action through
 * the base class, but it acts only after the drop; ExitComic then raises the labels out of view
 * and FadeOut notifies the manager.
 */
using UnityEngine;
using System.Collections;

public class EndingCutSceneController : CutSceneController {

	public GameObject EndingLabel1;
	public GameObject EndingLabel2;
	public float FadeInTime = 1f;
	public float AnimationTime = 1f;
	public iTween.EaseType AnimationEaseType = iTween.EaseType.easeInBounce;

	private Vector3 _initLabel1Pos;
	private Vector3 _initLabel2Pos;

	bool _isClickable = false;

	// Use this for initialization
	protected override void Start () {
		base.Start ();

		var topRightPoint = UiCamera.ViewportToWorldPoint(new Vector3(1,1,EndingLabel1.transform.position.z));
		_initLabel1Pos = EndingLabel1.transform.position;
		_initLabel2Pos = EndingLabel2.transform.position;
		// Offsetting by the collider's half height puts each label's centre just beyond the top
		// edge of the view, while the saved positions become the drop targets.
		EndingLabel1.transform.position = new Vector3(_initLabel1Pos.x, topRightPoint.y + EndingLabel1.collider.bounds.extents.y, _initLabel1Pos.z);
		EndingLabel2.transform.position = new Vector3(_initLabel2Pos.x, topRightPoint.y + EndingLabel2.collider.bounds.extents.y, _initLabel2Pos.z);	
		AnimateFadeIn ();
	}
	
	void AnimateFadeIn(){
		renderer.material.color = new Color (1, 1, 1, 0f);
			// The oncomplete value is a method name that iTween invokes on this object when the
			// fade ends.
			iTween.FadeTo (gameObject, iTween.Hash("amount", 1f, "time", FadeInTime, "oncomplete", "AnimateFinishFlag"));
	}

	
	void AnimateFinishFlag(){
		StartCoroutine (AnimateLabel ());
	}
		
	IEnumerator AnimateLabel(){
		iTween.MoveTo (EndingLabel1, iTween.Hash("position", _initLabel1Pos, "time", AnimationTime, "easetype", AnimationEaseType));
		// iTween removes its component when the tween ends, so polling each frame holds the second
		// move until the first has finished.
		while (EndingLabel1.GetComponent<iTween>() != null) {
			yield return null;	
		}
		iTween.MoveTo (EndingLabel2, iTween.Hash("position", _initLabel2Pos, "time", AnimationTime, "easetype", AnimationEaseType));
		while (EndingLabel2.GetComponent<iTween>() != null) {
			yield return null;	
		}
		EndingLabel1.collider.enabled = false;
		EndingLabel2.collider.enabled = false;
		_isClickable = true;
	}

	IEnumerator ExitComic(){
		EndingLabel1.collider.enabled = true;
		EndingLabel2.collider.enabled = true;
		var topRightPoint = UiCamera.ViewportToWorldPoint(new Vector3(1,1,EndingLabel1.transform.position.z));
		Vector3 Label1Goal = new Vector3(_initLabel1Pos.x, topRightPoint.y + EndingLabel1.collider.bounds.size.y, _initLabel1Pos.z);
		Vector3 Label2Goal = new Vector3(_initLabel2Pos.x, topRightPoint.y + EndingLabel2.collider.bounds.size.y, _initLabel2Pos.z);
		
		iTween.MoveTo (EndingLabel1, iTween.Hash("position", Label1Goal, "time", AnimationTime, "easetype", AnimationEaseType));
		while (EndingLabel1.GetComponent<iTween>() != null) {
			yield return null;	
		}
		
		iTween.MoveTo (EndingLabel2, iTween.Hash("position", Label2Goal, "time", AnimationTime, "easetype", AnimationEaseType));
		while (EndingLabel2.GetComponent<iTween>() != null) {
			yield return null;	
		}
		StartCoroutine(FadeOut());
	}
	
	protected override void Action ()
	{
		if (_isClickable) {
			StartCoroutine(ExitComic ());
			Debug.Log("Exit began!");
			// Clearing the flag stops another click from starting a second exit while one runs.
			_isClickable = false;
		}
	}
	
}
