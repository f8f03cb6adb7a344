/*
 * Keeps one Diseases component per id, cloned from the first instance whose Awake runs, which
 * serves as the template. SetDiseases returns the cached instance or clones the template under the
 * template's parent, names it and registers it; GetById returns null for unknown ids.
 */
using UnityEngine;
using Dranorel;
using System.Collections.Generic;

public class Diseases : ModelBehaviour
{
	private static Diseases _template;
	public int ID;
	public string Name;
	public float Fame = 0;
	public float Money = 0;
	public List<Symptoms> symptoms = new List<Symptoms> ();
	public bool ThisIsIt;

	private static Dictionary<int, Diseases> _listing = new Dictionary<int, Diseases>();
	protected override void Awake() {
		base.Awake ();
		if(_template == null){
			_template = this;
		}
	}

	public static Diseases GetById(int i)
	{
		Diseases obj;
		if(_listing.TryGetValue(i, out obj)){
			return obj;
		}
		return null;
	}

	public static Diseases SetDiseases (int id, string name) {

		Diseases obj;
		if(_listing.TryGetValue(id, out obj)){
			// A cached disease comes back with ThisIsIt cleared, and the name passed in is
			// ignored.
			obj.ThisIsIt = false;
			return obj;
		}

		GameObject go = NGUITools.AddChild(_template.transform.parent.gameObject, _template.gameObject);
		obj = go.GetComponent<Diseases>();
		obj.SetDisease (id, name);
		obj.name = name;
		_listing.Add (id, obj);
		return obj;
	}

	public void SetDisease (int id, string name) {
		ID = id;
		Name = name;
	}
}
