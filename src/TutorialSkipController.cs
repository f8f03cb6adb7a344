/*
 * Holds inspector references to accept and deny button objects and has no behavior of its own.
 */
using UnityEngine;

public class TutorialSkipController : MonoBehaviour {

	#region Public Variables
	public GameObject AcceptButton;
	public GameObject DeniedButton;
	#endregion

}
