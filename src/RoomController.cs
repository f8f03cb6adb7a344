/*
 * Runs one grid room through the Buying, Constructing and Working states. Each transition shows or
 * destroys the room's child spaces (buy, construct, working, prop and wall) and registers the room
 * in the matching Rooms list. The TTL setter turns a construction length into a state. At the
 * SUMMARY game state, a room whose CreatedDay plus TTL has been reached is queued with
 * Rooms.AddCloseToWorkingRooms, and RoomManager later re-assigns TTL so that _checkTTL switches it
 * to Working. Global responsive enable and disable events, game state changes and touch drags
 * toggle the room colliders and the nofeedplease flag, so a click shows the feed text only at
 * night and not mid-drag. RoomDoor swaps an open and a closed door object between day and night.
 */
using UnityEngine;
using Dranorel;
using Games;
using Dranorel.Utility;
using System.Linq;

public class RoomController : MonoBehaviour
{
    /// <summary>
    /// Set by the responsive enable and disable events. While false, Update ignores touches, so a
    /// drag cannot re-enable colliders that an event turned off.
    /// </summary>
    private bool _isEnabled = true; //disabled if unable to perform click
    public GameObject NameTagContainer;
    public UILabel RoomNameSign;
    public UISprite RoomAbilitySign;
    public UILabel ConstructionSign; //NAME IS MISLEADING! its label for color switch rooms!
    public UISprite UpperRoom;
    public UISprite CenterRoom;
    public UISprite LowerRoom;
    public UIButton ButtonRoom;

    public GameObject Wallspace;
    public GameObject Workingspace;
    public GameObject Buyspace;
    public GameObject Constructspace;
    public GameObject Propspace;
    public int ColorID;

	#region public state flags and helper methods
    private string _roomName;

    public enum State
    {
        None,
        Buying,
        Working,
        Constructing
    }

    /// <summary>
    /// The setter accepts only names found in the atlas and otherwise keeps the old sprite. Either
    /// way the sprite is made pixel perfect and its scale is then doubled.
    /// </summary>
    public string Image
    {
        get { return RoomAbilitySign.spriteName; }
        set 
        { 
			if(RoomAbilitySign.atlas.GetListOfSprites().Contains(value))
			{
                RoomAbilitySign.spriteName = value; 
			}
			else
			{
				Debug.LogWarning("[ROOM_CONTROLLER] Sprite name " + value + " does not exists.");
			}
			RoomAbilitySign.MakePixelPerfect();	
			RoomAbilitySign.transform.localScale *= 2f;
        }
    }

    public string RoomName
    {
        get { return _roomName; }
        // Every assignment loads "Props/" plus the camelized name and adds a new child under
        // Propspace. The shown callers set the name once per room.
        set 
        {
            GameObject prefab = Dranorel.Resources.Load("Props/" + WString.Camelize(value));
            if (prefab != null)
            {
                NGUITools.AddChild(Propspace, prefab).SetActive(true);
            }
            else
            {
                Debug.LogError("Missing Props " + value);
            }
            _roomName = value;
            RoomNameSign.text = value; 
        }
    }

    public int RoomID
    {
        get; //Room Type From The DB
        set;
    }

    public int AbilityID
    {
        get;
        set;
    }

    /// <summary>
    /// Starts as None. The Status getter turns None into Buying the first time it is read.
    /// </summary>
    private State _status = State.None;
    
