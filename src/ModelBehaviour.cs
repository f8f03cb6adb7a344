/*
 * Base component whose Awake calls Activate and whose OnDestroy calls Deactivate, setting IsActive
 * after each call.
 */
using UnityEngine;

public class ModelBehaviour : MonoBehaviour
{
	protected bool IsActive;
	
	public virtual void Activate(){}
	public virtual void Deactivate(){}
	protected virtual void Awake()
	{
		Activate ();
		IsActive = true;
	}
	protected virtual void OnDestroy()
	{
		Deactivate ();
		IsActive = false;
	}
}
