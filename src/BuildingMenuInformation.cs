using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranorel;
using System.Collections;
using SFX=SfxManager;

/// <summary>
/// This class controls the popup for one of the items in building mene.
/// Exposes information through methods and properties to be displayed on the item.
/// </summary>
public class BuildingMenuInformation : DranorelBehaviour
{
	public UISprite Icon1;
	public UISprite Icon2;
	public UISprite Icon3;
	public UISprite Icon4;
	
	public GameObject ImageHolder;
	
	public UILabel DescriptionLabel;
	public UILabel NameLabel;
	public UILabel CostLabel;
	public UILabel TimeLabel;
	
	public Swing Swinger;
	
	// Reference to the comtroller that spawns the items.
    [HideInInspector]
    public BuildingMenuController RootController;
	
	// Holds reference of the buy button on the popup.
	public BuildingInformationButton BuyButton;
	
	// Holds the TTL recieved from the item. 
	private int _ttl;
	/// <summary>
	/// The setter also writes the label, so assigning TTL refreshes the display; 1 gives "1 Day",
	/// any other value including 0 gives "Days".
	/// </summary>
	public int TTL {
		get { return _ttl;}
		set {
			//Plural suffix decision
			string stringer = "\n Day";
			if (value != 1) {
				stringer = stringer + "s";
			}
			_ttl = value;
			TimeLabel.text = _ttl.ToString() + stringer;
		}
	}
	
	// Holds the Ability ID and the Feed information and the Image icon source name.
	public int AbilityID;
	public string Feed;
	
	// Holds the cost of this item.
	private float _cost;
	public float Cost {
		get { return _cost; }
		set {
			// Example: a value of 200 with a buying bonus of 0.25 stores and shows 150; with no
			// bonus configured the factor is 1 and the cost is unchanged.
			
			// Applies the configured buying bonus to the displayed cost.
			float discountedCost = value * (1-(Configure.GetFloat("Bonus.Buying.Money", 0.0F)));
			
			// Affordability is checked against current money only when Cost is assigned, so a
			// later change in money does not update the button until Cost is set again.
			_isntActive = (discountedCost > Dranorel.Apps.Money.Current)? true : false;
			BuyButton.Deactive = _isntActive;
			CostLabel.text =  discountedCost.ToString();
			// The stored cost is the discounted value, and BuyClicked deducts exactly this amount.
			_cost = discountedCost;
		}
	}
	
	// Accessors for description and name on the item.
	public string Description { get { return DescriptionLabel.text; } set { DescriptionLabel.text = value; } }
	public string RoomName {get { return NameLabel.text; } set { NameLabel.text = value; } }
	
	// Checks the enough is enough condition.
	bool _isntActive = false;
	string _go;
	
	// Holds the Room ID.
	public int RoomID;
	public string RoomImage;
	public uint CategoryID;
	
	public void BuyClicked()
	{
		if (_isntActive) { 
			Apps.Feed.DisplayFeed("Insufficient funds", Feeder.Type.WARNING);
			SFX.PlaySfx(SFX.SfxName.sfx_dnt_incorrect);
			
		} else {
			// A zero duration plays the spend sound here and again below, while any other duration
			// plays the construction sound first.
			if( _ttl == 0)
				SFX.PlaySfx(SFX.SfxName.sfx_global_spend);
			else
			SFX.PlaySfx(SFX.SfxName.sfx_bg_construction);
			
			SFX.PlaySfx(SFX.SfxName.sfx_global_spend);
			// Money is deducted by passing the negated cost to EarnFor.
			Apps.Money.EarnFor(EarnType.BUY_ROOM,-_cost);
	        Apps.Game.Room.ConstructSelectedRoomWithDetails(RoomName, RoomID, _ttl, AbilityID, Feed, RoomImage);
			// The preview images are destroyed and the popup sent back before the menu closes.
			FlushCache();
			Apps.Menu.Deactivate(false); // FIRST: close menu again
		
			//Constructing a new room must happen after closing of the menu!
			Apps.Game.Room.NewRoomAtSelected();
		
		}
	}
	
	// This function is enabled because the default disable function didn't work for some unknown reason.
	// In this function, the popup closes and the preview image on it fades out.
	public void Disabled() {
		Deactivate();
		ImageHolder.SetActive(false);
	}
	
	// Destroy cache function destroys the image that was loaded on the imageholder.
	public void FlushCache() {
		// Every cached preview object is destroyed before the dictionary is cleared, so none of
		// them stay in the scene.
		var attachmentWalk = _goList.GetEnumerator();
		while(attachmentWalk.MoveNext()) {
			Destroy(attachmentWalk.Current.Value);
		}
		iTween.Stop();
		_goList.Clear();
		_positionIsAtFront = false;
		// Resetting the front flag and snapping to the back lets the next SetActive(true) run the
		// forward animation again.
		gameObject.transform.localPosition = _Back;
	}

