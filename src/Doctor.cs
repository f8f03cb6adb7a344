/*
 * Drives the player's doctor. It walks in from the hospital entrance, then repeatedly idles and
 * strolls inside a room before walking to the door, fading out and reappearing at the door of
 * another working room. Teleport places the doctor beside a patient and parks it in TELEPORT, a
 * state Update never leaves. It moves on only through a greet click or an outside call to
 * RequestState or the CurrentState setter. Gender and the player name are read from
 * Dranorel.Configure.
 */
using UnityEngine;
using System.Collections;

public class Doctor : IPeople
{
    public enum State
    {
        SPAWN = 0,
        IDLE,
        WONDER,
        GO_TO_DOOR,
        TELEPORT,
        GREET
    };

    public enum PatientAnimation
    {
        NormalWalk = 0,
        NormalIdle,
        Harlo
    };

    State _currentState;
    /// <summary>
    /// The door target for GO_TO_DOOR, fixed at the moment that state is entered.
    /// </summary>
    Vector3 _doorPos;

    #region public accessible variables
    public State StartState;
    public float WonderRange = 3.0f;
    public int WonderInstance = 3; // determines how many walking cycles
    #endregion
    /// <summary>
    /// Idle stops left before heading to the door; it goes back to WonderInstance each time the
    /// doctor leaves for the door.
    /// </summary>
    int _currWonderInstance;

    public Doctor ()
    {

    }

    public override void Reset()
    {
        base.Reset();
        _currentState = StartState;
        _currWonderInstance = WonderInstance;
        // Puts the doctor back on the visible walk animation.
        DefaultAnimationSettings();
    }

    protected override void Start()
    {
        base.Start();
        // The stored int is cast straight to Gender, so 0 is Female and 1 is Male.
        this.MyGender = (Gender)Dranorel.Configure.GetInt("Character.Gender");
        _currentState = StartState;
        _currWonderInstance = WonderInstance;
        _lineOfSight.Set(transform.right.x * this.SightRange, transform.position.y, transform.position.z);
        DefaultAnimationSettings();

        // Any value other than Male, including TOTAL or an out-of-range number, gets the female
        // skin.
        switch (MyGender)
        {
            case Gender.Male:
                SkeleAnimation.skeleton.SetSkin("DoctorMale");
            break;
            case Gender.Female:
            default:
                SkeleAnimation.skeleton.SetSkin("DoctorFemale");
            break;
        }
        // Needed after a skin swap so that slot draw order returns to the skeleton's setup pose.
        SkeleAnimation.skeleton.SetSlotsToSetupPose(); // reset slots orders
    }

    public Doctor.State CurrentState
    {
        get { return _currentState; }
        // The setter bypasses RequestState, so it does not re-read _currentRoom.
        set { _currentState = value; }
    }

    public void RequestState(State requestState)
    {
        if (_currentState == requestState) // do not transit to the same state!
        {
            return;
        }
        _currentState = requestState;
        GetCurrentRoomData();
    }

