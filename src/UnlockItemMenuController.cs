/*
 * Unlock screen for new treatments: it lays one icon per name in UnlockManager.GetNewItemId onto a
 * sticky-note background sized for that count.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;

using Dranorel.Event;
using Dranorel.Utility;

public class UnlockItemMenuController : IUnlockMenu
{
	protected override void Awake()
	{
		base.Awake();
		
		_hasIcons = true;
	}

	public override void InstantiateIcons()
	{
		List<string> newItemIDs = 
			UnlockManager.GetNewItemId;
		
		GameObject back = InstantiateStickyPaper(newItemIDs.Count, gameObject);
		UnlockStickyNote sNote = null;
		
		if(back != null)
			sNote = back.GetComponent<UnlockStickyNote>();
		
		for(int i = 0; i < newItemIDs.Count; ++i)
		{
			GameObject go = null;
			
			go = NGUITools.AddChild(gameObject, Dranorel.Resources.Load("Icons/BonusTreatment/UnlockTreatmentIcon"));
			go.GetComponent<SummaryBonusIcon>().ChangeImageSpriteItem(newItemIDs[i], 205,205);
			go.GetComponent<SummaryBonusIcon>().LabelName.text = newItemIDs[i];
			
			// Each icon takes container slot i of the sticky note, then its local z is set to -2
			// while keeping its x and y.
			go.transform.position = sNote.GetContainerPos(i);
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -2.0f);
			
			// Kept in newLists along with the other spawned icons.
			newLists.Add(go);
			
			go.SetActive(true);
		}
		
	}
}
