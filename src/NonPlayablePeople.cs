/*
 * Drives a staff character that is not a patient. Its skin type sets the Spine skin, the gender
 * and the line shown when it is tapped. Update runs a loop of idling, wandering inside the room
 * and walking to the room door. Start places the character in a random room, and the SPAWN state
 * turns straight into IDLE. After WonderInstance idle pauses, the next wander ends at the door,
 * where the character fades out, reappears in another random room and idles again. A tap starts a
 * greeting coroutine that holds the GREET state until the greeting animation finishes.
 */
using UnityEngine;
using System.Collections;

public class NonPlayablePeople: IVisualPeople
{
    public enum SkinType
    {
        FEMALE_NURSE = 1,
        MALE_NURSE,
        GUARD,
        CLEANER,
        FEMALE_NURSE2,
        MALE_NURSE2,
        TOTAL,
    };

    public enum State
    {
        SPAWN = 0,
        IDLE,
        WONDER,
        GO_TO_DOOR,
        GREET,
    };

    public enum PatientAnimation
    {
        NormalIdle,
        NormalWalk,
        Harlo,
    };

    private SkinType _skinType;

    /// <summary>
    /// Changed through RequestState, except by the greeting coroutine, which writes GREET directly.
    /// </summary>
    protected State _currentState = State.SPAWN;

    public State StartState = State.SPAWN;
    public float WonderRange = 3f;
    /// <summary>
    /// Number of IDLE to WONDER rounds before heading to the door, in the first room as in the
    /// next.
    /// </summary>
    public int WonderInstance = 3;

    private Vector3 _doorPos;
    /// <summary>
    /// Counts down from WonderInstance. With 3, the character wanders four times with three idle
    /// pauses between, then heads to the door and the count goes back to 3.
    /// </summary>
    private int _currWonderInstance;

    private string _feedback;

    protected override void Start()
    {
        base.Start();

        SpawnAtLocation(Vector3.zero);
        _currWonderInstance = WonderInstance;

        // The line of sight's x is transform.right.x times SightRange; WONDER passes it to
        // ReachMaxMinRoom to decide when to turn.
        _lineOfSight.Set(transform.right.x * SightRange, transform.position.y, transform.position.z);

        // _currentState starts at SPAWN, so a StartState of SPAWN does nothing here, and the SPAWN
        // branch of Update makes the first transition.
        RequestState(StartState);
    }

    public void RequestState(State requestState)
    {
        // Requesting the current state does nothing, so GetCurrentRoomData runs only on a real
        // transition.
        if (_currentState == requestState)
        {
            return;
        }

        _currentState = requestState;

        GetCurrentRoomData();
    }

    /// <summary>
    /// The argument is ignored; the position comes from a random room at the current depth.
    /// </summary>
    protected override void SpawnAtLocation(Vector3 pos)
    {
        transform.position = GetRandomRoom(transform.position.z);
    }

    public void SetSkinType(SkinType skinType)
    {
        _skinType = skinType;
    }

    protected override void SetSkeletonSkin()
    {
        // The default branch covers the unset value 0 (no SkinType has value 0) and TOTAL, and
        // treats both as the first female nurse skin.
        switch (_skinType)
        {
            case SkinType.FEMALE_NURSE:
                SkeleAnimation.skeleton.SetSkin("NurseFemaleA");
                MyGender = Gender.Female;
                _feedback = "Hi, I'm a Nurse";
                break;
            case SkinType.MALE_NURSE:
                SkeleAnimation.skeleton.SetSkin("NurseMaleA");
                MyGender = Gender.Male;
                _feedback = "Hi, I'm a Nurse";
                break;
            case SkinType.GUARD:
                SkeleAnimation.skeleton.SetSkin("Security");
                MyGender = Gender.Male;
                _feedback = "Hi, I'm a Security";
                break;
            case SkinType.CLEANER:
                SkeleAnimation.skeleton.SetSkin("Cleaner");
                MyGender = Gender.Female;
                _feedback = "Hi, I'm a Cleaner";
                break;
            case SkinType.FEMALE_NURSE2:
                SkeleAnimation.skeleton.SetSkin("NurseFemaleB");
                MyGender = Gender.Female;
                _feedback = "Hi, I'm a Nurse";
                break;
            case SkinType.MALE_NURSE2:
                SkeleAnimation.skeleton.SetSkin("NurseMaleB");
                MyGender = Gender.Male;
                _feedback = "Hi, I'm a Nurse";
                break;
            default:
                SkeleAnimation.skeleton.SetSkin("NurseFemaleA");
                MyGender = Gender.Female;
                _feedback = "Hi, I'm a Nurse";
                break;
        }

        // Runs after SetSkin so that slot attachments match the new skin.
        SkeleAnimation.skeleton.SetSlotsToSetupPose();
    }

    public override void DefaultAnimationSettings()
    {
        PlayAnimation(PatientAnimation.NormalIdle, true, 1f);
        SkeleAnimation.skeleton.A = 0f;
    }

