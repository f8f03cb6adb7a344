/*
 * Drives the diagnosis camera: it takes its camera from CameraCollection.Diagnose, targets a
 * sprite, shuts off when a day passes, and positions itself relative to given points.
 */
using UnityEngine;

public class DiagnoseCameraController : UICameraIFactory{
	
	protected override void Start(){	
		base.Start();
		camera = CameraCollection.Diagnose;
		resize = 3f;
	}

	public void SetTargetSprite(GameObject gameObj){
		SetTargetGameObject( gameObj );
	}

	protected override void UpdateOnDay( int no_of_days_passed ){
		ActivateCamera( false );
	}

	public void SetCameraPos(Vector3 pos){
		base.Position = pos + Offset*2;
	}
}
