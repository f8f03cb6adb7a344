/*
 * Tracks rooms in static lists by stage (buying, construction and working), each paired with a
 * list of room ids, plus a grid of placed objects. Moving a room forward removes it from earlier
 * stages: AddConstructRooms drops it from buying, and AddWorkingRooms drops it from construction
 * and buying, activates its passive ability and broadcasts NewRoomWorking. Deactivate clears every
 * list and the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dranorel;
using Dranorel.Utility;
using Dranorel.Event;

public class Rooms : ModelBehaviour {

	/// <summary>
	/// Listing reads this grid's Content, so Grid must be assigned before Listing is used.
	/// </summary>
	public static WGrid Grid;

	//Fill in with roomID
	public static List<int> WorkingRoomID = new List<int>();
	public static List<int> BuyingRoomID = new List<int>();
	public static List<int> ConstructRoomID = new List<int>();

	//Fill in with Built True RoomID
	public static List<int> RoomBuilt = new List<int>();

	//Fill in with RoomController RoomName
	public static List<string> WorkingByNameList = new List<string>(); // check only one instance of each room loaded, Ignoring Still Building

	//Fill in with RoomController Game Objects
	public static List<RoomController> ConstructRooms = new List<RoomController>(); // Actually we need the one currently updated
	public static List<RoomController> WorkingRooms = new List<RoomController>(); // Get all builded room
	public static List<GameObject> BuyingRooms = new List<GameObject>();// orgnize sandbox object
	public static List<GameObject> CloseToWorkingRooms = new List<GameObject>(); // alert special osund when player placed new room, but fail

	public override void Deactivate()
	{
		if(Grid != null)
		{
			Grid.Clear();
			Grid = null;
		}
		CloseToWorkingRooms.Clear();
		WorkingByNameList.Clear();
		ConstructRooms.Clear();
		ConstructRoomID.Clear();
		WorkingRooms.Clear();
		WorkingRoomID.Clear();
		BuyingRooms.Clear();
		BuyingRoomID.Clear();
		RoomBuilt.Clear();
	}

	public static Dictionary<Vector2, GameObject> Listing {
		get {
			return Grid.Content;
		}
	}

	public static void AddWorkingRooms(RoomController rc)
	{
		if(rc != null)
		{
			// Working rooms are deduplicated by camelized room name, so a later room with an
			// already-seen name is ignored entirely and is not counted.
			string roomWorkingName = "RoomWorking." + WString.Camelize(rc.RoomName);
			if(WorkingByNameList.Contains(roomWorkingName))
			{
				return;
			}

			WorkingByNameList.Add(roomWorkingName);
			Log.EventDispatch();

			WorkingRooms.Add(rc);
			WorkingRoomID.Add(rc.RoomID);
			Debug.Log("add room id:" + rc.RoomID);


			// A room with an empty name still joins WorkingRooms and the count, but skips leaving
			// construction, passive activation and the broadcast.
			if(!string.IsNullOrEmpty(rc.RoomName))
			{
				RemoveConstructRooms(rc);
                RoomAbility.ActivatePassiveForAbilityId(rc.RoomID, rc.AbilityID);
				Dranorel.Event.NamedDispatcher<RoomController>.Broadcast(Name.NewRoomWorking, rc, Dranorel.Event.Type.Generic);
			}
			else
			{
				Debug.LogWarning( "Room Name is empty at " + rc.Grid );
			}

			// The count is republished after every accepted working room.
			Log.SetInt("RoomWorking.Count", WorkingRoomCount);
		}
	}

	public static void RemoveBuyingRooms(RoomController rc)
	{
		if(rc.gameObject != null || BuyingRooms.Contains(rc.gameObject))
		{
			BuyingRooms.Remove(rc.gameObject);
			if(BuyingRoomID.Contains(rc.RoomID))
			{
				BuyingRoomID.Remove(rc.RoomID);
			}
		}
	}

	public static void AddBuyingRooms(RoomController rc)
	{
		if(rc.gameObject != null)
		{
			// The object list can take the same object twice, while the id list keeps each id
			// once.
			BuyingRooms.Add(rc.gameObject);
			
			if(!BuyingRoomID.Contains(rc.RoomID))
			{
				BuyingRoomID.Add(rc.RoomID);
			}
		} else 
		{
			Debug.LogError("Cannot find gameObject!");
		}
	}

	public static int WorkingRoomCount{
		get {
			return WorkingRooms.Count;
		}
	}

	/// <summary>
	/// Index of the previous RandomWorkingRoom pick.
	/// </summary>
	static int _lastRoom = 0;

	public static RoomController RandomWorkingRoom{
		get {
			// WorkingRooms must be non-empty, because Range(0, 0) yields 0 and indexing an empty
			// list throws. A repeat of the last index is re-rolled once, so repeats become rarer
			// but can still happen.
			int roomNum = UnityEngine.Random.Range(0, WorkingRoomCount);
			if(roomNum == _lastRoom) {
				roomNum = UnityEngine.Random.Range(0, WorkingRoomCount);
			}
			_lastRoom = roomNum;
			return WorkingRooms[roomNum];
		}
	}

	public static void RemoveConstructRooms(RoomController rc) {
		RemoveBuyingRooms(rc);

		// rc.RoomID is read even on the right of ||, so a null rc throws.
		if(rc != null || ConstructRooms.Contains(rc))
		{
			ConstructRooms.Remove(rc);
			if(ConstructRoomID.Contains(rc.RoomID))
			{
				ConstructRoomID.Remove(rc.RoomID);
			}

		}
	}
	
	public static void AddConstructRooms(RoomController rc)
	{
		RemoveBuyingRooms(rc);

		if(rc != null)
		{
			ConstructRooms.Add(rc);

			if(!ConstructRoomID.Contains(rc.RoomID))
			{
				ConstructRoomID.Add(rc.RoomID);
			}
		} else 
		{
			Debug.LogError("Cannot find gameObject!");
		}
	}

	public static void AddCloseToWorkingRooms(RoomController rc)
	{
		if(rc.gameObject != null)
		{
			CloseToWorkingRooms.Add(rc.gameObject);
		} else 
		{
			Debug.LogError("Cannot find gameObject!");
		}
	}

	public static bool IsIDExists(int roomID)
	{
		// An id counts as taken if it appears in any of the three stage id lists; RoomBuilt is not
		// consulted.
		return WorkingRoomID.Contains(roomID) 
			|| ConstructRoomID.Contains(roomID)
			|| BuyingRoomID.Contains(roomID);
	}
}
