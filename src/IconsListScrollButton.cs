/*
 * Sits over a list of icon buttons and forwards press, drag and hover events to whichever button
 * sprite in BColl lies under the pointer, which GetGO finds in the scroll-view camera's world
 * space. Clicks are built here: a release that follows a press with no drag in between sends
 * OnClick to the button under the pointer at release.
 */
using UnityEngine;


public class IconsListScrollButton : MonoBehaviour {
	public UIButtonScale[] BColl;
	bool isDragged = false;

	bool _firstPress = false;

	bool FirstPressed {
		get {
			return _firstPress;
		}
		set {
			if (!value && _firstPress){
				if (!isDragged){
					var go = GetGO();
					if (go != null){
						// This runs from OnPress before OnPress(false) is forwarded, so the target
						// gets OnClick first.
						go.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					}
				}
				isDragged = false;
			}
			_firstPress = value;
		}
	}

	void OnDrag(Vector2 vect) {
		isDragged = true;
		var go = GetGO();
		if (go != null) {
			go.SendMessage("OnDrag", vect, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnPress(bool is_press){
		if (is_press) {
			if (!FirstPressed){
				FirstPressed = true;
			}
		} else {
			FirstPressed = false;
		}
				
		var go = GetGO();
		if (go != null) {
			go.SendMessage("OnPress", is_press, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnHover(bool is_hover){
		var go = GetGO();
		if (go != null) {
			go.SendMessage("OnHover", is_hover, SendMessageOptions.DontRequireReceiver);
		}
	}

	GameObject GetGO (){
		Vector3 pos = CameraCollection.Scrollview.ScreenToWorldPoint(Input.mousePosition);
		
		if (Input.touches.Length > 0){
			Debug.Log("TOUCH POSITION" + Input.touches[0].position);
		}
		// The first listed button whose sprite contains the point wins; missing buttons, targets
		// or sprites are skipped, and a null result means no button was hit.
		for (int i=0; i<BColl.Length; i++) {
			var button = BColl[i];
			if (button == null){
				continue;
			}

			var target = button.tweenTarget;
			if (target == null) {
				continue;
			}

			var go = target.gameObject;
			if (go == null) {
				continue;
			}

			var widget = go.GetComponent<UISprite>();
			if (widget == null) {
				continue;
			}

			var corners = NGUIMath.CalculateWidgetCorners(widget);

			var topLeftX     = corners[0].x;
			var topLeftY     = corners[0].y;
			
			var bottomRightX = corners[2].x;
			var bottomRightY = corners[2].y;
		
			
			var dragX = pos.x;
			var dragY = pos.y;
			
			if (dragX>=topLeftX && dragX<=bottomRightX && dragY<=topLeftY && dragY>=bottomRightY){
				return widget.gameObject;
			}
		}
		return null;
	}
}
