/*
 * Displays one treatment item. Named selects the item sprite. SetLocked and SetQty set the lock,
 * dimming and quantity text. Update copies the name, lock and quantity onto the labels each frame,
 * and hides the lock and quantity when ReferToDoctor is set.
 */
using UnityEngine;
using Dranorel.Utility;

public class TreatmentIcon : MonoBehaviour {
	public UIButton Button;
	public UISprite Lock;
	public UILabel Label;
	public UILabel QtyLabel;

	public UISprite Sprite;

	public bool ReferToDoctor;

	string _named = null;
	string _qtyval = string.Empty;
	bool _disable = false;
	bool _lock = true;

	public string Named {
		get { return _named; }
		set {
			_named = value;

			//SPRITE//
			string spriteName =  "item_" + WString.LowerCaseJoinWord(value) + "_2731x1536";
			if (Sprite.atlas.GetListOfSprites().Contains(spriteName)) {
				Sprite.spriteName = spriteName;
				Sprite.gameObject.SetActive(true);
				Sprite.transform.localScale = new Vector3(209,210,1);
			}
			else {
				Debug.LogWarning("[MISSING] Sprite name " + spriteName + " does not exists.");
			}
		}
	}

	/// <summary>
	/// Locking forces the quantity to "-" and marks the item disabled. Unlocking leaves both
	/// unchanged. Alpha is recomputed only here, so SetQty's disabled flag shows as dimming only
	/// after the next SetLocked call.
	/// </summary>
	public void SetLocked(bool islock) {
		_lock = islock;
		if(islock) {
			_qtyval = "-";
			_disable = true;
		}
		Sprite.alpha = _disable? 0.5f : 1f;
	}

	public void SetQty(int i) {
		// Zero or negative quantities mark the item disabled.
		_disable = i <= 0;
		_qtyval = i.ToString();
	}

	public void Update() {
		if(ReferToDoctor ){
			Lock.gameObject.SetActive(false);
			QtyLabel.gameObject.SetActive(false);
		}
		else {
			Label.text = _named;
			Lock.gameObject.SetActive(_lock);
			QtyLabel.text = _qtyval;
		}
	}
}