    public override void DefaultAnimationSettings()
    {
        PlayAnimation(PatientAnimation.NormalWalk, true, 1.0f);
        // Unlike the construction worker, the doctor starts fully visible.
        SkeleAnimation.skeleton.A = 1.0f; // set the visibility to 1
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
            animationName = GetRandomAnimation("Idle", 2);
        }
        else if (animationState == PatientAnimation.Harlo)
        {
            animationName = "Harlo";
        }
        SkeleAnimation.state.SetAnimation(animationName, loop);
    }

    public void Teleport(GameObject patientTarget)
    {
        Patient patient = patientTarget.GetComponent<Patient>();
        PlayAnimation(PatientAnimation.NormalIdle, true, 1.0f);

        // NOTE: Teleportation Magic! we want the doctor to get to the room fast, pls increase the dist to add room
        float sideDist = 4f;
        Vector3 newPos = new Vector3();
        newPos = patientTarget.transform.position + (Vector3.left * sideDist); // move to the left first

        // The patient's room must be set before ReachMaxMinRoom, which tests against _currentRoom.
        // If the left spot is at or past either room edge, the right side is used. Example: a
        // patient at x 10 in a room spanning 7 to 20 gives 6, which is outside, so the doctor goes
        // to 14.
        _currentRoom = patient.CurrentRoom;
        if (ReachMaxMinRoom(newPos) == true)
        {
            newPos = patientTarget.transform.position + (Vector3.right * sideDist);
        }
        this.transform.position = newPos;
        // Local z is forced to -1 after placement, replacing the z taken from the patient.
        this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1.0f);
        // RequestState re-reads the room from the new position. ForceReveal then shows the doctor
        // at once and stops any running fade, because both fade loops exit once the fading flag is
        // cleared.
        RequestState(State.TELEPORT);
        ForceReveal();
        CharacterMotor.RotateFacing(patientTarget.transform.position);
        patient.CharacterMotor.RotateFacing(this.transform.position);
    }

    public override void Update()
    {
        // The doctor does not call base.Update, so the sight point is refreshed here each frame.
        UpdateLineOfSight();
        switch (_currentState)
        {
            case State.SPAWN:
                // Walks blindly until the collider's lower corner reaches the hospital entrance.
                if (ReachDoorHospitalEntrance() == true)
                {
                    // RequestState runs first so that GetCurrentRoomData updates _currentRoom
                    // before its door is read.
                    RequestState(State.GO_TO_DOOR);
                    _doorPos = _currentRoom.GetRoomDoor(transform.position.z);
                    SetDuration(2.0f, 3.0f);
                }
                else
                {
                    CharacterMotor.BlindMove();
                }
                break;

            case State.IDLE:
                FadeIn(0.025f, 0.1f);
                if(IsTimeOut())
                {
                    RequestState(State.WONDER);
                    PlayAnimation(PatientAnimation.NormalWalk, loop: true, timeScale: 1.0f);
                    SetDuration(4.0f, 6.0f);
                }
                break;

            case State.WONDER:
                if (ReachMaxMinRoom(_lineOfSight) == false)
                {
                    CharacterMotor.BlindMove();
                }
                else
                {
                    CharacterMotor.Flip();
                }

                if(IsTimeOut())
                {
                    // When the stops run out the doctor heads for the door, still using the walk
                    // animation started for WONDER.
                    if (_currWonderInstance <= 0)
                    {
                        RequestState(State.GO_TO_DOOR);
                        _currWonderInstance = WonderInstance;
                        _doorPos = _currentRoom.GetRoomDoor(transform.position.z);
                    }
                    else
                    {
                        RequestState(State.IDLE);
                        SetDuration(2.0f, 3.0f);
                        _currWonderInstance--;
                        PlayAnimation(PatientAnimation.NormalIdle, loop: true, timeScale: 0.2f);
                    }
                }
            break;

            case State.GO_TO_DOOR:
                Vector3 dir = _doorPos - transform.position;
                // sqrMagnitude is compared directly with MinimumDistGoal, so that value acts as a
                // squared distance; for example 0.25 means within 0.5 units.
                if (dir.sqrMagnitude > CharacterMotor.MinimumDistGoal)
                {
                    CharacterMotor.MoveWithDir(_doorPos);
                }
                else
                {
                    FadeOut(0.025f, 0.1f);
                    // The room change waits until the fade has brought alpha to 0.1 or below, so
                    // the jump happens while the doctor is nearly invisible.
                    if(ColorAlpha <= 0.1f)
                    {
                        // GetRandomRoom gives the door of a working room other than the current
                        // one, or Vector3.zero after 1000 failed draws. RequestState(IDLE) then
                        // reads the room at that position, and IDLE fades the doctor back in.
                        transform.position = GetRandomRoom (_currentRoom, transform.position.z);
                        RequestState(State.IDLE);
                        PlayAnimation(PatientAnimation.NormalIdle, loop: true, timeScale: 0.1f);
                    }
                }
            break;

            case State.TELEPORT:
                // no need to implement
            break;
        }
    }

    IEnumerator GreetAnimation()
    {
        PlayAnimation(PatientAnimation.Harlo, false, 1.0f);
        // Set directly, skipping the room refresh. Update has no GREET case, so the doctor makes
        // no moves until the animation completes.
        _currentState = State.GREET;

        while(!SkeleAnimation.state.IsComplete())
        {
            yield return null;
        }

        Debug.Log("[Doctor] Greet Hello finished!");
        RequestState(State.IDLE);
        SetDuration(1.0f);
    }

    void OnClick()
    {
        // A greet starts only from IDLE, WONDER or TELEPORT.
        if (_currentState != State.GREET && _currentState != State.GO_TO_DOOR && _currentState != State.SPAWN)
        {
            StartCoroutine(GreetAnimation());

            string feedText = "Hi, I am Dr. " + Dranorel.Configure.GetString("DB.Player"); 
            Dranorel.Apps.Feed.DisplayFeed(feedText, Feeder.Type.INFORMATION);
        }
    }

} // Doctor
