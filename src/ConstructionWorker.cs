/*
 * Drives a construction worker that idles, walks back and forth inside its room, and takes turns
 * between a looping work animation and a one-shot rest animation. Update steps this as a state
 * machine. SetSkinType is the set-up call: it picks the skin, places the figure and binds the
 * RoomController that Update polls every frame. As soon as that room reports Working, the worker
 * is despawned. Waits come from the base SetDuration and IsTimeOut pair and visibility from
 * FadeIn. A click can start a greeting coroutine that holds the state until its animation
 * completes.
 */
using UnityEngine;
using System.Collections;

public class ConstructionWorker : IVisualPeople
{
    public enum State
    {
        SPAWN = 0,
        IDLE,
        WONDER,
        WORK,
        GREET,
        REST
    };

    public enum WorkerSkinType
    {
        NONE = -1,
        GENERIC = 0,
        TOTAL
    };
    public enum PatientAnimation
    {
        NormalIdle = 0,
        NormalWalk,
        Working,
        Harlo,
        Rest
    };

    State _currentState;
    WorkerSkinType _workerSkinType;
    /// <summary>
    /// Chooses between WORK and REST each time the walk cycles run out, and both branches flip it
    /// afterwards, so the two take turns. Reset sets it to false, so a reset worker rests first,
    /// while one that has not been reset starts from true and works first.
    /// </summary>
    bool isAnimationWorking = true;
    #region public accessible variables
    public State StartState;
    public int WonderInstance = 1; // determines how many walking cycles
    #endregion

    /// <summary>
    /// Counts the idle stops left before the next work or rest. With WonderInstance 1 the worker
    /// walks, idles once (1 to 0), walks again, then works or rests, and the count goes back to 1.
    /// </summary>
    int _currWonderInstance;

    /// <summary>
    /// Must be assigned through SetSkinType or SetRoomController before Update runs, because Update
    /// reads its Status every frame.
    /// </summary>
    public RoomController _roomController;

    public ConstructionWorker()
    {

    }

    public override void Reset()
    {
        base.Reset();
        _currentState = StartState;
        _currWonderInstance = WonderInstance;       
        isAnimationWorking = false;
    }

    protected override void Start()
    {
       
        base.Start();
        // This is only the starting sight point; IVisualPeople.Update recomputes it from position
        // and facing every frame.
        _lineOfSight.Set(transform.right.x * this.SightRange, transform.position.y, transform.position.z);
        // RequestState ignores a request equal to the current state. When StartState is SPAWN, the
        // default value, nothing happens here and the first Update moves on to IDLE.
        RequestState(this.StartState);
     
    }

    protected override void SetSkeletonSkin()
    {
        // NONE leaves the skeleton's current skin and alpha untouched.
        if (_workerSkinType == WorkerSkinType.NONE)
        {
            return;
        }
        switch (_workerSkinType)
        {
            case WorkerSkinType.GENERIC:
                SkeleAnimation.skeleton.SetSkin("ConstrutionWorker");
            
            break;
        }
        // Reset and Start in the base class call DefaultAnimationSettings right after this, which
        // puts alpha back to 0, so the worker still begins hidden until IDLE fades it in.
        SkeleAnimation.skeleton.A = 1.0f; // set the visibility to 1
    }

    public void SetSkinType(Vector3 pos, ConstructionWorker.WorkerSkinType type, RoomController rc)
    {
        // TOTAL is the count of skins, not a skin, so it falls back to GENERIC. The chosen skin is
        // applied only when SetSkeletonSkin next runs from Reset or Start.
        if (type == WorkerSkinType.TOTAL)
        {
            Debug.LogWarning("Skin counter failure, using generic skin!");
            _workerSkinType = WorkerSkinType.GENERIC;
        }
        else
        {
            _workerSkinType = type;
        }
        SpawnAtLocation(pos);
        this.SetRoomController(rc);
    }

    public override void DefaultAnimationSettings()
    {
        PlayAnimation(PatientAnimation.NormalIdle, true, 1.0f);
        // The worker starts invisible, and FadeIn in the IDLE state raises alpha back to 1.
        SkeleAnimation.skeleton.A = 0.0f; // set the visibility to zero
    }
    protected override void SpawnAtLocation(Vector3 pos)
    {
        // Only x and y are taken from pos; the current z is kept.
        this.transform.position = new Vector3(pos.x, pos.y, transform.position.z);

    }

    public void SetRoomController(RoomController rc)
    {
        this._roomController = rc;
    }

    public void RequestState(State requestState)
    {
        if (_currentState == requestState) // do not transit to the same state!
        {
            return;
        }
        _currentState = requestState;
        // Every real transition re-reads _currentRoom from the position, so the edges
        // ReachMaxMinRoom tests follow the worker.
        GetCurrentRoomData();
    }

    public void PlayAnimation(PatientAnimation animationState, bool loop, float timeScale)
    {
        SkeleAnimation.timeScale = timeScale;
        string animationName = string.Empty;

        if (animationState == PatientAnimation.NormalWalk)
        {
            if (MyGender == Gender.Male)
            {
                animationName = "NormalWalk001";
            }
            else
            {
                animationName = "NormalWalk002";
            }
        }
        else if (animationState == PatientAnimation.NormalIdle)
        {
            // Picks Idle1 or Idle2 at random.
            animationName = GetRandomAnimation("Idle", 2);
        }
        else if (animationState == PatientAnimation.Working)
        {
            animationName = "Working1";
        }
        else if (animationState == PatientAnimation.Harlo)
        {
            animationName = "Harlo";
        }

        else if (animationState == PatientAnimation.Rest)
        {
            animationName = "Rest";
        }
        SkeleAnimation.state.SetAnimation(animationName, loop);
    }

