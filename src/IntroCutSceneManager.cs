/*
 * Instantiates the intro scenes on Start, hides the character selection menu and wires a skip
 * button that clears every scene and shows the menu. Scenes advance one at a time: GetNotification
 * ignores reports while _currentScene is set, and the RemoveCutScene override clears it once the
 * faded scene is gone.
 */
using UnityEngine;

public class IntroCutSceneManager : CutSceneManager {

	public GameObject CharacterSelectionMenu;
	public GameObject SkipButton;

	CutSceneController _currentScene;

	// Use this for initialization
	protected override void Start () {
		InstantiateCutScenes();
		CharacterSelectionMenu.SetActive(false);
		if (SkipButton == null) {
			Debug.LogError ("Skip button prefab is not assigned via inspector!!");
		}
		InitSkipButton ();
	}
	
	void InitSkipButton(){
		SkipButton.transform.localPosition = new Vector3 (SkipButton.transform.localPosition.x, SkipButton.transform.localPosition.y, -2);
		UIEventListener.Get (SkipButton).onClick += ClickedSkipButton;
	}


	void ClickedSkipButton(GameObject go){
			RemoveAllCutScene();
			InitCharacterSelection();
			Destroy (go);
	}

	public override void GetNotification (CutSceneController cutSceneController)
	{
		if (_currentScene == null) {
			_currentScene = cutSceneController;
			cutSceneController.collider.enabled = false;
			
			// With one scene left, it fades only to 0.7 with no callback, so it stays listed and
			// visible as the menu opens; otherwise it fades to 0 and CutSceneFade later removes
			// it, releasing _currentScene.
			if(_cutSceneControllerList.Count <= 1){
				Debug.Log("It's the last scene!");
				cutSceneController.GetComponent<IntroCutSceneController>().FadeOutCutScene(0.7f, false);
				InitCharacterSelection();
				Destroy (SkipButton);
			}else{
				Debug.Log("not the last scene!");
				cutSceneController.GetComponent<IntroCutSceneController>().FadeOutCutScene(0f, true);
			}
		}
	}
	
	public void InitCharacterSelection(){
		CharacterSelectionMenu.SetActive(true);
	}
	
	
	public override void RemoveCutScene (GameObject gameObj)
	{
		base.RemoveCutScene (gameObj);
		_currentScene = null;
	}
}
