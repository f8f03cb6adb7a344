/*
 * Holds one finger's state between ticks of TouchCameraController. UpdateTouchFrame reads the
 * Unity touch phase stored in Object and records start position, flags and timings against the
 * static Timer. Timings include the gap since the last release, the time since the previous
 * update, and the press duration on release. Position and deltas read as zero while the slot is
 * disabled.
 */
using UnityEngine;

[RequireComponent(typeof(TouchMoveController))]
public class TouchObject 
{
	/// <summary>
	/// Advanced only by TouchCameraController, in TimeInterval steps.
	/// </summary>
	public static float Timer = 0.0f;
	
	public Touch Object;
	public bool Enabled = false;
	
	private Vector2 _startPosition;
	/// <summary>
	/// Reset to false whenever the touch begins or rests.
	/// </summary>
	public bool isSwipe=false;
	private float _lastDeltaLastTime;
	private float _deltaTime;
	private float _lastDeltaTime;

	private float startTime;
	private float _totalTime;

	public bool Began  = false;
	public bool Moving = false;
	
	public Vector2 DeltaTotalPosition = Vector2.zero;
	
	public Vector2 StartPosition
	{
		get {
			if(!Enabled)
				return Vector2.zero;
			return _startPosition;
		}
	}
	
	public Vector2 Position
	{
		get {
			if(!Enabled)
				return Vector2.zero;
			
			return Object.position;
		}
	}
	
	public Vector2 DeltaPosition
	{
		get {
			if(!Enabled)
				return Vector2.zero;
			
			return Object.deltaPosition;
		}
	}

	public float DeltaLastTime
	{
		get
		{
			return _lastDeltaLastTime;
		}
	}

	public float DeltaTime
	{
		get
		{
			return _deltaTime;
		}
	}

	public float totalTime{
		get{
			return _totalTime;
		}
	}
	
	/// <summary>
	/// Must run after Object has been set for the current tick. A disabled slot keeps its previous
	/// values.
	/// </summary>
	public void UpdateTouchFrame()
	{
		if(!Enabled)
			return;
		
		float timer = Timer;
		
		switch(Object.phase){
			case TouchPhase.Began:
			// Began and Stationary share one case. A resting finger stops the iTween motion on the
			// main and background cameras and restarts the press clock and start position. For
			// example, a touch that rests until 1.20, moves, then ends at 1.50 reports totalTime
			// 0.30.
			case TouchPhase.Stationary:
			iTween.Stop (CameraCollection.Main.gameObject);
			iTween.Stop (CameraCollection.Background.gameObject);

			startTime = timer;
			_totalTime = 0f;

			_startPosition = Object.position;
			if(Object.phase == TouchPhase.Began)
				_lastDeltaLastTime = timer - _lastDeltaLastTime;
			_deltaTime = timer - _lastDeltaTime;
			
			Moving = false;
			Began = true;
			isSwipe = false;
			break;
			
			case TouchPhase.Ended:
			
			_lastDeltaLastTime = timer;
			_deltaTime = timer - _lastDeltaTime;
			
			Began = false;
			Moving = false;
			
			// totalTime is only meaningful after Ended or Canceled. Otherwise it holds 0 or the
			// previous value.
			_totalTime = timer-startTime;
			break;
			
			case TouchPhase.Canceled:
			
			_lastDeltaLastTime = timer;
			_deltaTime = timer - _lastDeltaTime;
			
			Began = false;
			Moving = false;

			_totalTime = timer-startTime;
			break;
			
			case TouchPhase.Moved:
			
			Moving = true;
			Began = false;
			
			_deltaTime = timer - _lastDeltaTime;
			break;
		}
		
		// Stamped on every enabled update, so _deltaTime always measures from this object's
		// previous update.
		_lastDeltaTime = timer;
		
	}
}
