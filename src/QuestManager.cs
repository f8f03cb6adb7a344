using System;
using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Dranorel.Utility;
using System.Collections.Generic;
using Games;

public class QuestManager : DranorelBehaviour
{
	#region Quest manager inspector
	public QuestMenu menu;		
	#endregion

	#region Quest manager behavior
	
	/// <summary>
	/// The checkout process, to check wheater the current quests are completed or not.
	/// </summary>
	public static bool HasCheckout = false;
				
	/// <summary>
	/// When Awake() is called.
	/// </summary>
	private bool _hasAwake;
	
	/// <summary>
	/// The button, sidebar button
	/// </summary>
	public QuestButton button;

    private string feeder_display = string.Empty;

    public static Callback Deactivate = null;

    /// <summary>
    /// This method are callback when the current quest has been turned in.
    /// It calls the LeveledUp() function to load the next quest.
    /// </summary>
    private void TurnInQuest()
    {
        // The level argument is -1, so the query uses the current FameManager level.
        LeveledUp(-1);
    }
	
	protected override void Awake ()
	{
		Dranorel.Event.NamedDispatcher<int>.AddListener(Dranorel.Event.Name.LeveledUp, LeveledUp);
		Dranorel.Event.NamedDispatcher<string, object>.AddListener(Dranorel.Event.Name.NewLogUpdate, NewLogUpdate);
		Quests.OnComplete += OnComplete;

        Quests.AfterOnComplete += TurnInQuest;
		_hasAwake = true;
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
		button.OnClickEvent += ButtonOnClick;
		// Loads the first quest after the button exists, because LeveledUp calls methods on the
		// button.
		LeveledUp();
	}
	
	protected override void OnDestroy ()
	{
		Dranorel.Event.NamedDispatcher<int>.RemoveListener(Dranorel.Event.Name.LeveledUp, LeveledUp);
		Dranorel.Event.NamedDispatcher<string, object>.RemoveListener(Dranorel.Event.Name.NewLogUpdate, NewLogUpdate);
		Quests.OnComplete -= OnComplete;
		Quests.AfterOnComplete -= TurnInQuest;
		
        QuestManager.Deactivate = null;
		// HasCheckout is static, so it is reset here or it would carry over into the next scene.
		HasCheckout = false;
		
		base.OnDestroy ();
	}
	#endregion
    
    /// <summary>
    /// When you are in a game state, check if there is empty quest or not checkout yet, it will check the quest
    /// </summary>
    public override void Update()
    {
        if (!_hasAwake) return;
        base.Update();
        if (Games.State.Current != Games.State.Type.WAITING || Quests.IsEmpty)
            return;
        // With a quest loaded in WAITING state, this opens the quest menu each frame while the
        // quest is complete or not yet checked out; ButtonOnClick's TURNMEIN guard stops it
        // repeating.
        if (checkout() || !HasCheckout)
            ButtonOnClick(button.gameObject);
    }

    /// <summary>
    /// This method are callback when you completed the quest, enable and change the display of the feeder
    /// </summary>
    private void OnComplete()
    {
        feeder_display = "Quest Completed!";
        button.SetNotificationImage();
    }

    /// <summary>
    /// A callback when you click the button
    /// </summary>
    /// <param name="go"></param>
    private void ButtonOnClick(GameObject go)
    {
		if(Games.State.Current == Games.State.Type.WAITING && !Quests.TURNMEIN && !Apps.MenuActive)
        {
			button.SetNotificationImage();
			Quests.TURNMEIN = true;
			// A completed quest shows as a quest feed, any other as information.
			Apps.Feed.DisplayFeed(feeder_display, Quests.IsCompleted ? Feeder.Type.QUEST : Feeder.Type.INFORMATION);
			Apps.Menu.Activate(MenuType.Quest);
        }
    }

