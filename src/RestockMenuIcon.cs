/*
 * A shop tile for restocking one item. SetProps fills it from an item name, id, level, cost and
 * lock flag: it applies configured discounts, reads the stored purchase count and picks a sprite
 * from the atlas. Clicking the icon shows the description, or the unlock requirement while locked.
 * Clicking buy checks the shared _notvalid flag and funds, passes the cost to Apps.Money.EarnFor
 * and raises the saved count by one. SetQty and _checkCost both write _notvalid and WarningString,
 * so whichever ran last decides the warning a blocked buy shows.
 */
using System;
using System.Linq;

using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;

public class RestockMenuIcon : Dranorel.DranorelBehaviour
{
	//for ui
	public UILabel NameLabel;
	public UILabel CostLabel;
	
	public UISprite Child;
	public GameObject Lock;
	public UILabel Label;
	public int ID, ItemID;
	public UIButton BuyButton;
	private Callback<RestockMenuIcon> _callback;
	public UIButton IconicButton;
	public string Description;
	public string WarningString;
	private int _lvl;
	public UISprite NewIcon;
	
	private int _cost;
	private int _qty;
	private int _cacheMax;
	private bool _notvalid;
	private bool _containedResources;
	private string _propsname = string.Empty;

	protected override void Awake()
	{
		base.Awake ();
		// Both handlers are attached once here, through UIEventListener on each button's
		// GameObject.
		UIEventListener.Get(BuyButton.gameObject).onClick += BuyOnClick;
		UIEventListener.Get(IconicButton.gameObject).onClick += ItemOnClick;
	}
	
	public void ItemOnClick(GameObject go)
	{
		// While locked, Label holds "Level N" (set by the IsLocked setter), so the feed reads
		// "Requires Level N to unlock".
		if(IsLocked) {
			Apps.Feed.DisplayFeed("Requires "+ Label.text +" to unlock", Feeder.Type.WARNING);
			SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_lockbutton);
			return;
		}
		