	//Postion variables to be navigated through
	Vector3 _Front = new Vector3(-31.11F, -43.8F, 0.0F);
	Vector3 _TopBack = new Vector3(-31.11F, 920.0F, 520.0F);
	Vector3 _TopFront = new Vector3(-31.11F, 920.0F, 0.0F);
	Vector3 _Back = new Vector3(-31.11F, -43.8F, 520.0F); //Z = 520

	//Holds the list of icon sprites that are used as a preview of what is attached init.
	private Dictionary<string, GameObject> _goList = new Dictionary<string, GameObject>();
	/// <summary>
	/// Two-stage move between front and back; the direction comes from _activates, which SetActive
	/// sets just before starting this coroutine.
	/// </summary>
	IEnumerator movement()
	{
		bool comefoward = _activates;
		Vector3 curPos = gameObject.transform.localPosition;
		float duration = Configure.GetFloat("Menu.Building.Transition", 0.3F);
		
		//If this window comes from the front and goes to the back, use this if.
		if (comefoward == false)
		{
			//First animation that goes to the top and hides itself.
			for (float t = 0f; t < 1f;) 
			{
				// Progress runs from 0 to 1 over the configured duration; t may pass 1 on the last
				// frame, and Lerp clamps it to the end point.
				t += Time.deltaTime / duration;
				gameObject.transform.localPosition = Vector3.Lerp(curPos, _TopFront, t);
				yield return null;
			}
			
			//Once gone, set position to topback.
			gameObject.transform.localPosition = _TopBack;
			
			//Second animation, which outstretches itself on the lower back position.
			for (float t = 0f; t < 1f;) 
			{
				t += Time.deltaTime / duration;
				gameObject.transform.localPosition = Vector3.Lerp(_TopBack, _Back, t);
				
				yield return null;
			}
			Swinger.Stop();
		}
		else //Else if it's coming from back and goes to front use this else.
		{
			//Up and back animation that turns it around.
			for (float t = 0f; t < 1f;) 
			{
				t += Time.deltaTime / duration;
				gameObject.transform.localPosition = Vector3.Lerp(curPos, _TopBack, t);
				
				yield return null;
			}
			
			//set its position above the window.
			gameObject.transform.localPosition = _TopFront;
	        // The final drop to the front is handed to iTween with a bounce ease, so the coroutine
	        // ends before that move has finished.
	        iTween.MoveTo(gameObject, iTween.Hash("position", _Front, "time", Configure.GetFloat("Menu.Building.Bounce", 0.5F), "easetype", iTween.EaseType.easeOutBounce, "islocal", true));
			Swinger.Play();
		}
		// The position flag is written only when the coroutine completes, so SetActive calls made
		// during a transition still compare against the old side.
		_positionIsAtFront = comefoward;
	}

	//Deactivate, deactivates the object.
	public void Deactivate() {
		_positionIsAtFront = false;
		// The coroutine is stopped by name, which works only because it was started by name in
		// SetActive.
		StopCoroutine("movement");
		gameObject.transform.localPosition = _Back;
		// The building menu is told that no information popup is showing any more.
		Apps.Menu.BuildingMenuObject.InformationIsDisplay = false;
	}

	void OnDisable() {
		iTween.Stop(gameObject);
	}
	
	//During enabling, stop bounce effect on the item, cause it messes up the whole situation with the initialization.
	public override void OnEnable() {
		_positionIsAtFront = false;
		StopCoroutine("movement");
		gameObject.transform.localPosition = _Back;
	}
	
	// Checks on which part of the screen the item is at.
	bool _positionIsAtFront = false;
	bool _activates;
	/// <summary>
	/// The object is always activated, but the move only starts when the requested side differs
	/// from the current one, so repeated calls do nothing.
	/// </summary>
	public void SetActive(bool activate) {
		gameObject.SetActive(true);
		if (activate == _positionIsAtFront) return;
		_activates = activate;
		StopCoroutine("movement");
		StartCoroutine("movement");
	}
	
	// Updates the icons that are attached to the image on the info menu.
	public void SetIcon(string icon1 = "", string icon2 = "", string icon3 = "", string icon4 = "")
	{
		// Each of the sets first checks that it has an icon name, and the icon name could be found within the corosponding atlas.
		// Then we set the icon.
		UISprite targ = Icon1;
		// A null or empty name, or one not found in the sprite's atlas, leaves that icon's current
		// sprite in place.
		if ((!string.IsNullOrEmpty(icon1)) && targ.atlas.GetListOfSprites().Contains(icon1) == true) {
			targ.spriteName	= icon1;
		}
		
		targ = Icon2;
		if ((!string.IsNullOrEmpty(icon2)) && targ.atlas.GetListOfSprites().Contains(icon2) == true) {
			targ.spriteName	= icon2;
		}
		
		targ = Icon3;
		if ((!string.IsNullOrEmpty(icon3)) && targ.atlas.GetListOfSprites().Contains(icon3) == true) {
			targ.spriteName	= icon3;
		}
		
		targ = Icon4;
		if ((!string.IsNullOrEmpty(icon4)) && targ.atlas.GetListOfSprites().Contains(icon4) == true) {
			targ.spriteName	= icon4;
		}
	}
}
