/*
 * Lays out and scrolls a background of three marker strips (buildings, poles and road) against the
 * main camera. Awake snaps the three scene markers to the left edge of the view, seeds one static
 * list per strip and sets the clone limit. Increase then grows each list by chaining a copy onto
 * the end marker of the last one. UpdatePosition and MoveByDistance shift the buildings by half
 * the camera's travel and the road and fence by its full travel. All state is static, so only one
 * instance is live at a time, and OnDestroy resets it for the next scene.
 */
using UnityEngine;
using Dranorel;
using System.Collections.Generic;

public class BackgroundDynamicImage : DranorelBehaviour {
	
	public BackgroundMarker Buildings;
	public BackgroundMarker Pole;
	public BackgroundMarker Road;
	
	public static GameObject roadAndFence;
	
	private static List<BackgroundMarker> BuildingsSet = new List<BackgroundMarker>();
	private static List<BackgroundMarker> FencesSet = new List<BackgroundMarker>();
	private static List<BackgroundMarker> RoadsSet = new List<BackgroundMarker>();
	
	private static GameObject go;
	
	static protected float initialPosition;
	public static Vector3 Pos;

	private static int Limit		= 5;
	
	private static int counter	= 0;
	
	/// <summary>
	/// Number of sets in each of the three lists. Awake sets it to 1, and the New*Set methods read
	/// index Qty-1, so they rely on Awake having run first.
	/// </summary>
	private static int Qty 		= 0;
	
	private static void NewBuildingSet()
	{
		BackgroundMarker one = BuildingsSet[Qty-1];
		BackgroundMarker copy = CloneMarker(one);
		copy.transform.position = one.EndMarker.position;
		BuildingsSet.Add(copy);
	}
	
	private static void NewFenceSet()
	{
		BackgroundMarker one = FencesSet[Qty-1];
		BackgroundMarker copy = CloneMarker(one);
		copy.transform.position = one.EndMarker.position;
		FencesSet.Add(copy);
	}
	
	private static void NewRoadSet()
	{
		BackgroundMarker one = RoadsSet[Qty-1];
		BackgroundMarker copy = CloneMarker(one);
		copy.transform.position = one.EndMarker.position;
		RoadsSet.Add(copy);
	}
	
	public static void Increase()
	{
		// Only every second call clones. With Limit 5, calls 2, 4, 6 and 8 add sets until Qty
		// reaches 5, and later calls do nothing.
		counter++;
		if(Qty < Limit && counter % 2 == 0)
		{
			NewBuildingSet();
			NewFenceSet();
			NewRoadSet();
			
			Qty++;
		}
	}
	
	protected override void Awake()
	{
		float min_cam_pos = CameraCollection.Main.ScreenToWorldPoint(new Vector3(-10,0,0)).x;
		Buildings.transform.position	= new Vector3(min_cam_pos,Buildings.transform.position.y,Buildings.transform.position.z);
		
		BuildingsSet.Add(Buildings);	
		
		Pole.transform.position			= new Vector3(min_cam_pos, Pole.transform.position.y, Pole.transform.position.z);
		FencesSet.Add(Pole);
		
		Road.transform.position			= new Vector3(min_cam_pos, Road.transform.position.y, Road.transform.position.z);
		RoadsSet.Add(Road);

		Qty++;
		
		// For example, a row limit of 12 gives Limit 4. A limit of zero or less is used as is, so
		// no sets are ever cloned.
		if(RoomManager.RoomRowLimit > 0)
			Limit = RoomManager.RoomRowLimit/3;
		else
			Limit = RoomManager.RoomRowLimit;
			
		go = gameObject;
		roadAndFence		= GameObject.Find("RoadFence");
		initialPosition	= CameraCollection.Main.gameObject.transform.transform.position.x;
	}
	
	protected override void OnDestroy()
	{
		BuildingsSet.Clear();
		FencesSet.Clear();
		RoadsSet.Clear();
		Qty		= 0;
		counter	= 0;
		
		Destroy(roadAndFence);
		Destroy(go);
	}
	
	private static BackgroundMarker CloneMarker(BackgroundMarker one)
	{
		// Copies the marker under the same parent and places the copy's origin at the original's
		// end marker, so the strips join end to start.
		GameObject o = NGUITools.AddChild(one.transform.parent.gameObject, one.gameObject);
		o.transform.position = new Vector3(one.EndMarker.position.x, one.EndMarker.position.y,one.EndMarker.position.z);
		return o.GetComponent<BackgroundMarker>();
	}
	
	public static void MoveByDistance(float distance)
	{
			// initialize the next position for the building :: half the distance from camera pans
		go.transform.position	= new Vector3(go.transform.position.x + (distance * 0.5f),	go.transform.position.y, go.transform.position.z);
			// initialize the next position for the fence, and the road :: same distance with camera pans
		roadAndFence.transform.position	= new Vector3(roadAndFence.transform.position.x + distance, roadAndFence.transform.position.y, roadAndFence.transform.position.z);
	}
	
	public static void UpdatePosition()
	{
		// Sets absolute positions rather than offsets. With the camera 4 units right of its start,
		// indicator is -4, so the buildings go to x -2 and the road and fence to x -4.
		float indicator	= initialPosition - CameraCollection.Main.gameObject.transform.position.x;
		go.transform.position	= new Vector3(indicator * 0.5f,	go.transform.position.y, go.transform.position.z);
		roadAndFence.transform.position = new Vector3(indicator, roadAndFence.transform.position.y, roadAndFence.transform.position.z);
	}
	
	public static void MoveBuilding(float amount){
		go.transform.Translate(amount,0,0);
		roadAndFence.transform.Translate(amount,0,0);
	}
}
