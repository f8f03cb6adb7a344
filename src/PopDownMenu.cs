/*
 * Slides a notification banner down from above the screen to its centre, holds it for
 * PopUpDuration seconds, slides it back up, then hides it. Init works out the UI camera's
 * top-right corner and screen centre in world space once at Awake. ActivateInsuffientFundPopUp
 * picks one of the two child banners by PopDownType, records its collider bounds, and starts the
 * coroutine. The _startedPlaying flag blocks a second start while an animation is running.
 */
using UnityEngine;
using System.Collections;
using Games;
using Dranorel;
using Dranorel.Event;

public class PopDownMenu : DranorelBehaviour {
	public enum PopDownType {
		INSUFFICIENT_FUND,
		MANIA_ALERT
	};

	private PopDownType _popDownType;

	public GameObject InsufficientPopDown ;
	public GameObject ManiaAlertPopDown;

	/// <summary>
	/// Hold time in seconds at the centre.
	/// </summary>
	public float PopUpDuration = 2f;
	/// <summary>
	/// Movement in world units per second along the current direction.
	/// </summary>
	public float AnimationSpeed = 5f;

	private bool _startedPlaying;

	private Bounds _menuBounds;
	private Vector3 UICameraTopPoint;
	private Vector3 CenterPointOfScreen;

	protected override void Awake()
	{
		Init ();
		Debug.Log("OnAwake!!!");
	}

	private void Init() {
		if (InsufficientPopDown == null) {
			Debug.LogError("The InsufficientPopDown is not attach via inspector");
		}

		if (ManiaAlertPopDown == null) {
			Debug.LogError("The ManiaAlertPopDown is not attach via inspector");
		}

		// Viewport (1,1) is the top-right corner and (0,0) the bottom-left, so their midpoint is
		// the centre, e.g. corners (2,1) and (-2,-1) give (0,0).
		UICameraTopPoint = CameraCollection.Ui.ViewportToWorldPoint (new Vector3 (1f, 1f, 0f));

		var UICameraLeftBottonPoint = CameraCollection.Ui.ViewportToWorldPoint (new Vector3 (0f, 0f, 0f));

		float CenterPointOfScreenX = (UICameraTopPoint.x + UICameraLeftBottonPoint.x) / 2;
		float CenterPointOfScreenY = (UICameraTopPoint.y + UICameraLeftBottonPoint.y) / 2;
		CenterPointOfScreen = new Vector3(CenterPointOfScreenX, CenterPointOfScreenY, 0);
	}

	public void ActivateInsuffientFundPopUp (PopDownType popDownType) {
		// Ignored while an animation runs; the flag is cleared only at the end of the coroutine.
		if (_startedPlaying)
			return;

		// When the object is already active, the banner choice is skipped and the previous
		// _popDownType and _menuBounds are reused.
		if (!gameObject.activeSelf) {
			Debug.Log("activate!!!");
			gameObject.SetActive (true);

			if (popDownType == PopDownType.INSUFFICIENT_FUND) {
				InsufficientPopDown.SetActive (true);
				_menuBounds = InsufficientPopDown.collider.bounds;
				SfxManager.PlaySfx (SfxManager.SfxName.sfx_dnt_incorrect);
			}
			else {
				ManiaAlertPopDown.SetActive (true);
				_menuBounds = ManiaAlertPopDown.collider.bounds;
			}

			_popDownType = popDownType;
		}

		StartCoroutine (PlayNotificationAnimation());
		_startedPlaying = true;
	}

	private IEnumerator PlayNotificationAnimation() {
		Debug.Log("[CheckBeforeDiagnoseMenu] Notification animation start play");

		// Places the banner half its height above the top edge, so it starts fully off screen.
		Vector3 startPoint = new Vector3(CenterPointOfScreen.x, UICameraTopPoint.y + _menuBounds.extents.y, (transform.position).z);

		Debug.Log("StartPoint: " + startPoint);

		transform.position = startPoint;

		// Move pop-up notification to center
		Vector3 dir = CenterPointOfScreen - transform.position;
		dir.z = 0;
		// Stops once within 1.1 units of the target, since fixed steps could otherwise overshoot
		// and oscillate.
		while(dir.sqrMagnitude > 1.21f) // 1.1 * 1.1
		{
			transform.Translate(dir.normalized * AnimationSpeed * Time.deltaTime, Space.World);
			dir = CenterPointOfScreen - transform.position;
			dir.z = 0;
			yield return null;
		}

		Debug.Log ("[CheckBeforeDiagnoseMenu] Pop up Stay duration");

		// Wait for the pop-up duration
		float duration = PopUpDuration;
		// Counts frame time down until below zero, so the hold lasts at least PopUpDuration.
		while (duration >= 0) {
			duration -= Time.deltaTime;
			
			yield return null;
		}

		// Move pop-up notification to top
		dir = startPoint - transform.position;
		dir.z = 0;
		while(dir.sqrMagnitude > 1.21f) // 1.1 * 1.1
		{
			transform.Translate(dir.normalized * AnimationSpeed * Time.deltaTime, Space.World);
			dir = startPoint - transform.position;
			dir.z = 0;
			yield return null;
		}
		// Snaps exactly to the start point, removing the up to 1.1 units left by the loop.
		transform.position = startPoint;

		_startedPlaying = false;

		if (_popDownType == PopDownType.INSUFFICIENT_FUND) {
			InsufficientPopDown.SetActive(false);
		}
		else {
			ManiaAlertPopDown.SetActive(false);
		}

		gameObject.SetActive (false);

		Debug.Log("[CheckBeforeDiagnoseMenu] finish animation");
	}
}
