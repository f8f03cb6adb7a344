using UnityEngine;

/// <summary>
/// Has no behaviour and probably only serves as a scene marker component.
/// </summary>
public class RootCollection : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