    protected virtual string FeederFeedBack()
    {
        return "I'm a construction worker!";
    }

    protected override void FeedBackOnClick()
    {
      
        // Greeting is allowed only in SPAWN, IDLE and WONDER; clicks during a greet, work or rest
        // are ignored.
        if (_currentState != State.GREET && _currentState != State.WORK && _currentState != State.REST)
        {
            StartCoroutine(GreetAnimation());
            Dranorel.Apps.Feed.DisplayFeed(FeederFeedBack(), Feeder.Type.INFORMATION);
        }
    }

    IEnumerator GreetAnimation()
    {
        PlayAnimation(PatientAnimation.Harlo, false, 1.0f);
        // Assigned directly rather than through RequestState, so the room is not re-read. Update
        // has no GREET case, so the state machine pauses until this coroutine ends.
        _currentState = State.GREET;

        // Polls once per frame until the non-looping greet animation finishes.
        while (!SkeleAnimation.state.IsComplete())
        {
            yield return null;
        }

        Debug.Log("[Nurse] Greet Hello finished!");
        RequestState(State.IDLE);
        SetDuration(1.0f);
    }

    public override void Update()
    {
        
        base.Update();
        // Once the room reports Working, the worker is despawned and this frame's state step is
        // skipped.
        if (_roomController.Status == RoomController.State.Working)
        {
            Dranorel.Apps.Game.DeSpawnObject(this.gameObject);
            return;
        }

        switch (_currentState)
        {
            case State.SPAWN:
                // SPAWN lasts a single frame; the 2 to 3 second duration set here is the IDLE
                // wait.
                RequestState(State.IDLE);
                SetDuration(2.0f, 3.0f);
                break;

            case State.IDLE:
                FadeIn(0.025f, 0.1f);
                if (IsTimeOut())
                {
                    RequestState(State.WONDER);
                    PlayAnimation(PatientAnimation.NormalWalk, loop: true, timeScale: 1.0f);
                    SetDuration(3.0f, 6.0f);
                }
                break;

            case State.WONDER:
                // Walks while the sight point is inside the room and turns around when it reaches
                // either edge.
                if (ReachMaxMinRoom(_lineOfSight) == false)
                {
                    CharacterMotor.BlindMove();
                }
                else
                {
                    CharacterMotor.Flip();
                }

                if (IsTimeOut())
                {
                    // Example with WonderInstance 2: timeouts at counts 2 and 1 send the worker to
                    // IDLE, and the third timeout, at 0, starts work or rest.
                    if (_currWonderInstance <= 0)
                    {
                        if (isAnimationWorking == true)
                        {
                            RequestState(State.WORK);
                            PlayAnimation(PatientAnimation.Working, loop: true, timeScale: 1.0f);
                            SetDuration(1.0f, 2.0f);
                        }
                        else
                        {
                            StartCoroutine(RestAnimation());
                        }

                        // Refilled for the next walk cycle, whichever of work or rest was chosen.
                        _currWonderInstance = WonderInstance;
                    }
                    else
                    {
                        RequestState(State.IDLE);
                        SetDuration(2.0f, 2.0f);
                        _currWonderInstance--;
                        PlayAnimation(PatientAnimation.NormalIdle, loop: true, timeScale: 1.0f);
                    }
                }
                break;

            case State.WORK:
                if (IsTimeOut())
                {
                    // Flipped here so the next cycle rests instead of working.
                    isAnimationWorking = !isAnimationWorking;
                    RequestState(State.WONDER);
                    SetDuration(2.0f, 3.0f);
                    PlayAnimation(PatientAnimation.NormalWalk, loop: true, timeScale: 1.0f);
                }
                break;

            case State.REST:
                // Nothing to step here; RestAnimation moves the worker out of REST when its
                // animation completes.
                break;
        }
    } // Update()

    IEnumerator RestAnimation()
    {
        // The rest animation plays once at 0.7 speed. The coroutine then returns the worker to
        // walking and flips the flag so the next cycle works.
        RequestState(State.REST);
        PlayAnimation(PatientAnimation.Rest, false, 0.7f);

        while (!SkeleAnimation.state.IsComplete())
        {
            yield return null;
        }

        RequestState(State.WONDER);
        SetDuration(2.0f, 3.0f);
        PlayAnimation(PatientAnimation.NormalWalk, loop: true, timeScale: 1.0f);
        isAnimationWorking = !isAnimationWorking;
    }

    void GameStateChange(Games.State.Type type)
    {
        if (type == Games.State.Type.ROOM_BUILD_CHECK)
        {
            // The day compared is CreatedDay plus TTL; for example 5 plus 3 gives 8, and the check
            // passes from day 8 on.
            int constructionTime = _roomController.CreatedDay + _roomController.TTL;
            int currentDay = Dranorel.WTimer.DaysTicked;
            if (currentDay >= constructionTime)
            {
            }
        }
    }

} // ConstructionWorker
