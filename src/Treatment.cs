/*
 * Keeps one Treatment component per id, cloned from the first instance whose Awake runs, with
 * parallel static lists of instances and ids. SetTreatments returns the cached instance with
 * Correct cleared, or clones the template under its parent and registers it. GetById returns null
 * for unknown ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Treatment : MonoBehaviour {

	public string Named;
	public int ID;
	public string Feed = string.Empty;
	public bool IsLocked;
	public bool Correct;
	public int Qty = 0;
	public float Fame = 0;
	public float Money = 0;

	private static Treatment Clone;

	private static List<Treatment> _listing = new List<Treatment>();
	private static List<int> _ids = new List<int>();

	/// <summary>
	/// Destroying any Treatment, clones included, empties the shared lists and drops the template.
	/// </summary>
	private void OnDestroy()
	{
		_listing.Clear();
		_ids.Clear();
		Clone = null;
	}

	private void Awake () {

		if(Clone == null){
			Clone = this;
		}
	}

	public static Treatment GetById(int i)
	{
		if(_ids.Contains(i)){
			return _listing[_ids.IndexOf(i)];
		}
		return null;
	}

	public static Treatment SetTreatments (int id) {

		Treatment obj;
		if(_ids.Contains(id)){
			obj = _listing[_ids.IndexOf(id)];
			obj.Correct = false;
			return obj;
		}

		GameObject go = NGUITools.AddChild(Clone.transform.parent.gameObject, Clone.gameObject);
		obj = go.GetComponent<Treatment>();
		obj.SetTreatment (id);
		_listing.Add (obj);

		return obj;
	}

	public void SetTreatment (int id) {
		// The id is recorded here, so _ids and _listing stay index-aligned only if each
		// SetTreatment call is followed by an add to _listing.
		_ids.Add (id);
		ID = id;
	}

}
