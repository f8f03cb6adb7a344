/*
 * Caches room ability rows (id, valued, config) queried in Awake. Applying an ability adds its
 * valued amount to the float setting named in its config column, at most once per room id. All
 * state is static and shared, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;
using Dranorel.Utility;

public class RoomAbility : MonoBehaviour { // this one is to be used as a singleton class
	static List<int> RoomRegistered = new List<int>();
	static Dictionary<int, Dictionary<string, object>> data = new Dictionary<int, Dictionary<string, object>>();
	
	public static void Set(int id, Dictionary<string, object> ability)
	{
		// A duplicate id is ignored, so the first row wins.
		if(data.ContainsKey(id))
			return;
		data.Add(id, ability);
	}
	
	public static Dictionary<string, object> Get(int ability_id)
	{
		var returns = new Dictionary<string, object>();
		
		if(data.TryGetValue(ability_id, out returns))
		{
			return returns;
		}
		else return null;
	}
	
	private static bool RegisterRoomId(int room_id)
	{
		if(RoomRegistered.Contains(room_id))
			return false;
		else {
			RoomRegistered.Add(room_id);
			return true;
		}
	}

	void Awake()
	{
		Debug.Log("RoomAbility awaken");
		
		var result = WSql.Exec("SELECT id,valued,config from room_abilities WHERE room_abilities.config != \"\"");
		if(result.Count > 0)
		{
			for(int i = 0; result.Count > i; i++)
			{
				Set((int)result[i]["id"], result[i]);
			}
		}
	}
	
	public static void ActivatePassiveForAbilityId(int room_id, int ability_id)
	{
		var ability = RoomAbility.Get(ability_id);
		// The room is registered before the null check, so a room id seen once with a missing
		// ability is never applied later.
		if(!RegisterRoomId(room_id) || ability == null)
			return;
		
		// A missing setting counts as 0. For example, a current 0.1 plus a valued 0.05 stores
		// 0.15.
		var val = Configure.GetFloat(ability["config"] as string, 0f) + ability["valued"].ToFloat();
		
		Debug.Log("[RoomAbility] " + ability["config"] + " Value: " + ability["valued"]);
		
		Configure.SetFloat(ability["config"] as string, val);
	}
	
	private void OnDestroy()
	{
		RoomRegistered.Clear();
		data.Clear();
	}
}
