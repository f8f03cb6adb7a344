/*
 * Static store of the latest level-up's unlocks: room and item names, disease IDs, and
 * numOfScreen, which counts the unlock screens they produced.
 */
using UnityEngine;

using System.Collections.Generic;

using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;

public static class UnlockManager
{
	//UI Icons
	public static List<string> GetNewRoomId = new List<string>();
	public static List<string> GetNewItemId = new List<string>();
	public static List<int> GetNewDiseaseId = new List<int>();
	
	public static int numOfScreen = 0;
	
	public static void ClearAllList()
	{
		GetNewRoomId.Clear();
		GetNewItemId.Clear();
		GetNewDiseaseId.Clear();
		
		numOfScreen = 0;
	}
}
