/*
 * Serializable holder of one garage's door and siren sprites plus its open flag.
 */
using UnityEngine;

[System.Serializable]
public class Garage
{
    public UISprite GarageDoorSprite;
	public UISprite SirenLightSprite;
	public UISprite SirenBulbSprite;
	public bool IsOpen;    

}
