/*
 * Clicks adjust a shared static factor, starting at 700: AddButton adds 10, other buttons subtract
 * 10.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour {
	public static float factor;
	public float factorz;
	void Awake () {
		factor = 700;
	}

	void OnClick(){
		if(name == "AddButton") {
			factor+= 10;
			factorz = factor;
			Debug.Log("factor:" + factor);
		} else {
			factor-= 10;
			factorz = factor;
			Debug.Log("factor:" + factor);
		}
	}

}
