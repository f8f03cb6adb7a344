/*
 * Keeps the largest room grid coordinates seen in RoomNew events and converts them through
 * Rooms.Grid.GridFromStart into a world-space Maximum.
 */
using UnityEngine;
using Dranorel;

public class ScreenController : DranorelBehaviour {
	
	public float MAX_X;
	
	private Vector2 ScreenTmp; 
	
	public float MAX_Y;
	
	public Vector3 Maximum;
	
	public GameObject myGama;
	
	protected override void Start()
	{
		base.Start();
		
		Dranorel.Event.NamedDispatcher<RoomController>.AddListener(Dranorel.Event.Name.RoomNew, _roomQtyHasChanged);
	}

	private void _roomQtyHasChanged(RoomController rc)
	{
		bool changed = false;
		Debug.LogWarning("Maximum: " + Maximum);
		
		// The bounds only ever grow. A room with a smaller grid leaves them unchanged.
		if(MAX_X < rc.Grid.x)
		{
			changed = true;
			MAX_X = rc.Grid.x;
		}
		
		if(MAX_Y < rc.Grid.y)
		{
			changed = true;
			MAX_Y = rc.Grid.y;
		}
		
		// Maximum is recomputed only when at least one axis grew.
		if(changed)
		{
			Vector2 gridMax = Rooms.Grid.GridFromStart(new Vector2(MAX_X, MAX_Y));
			Maximum = new Vector3(gridMax.x, gridMax.y, 0f);
		}
	}

	void OnDrawGizmos()
	{
		// Editor-only debug line from the origin to myGama. It needs myGama assigned.
		Gizmos.DrawLine(Vector3.zero, myGama.transform.position);
	}
}
