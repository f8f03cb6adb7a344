/*
 * Drives a background ambulance across the road in step with the game's day states. When the day
 * starts, GameStateChanged computes the road borders and runs StartDriving, a per-frame state
 * machine. Its first leg heads left. After that it either makes random trips gated by a tick
 * countdown that UpdateOnTick lowers, or, when ManiaWillOccur is set, plays sirens and waits for
 * ManiaStart before a faster trip that sets Apps.Game.ExecuteMania. The SUMMARY state switches to
 * EndDay, which ends that loop, and StopDriving brings the ambulance back to the point recorded in
 * Start.
 */
using Games;
using UnityEngine;
using Dranorel;

public class Ambulance : IVisualObj
{

    public enum AmbulanceAnimation
    {
        NormalDriving,

        EmergencyDriving

    }

    public enum AmbulanceState
    {
        StartDay,

        InNormalDiagnose,

        InManiaEvent,

        EndDay
    }
    
    /// <summary>
    /// Selects the branch StartDriving runs each frame; EndDay is the only value that ends that
    /// loop, and StopDriving keeps moving only while the state stays EndDay.
    /// </summary>
    private AmbulanceState _ambulanceState;
    /// <summary>
    /// Stops a second StartDriving coroutine from being started if start-of-day is reported again
    /// in the same day; SUMMARY clears it.
    /// </summary>
    private bool _dayStartedOnce;
    public int MinTickLeftBeforeDayEnd = 10;
    /// <summary>
    /// Number of UpdateOnTick calls that must pass after a trip ends before the next normal trip
    /// starts.
    /// </summary>
    public int MinTickDelay = 4;
    /// <summary>
    /// Overwritten in Start with the scene position, which StopDriving later drives back to.
    /// </summary>
    public Vector3 _spawnPoint;
    /// <summary>
    /// Both flags are public; this class only clears them, after the mania trip reaches its goal,
    /// and the mania trip does not start until ManiaStart is true.
    /// </summary>
    public bool ManiaStart;
    public bool ManiaWillOccur;

    protected int _currentTickDelay;
    private int _maxValidTickToTravel;

    //
    // Public Methods of Behaviour
    //
    #region Extented Methods from Behaviour

    protected override void Awake()
    {
        // Set States
        base.Awake();
        // Subscribing in Awake lets the ambulance hear state changes that arrive before Start;
        // OnDestroy removes the same handler.
        State.AddChangeState(GameStateChanged);
    }

    protected override void OnDestroy()
    {
        State.RemoveChangeState(GameStateChanged);
    }

    protected override void Start()
    {
        base.Start();
        // Captured before any trip can teleport the object through GetRandomTrip.
        _spawnPoint = transform.position;
        Init();
    }

    private void Init()
    {
        SetSkeletonSkin("BgAmbulance");

        DefaultAnimationSettings();

        // The float day length is truncated before subtracting, e.g. 120.7 seconds gives 120 - 10
        // = 110.
        _maxValidTickToTravel = (int) WTimer.DayInSeconds - MinTickLeftBeforeDayEnd;
    }

    protected override void DefaultAnimationSettings()
    {
        PlayAnimation(AmbulanceAnimation.NormalDriving, false, 1);
        base.DefaultAnimationSettings();
    }

    #endregion

    public void PlayAnimation(AmbulanceAnimation animationState, bool loop, float timeScale)
    {
        SkeleAnimation.timeScale = timeScale;
        switch (animationState)
        {
            case AmbulanceAnimation.NormalDriving:
                SkeleAnimation.state.SetAnimation("BGAnimNormalDriving", loop);
                break;

            case AmbulanceAnimation.EmergencyDriving:
                SkeleAnimation.state.SetAnimation("BGAnimEmergencyDriving", loop);
                break;
        }
    }

    Vector3 GetLeftGoal()
    {
        // One collider width past the left border, so the whole body is off-view; valid only after
        // SetBorderPoints has run.
        return _leftEndBorder + Vector3.left * collider.bounds.size.x;
    }

    Vector3 GetRightGoal()
    {
        return _rightEndBorder + Vector3.right * collider.bounds.size.x;
    }

    Vector3 GetRandomTrip()
    {
        // The integer Range excludes its maximum, so the result is 0 or 1 with equal chance; the
        // ambulance is teleported to one side and the opposite side is returned as the goal.
        var tripResult = Random.Range(0, 2);

        if (tripResult == 0)
        {
            transform.position = GetRightGoal();
            return GetLeftGoal();
        }

        transform.position = GetLeftGoal();
        return GetRightGoal();
    }

