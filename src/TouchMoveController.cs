/*
 * Listens to single-touch events and turns each touch delta into camera movement. While a finger
 * moves, each axis's pixel delta is scaled by the main camera's orthographic size over an
 * aspect-based factor and sent to CameraController.MoveCamera. When the touch ends, the last
 * displacement decides whether it was a swipe, and a swipe passes a signed speed along its
 * dominant axis to slideOffCamera. The static Activate flag gates only the drag moves, for every
 * instance at once. Subscribing in Awake is paired with unsubscribing in OnDestroy.
 */
using Dranorel;
using UnityEngine;

/// <summary>
/// Touch movement controller.
/// Calculates 'swipes' and input drags and converts into scrolling of the camera.
/// </summary>
public class TouchMoveController : MonoBehaviour {
	#region getters&setters
		public static bool Activate = true;
	#endregion
	#region members
		private float deltaDistanceX;
		private float deltaDistanceY;
		private float deltaTime;
		private float MovementSpeedX;
		private float MovementSpeedY;
		private float swipeSpeed;
		private float aspectRatio;
		private float movementFactor;
		private float displacementX;
		private float displacementY;
		public float minSwipeDistance;
		public float maxSwipeTime;
		public float slideDuration;
	#endregion
	#region monomethod
	void Awake () {
			TouchCameraController.SingleTouchEvent += TouchEvent;
			aspectRatio = (float)Screen.width/(float)Screen.height;
			// An aspect ratio of exactly 1.5 (960x640) gives 400, 1.7 or more (1920x1080 is about
			// 1.78) gives 350, and anything else (4:3 is about 1.33) gives 700. A larger factor
			// means less camera travel per pixel.
			if(aspectRatio == 1.5f) {
				movementFactor = 400f;
			} else if(aspectRatio >= 1.7f) {
				movementFactor  = 350f;
			} else {
				movementFactor = 700f;
			}
	}

	void OnDestroy () {
			TouchCameraController.SingleTouchEvent -= TouchEvent;
	}
	#endregion
	#region members



	/// <summary>
	/// Touch event, recieves all single touch events and determines the movement on the camera when in a button that allows movemente.
	/// </summary>
	/// <param name="a">The touch object.</param>
	void TouchEvent(TouchObject a){
		deltaDistanceX = a.DeltaPosition.x;
		deltaDistanceY = a.DeltaPosition.y;
		// For example, a 20 px delta with orthographic size 5 and factor 400 moves the camera 0.25
		// world units.
		displacementX = (deltaDistanceX * CameraCollection.Main.orthographicSize)/(movementFactor);
		displacementY = (deltaDistanceY * CameraCollection.Main.orthographicSize)/(movementFactor);
		// A zero touch delta time falls back to the frame time, so the speed division never
		// divides by zero.
		deltaTime = a.DeltaTime!=0?a.DeltaTime:Time.deltaTime;
		MovementSpeedX = deltaDistanceX == 0?0:deltaDistanceX/deltaTime;
		MovementSpeedY = deltaDistanceY == 0?0:deltaDistanceY/deltaTime;
		if(a.Moving && Activate && a.Object.phase != TouchPhase.Ended) {
				// A positive delta maps to LEFT or UP and a negative one to RIGHT or DOWN; an axis
				// with zero delta sends no move.
				if(deltaDistanceX > 0){
					CameraController.MoveCamera(DIRECTION.LEFT,Mathf.Abs(displacementX));
				}
				if(deltaDistanceX < 0){
					CameraController.MoveCamera(DIRECTION.RIGHT,Mathf.Abs(displacementX));
				}
				if(deltaDistanceY > 0){
					CameraController.MoveCamera(DIRECTION.UP,Mathf.Abs(displacementY));
				}
				if(deltaDistanceY < 0){
					CameraController.MoveCamera(DIRECTION.DOWN,Mathf.Abs(displacementY));
				}
			}
		if (a.Object.phase == TouchPhase.Ended) {

			// The swipe test uses the displacement from this final event's delta alone, not the
			// distance of the whole gesture.
			float swipeDistX = Mathf.Abs(displacementX);
			float swipeDistY = Mathf.Abs(displacementY);
			a.isSwipe = false;
			// A touch is not a swipe when both axes stay under minSwipeDistance, or when it lasted
			// longer than maxSwipeTime.
			if ((swipeDistX < minSwipeDistance && swipeDistY < minSwipeDistance) || a.totalTime > maxSwipeTime) {
				a.isSwipe = false;
            } else {
				a.isSwipe = true;
			}

			// Comparisons are strict, so a swipe whose longer axis exactly equals minSwipeDistance
			// produces no slide.
			if (a.isSwipe) {
                //first check swipe in x.
				if (swipeDistX > minSwipeDistance) {
					// if did not swipe enough in y, then it is horizontal movement
					if (swipeDistY < minSwipeDistance) {
						// The speed is signed displacement over total touch time: for example, 0.5
						// units over 0.25 s gives 2.
						swipeSpeed = displacementX / a.totalTime;
						setAsHorizontalSlide(swipeSpeed, slideDuration);
                    } 
                    // x swipe > y swipe
                    else if (swipeDistY < swipeDistX){
						swipeSpeed = displacementX / a.totalTime;
						setAsHorizontalSlide(swipeSpeed, slideDuration);
					}
                    // y swipe >= x swipe
                    else {
						// Reached when both axes pass the threshold and y is at least x, so ties
						// go to the vertical slide.
						swipeSpeed = displacementY / a.totalTime;
						setAsVerticalSlide(swipeSpeed, slideDuration);
					}
                }
                // only y swipe is long enough
                else if(swipeDistY > minSwipeDistance){
				 	swipeSpeed = displacementY / a.totalTime;
					setAsVerticalSlide(swipeSpeed, slideDuration);
				}
			}
		}
	}

	/// <summary>
	/// A positive speed slides LEFT, and zero or negative slides RIGHT. The signed speed itself is
	/// passed on unchanged.
	/// </summary>
	void setAsHorizontalSlide(float moveSpeed, float slideDuration) {
                DIRECTION dir;
			if (moveSpeed > 0) {
					dir = DIRECTION.LEFT;
			} else {
					dir = DIRECTION.RIGHT;
			}
			CameraController.slideOffCamera(dir, moveSpeed, slideDuration);
		}

	/// <summary>
	/// A positive speed slides UP, and zero or negative slides DOWN, again passing the signed speed
	/// through.
	/// </summary>
	void setAsVerticalSlide(float moveSpeed, float slideDuration) {
				DIRECTION dir;
			if (moveSpeed > 0) {
					dir = DIRECTION.UP;
			} else {
					dir = DIRECTION.DOWN;
			}
			CameraController.slideOffCamera(dir, moveSpeed, slideDuration);
		}

	#endregion
}