    /// <summary>
    /// Removes the same three callbacks that Awake registered, so the dispatchers stop calling into
    /// a destroyed room.
    /// </summary>
    protected void OnDestroy()
    {
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveEnable, _enableButtons);
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveDisable, _disableButtons);
		Games.State.RemoveChangeState(GameStateChanged);
    }
	
	#endregion
	#region unity callback
	
    /// <summary>
    /// Runs before any NewRoom call can change Status. Resetting _i_call_this_once lets the first
    /// accepted transition broadcast RoomNew.
    /// </summary>
    protected void Awake()
    {
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveEnable, _enableButtons);
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveDisable, _disableButtons);
		Games.State.AddChangeState(GameStateChanged);
        _i_call_this_once=false;
    }
	
    /// <summary>
    /// The room bounds are cached from the position at Start. Constructspace is null-checked
    /// because a room that already became Working had its construct space destroyed and the field
    /// cleared before Start ran.
    /// </summary>
    protected void Start()
    {
        GetMaxMinRoomPos();
        //setup on click feed
        Dranorel.Event.Dispatcher.Listen(Dranorel.Event.Input.OnClick, Workingspace, FeedDisplayOnWorking, true);
        
        if (Constructspace != null)
        {
            Dranorel.Event.Dispatcher.Listen(Dranorel.Event.Input.OnClick, Constructspace, FeedDisplayOnConstruction, true);
        }
    }
    
    /// <summary>
    /// Records RoomID in Rooms.RoomBuilt for every non-Buying state. Id 0 is added on every call,
    /// so the two starter rooms with the default id 0 give two entries. Any other id is added once.
    /// RoomManager compares this count with MaximumRoomAvailable.
    /// </summary>
    void UpdateRoomCache()
    {
        if (this.Status != State.Buying)
        {
            if (RoomID == 0)
            {
                Rooms.RoomBuilt.Add(RoomID);
            }
            else if (!Rooms.RoomBuilt.Contains(RoomID))
            {
                Rooms.RoomBuilt.Add(RoomID);
            }
        }
    }
    
    /// <summary>
    /// A drag on the first touch turns off colliders and the feed until that touch ends or is
    /// cancelled, so panning the view does not count as a room click.
    /// </summary>
    public void Update()
    {
        if (_isEnabled && UnityEngine.Input.touchCount > 0)
        {
           if (UnityEngine.Input.touches[0].phase == TouchPhase.Moved)
           {
                _moved = true;
                _setButtons(false);
           }
           if (_moved)
           {
                if (UnityEngine.Input.touches[0].phase == TouchPhase.Canceled || UnityEngine.Input.touches[0].phase == TouchPhase.Ended)
                {
                    _moved = false;
                    _setButtons(true);
                }
           }
        }
    }

    public void GameStateChanged(Games.State.Type state)
    {
        // Only a Working room at night is clickable and shows its name tag. Every other state, and
        // all daytime states, disable the buttons and set _isEnabled to false.
        if (Games.State.IsAtNight && Status == State.Working)
        {
            _enableButtons();
            NameTagContainer.SetActive(true);
        }
        else
        {
            _disableButtons();
            NameTagContainer.SetActive(false);
        }

        //decrease room
        if (Games.State.Current == Games.State.Type.SUMMARY &&  Status == State.Constructing)//room state constructing only invoked at Room building time only!!
        {
            // Example: CreatedDay 3 and TTL 2 give DayBuilt 5. On day 5 or later the room is not
            // switched here. It is queued for RoomManager's camera animation, which finishes the
            // switch.
            int DayBuilt = CreatedDay + TTL;
            if (Dranorel.WTimer.DaysTicked >= DayBuilt)
            {
                ConstructionSign.text = "0 Day \nRemaining"; //name is misleading
                Rooms.AddCloseToWorkingRooms(this);
            }
            else
            {
                // Day is below DayBuilt here, so _checkTTL only refreshes the remaining-days
                // label.
                _checkTTL(Dranorel.WTimer.DaysTicked);
            }
        }
    }

    #endregion
    #region Roomstate
    /// <summary>
    /// Transition rules: no repeat of the current state, no return to None, a Constructing room may
    /// only become Working, and a Working room stays Working.
    /// </summary>
    public State Status
    {
        get
        {
            // Reading Status on a new room runs the full Buying transition, including the
            // broadcast, the activation and AddBuyingRooms, so this getter can change state.
            if (this._status == State.None)
            {
                this.Status = State.Buying;
            }

            return _status;
        }
        set
        {
            // Examples: Buying to Constructing and Buying to Working are accepted. Constructing to
            // Buying is refused. Working to anything is refused with this warning and leaves the
            // room as it is.
            if (_status == value || value == RoomController.State.None
                || (_status == RoomController.State.Buying && value == RoomController.State.None)
                || (_status == RoomController.State.Constructing && value != RoomController.State.Working)
                || _status == RoomController.State.Working)
            {
                Debug.LogWarning("Room Creation Denied For " + gameObject.name);
                return;
            }

            // The RoomNew broadcast and the screen reload happen only on the first accepted
            // transition of this instance, which is normally the Buying set by NewRoom(grid).
            if (_i_call_this_once == false)
            {
                _i_call_this_once=true;
                Dranorel.Event.NamedDispatcher<RoomController>.Broadcast(Dranorel.Event.Name.RoomNew, this, Dranorel.Event.Type.Generic);
                DranorelScreen.ReloadNewRoomBuild(this);
            }
            
            // Only the Buying case can hide the room object. Empty buy slots stay visible only in
            // the NONE or TUTORIAL_BUILDING game state.
            bool active = true;
            switch (value)
            {
                case State.Working:
                    // Zeroing _ttl makes TTL read 0 for a Working room. The TTL setter then
                    // ignores later assignments.
                    _ttl = 0;
                    NameTagContainer.SetActive(true);
                    RoomAbilitySign.gameObject.SetActive(true);
                    Workingspace.SetActive(true);
                    Propspace.SetActive(true);
                    Wallspace.SetActive(true);


                    if (Buyspace != null)
                    {
                        GameObject.Destroy(Buyspace);
                        Buyspace = null;
                    }
                    GameObject.Destroy(Constructspace);
                    Constructspace = null;
                    // With ConstructionSign cleared, _checkTTL stops writing the remaining-days
                    // label for this room.
                    ConstructionSign = null;
                    Rooms.AddWorkingRooms(this);
                    break;
                case State.Constructing:
                    NameTagContainer.SetActive(false);
                    Wallspace.SetActive(true);
                    Workingspace.SetActive(false);
                    Propspace.SetActive(false);
                    Constructspace.SetActive(true);
                    GameObject.Destroy(Buyspace);
                    Buyspace = null;
                    Rooms.AddConstructRooms(this);
                    break;
                case State.Buying:
                    NameTagContainer.SetActive(false);
                    Workingspace.SetActive(false);
                    Propspace.SetActive(false);
                    Constructspace.SetActive(false);
                    Wallspace.SetActive(false);
                    Buyspace.SetActive(true);
                    if ( Games.State.Current == Games.State.Type.NONE ||
                    Games.State.Current == Games.State.Type.TUTORIAL_BUILDING)
                    {
                        active = true;
                    }
                    else
                    {
                        active = false;
                    }

                    Rooms.AddBuyingRooms(this);
                    break;
                default:
                    Debug.LogError("Rooms state undefined");
                    break;
            }
            // The status is stored before UpdateRoomCache, which reads Status and must see the new
            // state.
            gameObject.SetActive(active);
            _status = value;
            UpdateRoomCache();
        }
    }
    #endregion
    #region on room click feed display
    //callback

    private void _setButtons(bool enable)
    {
        // Enabling turns the feed on only at night. Disabling always suppresses it. Colliders are
        // toggled only on the spaces that still exist.
        if (enable)
        {
            if (Games.State.IsAtNight)
            {
                nofeedplease = false;
            }
            else
            {
                nofeedplease = true;
            }
        }
        else
        {
            nofeedplease = true;
        }

        if (Constructspace != null)
        {
            Constructspace.GetComponent<Collider>().enabled = enable;
        }

        if (Workingspace != null)
        {
            Workingspace.GetComponent<Collider>().enabled = enable;
        }

    }

    private void _enableButtons()
    {
        _setButtons(true);
        _isEnabled = true;
    }

    private void _disableButtons()
    {
        _setButtons(false);
        _isEnabled = false;
    }

    public void FeedDisplayOnConstruction(GameObject go)
    {
        // Example: TTL 1 gives "1 day" and TTL 3 gives "3 days". The count is the stored TTL, not
        // the remaining days shown by _checkTTL.
        string plural = string.Empty;
        if (this.TTL != 1)
        {
            plural = "s";
        }

        string msg = string.Format("Under Construction {0} day{1} remaining.", this.TTL, plural);

        Dranorel.Apps.Feed.DisplayFeed(msg, Feeder.Type.INFORMATION);
    }

    public void FeedDisplayOnWorking(GameObject go)
    {
        // An empty feed text shows nothing. Otherwise the text appears only while nofeedplease is
        // false, which means night, buttons enabled and no drag in progress.
        if (Feed.Length == 0)
        {
            return;
        }

        if (nofeedplease == false)
        {
            Dranorel.Apps.Feed.DisplayFeed(Feed, Feeder.Type.INFORMATION);
        }
    }
    #endregion
    #region time to live

    private int _ttl = 0;

    public int TTL
    {
        get { return _ttl; }
        set
        {
            // Once a room is Working, assignments are dropped and _checkTTL is not rerun.
            if (_status == State.Working)
            {
                return;
            }
            // Example: TTL 3 moves a Buying room to Constructing, stores 3 and then lets _checkTTL
            // test today's day. TTL 0 moves it straight to Working, and _checkTTL then runs
            // RoomAbilityCheck because day is at least CreatedDay. CreatedDay must be set before
            // this, since _checkTTL adds it to _ttl.
            if (value > 0)
            {
                Status = State.Constructing;
            }
            else
            {
                Status = State.Working;
            }

            _ttl = value;
            _checkTTL(Dranorel.WTimer.DaysTicked);
        }
    }

    #endregion
    #region initialization
    public void NewRoom(Vector2 grid)
    {
        Grid = grid;
        Status = State.Buying;
    }

    /// <summary>
    /// RoomID is assigned before TTL, so the state change inside the TTL setter records this room's
    /// id in the built list.
    /// </summary>
    public void NewRoom(int id, string room_name, int ttl, Vector2 grid)
    {
        Grid = grid;
        RoomName = room_name;
        RoomID = id;
        TTL = ttl;
        // At this point TTL has already set Constructing, or Working if the time had elapsed, so
        // this assignment is refused with a warning in either case.
        Status = State.Constructing;
    }

    /// <summary>
    /// Skips construction entirely. RoomManager uses it for the two starter rooms.
    /// </summary>
    public void NewRoom(string room_name, Vector2 grid)
    {
        Grid = grid;
        RoomName = room_name;
        Status = State.Working;
    }

    public void SetSelected()
    {
        // Assigning through RoomManager's SelectedGrid setter also triggers its menu call and
        // sound.
        Dranorel.Apps.Game.Room.SelectedGrid = Grid;
    }

    public Vector2 Grid;
    #endregion
    #region time to live implementation

    /// <summary>
    /// Guards the one-time RoomNew broadcast in the Status setter.
    /// </summary>
    private bool _i_call_this_once = false;

    #endregion
    #region distance checking

    public Vector3 GetRoomPos()
    {
	    return transform.position;
    }

    /// <summary>
    /// Both caches are filled by GetMaxMinRoomPos in Start. The lazy getters below fill them with
    /// their own formulas only if they are read earlier.
    /// </summary>
    private Vector3? _minRoomPos = null;
    private Vector3? _maxRoomPos = null;

    /// <summary>
    /// Get The Smallest And Biggest Position, From the x side 
    /// </summary>
    private void GetMaxMinRoomPos()
    {
        // Example: room x 100, Grid.x 22 and Offset.x -1. Subtracting a negative offset gives min
        // x 101, and max x is 100 + 22 - 1 = 121.
        float _gridAreaX = Rooms.Grid.Grid.x;
        Vector3 _sizeExtraGridSide = Vector3.right * Rooms.Grid.Offset.x;
        Vector3 _curRoomPos = GetRoomPos();
        _minRoomPos = _curRoomPos - _sizeExtraGridSide;
        _maxRoomPos = _curRoomPos + (Vector3.right * _gridAreaX) + (_sizeExtraGridSide);
    }

    /// <summary>
    /// Reading .Value throws if Start has not cached _minRoomPos yet. The door lies 6.5 units right
    /// of the min position, at the given depth.
    /// </summary>
    public Vector3 GetRoomDoor(float zPos)
    {
        Vector3 door = _minRoomPos.Value;
        door += Vector3.right * 6.5f;
        door.z = zPos;
        return door;
    }

    public Vector3 MaxRoomPos
    {
        get
        {
            if (_maxRoomPos == null)
            {
                // get pos
                Vector3 origin = this.gameObject.transform.position;
                // get x
                float x = (Rooms.Grid.Grid.x + Rooms.Grid.Offset.x) * Rooms.Grid.Cell.x;
                float y = (Rooms.Grid.Grid.y + Rooms.Grid.Offset.y) * Rooms.Grid.Cell.y;
                // calculate max area of the room from origin +x and +y
                _maxRoomPos = origin + Vector3.right * x 
                    + Vector3.up * y;
            }

            return _maxRoomPos.Value;
        }
    }
    public Vector3 MinRoomPos
    {
        get
        {
            if (_minRoomPos == null)
            {
                _minRoomPos = this.gameObject.transform.position;
            }

            return _minRoomPos.Value;
        }
    }
    #endregion
    #region vip setup and check

    private void AddVipEvent()
    {
        // The key "Vip.Room." plus the room name marks each name as counted. The first VIP room
        // sets NumVipRoom to 1 and a second name raises it to 2. Building a name that is already
        // marked changes nothing. Both branches also set the spawn flag, reset the spawn day and
        // flush.
        if (!Configure.HasKey("Vip.Room." + RoomName))
        {
            Debug.LogWarning("VIP ROOM BUILD??????!!!!!!!!");
            //add new flag to know if a new vip room was build
            if (!Configure.HasKey("Vip.NumVipRoom"))
            {
                Configure.SetInt("Vip.NumVipRoom", 1);
                
                //force vip spawn
                Configure.SetBool("Vip.SpawnFlag", true);
                Dranorel.Apps.Game.ResetVipDayToSpawn();
                
                
                //list this down as true
                Configure.SetBool("Vip.Room." + RoomName, true);
                Configure.Flush();
            }
            else
            {
                int num = Configure.GetInt("Vip.NumVipRoom");
                num += 1;
                Configure.SetInt("Vip.NumVipRoom", num);

                //force vip spawn
                Configure.SetBool("Vip.SpawnFlag", true);
                Dranorel.Apps.Game.ResetVipDayToSpawn();
                
                //list this down as true
                Configure.SetBool("Vip.Room." + RoomName, true);
                Configure.Flush();
            }
        }
    }

    private void AddManiaEvent()
    {
        // Runs only once per save, because "Mania.Flag" is never removed here. The computed chance
        // is stored with it.
        if (!Configure.HasKey("Mania.Flag"))
        {
            Debug.Log("Creating mania event for the firstTime!");

            Configure.SetBool("Mania.Flag", true);
            Configure.SetBool("Mania.FirstTime", true);
            float chance = ManiaController.CalculateManiaChance();
            Debug.Log("chance: " + chance);
            Configure.SetFloat("Mania.Chance", chance);
        }
    }

    /// <summary>
    /// These are compared with AbilityID in RoomAbilityCheck. VIP is tested first, so if both held
    /// the same value only the VIP event would fire.
    /// </summary>
    public int VipRoomAbilityId = 5;
    public int ManiaRoomAbilityId = 14;

    /// <summary>
    /// Reached from _checkTTL when a room hits its built day. Repeat calls are harmless for VIP and
    /// mania because both events are guarded by config keys.
    /// </summary>
    public void RoomAbilityCheck()
    {
        if (AbilityID == VipRoomAbilityId)
        {
            Debug.Log("[ROOM_CONTROLLER]Is a VIP room");
            AddVipEvent();
        }
        else if (AbilityID == ManiaRoomAbilityId)
        {
            Debug.Log("[ROOM_CONTROLLER]Is a Mania room");
            AddManiaEvent();
        }
    }
    #endregion
    #region room creation
    private void _checkTTL(int day)
    {
        // Example: CreatedDay 4 and ttl 3 give DayBuilt 7. Day 5 shows "2 Days\nRemaining", day 6
        // shows "1 Day\nRemaining", and day 7 switches to Working. A remaining count of 0 or less
        // keeps the singular "Day".
        int DayBuilt = CreatedDay + _ttl;
        if (ConstructionSign != null)//MAINLY FOR COLOR SWITCHING
        {
            int remainingTTL = DayBuilt - day;
            ConstructionSign.text = remainingTTL + " Day";
            if (remainingTTL > 1)
            {
                ConstructionSign.text += "s";
            }
            ConstructionSign.text += "\nRemaining";
        }
        if (day >= DayBuilt)
        {
            Status = State.Working;
            RoomAbilityCheck();
        }
    }

    /// <summary>
    /// The day number on which construction started. RoomManager sets it before TTL so that the
    /// remaining days count from it.
    /// </summary>
    public int CreatedDay;
    #endregion
 
    private bool _moved = false; //at that moment of touch, rooms will disable buttons so the press will not iviked anything
 

    /// <summary>
    /// Written by _setButtons. When true, FeedDisplayOnWorking shows nothing.
    /// </summary>
    public bool nofeedplease = false;
    /// <summary>
    /// Text shown in the feed when a Working room is clicked. RoomManager sets it for starter,
    /// loaded and newly built rooms.
    /// </summary>
    public string Feed;
}

/// <summary>
/// Shows the Open object by day and the Close object at night, positioned at the grid's world
/// start.
/// </summary>
public class RoomDoor : DranorelBehaviour
{
    public GameObject Open;
    public GameObject Close;

    #region unity callback

    protected override void Awake()
    {
        base.Awake();
        Games.State.AddChangeState(GameStateChangeBetween);
    }

    protected override void OnDestroy()
    {
        Games.State.RemoveChangeState(GameStateChangeBetween);
        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();
        transform.position = Rooms.Grid.WorldStart;
    }

    #endregion
    #region state callback

    private void CloseDoor()
    {
        Open.gameObject.SetActive(false);
        Close.gameObject.SetActive(true);
    }

    private void OpenDoor()
    {
        Open.gameObject.SetActive(true);
        Close.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on every game state change, so the door follows each transition into or out of night.
    /// </summary>
    private void GameStateChangeBetween(Games.State.Type t)
    {
        if (Games.State.IsAtNight)
        {
            CloseDoor();
        }
        else
        {
            OpenDoor();
        }
    }

    #endregion
}
