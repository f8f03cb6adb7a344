/*
 * Builds the room section of the unlock popup: one icon per newly unlocked room id, each placed on
 * a slot of a sticky-paper note sized to the id count.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;

public class UnlockRoomMenuController : IUnlockMenu
{
	protected override void Awake()
	{
		base.Awake ();
		_hasIcons = true;
	}
	
	public override void InstantiateIcons ()
	{
		List<string> roomIdStrList = UnlockManager.GetNewRoomId;
		
		GameObject stickyPaper = InstantiateStickyPaper(roomIdStrList.Count, this.gameObject);
		UnlockStickyNote unlockStickyNote = null;
		if(stickyPaper != null)
		{
			unlockStickyNote = stickyPaper.GetComponent<UnlockStickyNote>();	
		}
		
		for(int index = 0; index < roomIdStrList.Count; index++)
		{	
			GameObject _itemIconGameObjRoom = null;
			_itemIconGameObjRoom = NGUITools.AddChild(this.gameObject, Dranorel.Resources.Load("Icons/BonusTreatment/UnlockRoomIcon"));
			_itemIconGameObjRoom.GetComponent<SummaryBonusIcon>().ChangeImageSpriteRoom(roomIdStrList[index],false,true,200.0f);	

			_itemIconGameObjRoom.GetComponent<SummaryBonusIcon>().LabelName.text = roomIdStrList[index];
			
			// Set position and scale
			_itemIconGameObjRoom.transform.position = unlockStickyNote.GetContainerPos(index);
			_itemIconGameObjRoom.transform.localPosition = new Vector3(_itemIconGameObjRoom.transform.localPosition.x, 
																	   _itemIconGameObjRoom.transform.localPosition.y, 
																	   -2.0f);
			
			// Each icon is kept in newLists, which is declared in the base class.
			newLists.Add(_itemIconGameObjRoom);
			_itemIconGameObjRoom.SetActive(true);
		}
	}	
}
