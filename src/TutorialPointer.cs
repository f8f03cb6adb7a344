using UnityEngine;
using System.Collections;

/// <summary>
/// Screen-space tutorial arrow that stands off from a goal, turns to face it and bobs back and
/// forth toward it while the object stays active.
/// </summary>
public class TutorialPointer : MonoBehaviour 
{
	public enum PointingLocation
	{
		NORTH,
		NORTH_EAST,
		NORTH_WEST,
		SOUTH,
		SOUTH_EAST,
		SOUTH_WEST,
		EAST,
		WEST
	};
	/// <summary>
	/// Guards against starting a second bobbing coroutine; it is cleared when deactivated or when
	/// the coroutine ends.
	/// </summary>
	public bool _isAnimating = false;
	#region Public Variables
	///<summary>
	/// How distance should this pointing arrow be set from the goal it's pointing at
	///</summary>
	public float DistanceFromGoal;
	public float AnimationSpeed = 0f;
	public float PointingPower = 2f;
	#endregion

	/// <summary>
	/// Only logs a warning if already inactive. Deactivating ends the bob loop on its next frame,
	/// because the loop checks activeSelf.
	/// </summary>
	public void DeactivatePointer ()
	{
		if (!gameObject.activeSelf) {
			Debug.LogWarning("The pointer is already inactive!");
			return;
		}

		gameObject.SetActive(false);
		_isAnimating = false;
		Debug.Log ("DEACTIVATE ME!!!");
	}

	public void ActivatePointer ()
	{
		if (gameObject.activeSelf) {
			Debug.LogWarning("The pointer is already active!");
			return;
		}

		gameObject.SetActive (true);
	}

	///<summary>
	/// Pointing to a specific location in world space
	///</summary>
	/// <param name="goalPoint">Point where it's going to point to.</param>
	/// <param name="pointingLoc"> Where should the goal be.</param>
	/// <param name="zDepth">Z depth.</param>
	/// <param name="distFromGoal">Dist from goal.</param>
	public void PointToLocation (Vector3 goalPoint, PointingLocation pointingLoc, float zDepth, float distFromGoal)
	{
		//First, let's figure the position where the pointing arrow should be.
		Vector3 directionalVector = Vector3.zero;

		// Diagonals are not normalized, so a diagonal stand-off sits about 1.41 times distFromGoal
		// away; for example distFromGoal 3 puts the arrow about 4.24 from the goal.
		if (pointingLoc == PointingLocation.NORTH)
			directionalVector = Vector3.up;
		else if (pointingLoc == PointingLocation.NORTH_EAST)
			directionalVector = Vector3.up + Vector3.right;
		else if (pointingLoc == PointingLocation.NORTH_WEST)
			directionalVector = Vector3.up + Vector3.left;
		else if (pointingLoc == PointingLocation.SOUTH)
			directionalVector = Vector3.down;
		else if (pointingLoc == PointingLocation.SOUTH_EAST)
			directionalVector = Vector3.down + Vector3.right;
		else if (pointingLoc == PointingLocation.SOUTH_WEST)
			directionalVector = Vector3.down + Vector3.left;
		else if (pointingLoc == PointingLocation.EAST)
			directionalVector = Vector3.right;
		else if (pointingLoc == PointingLocation.WEST)
			directionalVector = Vector3.left;

		//Position before we want this arrow to stand.
		Vector3 standPosition = goalPoint + (directionalVector * distFromGoal);
			
		//Get direction towards goal
		Vector3 direction = goalPoint - standPosition;
		// Only the XY plane matters for rotation, so depth differences must not tilt the angle.
		direction.z = 0.0f;

		// Pooled instances may come back with a changed scale, so it is reset before placing.
		if (gameObject.GetComponent<PoolObjectConfig>() != null)
			transform.localScale = Vector3.one;

		//Set position toward goal point
		transform.position = standPosition;

		//Set depth of the arrow
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, zDepth);

		//Rotate it accordingly
		float angle = Vector3.Angle (Vector3.up, direction);

		// Vector3.Angle gives only 0 to 180 degrees; the side test turns a clockwise result into
		// its 360-based counterpart, so 90 degrees to the other side becomes 270.
		if (GetAngleHelper.AngleDir (Vector3.up, direction, Vector3.forward) == -1) {
			angle = 360.0f - angle;
		}

		//Set angle
		transform.eulerAngles = new Vector3 (0, 0, angle);

