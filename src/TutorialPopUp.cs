/*
 * Shows a tutorial pop-up with a Spine character that slides from just off the left edge of the
 * screen to one of nine anchors. The anchors are derived from the UI camera's viewport corners and
 * the collider's half-size. Awake finds the camera and converts the highlight color. Start records
 * the viewport corners, and InsertDialog relies on them. InsertDialog sets the text and starts the
 * slide. A one-shot callback fires when the slide arrives, and another fires on a click that is
 * allowed.
 */
using UnityEngine;
using System.Collections;

using Spine;

public class TutorialPopUp : MonoBehaviour {

	/// <summary>
	/// NONE is the default of currentPopUpLocation, so the first InsertDialog with any other value
	/// triggers a slide. NONE has no anchor branch, so its goal stays at Vector3.zero.
	/// </summary>
	public enum POP_UP_LOCATION
	{
		NONE,
		TOP_CENTER,
		TOP_LEFT,
		TOP_RIGHT,
		CENTER,
		RIGHT_CENTER,
		LEFT_CENTER,
		BTM_CENTER,
		BTM_LEFT,
		BTM_RIGHT,
	}

	public delegate void PopUpCallback();

	private POP_UP_LOCATION currentPopUpLocation;
	private SkeletonAnimation skeleAnimation;
	#region Public Fields
	public float AnimationSpeed = 5f;
	public UILabel LabelInstruction;
	public Color HighlightedColor;
	public GameObject NurseDummyObject;
	#endregion

	/// <summary>
	/// This is the target of the slide. DeactivatePopUp snaps the pop-up straight to it.
	/// </summary>
	private Vector3 _finalGoalPosition = Vector3.zero;
	private Camera UICamera;
	/// <summary>
	/// These are world positions of viewport (0,0) and (1,1), filled in Start.
	/// </summary>
	private Vector3 _btmLeftCamPortPos;
	private Vector3 _topRightCamPortPos;
	/// <summary>
	/// Holds the RRGGBB form of HighlightedColor. It is computed once in Awake, so later color
	/// edits do not update it.
	/// </summary>
	private string _highlightedColHex = string.Empty;
	/// <summary>
	/// Set while the slide coroutine runs. It blocks restarting the slide and blocks clicks.
	/// </summary>
	private bool isAnimating = false;
	private bool isClickable = false;

	public float ZDepth = -9f;

	private PopUpCallback _popUpOnClick;
	/// <summary>
	/// Cleared after it is invoked, so each slide's completion callback runs at most once. The
	/// click callback is not cleared.
	/// </summary>
	private PopUpCallback _popUpAnimateComplete;

	private void Awake ()
	{
		skeleAnimation = GetComponentInChildren<SkeletonAnimation> ();

		if (skeleAnimation == null) {
			Debug.LogWarning ("The nurse pop up talking is not found");
		}

		//Find the ui camera
		UICamera = GameObject.FindGameObjectWithTag ("UICamera").GetComponent<Camera> ();

		if(UICamera == null) {
			Debug.LogError("UICamera is not found!!!");
		}

		if (NurseDummyObject == null) {
			Debug.LogError ("The nurse dummy object is not assigned to its parent!");
		}

		_highlightedColHex = ColorRgbToHex (HighlightedColor);

		Debug.Log ("[TutorialPopUp]HEX!!!!" + _highlightedColHex);
	}

