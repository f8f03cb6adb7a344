/*
 * Action notifies the manager directly; FadeOutCutScene fades to the given alpha, and with
 * callback set, a one-second fade makes iTween call CutSceneFade, which asks the manager to remove
 * this object.
 */
using UnityEngine;

public class IntroCutSceneController : CutSceneController {

	// Use this for initialization
	protected override void Start () {
		base.Start ();
	}
	
	protected override void Action ()
	{
		Notify ();
	}
	
	public void FadeOutCutScene(float fadeValue, bool callback = false){
		if (callback) {
			Debug.Log("calling fade with callback!");
			iTween.FadeTo(gameObject, iTween.Hash("amount", fadeValue, "time", 1f, "oncomplete", "CutSceneFade"));
		} else {
			Debug.Log("calling normal fade!");
			iTween.FadeTo(gameObject, fadeValue, 2f);
		}
	}
	
	public void CutSceneFade(){
		CutSceneManager.RemoveCutScene(gameObject);
	}
}
