using UnityEngine;

///<summary>
/// This is the dynamic script that will be attached in every instance of the pool object. It is 
/// mainly used to hold the necessary variables in a single game object.
///</summary>
public class PoolObjectConfig : MonoBehaviour 
{
	#region PROPERTIES
	private GameObject _prefab;
	private int _index;
	private bool _isDirty;
	
	public GameObject Prefab
	{
		get
		{
			return _prefab;
		}
		set
		{
			_prefab = value;
		}
	}
	
	public int Index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
		}
	}
	
	public bool IsDirty
	{
		get
		{
			return _isDirty;
		}
		set
		{
			_isDirty = value;
		}
	}
	#endregion
}
