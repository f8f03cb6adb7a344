/*
 * Polls touches on a coroutine every TimeInterval seconds instead of in Update. Each tick advances
 * the shared TouchObject.Timer by exactly TimeInterval and refreshes one TouchObject per finger
 * slot, up to MaxTouch. Slot 0 raises SingleTouchEvent, and slot 1 raises DuoTouchEvent with slots
 * 0 and 1. Subscribers are static and are cleared on destroy.
 */
using Dranorel;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchCameraController : MonoBehaviour
{

	public static Dranorel.Callback<TouchObject>SingleTouchEvent;
	public static Dranorel.Callback<TouchObject,TouchObject>DuoTouchEvent;
	public static float Interval = 0.0f;
	
	public float TimeInterval = 0.01f;
	public int MaxTouch = 2;
	
	private Dictionary<int,TouchObject> TouchLists = new Dictionary<int, TouchObject>();
	
	void Awake()
	{
		StartCoroutine(_start());
	}

	private IEnumerator _start()
	{
		// The loop ends once the object is deactivated and does not restart when it is
		// reactivated.
		while(gameObject.activeSelf)
		{
			// The clock moves by fixed steps rather than measured time, so TouchObject durations
			// count ticks times TimeInterval.
			TouchObject.Timer += TimeInterval;
			_update();
			yield return new WaitForSeconds(TimeInterval);
		}
	}

	void OnDestroy()
	{
		SingleTouchEvent = null;
		DuoTouchEvent = null;
	}

	void _update ()
	{
		Interval = TimeInterval;
		// Nothing updates off mobile, with no touches, or while CameraController.IsTouchedDisabled
		// is set. Slots keep their last state until the next active tick.
		if (!Apps.IsMobile || Input.touches.Length <= 0 || CameraController.IsTouchedDisabled)
			return;
		
		if(Input.touches.Length==0 && TouchLists.Count>0)
			TouchLists.Clear();
		
		// With more than one finger down, TouchMoveController is deactivated so that two-finger
		// handling takes over.
		int touch_count = Input.touchCount;
		if(touch_count > 1)
			TouchMoveController.Activate = false;
		else
			TouchMoveController.Activate = true;

		// Slots are created lazily and reused. Slots beyond the current touch count are disabled,
		// so their positions read as zero.
		for(int i=0; i<MaxTouch; i++)
		{
			if(!TouchLists.ContainsKey(i))
			{
				TouchObject TO = new TouchObject();
				TouchLists.Add(i, TO);
			}
			
			if(touch_count > i)
			{
				TouchLists[i].Enabled = true;
				TouchLists[i].Object  = Input.GetTouch(i);
				TouchLists[i].UpdateTouchFrame();
				
				if(i == 0)
					SingleTouch(TouchLists[i]);
				
				// With two fingers down, both events fire in one tick: single first, then duo.
				if(i == 1)
					DuoTouch(TouchLists[i-1],TouchLists[i]);
			}
			else
			{
				TouchLists[i].Enabled = false;
			}
		}
	}
	
	
	
	private void SingleTouch(TouchObject a)
	{
		if(SingleTouchEvent !=null)
			SingleTouchEvent(a);
	}
	
	private void DuoTouch(TouchObject a, TouchObject b)
	{
		if(DuoTouchEvent != null)
			DuoTouchEvent(a,b);
	}
}