    public void PlayAnimation(PatientAnimation animationState, bool loop, float timeScale)
    {
        SkeleAnimation.timeScale = timeScale;

        string animation = string.Empty;

        switch (animationState)
        {
            case PatientAnimation.NormalWalk:
                // Only MyGender picks the walk, so all staff of one gender share it.
                if (MyGender == Gender.Male)
                {
                    animation = "NormalWalk001";
                }
                else
                {
                    animation = "NormalWalk002";
                }
                break;

            case PatientAnimation.NormalIdle:
                // Each staff type draws from its own idle set through GetRandomAnimation, using
                // the count given.
                if (_skinType == SkinType.FEMALE_NURSE || _skinType == SkinType.FEMALE_NURSE2)
                {
                    animation = GetRandomAnimation("SpecialIdleNurse", 3);
                }
                else if (_skinType == SkinType.MALE_NURSE || _skinType == SkinType.MALE_NURSE2)
                {
                    // The integer Random.Range excludes its upper bound, so shuffle is 0 or 1.
                    // This gives an even split between a random male nurse idle and the fixed
                    // SpecialIdleNurse2.
                    int shuffle = Random.Range(0, 2);
                    if (shuffle == 0)
                    {
                        animation = GetRandomAnimation("SpecialIdleMaleNurse", 2);
                    }
                    else
                    {
                        animation = "SpecialIdleNurse2";
                    }
                }
                else if (_skinType == SkinType.GUARD)
                {
                    animation = GetRandomAnimation("SpecialIdleSecurity", 4);
                }
                else if (_skinType == SkinType.CLEANER)
                {
                    animation = GetRandomAnimation("SpecialIdleCleaner", 2);
                }
                break;

            case PatientAnimation.Harlo:
                    animation = "Harlo";
                break;
        }

        SkeleAnimation.state.SetAnimation(animation, loop);
    }

    /// <summary>
    /// Virtual so a subclass can change the tapped text. By default it returns the line chosen in
    /// SetSkeletonSkin.
    /// </summary>
    virtual protected string FeederFeedBack()
    {
        return _feedback;
    }

    protected override void FeedBackOnClick()
    {
        // Taps are ignored while already greeting or heading to the door, so greetings do not
        // stack and the door walk is not cut short.
        if (_currentState != State.GREET && _currentState != State.GO_TO_DOOR)
        {
            StartCoroutine(GreetAnimation());
            Dranorel.Apps.Feed.DisplayFeed(FeederFeedBack(), Feeder.Type.INFORMATION);
        }
    }

    IEnumerator GreetAnimation()
    {
        PlayAnimation(PatientAnimation.Harlo, false, 1);

        // Set directly rather than through RequestState, so the room data is not re-read for the
        // greeting.
        _currentState = State.GREET;

        // Polls once per frame until the non-looping Harlo clip completes.
        while (SkeleAnimation.state.IsComplete() == false)
        {
            yield return null;
        }

        Debug.Log("[Nurse] Greet Hello finished!");

        // Returns to IDLE with a one-second timer, so wandering resumes soon after. The wander
        // count is unchanged.
        RequestState(State.IDLE);

        SetDuration(1f);
    }

    public override void Update()
    {
        base.Update();

        switch(_currentState)
        {
            case State.SPAWN:
                RequestState(State.IDLE);
                SetDuration(2f, 3f);
                break;

            case State.IDLE:
                // Fades in every frame while idle, undoing the fade-out that ended the last door
                // walk.
                FadeIn(0.025f, 0.1f);

                if (IsTimeOut())
                {
                    RequestState(State.WONDER);
                    PlayAnimation(PatientAnimation.NormalWalk, true, 1);
                    SetDuration(4f, 6f);
                }

                break;

            case State.WONDER:
                // Walks in the facing direction until the line of sight reaches a room bound, then
                // turns around.
                if (!ReachMaxMinRoom(_lineOfSight))
                {
                    CharacterMotor.BlindMove();
                }
                else
                {
                    CharacterMotor.Flip();
                }


                if (IsTimeOut())
                {
                    // Count used up: head for this room's door and reset the count for the next
                    // room.
                    if (_currWonderInstance <= 0)
                    {
                        RequestState(State.GO_TO_DOOR);

                        _currWonderInstance = WonderInstance;

                        _doorPos = _currentRoom.GetRoomDoor(transform.position.z);
                    }
                    else
                    {
                        RequestState(State.IDLE);
                        SetDuration(2f, 3f);
                        _currWonderInstance--;
                        PlayAnimation(PatientAnimation.NormalIdle, true, 1);
                    }
                }

                break;

            case State.GO_TO_DOOR:
                Vector3 direction = _doorPos - transform.position;

                // Compares the full 3D squared distance with the motor's squared stop distance,
                // though MoveWithDir itself uses only the x gap.
                if (direction.sqrMagnitude > CharacterMotor.MinimumDistGoal)
                {
                    CharacterMotor.MoveWithDir(_doorPos);
                }
                else
                {
                    FadeOut(0.025f, 0.1f);

                    // Teleports only once nearly transparent, so the jump to another room is not
                    // seen.
                    if (ColorAlpha <= 0.1f)
                    {
                        transform.position = GetRandomRoom(_currentRoom, transform.position.z);
                        RequestState(State.IDLE);
                        PlayAnimation(PatientAnimation.NormalIdle, true, 1);
                    }
                }
                break;
        }
    }
}
