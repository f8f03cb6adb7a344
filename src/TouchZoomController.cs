using UnityEngine;
using Dranorel;

/// <summary>
/// Touch zoom controller.
/// Used to determine double finger touches on the touch panel and perform zoom on camera. 
/// </summary>
public class TouchZoomController : MonoBehaviour {
	#region getters&setters
		public static float ZoomFactor = 1f;
	#endregion
		#region members
		private float lastDistance;
	#endregion
	#region monomethod
	void Start () {
		// The handler is added here and never removed from the static event.
		TouchCameraController.DuoTouchEvent += TouchEvent;
	}
	#endregion
	#region members
	
	/// <summary>
	/// Touch event, recieves duo touches from the touchcameracontroller.
	/// </summary>
	/// <param name="touchA">first touch object.</param>
	/// <param name="touchB">second touch object.</param>
	void TouchEvent(TouchObject touchA, TouchObject touchB){
			float a1x = touchA.DeltaPosition.x;
			float b1x = touchB.DeltaPosition.x;
			float a1y = touchA.DeltaPosition.y;
			float b1y = touchB.DeltaPosition.y;
			// If both fingers move the same way on either axis, the gesture is treated as a pan
			// and ignored. Zero on an axis never counts as the same direction.
			bool xMovingSamedirection = (a1x < 0 && b1x < 0) || (a1x > 0 && b1x > 0);
			bool yMovingSamedirection = (a1y < 0 && b1y < 0) || (a1y > 0 && b1y > 0);

			if (xMovingSamedirection || yMovingSamedirection) {
				return;
			}
			// Get the distance between the two touches to adjust the zoom.
			float d = Vector3.Distance(touchA.Position, touchB.Position);
			// Touches are beginning.
			if (touchA.Began) {

			} else if (touchA.Moving) {
				// Do zoom in and out.
				if (lastDistance > d) {
					CameraController.Zoom (true, 1f);
				} else {
					CameraController.Zoom (false, 1f);
				}
			}
			
			
			// The distance is stored on every accepted event, including Began, so the first Moving
			// event compares against the starting spread.
			lastDistance = d;
	}
	#endregion
}
