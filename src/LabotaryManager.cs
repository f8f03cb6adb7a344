/*
 * Loads laboratory entries and pairs them with rooms from the database. On Start each
 * inspector-set LabotaryData entry runs Init, then the rooms whose room_ability_id equals
 * RoomAbilityId are fetched and the i-th returned room id is written into the i-th entry, so the
 * pairing follows row order. GetLabotaryData later finds an entry by that room id.
 */
using Dranorel;
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LabotaryData
{
	private int _labotaryLevel;

	public int TreatmentLevelMin = 1;
	public int TreatmentLevelMax = 1;
	
	private int _roomId;
	public int RoomId { get{return _roomId;}set{_roomId = value;} }

	public void Init (int index)
	{
		_labotaryLevel = index;
		// BETWEEN is inclusive, so the default range of 1 to 1 selects only level 1 treatments.
		string sql = string.Format (@"SELECT treatments.id, treatments.name FROM treatments WHERE treatments.level_id BETWEEN {0} and {1}",TreatmentLevelMin,TreatmentLevelMax);
		List<Dictionary<string, object>> treatmentRows = WSql.Exec (sql); 

		if (treatmentRows.Count <= 0) return;
	}
}

public class LabotaryManager : MonoBehaviour 
{
	public int RoomAbilityId = 2;
	public LabotaryData[] LabotaryDataArr = new LabotaryData[0];

	[HideInInspector]
	public List<int> LabotaryRoomId = new List<int>();

	private void Start () 
	{
		for (int i = 0; i < LabotaryDataArr.Length; i++) 
		{
			LabotaryDataArr[i].Init (i);
		}

		GetAllLabotaryRoomId ();
	}

	private void GetAllLabotaryRoomId ()
	{
		string sql = string.Format (@"SELECT rooms.id FROM rooms WHERE rooms.room_ability_id = {0}",RoomAbilityId);
		List<Dictionary<string, object>> roomRows = WSql.Exec (sql); 
		
		if (roomRows.Count <= 0) 
		{
			Debug.LogError ("No such room with room ability id: " + RoomAbilityId); 
			return;
		}

		for (int i = 0; i < roomRows.Count; i++)
		{
			// The cast unboxes, so the id column must come back as a boxed int.
			LabotaryRoomId.Add ((int)roomRows[i]["id"]);
			LinkRoomIdToLabotaryData ((int)roomRows[i]["id"], i);
		}
	}

	private void LinkRoomIdToLabotaryData (int roomId, int labotaryDataIndex)
	{
		// Example: three matching rooms and two entries leave the third room id in LabotaryRoomId
		// with no entry, and log a warning.
		if (labotaryDataIndex < LabotaryDataArr.Length) 
			LabotaryDataArr[labotaryDataIndex].RoomId = roomId;
		else
			Debug.LogWarning ("[LAB]Labotary data assigned is less than the available labotary in the database!");
	}
	
	public List<int> LabotaryRoomList { get{return LabotaryRoomId;} }

	public LabotaryData GetLabotaryData (int roomId)
	{
		for (int i = 0; i < LabotaryDataArr.Length; i++)
		{
			// Entries never linked keep RoomId 0, so a lookup for 0 can match one of them; with no
			// match the method returns null.
			if (roomId == LabotaryDataArr[i].RoomId)
				return LabotaryDataArr[i];
		}

		Debug.LogWarning ("no such labotary data found based on roomId: " + roomId);
		return null;
	}
}
