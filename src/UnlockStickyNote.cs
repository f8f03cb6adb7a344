/*
 * Maps slot indices to the world positions of the note's slot objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnlockStickyNote : MonoBehaviour 
{
	public GameObject[] _stickyNoteList = new GameObject[0];
	
	public Vector3 GetContainerPos(int index)
	{
		// Out of range, e.g. index 3 with three slots or any negative index, logs warnings and
		// returns Vector3.zero instead of throwing.
		if( index >= _stickyNoteList.Length || index < 0)
		{
			Debug.LogWarning("[UNLOCK_STICKY_NOTE]No such container found in such index: " + index);
			Debug.LogWarning("[UNLOCK_STICKY_NOTE]List length of container: " + _stickyNoteList.Length);
			return Vector3.zero;	
		}
		
		Vector3 localPos = _stickyNoteList[index].transform.position;
		
		Debug.Log("[UNLOCK_MENU]localPos: " + localPos);
		
		Vector3 newPos = new Vector3(localPos.x, localPos.y, localPos.z);
		Debug.Log("[UNLOCK_MENU]newPos: " + newPos);
		
		return newPos;
	}

}
