/*
 * Moves the object toward a target in a straight, stepped line each fixed update, then bursts its
 * particle system and stops after SecToLive seconds. Positions are rounded to whole units for
 * comparison, and each axis stops moving once its rounded value reaches the target.
 */
using UnityEngine;
using System.Collections;

public class ShootingStar : MonoBehaviour {

	public float Speed = 1f;
	public float SecToLive = 0.5f;
	
	public ParticleSystem Party;
	public TrailRenderer Trail;
	
	public bool isPlaying = false;
	
	private float _x;
	private float _y;
	private bool shoots_up;
	private bool shoots_right;
	private bool _updateShot;
	private float _incr_x;
	private float _incr_y;
	
	public void Shoot (Vector3 start, Vector3 end)
	{
		transform.position	= start;
		_x					= Mathf.Round(end.x);
		_y					= Mathf.Round(end.y);
		
		float x	= Mathf.Round(start.x);
		float y	= Mathf.Round(start.y);
		shoots_up = _y > y;
		shoots_right = _x > x;
		
		float abs_y	= Mathf.Abs(_y-y);
		float abs_x	= Mathf.Abs(_x-x);
		
		// The longer axis steps 1 unit and the shorter axis steps a proportion, both divided by
		// Speed. From (0,0) to (4,2) with Speed 1, each step is (1, 0.5).
		if(abs_y > abs_x)
		{
			_incr_y	= 1f;
			_incr_x = abs_x/abs_y;
		}
		else
		{
			_incr_x	= 1f;
			_incr_y = abs_y/abs_x;
		}
		
		isPlaying = true;
		_updateShot = true;
		
		// Cancels a stop still pending from an earlier shot, so isPlaying is not cleared
		// mid-flight.
		StopCoroutine("StopIt");
	}
	
	void FixedUpdate ()
	{
		if(_updateShot)
		{
			float x	= 0;
			float y = 0;
			bool ch_x = false;
			bool ch_y = false;
			float cur_x = Mathf.Round(transform.position.x);
			float cur_y = Mathf.Round(transform.position.y);
			
			if(shoots_right)
			{
				if(_x > cur_x)
					x	= (_incr_x/(Speed));
				else
					ch_x = true;
			}
			else
			{
				if(_x < cur_x)
					x	= -(_incr_x/(Speed));
				else
					ch_x = true;
			}
			
			if(shoots_up)
			{
				if(_y > cur_y)
					y	= (_incr_y/(Speed));
				else
					ch_y = true;
			}
			else
			{
				if(_y < cur_y)
					y	= -(_incr_y/(Speed));
				else
					ch_y = true;
			}
			
			// Keeps moving while either axis is short of the target. The step stays 0 on any axis
			// that has already arrived.
			if(!ch_y || !ch_x)
			{
				transform.Translate(x, y, 0);
			}
			else
			{
				_updateShot	= false;
				Party.Play ();
				StartCoroutine("StopIt");
			}
		}
	}
	
	IEnumerator StopIt()
	{
		yield return new WaitForSeconds(SecToLive);
		Stop ();
	}
	
	public void Clear()
	{
		Party.Clear();
	}
	
	public void Stop()
	{
		isPlaying	= false;
		Party.Stop();
	}
}