	// Use this for initialization
	void Start () 
	{
		//Adjust the pop_up accordingly
		_btmLeftCamPortPos = UICamera.ViewportToWorldPoint (new Vector3 (0, 0, 0));
		_topRightCamPortPos = UICamera.ViewportToWorldPoint (new Vector3 (1, 1, 0));

		// Places the center half a width left of the left viewport edge, so the whole pop-up
		// starts just off-screen.
		float dummyGap = _btmLeftCamPortPos.x - collider.bounds.extents.x;
		transform.position = new Vector3 (dummyGap, 0f, 0f);

		//Fix the depth
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, ZDepth);
	}

	/// <summary>
	/// Deactivating the object stops the running slide coroutine, so its cleanup never runs. This
	/// method therefore resets isAnimating and the Speaking animation itself, and jumps to the
	/// goal.
	/// </summary>
	public void DeactivatePopUp ()
	{
		gameObject.SetActive (false);
		isAnimating = false;
		skeleAnimation.timeScale = 0.5f;
		skeleAnimation.state.SetAnimation ("Speaking", true);
		transform.position = _finalGoalPosition;
	}

	public void ActivatePopUp ()
	{
		gameObject.SetActive (true);
	}

	public void SetDelegateOnClick (PopUpCallback callback)
	{
		_popUpOnClick = new PopUpCallback (callback);
	}

	public void SetDelegateOnCompleteAnimate (PopUpCallback callback) {
		_popUpAnimateComplete = new PopUpCallback (callback);
	}
	
	public string HighLightColor {
		get{ return _highlightedColHex;}
	}

	/// <summary>
	/// Components are scaled to 0–255 by truncation and clamped for values outside 0–1. For
	/// example, (1, 0.5, 0) becomes 255, 127, 0, which gives "FF7F00".
	/// </summary>
	private string ColorRgbToHex (Color color)
	{
		string result = string.Empty;

		int red = ((int)(color.r * 255.0f));
		int green = ((int)(color.g * 255.0f));
		int blue = ((int)(color.b * 255.0f));

		if (red > 255) red = 255;
		if (green > 255) green = 255;
		if (blue > 255) blue = 255;
		
		if (red < 0) red = 0;
		if (green < 0) green = 0;
		if (blue < 0) blue = 0;

		result = red.ToString ("X2") + green.ToString ("X2") + blue.ToString ("X2");

		return result;
	}

	/// <summary>
	/// isAnimating is set by the coroutine itself. StartCoroutine runs it up to its first yield, so
	/// the flag is already true when this returns.
	/// </summary>
	void PlayAnimation ()
	{
		if (!isAnimating) {
			StartCoroutine (AnimatePopUp ());
		}
	}

	/// <summary>
	/// Moves at AnimationSpeed toward the goal in the x/y plane until within 1.1 units (compared
	/// squared) or until the object becomes inactive. It then loops the Speaking animation at half
	/// speed and fires the completion callback.
	/// </summary>
	IEnumerator AnimatePopUp ()
	{
		isAnimating = true;
		Vector3 dir = _finalGoalPosition - transform.position;
		dir.z = 0.0f;

		Debug.LogWarning ("[TUTORIAL_POP_UP] StartAnimating!!!");

		while (dir.sqrMagnitude > 1.1f * 1.1f && gameObject.activeSelf) {
			transform.Translate (dir.normalized * AnimationSpeed * Time.deltaTime);
			dir = _finalGoalPosition - transform.position;
			dir.z = 0.0f;
			yield return null;
		}

		Debug.LogWarning ("[TUTORIAL_POP_UP] Animation Complete!!!");

		isAnimating = false;
		skeleAnimation.timeScale = 0.5f;
		skeleAnimation.state.SetAnimation ("Speaking", true);

		if (_popUpAnimateComplete != null) {
			_popUpAnimateComplete ();
			_popUpAnimateComplete = null;
		}
	}

	/// <summary>
	/// The anchor is recomputed and the slide starts only when the location changes. Repeating the
	/// same location just updates the text and clickability. Edge anchors are inset by the
	/// collider's extents so the whole pop-up stays on screen. For example, with a viewport x range
	/// of -5 to 5 and an extent of 1.5, RIGHT_CENTER puts x at 3.5. The current z is kept.
	/// </summary>
	public void InsertDialog (string text, POP_UP_LOCATION popUpLocation, bool IsClickable = false)
	{
		if (currentPopUpLocation != popUpLocation) {
			//Figure out the position
			Vector3 goalPosition = Vector3.zero;
			float objectZpos = transform.position.z;

			if (popUpLocation == POP_UP_LOCATION.CENTER) {
				//Set it just at the center of the game area.
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set (gameAreaCenterX, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.RIGHT_CENTER) {
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set(_topRightCamPortPos.x - collider.bounds.extents.x, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.LEFT_CENTER) {
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set(_btmLeftCamPortPos.x + collider.bounds.extents.x, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_CENTER) {
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;

				goalPosition.Set(gameAreaCenterX, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_LEFT) {
				goalPosition.Set (_btmLeftCamPortPos.x + collider.bounds.extents.x, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_RIGHT) {
				goalPosition.Set (_topRightCamPortPos.x - collider.bounds.extents.x, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_CENTER) {
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;

				goalPosition.Set(gameAreaCenterX, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_LEFT) {
				goalPosition.Set (_btmLeftCamPortPos.x + collider.bounds.extents.x, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_RIGHT) {
				goalPosition.Set (_topRightCamPortPos.x - collider.bounds.extents.x, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			}

			currentPopUpLocation = popUpLocation;
		
			_finalGoalPosition = goalPosition;
			
			PlayAnimation ();
		}

		isClickable = IsClickable;
		LabelInstruction.text = text;
	}

	/// <summary>
	/// Uses the same anchors as the other overload, with offset added afterwards. Because the check
	/// compares only the location, calling again with the same location and a new offset does not
	/// move the pop-up.
	/// </summary>
	public void InsertDialog (string text, Vector3 offset, POP_UP_LOCATION popUpLocation, bool IsClickable = false)
	{
		if (currentPopUpLocation != popUpLocation) {
			//Figure out the position
			Vector3 goalPosition = Vector3.zero;
			float objectZpos = transform.position.z;

			if (popUpLocation == POP_UP_LOCATION.CENTER) {
				//Set it just at the center of the game area.
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set (gameAreaCenterX, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.RIGHT_CENTER) {
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set(_topRightCamPortPos.x - collider.bounds.extents.x, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.LEFT_CENTER) {
				float gameAreaCenterY = (_topRightCamPortPos.y + _btmLeftCamPortPos.y) * 0.5f;
				
				goalPosition.Set(_btmLeftCamPortPos.x + collider.bounds.extents.x, gameAreaCenterY, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_CENTER) {
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;

				goalPosition.Set(gameAreaCenterX, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_LEFT) {
				goalPosition.Set (_btmLeftCamPortPos.x + collider.bounds.extents.x, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.BTM_RIGHT) {
				goalPosition.Set (_topRightCamPortPos.x - collider.bounds.extents.x, _btmLeftCamPortPos.y + collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_CENTER) {
				float gameAreaCenterX = (_topRightCamPortPos.x + _btmLeftCamPortPos.x) * 0.5f;

				goalPosition.Set(gameAreaCenterX, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_LEFT) {
				goalPosition.Set (_btmLeftCamPortPos.x + collider.bounds.extents.x, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			} else if (popUpLocation == POP_UP_LOCATION.TOP_RIGHT) {
				goalPosition.Set (_topRightCamPortPos.x - collider.bounds.extents.x, _topRightCamPortPos.y - collider.bounds.extents.y, objectZpos);
			}

			currentPopUpLocation = popUpLocation;
		
			_finalGoalPosition = goalPosition + offset;
			
			PlayAnimation ();
		}

		isClickable = IsClickable;
		LabelInstruction.text = text;
	}

	/// <summary>
	/// Ignored while sliding or when not clickable. An accepted click clears clickability, so a
	/// further click needs another InsertDialog with IsClickable set to true.
	/// </summary>
	void OnClick() {
		if (isAnimating || !isClickable)
			return;

		//Invoke the delegate function
		_popUpOnClick ();

		//Set clickable to be false.
		isClickable = false;
	}
}
