/*
 * Builds and maintains the hospital room grid. Awake configures Rooms.Grid, places the two starter
 * rooms and rebuilds saved rooms from the user database at their cells. NewRoomAtVector adds a
 * room plus empty buy slots around it, and CheckAllIsBuild removes the remaining buy spaces and
 * shows the decoration once the built count reaches the total read from the database.
 * ConstructSelectedRoomWithDetails turns the selected slot into a construction and writes it to
 * the database, or caches the write during the building tutorial. At ROOM_BUILD_CHECK a coroutine
 * pans the camera to each room in Rooms.CloseToWorkingRooms, plays a puff particle that switches
 * the room to Working, then clears the queue and re-enables buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dranorel;
using Dranorel.Utility;
using ApplicationEvent = Dranorel.Event.Name;
using GameEvent = Dranorel.Event.Type;
using Games;
using System.Linq;
using System;

public sealed class RoomManager : DranorelBehaviour
{
    #region private member parse from editor
    public GameObject Deco;
    #endregion 
    #region PUBLIC MEMBER
	public static bool DEBUG = false;
    /// <summary>
    /// When true, new constructions get TTL 0 and become Working at once. Awake resets it to false.
    /// </summary>
    public static bool TERUSBINA = false;
    /// <summary>
    /// A right-hand ground slot is added only while its x is below this value, or for any x when
    /// the value is -1.
    /// </summary>
    public static int RoomRowLimit = 50;//the amount of rooms horizontal(7 mapped)
    #endregion

    #region private member

    private GameObject _tileSideObject;
    private GameObject _tileTopObject;
    public GameObject RoomObject;
    public Rooms rooms;
    /// <summary>
    /// The grid cell chosen for the next construction. It is read by
    /// ConstructSelectedRoomWithDetails and NewRoomAtSelected.
    /// </summary>
    private Vector2 _selected;
	/// <summary>
	/// Set once every room is built. It stops the day and night handler from moving or hiding the
	/// decoration.
	/// </summary>
	private bool _allRoomBuild;
    #endregion

    public GameObject PuffParticle;
    #region unity callback

    //static for now, static names and room count
    [HideInInspector]
    protected override void Awake()
    {
        base.Awake();
        TERUSBINA = false;
        DEBUG = false;
        State.ChangeCallback += GameStateChanged;
        rooms.Activate();
        // MaximumRoomAvailable must exist before StartUp, because each NewRoomAtVector call inside
        // StartUp runs CheckAllIsBuild.
        GetMaximumRoomCount();

            StartUp();
    }

    public void StartUp()
    {
        Rooms.Grid = new WGrid();
        Rooms.Grid.Attached = Apps.Panel.Main.gameObject;
        Rooms.Grid.ContainerName = "RoomCollection";
        Rooms.Grid.GridSize();
        Rooms.Grid.Grid = new Vector2(22f, 11f);
        Rooms.Grid.LocalStart = new Vector3(-560f, -522f, 0f);
        Rooms.Grid.Offset = new Vector2(-1f, -1f);
        
        string[] room_name = { "Reception", "Doctor's Room"  };
        string[] feed =      { "This is the reception where your patients come in!",
                               "This is your office!" };
        // The two starter rooms go at (0,0) and (1,0) with the default RoomID 0. Their color comes
        // from config, with a random default from 0 to 8.
        for (int i = 0; i < 2; i++)
        {
            Vector2 grid = new Vector2(i, 0);
            this.NewRoomAtVector(grid);
            Rooms.Grid.ObjectAtGrid(grid).name = room_name[i];
            RoomController thisRoom = Rooms.Grid.ObjectAtGrid(grid).GetComponent<RoomController>();
            thisRoom.NewRoom(room_name[i], grid);
            thisRoom.Feed = feed[i];
            thisRoom.Image = "icn_eff_basic_2731x1536";
            thisRoom.ColorID = Configure.GetInt("Room.Color." + room_name[i], UnityEngine.Random.Range(0,9));
        }
        // The {0} slot takes the WHERE text. Rows come ordered by x and then y, and that order
        // decides which neighbors already exist when each room is placed.
        string sql = "SELECT rooms.id, rooms.name, rooms.x, rooms.y, rooms.ttl, rooms.created, rooms.room_id, rooms.ability_id" +
            ", rooms.feed, rooms.color_id, rooms.image FROM rooms {0} ORDER BY rooms.x, rooms.y";
        System.Text.StringBuilder wheres = new System.Text.StringBuilder(string.Empty);
        string query = string.Format(sql, wheres.ToString());
        List<Dictionary<string, object>> runner = Dranorel.WSql.ExecUser(query);
        for (int i = 0; i < runner.Count; i++)
        {
            Dictionary<string, object> each = runner[i];
            Vector2 grid = new Vector2(Convert.ToSingle(each["x"]), Convert.ToSingle(each["y"]));
            // The cell first gets a Buying room and its neighbor slots. The saved data then turns
            // it into a construction or a working room.
            this.NewRoomAtVector(grid);
            RoomController thisRoom = Rooms.Grid.ObjectAtGrid(grid).GetComponent<RoomController>();
            // A direct (int) unbox requires these columns to arrive boxed as int, or the cast
            // throws. CreatedDay and RoomID are set before TTL, so _checkTTL and UpdateRoomCache
            // see the saved values.
            thisRoom.CreatedDay = (int)each["created"];
            thisRoom.RoomID = (int)each["room_id"];
            thisRoom.AbilityID = (int)each["ability_id"];
            thisRoom.Feed = each["feed"] as string;
            thisRoom.ColorID = (int)each["color_id"];
            thisRoom.RoomName = each["name"] as string;
            thisRoom.TTL = (int)each["ttl"];
			thisRoom.Image = each["image"] as string;
            
            if (wheres.ToString() == string.Empty)
            {
                wheres.AppendFormat("WHERE rooms.id <> {0}", thisRoom.RoomID);
            }
            else
            {
                wheres.AppendFormat(" AND rooms.id <> {0}", thisRoom.RoomID);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        Apps app = Apps.Instance;
        Debug.Log("apps.game: " + app.game);
        app.game.InitSpawner();
        // Tutorial setup runs after the spawner is initialised. CheckAllIsBuild runs again
        // afterwards, for the case where the loaded rooms already fill the limit.
        if (app.IsTutorialActivate())
        {
            app.GetTutorial.RoomManagerSetup(this);
            Debug.Log("Room manager setuped");
        }
        CheckAllIsBuild();
    }

    #endregion
    #region area checking

    public bool IsPassable(Vector3 lineOfSight)
    {
        // Example: Grid.y 11 gives 5.5. With LocalStart.x at -560, any point with x below -565.5
        // is blocked. Elsewhere the point is passable only over a Working room.
        float gridY = Rooms.Grid.Grid.y * 0.5f;

        if (lineOfSight.x < Rooms.Grid.LocalStart.x - gridY)
        {
            return false;
        }
        
        Vector2 gridpos = Rooms.Grid.GridAtPosition(lineOfSight);
        RoomController curRoom = Rooms.Listing[gridpos].GetComponent<RoomController>();
        if (curRoom.Status == RoomController.State.Working)
        {
            return true;
        }

        return false;
    }

    #endregion
    #region room configuration
    //Place New Rooms With The Room Details
    public void ConstructSelectedRoomWithDetails(string name, int id, int ttl, 
        int abilityId, string feed, string image_name)
    {
        // _selected must name an existing grid cell. CreatedDay is set to today before TTL, so a
        // TTL of 3 yields Constructing with "3 Days" remaining.
        RoomController newRoom = Rooms.Grid.Content[_selected].GetComponent<RoomController>();
        newRoom.RoomID = id;
        newRoom.RoomName = name;
        newRoom.CreatedDay = Dranorel.WTimer.DaysTicked;
        newRoom.AbilityID = abilityId;
        if (TERUSBINA == true)
        {
            // The room becomes Working immediately, but the INSERT below still stores the
            // requested ttl.
            newRoom.TTL = 0;
        }
        else
        {
            newRoom.TTL = ttl;
        }
        newRoom.Feed = feed;
        int random = UnityEngine.Random.Range(0, 9);
        newRoom.ColorID = random;
        newRoom.Image = image_name;

        // Single quotes in the text fields are doubled, so "Doctor's Room" is written as
        // 'Doctor''s Room' and stays one SQL literal.
        string query = string.Format("INSERT INTO rooms (name,x,y,ttl,created,room_id,ability_id,feed, color_id, image)" +
            " VALUES ('{0}',{1},{2},{3},{4},{5},{6},'{7}',{8},'{9}')", name.Replace("'", "''"), _selected.x, _selected.y, ttl
            , Dranorel.WTimer.DaysTicked, id, abilityId, feed.Replace("'", "''"), random, image_name.Replace("'", "''"));

        if (State.Current == Games.State.Type.TUTORIAL_BUILDING)
        {
            //we cannot execute sql yet cause tutorial room deal
            Dranorel.Apps.Instance.GetTutorial.RegistryQueryCache = query;
        }
        else
        {
            Dranorel.WSql.ExecUser(query);
            Dranorel.Apps.Game.SpawnConstructionWorker(newRoom);
        }
    }
    #endregion
    #region selected room
    public Vector2 SelectedGrid
    {
        get { return _selected; }
        // Every assignment, even one with an unchanged value, makes the buildings menu call and
        // plays the menu sound.
        set
        {
            Apps.Menu.Activate(MenuType.Buildings, false);
            _selected = value;
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_menu, false);
        }
    }

    void GetMaximumRoomCount()
    {
        string query = "SELECT rooms.id FROM rooms";
        List<Dictionary<string, object>> runner = WSql.Exec(query);
        // Example: 12 rows in rooms give 14 with the two starter rooms. This uses WSql.Exec, while
        // loading and inserting use ExecUser.
        MaximumRoomAvailable = runner.Count + 2;//2 is the basic rooms
        Debug.Log("[ROOM_MANAGER] maximumRoomAvailable: " + MaximumRoomAvailable);
    }

    public int MaximumRoomAvailable { get; set; }

    void CheckAllIsBuild()
    {
        // RoomBuilt counts entries, including a repeated id 0. When the limit is met, each slot
        // still in Buying loses its buy space and gets its rooftop forced if it has a
        // RooftopController. ForceDecoAppear runs on every call that meets the condition.
        if (Rooms.RoomBuilt.Count >= MaximumRoomAvailable)
        {
            Debug.LogWarning("ALL ROOM IS BUILT!!!");
            foreach (KeyValuePair<Vector2, GameObject> room in Rooms.Grid.Content)
            {
                RoomController roomCon = room.Value.GetComponent<RoomController>();
                if(roomCon.Status == RoomController.State.Buying)
                {
                    //destroy unbuild rooms buy space
                    GameObject.Destroy(roomCon.Buyspace);

                    RooftopController rooftop = roomCon.GetComponent<RooftopController>();
                    if(rooftop != null)
                    {
                        Debug.Log("Room Object name: " + roomCon.gameObject.name);
                        rooftop.ForceSpawnRoofTop();
                    }
                }   
            }

            ForceDecoAppear();
        }
    }
    #endregion
    #region new room
    public void NewRoomAtVector(Vector2 vector)
    {
        AddRoomToVector(vector);
        
        // Example at (2,1): adds (2,1), adds (2,2) if absent, and adds (1,1) only if (1,0) exists
        // and is not Buying. The same test on (3,0) decides (3,1). Only row 0 also extends right
        // unconditionally, limited by RoomRowLimit.
        var TOP      = new Vector2(vector.x,   vector.y + 1);
        var LOWLEFT  = new Vector2(vector.x-1, vector.y    );
        var LOWRIGHT = new Vector2(vector.x+1, vector.y    );
        var LOWLEFTEX  = new Vector2(vector.x-1, vector.y-1);
        var LOWRIGHTEX  = new Vector2(vector.x+1, vector.y-1);

        //place constrution rooms
        if (Rooms.Grid.Content.ContainsKey(TOP) == false)
        {
            AddRoomToVector(TOP);
        }

        // Both flags are taken before any neighbor is added. When both right-hand branches fire,
        // the second AddRoomToVector returns early.
        bool _isLowRightFree = Rooms.Grid.Content.ContainsKey(LOWRIGHT) == false;
        bool _isLowLeftFree = Rooms.Grid.Content.ContainsKey(LOWLEFT) == false;

        //place on the ground
        if(vector.y == 0 && _isLowRightFree)
        {
            if ( LOWRIGHT.x < RoomRowLimit || RoomRowLimit == -1 )
            {
                AddRoomToVector(LOWRIGHT);
            }
        }

        //place on the ground left if its constructing
        if (Rooms.Grid.Content.ContainsKey(LOWLEFTEX) && _isLowLeftFree)
        {
            GameObject refobj = Rooms.Grid.Content[LOWLEFTEX];
            // Reading Status can promote a None neighbor to Buying through the getter.
            if(refobj.GetComponent<RoomController>().Status != RoomController.State.Buying)
            {
                AddRoomToVector(LOWLEFT);
            }
        }

        //place on the ground right if its constructing
        if (Rooms.Grid.Content.ContainsKey(LOWRIGHTEX) && _isLowRightFree)
        {
            GameObject refobj = Rooms.Grid.Content[LOWRIGHTEX];
            if (refobj.GetComponent<RoomController>().Status != RoomController.State.Buying)
            {
                AddRoomToVector(LOWRIGHT);
            }
        }

        CheckAllIsBuild();
    }

    private void AddRoomToVector(Vector2 vector)
    {
        // do not add room into view twice
        if (Rooms.Grid.ContainsKey(vector))
        {
            return;
        }

        RoomController newRoom = Rooms.Grid.CloneToGrid(vector, RoomObject).GetComponent<RoomController>();
        if (newRoom != null)
        {
            newRoom.NewRoom(vector);
        }
    }

    public void NewRoomAtSelected()
    {
        this.NewRoomAtVector(_selected);
    }
    #endregion
    #region load and reload

    public void Reload()
    {
        // StartUp rebuilds the grid from scratch. MaximumRoomAvailable keeps the value computed in
        // Awake.
        Rooms.Grid.DestroyOnClear();
        StartUp();
    }

    #endregion
    #region state callback
	
	private void ForceDecoAppear()
	{
		// Setting this flag keeps the decoration visible at night from now on.
		_allRoomBuild = true;
        if (Deco != null)
        {
            Deco.transform.position = new Vector3(DranorelScreen.MaxFromRoom.x, Deco.transform.position.y, Deco.transform.position.z);
            Deco.SetActive(true);
        }
        else
        {
            Debug.LogWarning("The Deco is not set!!!!");
        }
	}

    private void GameStateChanged(State.Type state)
    {
        if (State.IsStartOfDay)
        {
            // Until all rooms are built, the decoration is placed at the right edge of the room
            // area each morning and hidden at night.
            if (_allRoomBuild == false && Deco != null)
            {
                Deco.transform.position = new Vector3(DranorelScreen.MaxFromRoom.x, Deco.transform.position.y, Deco.transform.position.z);
                Deco.SetActive(true);
            }
        }
        else if (State.IsAtNight)
        {
            if (_allRoomBuild == false && Deco != null)
            {
                Deco.SetActive(false);
            }
        }
        else if (State.Current == State.Type.ROOM_BUILD_CHECK)
        {
            Dranorel.Event.NamedDispatcher.Broadcast(ApplicationEvent.ResponsiveDisable, GameEvent.RequireListener);//disable buttons for no camera click feed displays
            // The ResponsiveEnable broadcast at the end of MoveCameraToRoom undoes the disable
            // above.
            StartRoomWorkingAnimation();//move camera
        }
    }

    #endregion
    #region working room animation
    public void StartRoomWorkingAnimation()
    {
		Debug.LogWarning("[ROOM_MANAGER] StartWorkingRoomAnimation Started!");
        StartCoroutine(this.MoveCameraToRoom());
    }
    #endregion
    #region move camera to room
    bool MoveToWorkingRoom(Vector3 goal)
    {
        //limit the movement
        //y
        if (goal.y < 0f)
        {
            goal.y = 0f;
        }
        if (goal.y > DranorelScreen.MaxFromRoom.y)
        {
            goal.y = DranorelScreen.MaxFromRoom.y;
        }

        //x
        if (goal.x < 0f)
        {
            goal.x = 0f;
        }
        if (goal.x > DranorelScreen.MaxFromRoom.x)
        {
            goal.x = DranorelScreen.MaxFromRoom.x;
        }
        
        //local cache
        GameObject cameraObject = CameraCollection.Main.gameObject;
        GameObject bgObject = CameraCollection.Background.gameObject;

        //velocity
        Vector3 velocity = goal - cameraObject.transform.position;
        Vector3 bgMove = goal - cameraObject.transform.position;
        Vector3 buildingParalaxVelocity = goal - cameraObject.transform.position;

        bgMove.z = 0;
        bgMove.x = 0;
        velocity.z = 0;
        // Each frame moves 10 times the remaining offset times deltaTime, so the motion slows as
        // the camera nears the goal. Example: 100 units away at a deltaTime of 0.0167 moves about
        // 16.7 units. It stops once the x and y distance is within 1.1, since 1.1 squared is 1.21.
        // The background follows only on y.
        if (velocity.sqrMagnitude > 1.21f)
        {
            cameraObject.transform.Translate(velocity * 10f * Time.deltaTime);
            bgObject.transform.Translate(bgMove * 10f * Time.deltaTime);

            BackgroundDynamicImage.MoveBuilding(-buildingParalaxVelocity.x * 5f * Time.deltaTime);
        }
        else
        {
            Debug.Log("[RoomManager]: Camera reached to the room complete animation!!");
            return true;
        }
        return false;
    }

    IEnumerator MoveCameraToRoom()
    {
        Debug.Log("[RoomManager] MoveToRoom animation starts!!");

        //avoid out of bound
        Debug.Log("[RoomManager] Room close to working rooms count: " + Rooms.CloseToWorkingRooms.Count);

        // Rooms are handled one at a time. The coroutine pans to a room, spawns the puff and waits
        // for the particle's completion callback before moving on. An empty queue goes straight to
        // the clear, award and re-enable steps.
        for (int i = 0; i < Rooms.CloseToWorkingRooms.Count; ++i)
        {
            //move camera to the room
            bool cameraReached = false;
            isAnimating = true;
            currentRoomAnimated = Rooms.CloseToWorkingRooms[i].GetComponent<RoomController>();

            while (cameraReached == false)
            {
                cameraReached = MoveToWorkingRoom(currentRoomAnimated.Workingspace.transform.position);
                yield return null;
            }

            // The existing comment explains the call, so only the order matters here: it runs
            // after the pan completes and before the particle is spawned.
            CameraController.RefreshBarrier();//refresh barrier cause huge jump over the background

            // spawn particle and call event when particle is at 50%
            GameObject gameObj = (GameObject)GameObject.Instantiate(PuffParticle, Vector3.zero, PuffParticle.transform.rotation);
            ParticleAutoDestroy particleObj = gameObj.GetComponent<ParticleAutoDestroy>();
            // The duration callback at 0.7f switches the room. The completion callback clears
            // isAnimating, which releases the wait loop below.
            particleObj.OnDurationParticle(OnRoomHalfWayComplete, 0.7f);
            particleObj.OnCompleteParticle(OnRoomWorkingComplete);
            gameObj.transform.position = currentRoomAnimated.Workingspace.transform.position + (Vector3.back * 20);//behind building, move to front after we've place it into that room first

            // wait while it animates
            while (isAnimating)
            {
                yield return null;
            }
            currentRoomAnimated = null;
        }
        Debug.Log("[RoomManager] MoveToRoom animation ends!!");
        Rooms.CloseToWorkingRooms.Clear();
        Dranorel.Apps.Game.CheckAward();
        Dranorel.Event.NamedDispatcher.Broadcast(ApplicationEvent.ResponsiveEnable, GameEvent.RequireListener);
        Debug.Log("End of ROOM_BUILD_CHECK!!!");
    }

    /// <summary>
    /// Shared between the coroutine and the particle callbacks. They hold the room being animated
    /// and whether its particle is still running.
    /// </summary>
    bool isAnimating = false;
    RoomController currentRoomAnimated;
    private void OnRoomHalfWayComplete()
    {
        // Assigning TTL to itself reruns the TTL setter. Constructing is refused as a repeat, then
        // _checkTTL runs for today. Queued rooms have reached CreatedDay plus TTL, for example 3 +
        // 2 on day 5, so the room turns Working and RoomAbilityCheck runs.
        currentRoomAnimated.TTL = currentRoomAnimated.TTL;
    }

    private void OnRoomWorkingComplete()
    {
        Debug.Log("Complete room working animation!!");
        isAnimating = false;
    }
    #endregion
}
