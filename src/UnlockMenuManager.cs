/*
 * Shows the unlock popup each time it is enabled by turning on the room, item and disease panels
 * that have new ids in UnlockManager, moving the shared base under the last one turned on, and
 * playing a zoom-and-spin entry animation with a paper sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dranorel;

public class UnlockMenuManager : DranorelBehaviour
{
	public UnlockRoomMenuController            UnlockRoomMenu;
	public UnlockItemMenuController            UnlockItemMenu;
	public UnlockDiseaseMenuController         UnlockDiseaseMenu;

	public GameObject UnlockMenuBase;
	public UILabel 	LabelTapToConinue;
	
	public float 	LevelUpMenuInitialScale 	= 2f;
	public float 	MenuAnimationTime 			= 1.0f;
	public float 	MenuInitialRotationEulerZ 	= -90f;	
	
	public  List<GameObject>		unlockMenuList = new List<GameObject>();
	
	void OnEnable()
	{
		UnlockMenuChecking();		
		StartCoroutine(PlayLevelUpEnterAnimation());
		
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper);
	}

	private new void Awake()
	{
		LabelTapToConinue.text = "<Click to continue>";
	}
	
	IEnumerator PlayLevelUpEnterAnimation()
	{
		// With the default factor 2 the scale goes from 1 to 2 and is then tweened back to 1 while
		// spinning a full turn.
		transform.localScale = transform.localScale * LevelUpMenuInitialScale;
		Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
		Vector3 rotate = new Vector3(0f, 0f, 360f);
		iTween.ScaleTo(gameObject, scale, MenuAnimationTime);		
		iTween.RotateAdd(gameObject, rotate, MenuAnimationTime);		
		// Waits until iTween components are gone from this object, so the coroutine ends once both
		// tweens finish.
		while(GetComponent<iTween>() != null)
			yield return null;
	}
	
	void UnlockMenuChecking()
	{	
		if(UnlockManager.GetNewRoomId.Count > 0)
		{
			UnlockRoomMenu.gameObject.SetActive(true);
			unlockMenuList.Add(UnlockRoomMenu.gameObject);
		}
		
		if(UnlockManager.GetNewItemId.Count > 0)
		{
			UnlockItemMenu.gameObject.SetActive(true);
			unlockMenuList.Add(UnlockItemMenu.gameObject);
		}
		
		if(UnlockManager.GetNewDiseaseId.Count > 0)
		{
			UnlockDiseaseMenu.gameObject.SetActive(true);
			unlockMenuList.Add(UnlockDiseaseMenu.gameObject);
		}
		
		// Panels are added in room, item, disease order, so the base goes under the last of those
		// with new ids, and at least one must have some for this index to exist.
		UnlockMenuBase.transform.parent = (unlockMenuList[unlockMenuList.Count - 1].transform);
		unlockMenuList.Clear();
	}	
}
