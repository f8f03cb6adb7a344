/*
 * Keeps the camera zoom and scroll limits as static values shared across the scene and resets them
 * in OnDestroy. SetZoomFactorFromCamera derives a zoom factor and the minimum limits from the
 * camera size, and ReloadNewRoomBuild grows the room extent. Each maximum limit is the larger of
 * its minimum and that extent.
 */
using UnityEngine;
using Dranorel;
using static Dranorel.Apps;
using Dranorel.Event;
using static Rooms;

public class DranorelScreen : DranorelBehaviour
{
	public static Vector2 MaxFromRoom = Vector2.zero;
	private static float _zf = 1;
	
	private static float _min_x_limit = 0;
	private static float _min_y_limit = 0;
    
	public static void SetZoomFactorFromCamera (Camera cam)
	{
        // Example: MINSCALE 5, MAXSCALE 10 and size 7 give a rate of 3, a zoom factor of 3, a y
        // limit of 2 and an x limit of 4; the factor is clamped to 1..6, but the limits are not.
        float newRate = cam.orthographicSize - Cam.controller.MINSCALE + 1;
		if (newRate == _zf){
			return;
		}

        float differMinMax = Cam.controller.MAXSCALE - Cam.controller.MINSCALE;
        _zf = Mathf.Clamp(newRate, 1, differMinMax + 1);

        _min_y_limit = newRate - 1;
        _min_x_limit = _min_y_limit * 2;
	}

	public static float ZoomFactor {
		get {return _zf;}
	}

	public static float MIN_X_LIMIT {
		get {
			return _min_x_limit;
		}
	}

	public static float MIN_Y_LIMIT {
		get {
			return _min_y_limit;
		}
	}

	public static float MAX_Y_LIMIT {
		get {
			return _min_y_limit > MaxFromRoom.y ? _min_y_limit : MaxFromRoom.y;
		}
	}

	public static float MAX_X_LIMIT {
		get {
			return _min_x_limit > MaxFromRoom.x ? _min_x_limit : MaxFromRoom.x;
		}
	}

	protected override void OnDestroy ()
	{
		MaxFromRoom = Vector2.zero;
		_min_x_limit = 0;
		_min_y_limit = 0;
		_zf = 1;
	}

	private void _reloadNewRoomBuild (RoomController rc)
	{
		ReloadNewRoomBuild(rc);
	}

	public static void ReloadNewRoomBuild (RoomController rc)
	{
		float mfx = MaxFromRoom.x;
		float mfy = MaxFromRoom.y;
		bool isStatic = true;
		Vector2 pos = Grid.PositionFromStart(rc.Grid);
		// The extent only grows: the background grows only when x grows, and the broadcast is sent
		// only when either axis grew.
		if (mfx < pos.x) {
			mfx = pos.x;
			BackgroundDynamicImage.Increase();
			isStatic = false;
		}
		if (mfy < pos.y){
			mfy = pos.y;
			isStatic = false;
		}

		if (isStatic) {
			return;
		}
		MaxFromRoom = new Vector2(mfx,mfy);
		NamedDispatcher.Broadcast(Name.UpdateMaxRoadLength, Dranorel.Event.Type.Generic);

	}
}