    /// <summary>
    /// This method will query the quests that's ready, then it will save the quests current value by parsing the value, if the data is not empty,
    /// it will enable the question icon and make it interactable, other wise the button will be inactive.
    /// </summary>
    /// <param name="levelup"></param>
    private void LeveledUp(int levelup = -1)
    {
        // If a quest is already loaded, it is rechecked and no new quest is fetched.
        if (!Quests.IsEmpty)
        {
            checkout();
            button.EnableButton();
            return;
        }

        // A negative level means "use the current fame level", so the default of -1 never reaches
        // the query.
        if (levelup < 0) levelup = FameManager.Level;

        string query = string.Format("SELECT "
							          + " quests.id,"
							          + " quests.name,"
							          + " quests.fame,"
							          + " quests.money,"
							          + " quests.quantity,"
							          + " quests.quantity_type,"
							          + " quests.level_id as level,"
                                      + " quests.description,"
							          + " quests.tag, "
							          + " quest_types.name as quest_type_name"
                                      + " FROM quests"
                                      + " LEFT JOIN quest_types ON (quests.quest_type_id = quest_types.id)"
		                              + " WHERE quests.id >= {0} AND quests.level_id <= {1} ORDER BY quests.id ASC LIMIT 1", Quests.CurrentID, levelup);
        List<Dictionary<string, object>> data = WSql.Exec(query);
        if (data.Count <= 0)
        {
            button.SetNotificationImage();
            button.DeactivateButton();
            Debug.Log("[QUESTMANAGER] Empty Data");
            return;
        }

        Dictionary<string, object> current = data[0];

        string observekey = string.Empty;
        object observevalue = null;
        
		#region Grab the quantity type key and value;
        observekey = WString.Camelize(current["quest_type_name"] as string);
        Debug.Log("[QUEST] Current Key Log: " + observekey);
		if (!string.IsNullOrEmpty(current["tag"] as string))
		{
		    Debug.Log("[QUEST] You have tag!!");
            // With a tag, the key becomes "<Type>.<Tag>", for example "RoomWorking.Lab".
            observekey += "." + WString.Camelize(current["tag"] as string);
		}
		observevalue = Convertor.getTypeValue(current["quantity_type"] as string, current["quantity"] as string);
        #endregion

        // Add throws if the row already has these keys; every query returns a new dictionary, so
        // they are always absent here.
        current.Add("req_key", observekey);
        current.Add("req_value", observevalue);

        button.SetNotificationImage();
        Debug.Log("[QUEST] Set Quest");

        Quests.Current = current;

        // Checked again because Quests may reject the assigned row.
        if (Quests.IsEmpty)
        {
            Debug.Log("[QUESTMANAGER] We still have empty quests");
            return;
        }

        button.EnableButton();
		HasCheckout = false;

		// Runs the auto-open check at once instead of waiting for the next frame.
		Update();

	}
		
	/// <summary>
	/// Check to game to see whether the quest is completed or not
	/// </summary>
	/// <returns><c>true</c>, if the quest is completed, <c>false</c> otherwise.</returns>
	private bool checkout ()
	{
		string Text = string.Empty;

		if (Quests.IsEmpty){
            return false;
		}

		if (Quests.IsCompleted) return true;

		/**
		 * Extend features: 101 Room Completed & Obtain Level Title
		 */
		if (_is_room_checks || _is_level_checks)
		{
			if (checks_level () || checks_room ())
			{
				Quests.IsCompleted = true;
				return true;
			}
            Text = "0/1";
		}
		else
		{
			//Regular
			object reqValue;
			if (Quests.Current.TryGetValue ("req_value", out reqValue)) {
				//bool
				if (reqValue is bool) {
					if ((bool)reqValue) {
                        feeder_display = "Quest Completed!";
						Quests.IsCompleted = true;
						return true;
					}
					Text = "0/1";
				}
                    //float
                else if (reqValue is float) {					
					if (Log.GetFloat (Quests.observekeystring) >= (float)Quests.observevalueobject) {
						Quests.IsCompleted = true;
						return true;
					}
                
					// Progress is computed as req - (target - logged). For example, with req 10,
					// target 10 and logged 4, the text is "4/10".
					float _value = (float)Quests.observevalueobject - Log.GetFloat (Quests.observekeystring, 0);
					_value = (float)reqValue - _value;
					Text = _value + "/" + (float)reqValue;
				}
                    //int
                else if (reqValue is int) {
					string key = Quests.observekeystring;
					int val = (int)Quests.observevalueobject;
                    
					if (Log.GetInt (key) >= val) {
						Quests.IsCompleted = true;
						return true;
					}

					int _value = (int)Quests.observevalueobject - Log.GetInt (Quests.observekeystring, 0);
					_value = (int)reqValue - _value;
					Text = _value + "/" + (int)reqValue;
				}
				else
					Text = reqValue.ToString ();
			}
		}
		string notice = Quests.Current ["name"] as string;
		// "@" in the quest name is replaced by the progress text, for example "Treat @ patients"
		// becomes "Treat 4/10 patients".
		feeder_display = notice.Replace ("@", Text);
		return false;
	}

