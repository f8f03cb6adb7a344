/*
 * Holds the mania menu's widgets and does the visual work for ManiaController: label text, click
 * hookups through the event dispatcher, normal or disabled button colours, and garage doors.
 * Opening a door tweens its height to minDoorLocalScale and starts a rotating siren, while closing
 * tweens it to maxDoorLocalScale and hides the siren.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dranorel;

public class ManiaView : MonoBehaviour 
{
	public UISprite CloseButton;
	public UISprite EnableButton;
	public UISprite DisableButton;
	public UISprite AddInvestmentButton;
	public UISprite ReduceInvestmentButton;
	public UILabel OperatingAmbulanceLabel;
	public UILabel OperatingCostLabel;
	
	public float maxDoorLocalScale;
	public float minDoorLocalScale;
	public Color DisableButtonColor;
	public Color DisableSirenColor;

	public List<Garage> GarageDoorList = new List<Garage>();
	
	/// <summary>
	/// Applied per second through Time.deltaTime, so the siren turns a full 360 degrees about z
	/// each second.
	/// </summary>
	private Vector3 RotateAngle = new Vector3(0f, 0f, -360f);	

	public void AssignLabelText(UILabel label, string text)
	{
		label.text = text;
	}
	
	public void AssignSpriteFunction(UISprite sprite, Callback<GameObject> callback, bool attachNGUIbtn = false)
	{
		Dranorel.Event.Dispatcher.Listen(Dranorel.Event.Input.OnClick, sprite.gameObject, callback, attachNGUIbtn);		
	}
	
	public void ConfigureButtonColor(UISprite sprite, bool currentFlag)
	{
		if(currentFlag)
		{		
			sprite.color = Color.white;
		}
		else
		{			
			sprite.color = DisableButtonColor;			
		}
	}

	IEnumerator AnimationRotateLight(GameObject lightObject)
	{	
		// The loop ends on the first frame after SirenLight deactivates the light object, so
		// closing the door stops its rotation.
		while(lightObject.activeSelf)
		{
			lightObject.transform.Rotate(RotateAngle * Time.deltaTime, Space.World);
			yield return null;
		}
	}

	void SirenLight(Garage garageDoor, bool onSiren)
	{
		GameObject sirenLightGameObject = garageDoor.SirenLightSprite.gameObject;
		if(onSiren)
		{
			garageDoor.SirenBulbSprite.color = Color.white;
			sirenLightGameObject.SetActive(true);
			StartCoroutine(AnimationRotateLight(sirenLightGameObject));
		}
		else
		{
			garageDoor.SirenBulbSprite.color = DisableSirenColor;
			sirenLightGameObject.SetActive(false);
			return;
		}
	}

	public void GarageDoorSwitch(Garage garageDoor, bool openDoor)
	{
		Vector3 currentDoorLocalScale = garageDoor.GarageDoorSprite.gameObject.transform.localScale;
		
		// A request matching the current IsOpen state does nothing, so a second open neither
		// restarts the tween nor starts a second rotation coroutine.
		if(garageDoor.IsOpen == false)
		{
			if(openDoor == true)
			{
			    // Only the y scale changes; x and z keep their current values over the 1.5 second
			    // tween.
			    Vector3 animationMinScale = new Vector3(currentDoorLocalScale.x, minDoorLocalScale, currentDoorLocalScale.z);
  			
	        	iTween.ScaleTo(garageDoor.GarageDoorSprite.gameObject, animationMinScale, 1.5f);
				SirenLight(garageDoor, openDoor);
				garageDoor.IsOpen = openDoor;
			}
		}
		else if (garageDoor.IsOpen == true)
		{
			if(openDoor == false)
			{     
				Vector3 animationMaxScale = new Vector3(currentDoorLocalScale.x, maxDoorLocalScale, currentDoorLocalScale.z);
	        	iTween.ScaleTo(garageDoor.GarageDoorSprite.gameObject, animationMaxScale, 1.5f);			
				SirenLight(garageDoor, openDoor);
				garageDoor.IsOpen = openDoor;
			}
		}        
	}
}
