/*
 * Tops a room with a rooftop prefab chosen from its grid column, plus a fence, and switches it
 * with the day/night state. By day the rooftop shows; at night it hides and the buy space shows.
 * HaveRooftopProps loads the prefab the first time it is read. For a room with no buy space or on
 * row 0, it removes any props and destroys this component. ForceSpawnRoofTop shows the rooftop and
 * stops later day/night switching.
 */
using UnityEngine;
using Dranorel;
using System.Text;
using Games;

public class RooftopController : MonoBehaviour
{
	public RoomController RC;
	private RoofFenceBehaviour _fence;
	private GameObject _RoofTopProps;
	private bool _rooftopCheckDone;
	private bool _allRoomBuild;
	
	private void Awake()
	{
		State.AddChangeState(GameStateChanged);
	}
	
	public bool HaveRooftopProps
	{
		get {
			// The done flag is set only in the removal branch below, so once it is set this always
			// returns false.
			if(_rooftopCheckDone)
				return false;
			
			if(RC.Buyspace == null || RC.Grid.y == 0)
			{
				if(_RoofTopProps != null)
				{
					Destroy(_RoofTopProps);
					_RoofTopProps = null;
					Destroy(_fence);
					_fence = null;
				}
				
				_rooftopCheckDone = true;
				Destroy(this);
				return false;
			}
			
			const int ROOFTOP_MODEL_LIMIT = 6;
			if(_RoofTopProps != null) return true;
			int rooftopNo;
			if(RC.Grid.x == 0)
				rooftopNo = 0;
			else
			{
				// Column 8 gives 8%6=2 and then prefab 3. Column 6 gives prefab 1. Column 0 skips
				// this branch and loads "Rooftop0".
				rooftopNo = ((int)RC.Grid.x) % ROOFTOP_MODEL_LIMIT; // prefab ranging 1~6
				rooftopNo += 1;
				Debug.Log("[ROOFTOPCONTROLLER] Generating Rooftop NO "+ rooftopNo + " For Grid " + RC.Grid);
			}
			
			var rooftop = new StringBuilder("Prefabs/Rooftops/Rooftop");
			{
				rooftop.Append(rooftopNo);
				var path = rooftop.ToString();
				var prefab = Dranorel.Resources.Load(path);
				if(prefab == null)
				{
					Debug.LogWarning("Cannot find " + path);
					// Drops the single digit appended above and tries a random prefab.
					// Random.Range with ints excludes its maximum, so this picks 1 to 5.
					rooftop.Length -= 1;
					rooftop.Append(Random.Range(1, ROOFTOP_MODEL_LIMIT));
					path = rooftop.ToString();
					prefab = Dranorel.Resources.Load(path);
				}
				
				if(prefab != null)
				{
					_RoofTopProps = NGUITools.AddChild(gameObject, prefab);
					var fence = NGUITools.AddChild(_RoofTopProps, Dranorel.Resources.Load("Prefabs/Rooftops/Fence"));
					fence.transform.localPosition = new Vector3(504.81f, 229, 0);
					_fence = fence.GetComponent<RoofFenceBehaviour>();
				}
			}
			
			// Returns true even when no prefab loaded, so callers also test _RoofTopProps for
			// null.
			return true;
		}
	}
	
	public void UpdateFence()
	{
		if(_fence == null)
			return;
		// Checks the rooms one column to the left and right in the same row. Fences are only
		// hidden here, never shown again.
		var key = new Vector2(RC.Grid.x-1f, RC.Grid.y);
		if(Rooms.Listing.ContainsKey(key))
			_fence.LeftFence.gameObject.SetActive(false);
		key.x += 2f;
		if(Rooms.Listing.ContainsKey(key))
			_fence.RightFence.gameObject.SetActive(false);
	}
	
	public void ForceSpawnRoofTop()
	{
		// Set first so that GameStateChanged ignores every later state change.
		_allRoomBuild = true;
		if(_RoofTopProps != null)
		{
			_RoofTopProps.SetActive(true);
			UpdateFence();
		}
		else if(HaveRooftopProps && _RoofTopProps != null)
		{
			_RoofTopProps.SetActive(true);
			UpdateFence();
		}
	}
	
	void GameStateChanged (State.Type state)
	{
		if(_allRoomBuild) return;
	
		// Read on each state change, so the first change loads the props or removes them.
		var have = HaveRooftopProps;
		if(State.IsAtNight)
		{
			if(have && _RoofTopProps != null)
				_RoofTopProps.SetActive(false);
			if(RC.Buyspace != null)
				RC.Buyspace.SetActive(true);
		}
		else
		{
			if(RC.Buyspace != null)
				RC.Buyspace.SetActive(false);
			if(have && _RoofTopProps != null)
			{
				_RoofTopProps.SetActive(true);
				UpdateFence();
			}
		}
	}
}