	#region Extend features: 101 Room Completed & Obtain Level Title
	
	#region Obtain Level Title
	
	/// <summary>
	/// Determines whether this instance is level checks.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is level checks; otherwise, <c>false</c>.
	/// </returns>
	private bool _is_level_checks{
		get{
			return Quests.observekeystring.ToLower().StartsWith("obtaintitle");
		}
	}
	
	/// <summary>
	/// Checkses the level.
	/// </summary>
	/// <returns>
	/// The level.
	/// </returns>
	private bool checks_level(){
		if(_is_level_checks){
			int level = FameManager.GetLevelByTitle(Quests.observevalueobject as string);
			if (FameManager.Level >= level)
				return true;
		}
		return false;
	}
	#endregion
	
	#region Completed 101 Room
	
	/// <summary>
	/// Determines whether this instance is room checks.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is room checks; otherwise, <c>false</c>.
	/// </returns>
	private bool _is_room_checks{
		get{
			return Quests.observekeystring.ToLower().StartsWith("roomworking");
		}
	}
	
	/// <summary>
	/// Checkses the room.
	/// </summary>
	/// <returns>
	/// The room.
	/// </returns>
	private bool checks_room(){
		if(_is_room_checks){
			// The room quest is met when the working-room list holds the whole observed key, tag
			// included.
			return Rooms.WorkingByNameList.Contains(Quests.observekeystring);
		}
		return false;
	}
	#endregion
	
	#endregion
	
	/// <summary>
	/// This method are callback from event listener when you have new updates, se if you have completed quest or not by
	/// </summary>
	/// <param name="key">The key of the quest</param>
	/// <param name="val">The value of the quest</param>
	private void NewLogUpdate(string key, object val)
	{
		if (Quests.IsEmpty || checkout())
			return; // There is no quests to be observed or quest has been finished


		if (!Quests.observekeystring.Equals(key)) // key between quest and LogUpdated callback is the same?
			return;

		Debug.Log("[Quest] LogUpdated key success "+Quests.observekeystring+"=="+key);
		#region Check quest completed
		
		if (val is string || val is bool) // string or bool
		{
			if (!Quests.observevalueobject.Equals(val))
				return;
		}

		else if (val is int) // number
		{
			// Numeric goals are met when the logged value reaches or exceeds the target, while
			// string and bool goals need an exact match.
			if ((int)Quests.observevalueobject > (int)val)
				return;
		}

		else if (val is float) // float
		{
			if ((float)Quests.observevalueobject > (float)val)
				return;
		}

		

		else
		{
			// Any other value type leaves the quest open.
			Debug.LogWarning("[Quest] Log Updated value type error "+Quests.observevalueobject.GetType()+"|"+val.GetType());
			return; // The type of quests observer was not defined yet.
		}
		#endregion

		Debug.Log("[Quest] Log Updated[val success] "+Quests.observevalueobject+"=="+val);
		Quests.IsCompleted = true;
	}
}
