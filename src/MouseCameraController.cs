using Dranorel;
using UnityEngine;


/// <summary>
/// Has no behaviour yet; Start and Update are both empty.
/// </summary>
public class MouseCameraController : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