		Apps.Feed.DisplayFeed(Description, Feeder.Type.INFORMATION);
	}
	
	/// <summary>
	/// Returns true when funds are short. The test is &lt;=, so money exactly equal to the cost,
	/// such as 100 against 100, also counts as short.
	/// </summary>
	private bool _checkCost()
	{
		if(Apps.Money.Current <= _cost)
		{
			WarningString = "Insufficient fund.";
			_notvalid = true;
			return true;
		}
		
		_notvalid = false;
		return false;
	}
	
	public int Cost
	{
		get
		{
			return _cost;
		}
		set
		{
			// The check runs before _cost is assigned, so here it compares funds with the previous
			// cost. BuyOnClick checks again with the current cost.
			_checkCost();
			CostLabel.text = "$ "+ value.ToString();
			_cost = value;
		}
	}

	public string PropsName
	{
		get {
			return _propsname;
		}
	}
	
	public string Name
	{
		get
		{
			return NameLabel.text;
		}
		set
		{
			// The sprite is used only if the atlas has this exact name. Otherwise
			// _containedResources stays false and SetProps keeps Child hidden.
			_propsname = "item_" + value.LowerCaseJoinWord() + "_2731x1536";
			if(Child.atlas.GetListOfSprites().Contains(_propsname))
			{
				Child.spriteName = _propsname;
				_containedResources = true;
			}
			else
				Debug.Log("[RESTOCK_MENU_ICON] Sprite name " + _propsname + " does not exists.");
			NameLabel.text = value;
		}
	}
	
	public int MaxQty
	{
		get
		{
			// Zero means nothing is cached yet. The per-item key falls back to "Items.DefaultMax"
			// and then to 99. SetProps resets the cache, so a new ItemID reads its own limit.
			if(_cacheMax == 0)
			{
				int defaultMax = Configure.GetInt("Items.DefaultMax", 99);
				_cacheMax = Configure.GetInt("Items.Max." + ItemID, defaultMax);
			}
			
			return _cacheMax;
		}
	}
	
	public void SetQty(int qty)
	{
		_qty = qty;
		Label.text = "x" + qty;

		// Reaching the limit blocks buying without changing colours. A positive count turns Label
		// white, and zero or less turns it red.
		if(_qty >= MaxQty)
		{
			WarningString = "Maximum capacity for items to be stocked.";
			_notvalid = true;
		}
		else if(qty > 0)
		{
			_notvalid = false;
			Label.color = new Color(1f, 1f, 1f);
			NameLabel.color = Color.white;
		}
		else
		{
			_notvalid = false;
			Label.color = new Color(1f, 0.24313726f, 0.24313726f);
		}
	}
	
	private void BuyOnClick(GameObject obj)
	{
		// _notvalid comes from the last SetQty or cost check. If it is clear, _checkCost tests
		// funds again against the current cost.
		if(_notvalid || _checkCost()) {
			Apps.Feed.DisplayFeed(WarningString, Feeder.Type.WARNING);
			SfxManager.PlaySfx(SfxManager.SfxName.sfx_dnt_incorrect);
			return;
		}
		
		Apps.Money.EarnFor(EarnType.BUY_ITEMS, _cost);
		// The new count can reach MaxQty and block the next buy. The count is saved under the same
		// key that SetProps reads, since Name holds the itemName that SetProps passed in.
		SetQty(_qty+1);
		
		Log.SetInt("TreatmentItemPurchase." + Name.Camelize(), _qty);
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_spend);
	}
	
	/// <summary>
	/// Removing before adding keeps one delegate from being attached twice when Register is called
	/// again with it.
	/// </summary>
	public void Register(Callback<RestockMenuIcon> cb)
	{
		_callback -= cb;
		_callback += cb;
	}
	
	public bool IsEnabled
	{
		get
		{
			return BuyButton.isEnabled;
		}
		set
		{
			BuyButton.isEnabled = value;
		}
	}
	
	public bool IsLocked
	{
		get
		{
			return Lock.activeSelf;
		}
		set
		{
			Lock.SetActive(value);
			// While locked, the buy button is disabled and Label shows the level needed instead of
			// the quantity.
			BuyButton.isEnabled = !value;
			BuyButton.UpdateColor(!value, true);
			
			if(value)
				Label.text = "Level " + _lvl;
			else
				Label.text = "x" + _qty;

			// Both labels turn grey while locked. Unlocking restores the same colours SetQty uses
			// for the current count.
			if(Lock.activeSelf)
			{
				Label.color = new Color(0.59607846f, 0.59607846f, 0.59607846f);
				NameLabel.color = new Color(0.59607846f, 0.59607846f, 0.59607846f);
			}
			else
			{
				if(_qty <= 0)
					Label.color = new Color(1f, 0.24313726f, 0.24313726f);
				else
					Label.color = new Color(1f, 1f, 1f);
				NameLabel.color = Color.white;
			}
		}
	}
	
	public GameObject SetProps(string itemName, int itemId, int lvl, int cost, bool locked = false, string descriptions="")
	{
		// The cache is cleared before ItemID changes, so MaxQty rereads its config.
		_cacheMax = 0;
		ItemID = itemId;
		string key = "Bonus.Buying.Money";
		// Two discounts stack: first the item-specific key, then the general one. For example, a
		// cost of 100 with 0.2 and then 0.1 becomes 80 and then 72.
		cost = _discouted(key + itemName.Camelize(), cost);
		cost = _discouted(key, cost);
		Cost = cost;
		Description = descriptions;
		_lvl = lvl;
		_containedResources = false;
		
		int qty = Log.GetInt("TreatmentItemPurchase." + itemName.Camelize(), 0);
		SetQty(qty);
		// The tile is left inactive here. Child stays hidden unless a sprite is found below.
		gameObject.SetActive(false);
		Child.gameObject.SetActive(false);
		// Lock comes after SetQty so the label text and colours match the lock state. Name comes
		// before the check at 230 so that _containedResources is already decided.
		IsLocked = locked;
		Name = itemName;
		NewIcon.gameObject.SetActive(FolderMenuManager.ExistsById(FolderMenuManager.Types.Items, ItemID));
		
		if(_containedResources)
		{
			Child.gameObject.SetActive(true);
			Child.transform.localScale = new UnityEngine.Vector3(220, 220, 1);
		}
		 
		this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, 0);
		
		// The returned Child object stays inactive when no sprite was found.
		return Child.gameObject;
	}
	
	private int _discouted(string key, int cost)
	{
		if(Configure.HasKey(key))
		{
			float val = cost*(1f-Configure.GetFloat(key));
			// The cast drops the fraction, so 100 with a 0.333 discount gives 66.
			cost = (int)val;
		}
		
		return cost;
	}
}
