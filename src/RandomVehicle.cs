/*
 * Runs a background car that makes random trips across the road during the day. Start moves it
 * past the right goal and hides it. Each start-of-day reactivates it, recomputes borders, and
 * either starts MoveVehicle or only refreshes the goal of a trip already under way. MoveVehicle
 * repeats trips with a new skin and direction and waits TrafficDelay between them. After end of
 * day the current trip finishes, the loop stops and the car is hidden. Room-build events recompute
 * borders and the goal mid-trip.
 */
using Games;
using UnityEngine;
using Dranorel;

public class RandomVehicle : IVisualObj
{
    public enum VehicleAnimation
    {
        NormalDriving
    }

    public enum SkinType
    {
        BlueSportCar,
        Bus,
        FourWheelBlack,
        FourWheelRed,
        LightYellowTaxi,
        PurpleMiniCooper,
        RedSportCar,
        SilverSportCar,
        WhiteMiniCooper,
        YellowTaxi,

        // This is to get random
        TOTAL
    }

    public enum ChosenGoal
    {
        NONE,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// NONE means no trip is in progress; GameStateChanged and NewRoomBuild use it to choose
    /// between starting a trip and refreshing the current goal.
    /// </summary>
    public ChosenGoal VehicleChosenGoal;
    public SkinType VehicleSkinType;
    
    private bool _theDayStarted;
    private Vector3 currentGoal;

    private bool _isAbleToMove;
    /// <summary>
    /// Stops a second MoveVehicle from running when one is already active.
    /// </summary>
    private bool _isRunningCoroutine;

    
	/// <summary>
	/// Seconds the car waits at its new starting side before the next trip.
	/// </summary>
	public float TrafficDelay = 2f;

    //
    // Methods
    //
    #region Extended Methods from Behaviour

    protected override void Awake()
    {
        base.Awake();

        State.AddChangeState(GameStateChanged);
        // The right border follows the road length, so this event triggers a goal refresh.
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.UpdateMaxRoadLength, NewRoomBuild);
    }

    protected override void OnDestroy()
    {
        State.RemoveChangeState(GameStateChanged);
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.UpdateMaxRoadLength, NewRoomBuild);
    }

    protected override void Start()
    {
        base.Start();
        
        SetBorderPoints();
        transform.position = GetRightGoal();

        // GameStateChanged stays subscribed while the object is inactive, so the next start-of-day
        // can show it again.
        gameObject.SetActive(false);
    }

    #endregion

    void NewRoomBuild()
    {
        if (VehicleChosenGoal != ChosenGoal.NONE)
        {
            UpdateGoal(updateBorderPoint: true);
        }
    }

    SkinType GetRandomSkinType()
    {
        // The integer Range excludes TOTAL, so one of the ten skins is picked; Init then builds
        // names such as "BgBus".
        var randomSkin = UnityEngine.Random.Range(0, (int)SkinType.TOTAL); 
        return (SkinType) randomSkin;
    }

    void Init()
    {
        // Init the skin and settings
        VehicleSkinType = GetRandomSkinType();
        SetSkeletonSkin("Bg" + VehicleSkinType.ToString());
        DefaultAnimationSettings();
    }

    #region IAnimatedObj Override Methods

    protected override void DefaultAnimationSettings()
    {
        PlayAnimation(VehicleAnimation.NormalDriving, true, 1);
        base.DefaultAnimationSettings();
    }

    public void PlayAnimation(VehicleAnimation animationState, 
        bool loop, 
        float timeScale)
    {
        SkeleAnimation.timeScale = timeScale;
        switch (animationState)
        {
            case VehicleAnimation.NormalDriving:
                SkeleAnimation.state.SetAnimation("BGAnimNormalDriving", loop);
                break;
        }
    }

    #endregion

    Vector3 GetLeftGoal()
    {
        return _leftEndBorder + 
            Vector3.left * 
            collider.bounds.size.x;
    }

    Vector3 GetRightGoal()
    {
        return _rightEndBorder + Vector3.right * collider.bounds.size.x;
    }

    public void GameStateChanged(State.Type state)
    {
        if (State.IsStartOfDay)
        {
            // Activation comes before StartCoroutine, because Unity cannot start a coroutine on an
            // inactive object.
            if (!gameObject.activeSelf) {
                gameObject.SetActive(true);
            }

            SetBorderPoints();
            _isAbleToMove = true;

            if (VehicleChosenGoal == ChosenGoal.NONE)
            {
                StartCoroutine(MoveVehicle());
            }
            else
            {
                // The borders were refreshed just above, so only the goal is recomputed and the
                // trip continues.
                UpdateGoal(updateBorderPoint: false);
            }
        }

        if (State.IsEndOfDay)
        {
            // Movement does not stop here; MoveVehicle checks the flag only after the current trip
            // ends.
            _isAbleToMove = false;
        }
    }

    // Will update if current one is not available
    void UpdateGoal(bool updateBorderPoint = false) {
        
        if (updateBorderPoint) {
            SetBorderPoints();
        }

        // Every value other than LEFT, including NONE, selects the right goal.
        if (VehicleChosenGoal == ChosenGoal.LEFT)
        {
            currentGoal = GetLeftGoal();
        }
        else
        {
            currentGoal = GetRightGoal();
        }
    }

    void PrepareNextTrip()
    {
        // Init new skin for the vehicle
        Init();

        var tripResult = Random.Range(0, 2);

        // A result of 1 sends the car from right to left, and 0 from left to right.
        if (tripResult == 1)
        {
            transform.position = GetRightGoal();
            currentGoal = GetLeftGoal();
            VehicleChosenGoal = ChosenGoal.LEFT;
        }
        else if (tripResult == 0)
        {
            transform.position = GetLeftGoal();
            currentGoal = GetRightGoal();
            VehicleChosenGoal = ChosenGoal.RIGHT;
        }

    }

    System.Collections.IEnumerator MoveVehicle()
    {

        if (_isRunningCoroutine) yield break;

        _isRunningCoroutine = true;
        PrepareNextTrip();

        while (true)
        {
            // Move vehicle towards the goal
            while (_motor.MoveWithDirBool(currentGoal))
            {
                // Waits one frame per step while MoveWithDirBool returns true, which is taken to
                // mean the car has not arrived yet.
                yield return null;
            }

            // If able to move is true, prepare next trip
            // Otherwise, break
            if (_isAbleToMove)
            {
                PrepareNextTrip();
                // The next trip's start position is already set, so the car waits at that side for
                // TrafficDelay seconds.
                yield return new WaitForSeconds(TrafficDelay);
            }
            else
            {
                break;
            }
        }

        // Resetting to NONE makes the next start-of-day start a new coroutine instead of only
        // updating the goal.
        VehicleChosenGoal = ChosenGoal.NONE;
        PlayAnimation(VehicleAnimation.NormalDriving, false, 1);
        Debug.LogWarning("[RANDOM_VEHICLE] NO TRIP ALLOWED, for now....");
        _isRunningCoroutine = false;
        // Hides the car until the next start-of-day activates it.
        gameObject.SetActive(false);
    }
}
