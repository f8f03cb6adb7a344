/*
 * UI entry for one symptom: a label and an icon whose sprite is derived from the slugged name. A
 * locked state shows a placeholder sprite and question-mark text.
 */
using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Event = Dranorel.Event.Name;
using Dranorel.Utility;


public class Symptoms : ModelBehaviour
{
	public UILabel Label;
	public UISprite Icon;
	public string Feed = string.Empty;
	private int _position = 0;
	private bool _isLocked;
	
	public void SetActive(bool actAs)
	{
		Label.gameObject.SetActive(actAs);
		Icon.gameObject.SetActive(actAs);
	}
	
	public bool IsLocked 
	{
		get {
			return _isLocked;
		} set {
			// Setting false only clears the flag; the placeholder visuals stay until Name is set.
			if(value){
				Icon.spriteName = "icon_symptom";
				Label.text = "??????";
				Label.MakePixelPerfect();
			}
			_isLocked = value;
		}
	}
	
	public int Position
	{
		get {
			return _position;
		}
		set {
			// Values outside 0 to 4 are logged and ignored, keeping the old position.
			if(value < 0 || value > 4){
				Debug.LogError ("Symptoms list index error.");
				return;
			}
			_position = value;
		}
	}
	
	public string Name
	{
		get {
			return Label.text;
		}
		set {
			Icon.spriteName = "icon_symptom_" + WString.Slug(value, "_");
			Label.text = value;
		}
	}
}
