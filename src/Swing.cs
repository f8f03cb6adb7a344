/*
 * Rocks the object about its z axis while playing and eases it back to rest when stopped, using a
 * small state machine run from Update. _state holds the current motion and _current remembers
 * which end was last reached. Each frame turns the angle by one step of Scale degrees, staying
 * within MaxAngle steps on each side of zero (about 2 degrees with the defaults). Play and Stop
 * also set the building menu's InformationIsDisplay flag.
 */
using UnityEngine;

public class Swing : MonoBehaviour {

	public int MaxAngle = 10;
	public float Scale = 0.2f;
	
	enum State{
		GotoLeft, GotoRight, GotoStop, IsStop
	}
	
	private float _original;
	private int _movecounter;
	private State _state = State.IsStop;
	private State _current = State.GotoStop;
	
	void Start(){
		_original = transform.localRotation.z;
	}

	public void Play()
	{
		if( _state == State.IsStop ){
			_state	= State.GotoLeft;
		}
		
		Dranorel.Apps.Menu.BuildingMenuObject.InformationIsDisplay	= true;
	}
	
	void _move_left()
	{
		if( _movecounter > 0-MaxAngle ){
			_state	= State.GotoLeft;
			transform.gameObject.transform.localRotation = Quaternion.Euler(0.0f,0.0f,(_movecounter*Scale));
			_movecounter--;
		}else{
			_state	= State.IsStop;
			_current = State.GotoLeft;
		}
	}
	
	void _reset()
	{
		// Compares against the quaternion's z component, not degrees. It steps once per frame
		// until that value exactly matches the one stored in Start.
		if( _original > transform.localRotation.z ){
			_move_right();
			_state	= State.GotoStop;
			if( _current == State.GotoRight ) _current = State.GotoStop;
		}
		else if( _original < transform.localRotation.z ){
			_move_left();
			_state	= State.GotoStop;
			if( _current == State.GotoLeft ) _current = State.GotoStop;
		}
		else{
			_state	= State.IsStop;
			_current = State.GotoStop;
		}
	}
	
	void _move_right()
	{
		if( _movecounter < MaxAngle ){
			_state	= State.GotoRight;
			transform.gameObject.transform.localRotation = Quaternion.Euler(0.0f,0.0f,(_movecounter*Scale));
			_movecounter++ ;
		}else{
			_state	= State.IsStop;
			_current = State.GotoRight;
		}
	}
	
	void Update(){
		if( (_state == State.IsStop) && (_current == State.GotoStop) ) return;
		
		if( _state       == State.GotoLeft  ){ _move_left();      return; }
		if( _state       == State.GotoRight ){ _move_right();     return; }
		if( _state       == State.GotoStop  ){ _reset();          return; }
		
		// Reaching an end flips the direction on the next frame, so a playing swing keeps rocking
		// until Stop is called.
		if( _state       == State.IsStop    ){
			if( _current == State.GotoRight )   _state = State.GotoLeft;
			if( _current == State.GotoLeft  )	_state = State.GotoRight;
			return;
		}
	}
	
	public void Stop()
	{
		// A swing already at rest is left as is; one held at an end still returns to rest.
		if( _state != State.IsStop || _current != State.GotoStop ) _state = State.GotoStop;
		
		Dranorel.Apps.Menu.BuildingMenuObject.InformationIsDisplay	= false;
	}


}
