/*
 * Follows a single mouse button across frames, the way TouchObject follows a finger, so mouse
 * input can be read through a matching set of properties. UpdateTouchFrame must be called once per
 * frame. It moves the object from idle to Began on the first held frame, to Moving on later held
 * frames, and back to idle on button-up. It times every step with the shared TouchObject.Timer.
 */
using UnityEngine;


public class MouseObject 
{
	
	public static float Timer = 0.0f;
	
	public bool Enabled = false;
	
	private Vector2 _startPosition;
	private Vector3 _deltaPosition;
	private Vector3 _prevPosition;
	private float _lastDeltaLastTime;
	private float _deltaTime;
	private float _lastDeltaTime;
	
	public bool Began  = false;
	public bool Moving = false;
	
	/// <summary>
	/// Unity button index, so the default of 1 is the right mouse button.
	/// </summary>
	public int MouseButtonNo = 1;
	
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
			
			return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
	}
	
	/// <summary>
	/// Unlike StartPosition and Position, this does not check Enabled, so it keeps the last
	/// computed delta.
	/// </summary>
	public Vector2 DeltaPosition
	{
		get {
			return new Vector2(_deltaPosition.x, _deltaPosition.y);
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
	
	public void UpdateTouchFrame()
	{
		
		Debug.Log("Mouse UpdateMouseFrame");
		
		if(!Enabled)
			return;
		
		// Reads the clock that TouchCameraController advances in fixed steps, so these times are
		// counted in those ticks and not in frame time.
		float timer = TouchObject.Timer;
		if (Input.GetMouseButton(MouseButtonNo))
		{
			
			// Began is set on the frame the button goes down; every later frame it stays held
			// counts as movement, until button-up.
			if (Began || Moving){
				
				// calculate deltaposition
				_deltaPosition = Input.mousePosition - _prevPosition;
				
				Moving = true;
				Began = false;
				
				_deltaTime = timer - _lastDeltaTime;
				
			}else{
		
				_startPosition = Input.mousePosition;
				// Button-up stores its time in _lastDeltaLastTime, so this gives the idle gap. For
				// example, a release at 2.0 and a press at 2.5 give 0.5.
				_lastDeltaLastTime = timer - _lastDeltaLastTime;
				
				
				_deltaTime = timer - _lastDeltaTime;
				
				Moving = false;
				Began = true;
				
			}
			
		}else if (Input.GetMouseButtonUp(MouseButtonNo)){
			
			_lastDeltaLastTime = timer;
			_deltaTime = timer - _lastDeltaTime;
			
			Began = false;
			Moving = false;
			
		}
		
		// Runs on every enabled frame, whatever the button does, so the next frame's delta and
		// time are measured from this one.
		_lastDeltaTime = timer;
		_prevPosition = Input.mousePosition;
		
	}
	
}
