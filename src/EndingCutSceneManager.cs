/*
 * On Start, disables responsive listeners; when its controller reports, it removes that scene,
 * re-enables them, destroys itself and switches the game state to the building phase.
 */
using UnityEngine;
using Dranorel.Event;

public class EndingCutSceneManager : CutSceneManager {


	protected override void Start () {
		NamedDispatcher.Broadcast (Name.ResponsiveDisable, Type.RequireListener);
	}
	
	public override void GetNotification (CutSceneController cutSceneController)
	{
		RemoveCutScene(cutSceneController.gameObject);
		Debug.Log("Bye bye: " + gameObject.name);
		NamedDispatcher.Broadcast (Name.ResponsiveEnable, Type.RequireListener);
		Destroy (gameObject);
		Games.State.Current = Games.State.Type.BUILDING_PHASE;
	}
	
	
}