		//Play animating towards the goal
		PlayAnimating (goalPoint);
	}

	/// <summary>
	/// Points to the game object, but not by the goal position, but the exact game object position itself.
	/// </summary>
	/// <param name="targetObj">Target object.</param>
	/// <param name="distFromGoal">Distance from goal.</param>
	public void PointToLocation (GameObject targetObj, float zDepth, float distFromGoal)
	{
		// Object targets are always approached from above, so the arrow points straight down at
		// them.
		Vector3 directionalVector = Vector3.up;

		//Position before we want this arrow to stand.
		Vector3 standPosition = targetObj.transform.position + (directionalVector * distFromGoal);

		//Get direction towards goal
		Vector3 direction = targetObj.transform.position - standPosition;
		direction.z = 0.0f;

		if (gameObject.GetComponent<PoolObjectConfig>() != null)
			transform.localScale = Vector3.one;

		//Set position toward point
		transform.position = standPosition;

		//Rotate it accordingly
		float angle = Vector3.Angle (Vector3.up, direction);

		if (GetAngleHelper.AngleDir (Vector3.up, direction, Vector3.forward) == -1) {
			angle = 360.0f - angle;
		}			

		//Set angle
		transform.eulerAngles = new Vector3 (0, 0, angle);

		//Parenting it
		transform.parent = targetObj.transform;

		// Depth is set after parenting so that zDepth is relative to the target, not to the old
		// parent.
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, zDepth);

		//Try animating it
		PlayAnimating (targetObj);
	}

	/// <summary>
	/// Only the first call starts a coroutine; later calls while animating keep the old goal.
	/// </summary>
	void PlayAnimating (Vector3 goalPos)
	{
		if (!_isAnimating) {
			StartCoroutine (AnimatePointer (goalPos));
			_isAnimating = true;
		}
	}

	IEnumerator AnimatePointer (Vector3 goalPos)
	{
		Vector3 dir = goalPos - transform.position;

		// The bob reaches PointingPower world units toward the goal from the stand point, not the
		// whole way to it.
		Vector3 goalPoint = transform.position + dir.normalized * PointingPower;

		Vector3 startPoint = transform.position;

		dir = goalPoint - transform.position;
		dir.z = 0.0f;

		bool goBack = false;

		Debug.Log ("[TutorialPointer] tutorialPointer animate start!");

		//Scale it right back
		transform.localScale = new Vector3 (1f, 1f, 0f);

		while (gameObject.activeSelf) {
			if (!goBack) {
				dir = goalPoint - transform.position;
				dir.z = 0.0f;
			} else {
				dir = startPoint - transform.position;
				dir.z = 0.0f;
			}

			// Within 1.1 units the leg counts as done and the direction flips. AnimationSpeed
			// times deltaTime must stay under that band, or the arrow can overshoot and oscillate.
			if (dir.sqrMagnitude > 1.1f * 1.1f) {
				// dir is a world direction, so it is applied in world space, whatever the arrow's
				// rotation.
				transform.Translate (dir.normalized * AnimationSpeed * Time.deltaTime, Space.World);
			} else {
				goBack = !goBack;
			}
			yield return null;
		}

		Debug.Log("[TutorialPointer] tutorialPointer animate finish!");
		_isAnimating = false;
	}

	void PlayAnimating (GameObject targetObj)
	{
		if (!_isAnimating) {
			StartCoroutine (AnimatePointer (targetObj));
			_isAnimating = true;
		}
	}

	IEnumerator AnimatePointer (GameObject targetObj)
	{
		// Local-space bob straight down, 20 times PointingPower; for example PointingPower 2 gives
		// a 40-unit travel in the parent's units.
		Vector3 goal = transform.localPosition + Vector3.down * PointingPower * 20f;
		Vector3 start = transform.localPosition;
		Vector3 dir = goal - transform.localPosition;
		dir.z = 0.0f;

		bool goBack = false;

		Debug.Log ("[TutorialPointer] tutorialPointer animate start!");

		//Scale it right back
		transform.localScale = new Vector3 (1f, 1f, 0f);

		while (gameObject.activeSelf) {
			if (!goBack) {
				dir = goal - transform.localPosition;
			} else {
				dir = start - transform.localPosition;
			}

			dir.z = 0.0f;

			if (dir.sqrMagnitude > 1.1f * 1.1f) {
				// The 25 times factor matches the larger local-unit travel distance.
				transform.localPosition += dir.normalized * AnimationSpeed * 25f * Time.deltaTime;
			} else {
				goBack = !goBack;
			}
			yield return null;
		}

		Debug.Log("[TutorialPointer] tutorialPointer animate finish!");
		_isAnimating = false;
	}
}