    System.Collections.IEnumerator StartDriving()
    {
        Debug.Log("Started START_DRIVING coroutine!");
        var goal = GetLeftGoal();

        // The countdown only decreases once the state leaves StartDay, so the first normal trip
        // waits MinTickDelay ticks after arrival.
        _currentTickDelay = MinTickDelay;
        // Ensures GetRandomTrip runs once per trip; calling it every frame would keep teleporting
        // the ambulance back to its start.
        var setGoal = false;

        // Start anim
        PlayAnimation(AmbulanceAnimation.NormalDriving, true, 1);

        // While end of day not triggered yet
        while (_ambulanceState != AmbulanceState.EndDay)
        {
            switch (_ambulanceState)
            {
                case AmbulanceState.StartDay:
                    _motor.MoveWithDir(goal);

                    if (IsReach(goal))
                    {
                        Debug.Log("ManiaWillOccur: " + ManiaWillOccur);
                        if (!ManiaWillOccur)
                        {
                            // Proceed to tick delay mechanism
                            _ambulanceState = AmbulanceState.InNormalDiagnose;
                        }
                        else
                        {
                            _ambulanceState = AmbulanceState.InManiaEvent;

                            // Animate sirens
                            PlayAnimation(AmbulanceAnimation.EmergencyDriving, true, 1);
                        }
                    }
                    break;

                case AmbulanceState.InNormalDiagnose:
                    // For example, with MinTickDelay 4 the ambulance waits four ticks after
                    // arriving; ticks that pass during the mania state also count down.
                    if (_currentTickDelay <= 0)
                    {
                        if (!setGoal)
                        {
                            goal = GetRandomTrip();
                            setGoal = true;
                        }

                        _motor.MoveWithDir(goal);
                        if (IsReach(goal))
                        {
                            _currentTickDelay = MinTickDelay;
                            setGoal = false;
                        }
                    }
                    break;

                case AmbulanceState.InManiaEvent:
                    if (ManiaStart)
                    {
                        if (!setGoal)
                        {
                            goal = GetRandomTrip();
                            setGoal = true;

                            SfxManager.PlaySfx(SfxManager.SfxName.sfx_emergency_on, false);
                        }

                        // Arrival is checked before this frame's move, so the mania trip ends one
                        // frame after the goal is reached.
                        if (IsReach(goal))
                        {
                            ManiaStart = false;
                            ManiaWillOccur = false;

                            // Executing mania here
                            Dranorel.Apps.Game.ExecuteMania = true;

                            _ambulanceState = AmbulanceState.InNormalDiagnose;
                            PlayAnimation(AmbulanceAnimation.NormalDriving, true, 1);
                        }
                        _motor.MoveWithDir(goal, 1.5f);
                    }
                    break;
            }

            yield return null;
        }

        Debug.Log("Stop START_DRIVING coroutine!");
    }

    System.Collections.IEnumerator StopDriving()
    {
        Debug.Log("Started STOP_DRIVING coroutine!");

        // Start anim
        PlayAnimation(AmbulanceAnimation.NormalDriving, true, 1);

        // The loop also ends if a new day moves the state away from EndDay, which lets a fresh
        // StartDriving take over.
        while (!IsReach(_spawnPoint) && _ambulanceState == AmbulanceState.EndDay)
        {
            _motor.MoveWithDir(_spawnPoint);
            yield return null;
        }

        // The final non-looping animation plays only when the trip home finished while it was
        // still end of day.
        if (_ambulanceState == AmbulanceState.EndDay)
        {
            PlayAnimation(AmbulanceAnimation.NormalDriving, false, 1);
        }

        Debug.Log("Stop STOP_DRIVING coroutine!");
    }

    public void GameStateChanged(State.Type state)
    {
        // Tests State.IsStartOfDay instead of the passed state; the flag stops repeated
        // start-of-day reports from restarting the drive.
        if (State.IsStartOfDay && !_dayStartedOnce)
        {
            SetBorderPoints();

            _dayStartedOnce = true;
            _ambulanceState = AmbulanceState.StartDay;

            // Main Thread will run on this coroutine
            StartCoroutine(StartDriving());
        }
        else if (state == State.Type.SUMMARY)
        {
            _dayStartedOnce = false;
            _ambulanceState = AmbulanceState.EndDay;

            StartCoroutine(StopDriving());
        }
    }

    public override void UpdateOnTick(int no_of_tick_so_far)
    {
        // Ticks during the first leg are ignored, so the countdown starts only after that leg
        // ends.
        if (_ambulanceState == AmbulanceState.StartDay) return;
        _currentTickDelay--;
    }
}
