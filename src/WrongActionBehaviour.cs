/*
 * Shows up to three sprite animations for a wrong action. Callers set the EnableSprite flags, then
 * Play shows only the enabled sprites and restarts them. IsPlaying is true while any enabled
 * sprite is still playing. Clear hides all three sprites and resets every flag, so the flags must
 * be set again before the next Play.
 */
using UnityEngine;

public class WrongActionBehaviour : MonoBehaviour {
	public UISpriteAnimation Sprite1;
	public UISpriteAnimation Sprite2;
	public UISpriteAnimation Sprite3;
	
	public bool EnableSprite1	= false;
	public bool EnableSprite2	= false;
	public bool EnableSprite3 	= false;
	
	void Start () {
		Sprite1.WithOutPixelPerfect	= true;
		Sprite2.WithOutPixelPerfect	= true;
		Sprite3.WithOutPixelPerfect	= true;
	}

	public bool IsPlaying
	{
		get {
			bool isplaying	= false;
			
			// Disabled sprites are ignored, so with no flags set IsPlaying is false.
			if( EnableSprite1 == true )	isplaying = isplaying || Sprite1.isPlaying;
			if( EnableSprite2 == true )	isplaying = isplaying || Sprite2.isPlaying;
			if( EnableSprite3 == true )	isplaying = isplaying || Sprite3.isPlaying;
			
			return isplaying;
			}
	}
	
	public void Clear()
	{
		Sprite1.gameObject.SetActive(false);
		Sprite2.gameObject.SetActive(false);
		Sprite3.gameObject.SetActive(false);
		
		EnableSprite1	= false;
		EnableSprite2	= false;
		EnableSprite3	= false;
	}
	
	public void Play()
	{
		Sprite1.gameObject.SetActive(EnableSprite1);
		Sprite2.gameObject.SetActive(EnableSprite2);
		Sprite3.gameObject.SetActive(EnableSprite3);
		if(EnableSprite1) Sprite1.Reset(true);
		if(EnableSprite2) Sprite2.Reset(true);
		if(EnableSprite3) Sprite3.Reset(true);

	}
}
