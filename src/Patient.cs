/*
 * Runs one hospital patient from arrival to departure. Update is a state machine: the patient
 * walks in until it reaches the hospital entrance, then walks to a room door. In each room it
 * idles and wanders before moving through the door to another random room. UpdateOnTick counts
 * down the waiting time. A tap on the body or on the emoticon opens the diagnosis menu, freezes
 * the patient in DIAGNOSE and brings the doctor beside it. After an evaluation or a timeout sets
 * _cannotBeTreated, the patient leaves through RETURN and EXIT and is despawned at the spawner;
 * Start and Reset reroll its skin, gender and data.
 */
using UnityEngine;
using System.Collections;

public class Patient : IPeople
{
    public enum State
    {
        SPAWN = 0,
        IDLE,
        WONDER,
        DIAGNOSE_RESULT,
        GO_TO_DOOR,
        RETURN,
        EXIT,
        DIAGNOSE,
        /// <summary>
        /// NONE shares value 0 with SPAWN, so the two compare equal.
        /// </summary>
        NONE = SPAWN,
    };

    private State _currentState = State.SPAWN;
    private State _previousState = State.SPAWN;

    private string _skinName;

    public enum PatientAnimation
    {
        SickWalk,
        SickIdle,
        NormalWalk,
        AngryWalk,
        AnswerAngry,
        AnswerHappy,
    };

    public PatientAnimation _patientAnimation;
    
    public State StartState = State.SPAWN;
    public float WonderRange = 3f;
    public int WonderInstance = 3;
    /// <summary>
    /// Base waiting time in ticks; Start and Reset add the configured bonus to it.
    /// </summary>
    public int TimeToLiveMax = 15;

    public enum CharacterType
    {
        Normal,
        Unique,
        TOTAL,
    };
    public CharacterType CharType = CharacterType.Normal;

    private int _currWonderInstance;

    public PatientData _patientData;

    EmoticonManager _emoticonManager;

    // Current TTL
    private int currTimeToLive;
    
    // The Max TTL
    private int _TTLMax;

    // This ia a vector3 for patient to go to in any instance
    private Vector3 _doorPos;

    // If has been tapped, he can not take any treatment anymore
    private bool _cannotBeTreated;

    private bool _openDiagnoseMenu = false;

    // Define the collider for the default state
    private BoxCollider _defaultCollider;

    // Define the collider when patient needs diagnose
    private BoxCollider _onClickCollider;

    // On patient click -> diagnose
    public void OnClick()
    {
        PatientDiagnoseOnClick();
    }

    public void PatientDiagnoseOnClick()
    {
        // Taps are ignored while any menu is open or once the patient has been judged or has timed
        // out.
        if (Dranorel.Apps.Menu.Currents != null || _cannotBeTreated)
        {
            return;
        }

        Debug.Log("CLICK ME BUDDY!!!");

        // Taps are also ignored while the patient is still walking in or already leaving, and
        // while the game is paused.
        if (CurrentState == State.SPAWN ||
            CurrentState == State.RETURN ||
            CurrentState == State.EXIT ||
            Games.State.Current == Games.State.Type.PAUSE)
        {
            return;
        }

        SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper, false);
        
        MenuType type = MenuType.Diagnosis;
        DiagnosisMenuController menu = Dranorel.Apps.Menu.FetchMenu(type) as DiagnosisMenuController;
        
        // Nothing changes if the diagnosis menu cannot be fetched.
        if (menu != null)
        {
            DiagnoseCameraController killLightBehindCamera = CameraCollection.Diagnose.gameObject.GetComponent<DiagnoseCameraController>();
            killLightBehindCamera.SetTargetSprite(menu.SpriteDiagnosisFrameBar);
            
            menu.SetPatientInfo(this);
            
            // In DIAGNOSE, Update stops the motor every frame and UpdateOnTick freezes the waiting
            // timer.
            RequestState(State.DIAGNOSE);
            PlayAnimation(PatientAnimation.SickIdle, true, 0.5f);
            
            ForceReveal();
            // Moved off the People layer for the diagnosis; DiagnoseEvaluation and Reset put it
            // back.
            _motor.ChildMesh.layer = LayerMask.NameToLayer("Default");
            
            Doctor doctor = Dranorel.Apps.Game.GetDoctor();
            doctor.Teleport(this.gameObject);
            
            // The diagnosis camera is centred between the two. For example, a doctor at x 4 and a
            // patient at x 0 give x 2.
            Vector3 midSpot = ( doctor.transform.position + transform.position ) * 0.5f;

            killLightBehindCamera.SetCameraPos(midSpot);
        }
    }

    public override void Reset()
    {
        base.Reset();

        // Undoes the collider switch-off that happens when the waiting time runs out.
        gameObject.collider.enabled = true;

        _currentState = StartState;
        _cannotBeTreated = false;
        _openDiagnoseMenu = false;

        // Rerolls skin, gender and patient data, so a reused object comes back as a new patient.
        InitPatientData();
        
        Name = _patientData.Name;
        
        // The bonus is cast to int, which truncates: 15 plus a bonus of 4.7 gives 19 ticks.
        _TTLMax = TimeToLiveMax + (int)Dranorel.Configure.GetFloat("Bonus.Patient.Time", 0f);
        currTimeToLive = _TTLMax;

        _currWonderInstance = 0;
        _motor.ChildMesh.layer = LayerMask.NameToLayer("People");
        
        SetActiveEmoticon(false);
    }

    protected override void Start()
    {
        base.Start();

        _defaultCollider = gameObject.GetComponent<BoxCollider>();
        _onClickCollider = gameObject.GetComponent<BoxCollider>();
        _currentState = StartState;
        _emoticonManager = GetComponentInChildren<EmoticonManager>();
        
        _lineOfSight.Set(transform.right.x * SightRange, transform.position.y, transform.position.z);

        InitPatientData();
        
        Name = _patientData.Name;

        _TTLMax = TimeToLiveMax + (int)Dranorel.Configure.GetFloat("Bonus.Patient.Time", 0f);
        currTimeToLive = _TTLMax;

        // Tapping the emoticon runs the same handler as tapping the patient.
        _emoticonManager.SetDelegate(this.PatientDiagnoseOnClick);
        SetActiveEmoticon(false);
    }

    public override void DefaultAnimationSettings()
    {
        PlayAnimation(PatientAnimation.SickWalk, true, 1f);
        SkeleAnimation.skeleton.A = 1.0f;
        SkeleAnimation.skeleton.SetToSetupPose();
    }

    public virtual void InitPatientData()
    {
        // The skin is set first because it picks MyGender, which the patient data needs.
        SetSkeletonSkin();
        DefaultAnimationSettings();

        // The data object is created once, then re-initialised on later calls rather than
        // replaced.
        if (_patientData == null)
        {
            _patientData = new PatientData((int)MyGender, FameManager.charLevelWhenDayStarted, false);
        }
        else
        {
            _patientData.Init((int)MyGender, FameManager.charLevelWhenDayStarted);
        }
    }

    private void SetActiveEmoticon(bool flag)
    {
        if (flag == true)
        {
            // The disease icon is set only when showing the emoticon, before it is switched on.
            _emoticonManager.SetDiseaseIcon(_patientData.DiseaseCategoryName);
        }
        
        _emoticonManager.ConfigureEmoticon(flag);
    }

    protected virtual void SetSkeletonSkin()
    {
        // The integer Random.Range excludes 2, so the gender value is 0 or 1.
        int randomGender = Random.Range(0, 2);
        MyGender = (Gender)randomGender;
        
        float randomSpecial = Random.Range(0,1.0f);
        
        // Roughly a 15% chance of a unique skin.
        if (randomSpecial <= 0.15f)
        {
            CharType = CharacterType.Unique;
        }
        else
        {
            CharType = CharacterType.Normal;
        }

        if (SkeleAnimation == null)
        {
            Debug.LogError("WHY U NULL!");
        }

        int skinId = 0;

        Spine.Skin skin = null;

        if (CharType == CharacterType.Normal)
        {
            if (MyGender == Gender.Male)
            {
                // Each skin id list must be non-empty: with a Count of 0 the index is 0 and the
                // lookup throws.
                int randomIndex = Random.Range(0, DynamicSkinManager.NormalMaleSkinId.Count);
                skinId = DynamicSkinManager.NormalMaleSkinId[randomIndex];
            }
            else
            {
                int randomIndex = Random.Range(0, DynamicSkinManager.NormalFemaleSkinId.Count);
                skinId = DynamicSkinManager.NormalFemaleSkinId[randomIndex];
            }
        }
        else
        {
            if (MyGender == Gender.Male)
            {
                int randomIndex = Random.Range(0, DynamicSkinManager.UniqueMaleSkinId.Count);
                skinId = DynamicSkinManager.UniqueMaleSkinId[randomIndex];
            }
            else
            {
                int randomIndex = Random.Range(0, DynamicSkinManager.UniqueFemaleSkinId.Count);
                skinId = DynamicSkinManager.UniqueFemaleSkinId[randomIndex];
            }
        }

        // The ids index the skeleton data's skin list. The skin name is kept for the per-skin
        // animation choices in PlayAnimation.
        skin = SkeleAnimation.skeleton.Data.Skins[skinId];

        _skinName = SkeleAnimation.skeleton.Data.Skins[skinId].Name;
        
        SkeleAnimation.skeleton.SetSkin(skin);
        
        SkeleAnimation.skeleton.SetSlotsToSetupPose();
    }

    public void PlayAnimation(PatientAnimation animationState, bool loop, float timeScale)
    {
        // The time scale is applied before any early return, so a skipped clip still changes
        // playback speed. For example, an astronaut asked for SickIdle at 0.5 keeps its current
        // clip but plays it at half speed.
        SkeleAnimation.timeScale = timeScale;

        string animation = string.Empty;

        switch (animationState)
        {
            case PatientAnimation.SickWalk:

                if (_skinName == "UniqueMaleAstronaut")
                {
                    animation = "SickWalkAstronaut";
                }
                else
                {
                    animation = GetRandomAnimation("SickWalk", 5);
                    // A random pick of SickWalk3 is replaced by SickWalk2.
                    if (animation == "SickWalk3")
                    {
                        animation = "SickWalk2";
                    }
                }
                break;

            case PatientAnimation.SickIdle:
                if (_skinName == "UniqueMaleAstronaut")
                {
                    return;
                }
                animation = GetRandomAnimation("SickIdle", 4);
                break;

            case PatientAnimation.NormalWalk:
                if (_skinName == "UniqueMaleCowboy")
                {
                    animation = "SpecialWalkCowboy";
                }
                else if (_skinName == "UniqueMaleClown")
                {
                    animation = "SpecialWalkClown";
                }
                else if (_skinName == "UniqueMaleAstronaut")
                {
                    animation = "SpecialWalkAstronaut";
                }
                else if (_skinName == "UniqueFemaleBallet")
                {
                    animation = "SpecialWalkBallet";
                }
                else if (_skinName == "UniqueFemaleHawaii")
                {
                    animation = "SpecialWalkHawaii";
                }

                // Skins without a special walk fall back to the walk for their gender.
                if (animation == string.Empty)
                {
                    if (MyGender == Gender.Male)
                    {
                        animation = "NormalWalk001";
                    }
                    else
                    {
                        animation = "NormalWalk002";
                    }
                }
                break;

            case PatientAnimation.AngryWalk:
                if (_skinName == "UniqueMaleAstronaut")
                {
                    return;
                }
                animation = "AngryWalk";
                break;

            case PatientAnimation.AnswerAngry:
                animation = "AnswerAngry";
                break;

            case PatientAnimation.AnswerHappy:
                animation = "AnswerHappy";
                break;
        }

        SkeleAnimation.state.SetAnimation(animation, loop);
    }
    
    public EmoticonManager EmoticonMgr
    {
        get { return _emoticonManager; }
    }

    public State CurrentState
    {
        get { return _currentState; }
        set { _currentState = value; }
    }

    public virtual void DiagnoseEvaluation(bool evaluation,
                                           Dranorel.EarnType earnType = Dranorel.EarnType.REFER_TO_DOCTOR)
    {
        // Acts only while in DIAGNOSE, so a second evaluation after the patient has moved on is
        // ignored.
        if (_currentState == State.DIAGNOSE)
        {
            // A true evaluation with any other earn type, such as the default REFER_TO_DOCTOR,
            // leaves the emoticon unchanged.
            if (evaluation)
            {
                if(earnType == Dranorel.EarnType.CORRECT_TREATMENT_COMPULSARY)
                {
                    _emoticonManager.SetEmoticonIcon(EmoticonManager.Emoticon.neutral);
                }
                else if (earnType == Dranorel.EarnType.CORRECT_TREATMENT)
                {
                    _emoticonManager.SetEmoticonIcon(EmoticonManager.Emoticon.happy);
                }
            }
            else
            {
                _emoticonManager.SetEmoticonIcon(EmoticonManager.Emoticon.angry);
            }

            // The state stays DIAGNOSE until this coroutine changes it, so the patient stands
            // still during its reaction.
            StartCoroutine(DiagnoseAnimationResult(evaluation, earnType));

            _motor.ChildMesh.layer = LayerMask.NameToLayer("People");
            
            _doorPos = _currentRoom.GetRoomDoor(transform.position.z);
            
            // From here on, taps are ignored, the waiting timer stops, and reaching the door leads
            // to RETURN.
            _cannotBeTreated = true;

            Doctor doctor = Dranorel.Apps.Game.GetDoctor();

            doctor.RequestState(Doctor.State.IDLE);
        }
    }

    public override void UpdateOnTick(int no_of_tick_so_far)
    {
        // The timer runs only while the patient is waiting; it is frozen during diagnosis, arrival
        // and leaving, judged or timed out.
        if (CurrentState != State.DIAGNOSE &&
            CurrentState != State.SPAWN &&
            CurrentState != State.RETURN &&
            CurrentState != State.EXIT &&
            !_cannotBeTreated)
        {
            currTimeToLive--;

            _emoticonManager.UpdateLastTtl(currTimeToLive, _TTLMax);
            if (currTimeToLive <= 0)
            {
                // In a room whose Grid is Vector2.zero the patient goes straight to RETURN; in any
                // other room it first walks to the door.
                if (_currentRoom.Grid == Vector2.zero)
                {
                    RequestState(State.RETURN);
                }
                else
                {
                    RequestState(State.GO_TO_DOOR);
                }
                
                _emoticonManager.SetEmoticonIcon(EmoticonManager.Emoticon.angry);
                
                _doorPos = _currentRoom.GetRoomDoor(transform.position.z);
                
                // This also keeps the branch from running again, so the timeout fires only once.
                _cannotBeTreated = true;
                
                PlayAnimation(PatientAnimation.AngryWalk, true, 1f);

                // Disables taps on the body; Reset turns the collider back on.
                gameObject.collider.enabled = false;
            }
        }
    }

    IEnumerator DiagnoseAnimationResult(bool evaluation, Dranorel.EarnType type)
    {
        if (evaluation)
        {
            if (type == Dranorel.EarnType.CORRECT_TREATMENT)
            {
                PlayAnimation(PatientAnimation.AnswerHappy, false, 1f);
            }
        }
        else
        {
            PlayAnimation(PatientAnimation.AnswerAngry, false, 1f);
        }

        // && binds tighter than ||. A correct treatment or a wrong one waits for its clip, and a
        // compulsory correct treatment leaves at once. A true evaluation with another earn type
        // waits on whatever clip is already playing.
        if (evaluation && type != Dranorel.EarnType.CORRECT_TREATMENT_COMPULSARY || !evaluation)
        {
            while (SkeleAnimation.state.IsComplete() == false)
            {
                yield return null;
            }
        }

        if (_currentRoom.Grid == Vector2.zero)
        {
            RequestState(State.RETURN);
        }
        else
        {
            RequestState(State.GO_TO_DOOR);
        }

        // The walk matches the verdict: the normal walk after a true evaluation, the angry walk
        // otherwise.
        if (evaluation)
        {
            PlayAnimation(PatientAnimation.NormalWalk, true, 1f);
        }
        else
        {
            PlayAnimation(PatientAnimation.AngryWalk, true, 1f);
        }
    }

    void RequestState(State requestState)
    {
        if (_currentState == requestState)
        {
            return;
        }

        // Records the previous state before switching; room data is re-read only on a real change.
        _previousState = _currentState;
		_currentState = requestState;

        GetCurrentRoomData();
    }

    public override void Update()
    {
        base.Update();
        UpdateLineOfSight();

        if (_currentState == State.SPAWN)
        {
            // Walks blindly in the facing direction until ReachDoorHospitalEntrance is true. It
            // then sets off for the current room's door with a full wander count and shows the
            // disease emoticon.
            if (ReachDoorHospitalEntrance())
            {
			    RequestState(State.GO_TO_DOOR);

                _doorPos = _currentRoom.GetRoomDoor(transform.position.z);

                _currWonderInstance = WonderInstance;
    
                SetActiveEmoticon(true);
            }
            else
            {
                _motor.BlindMove();
            }
        }
        else if (_currentState == State.IDLE)
        {
            FadeIn(0.025f, 0.1f);

            // Also waiting for full opacity keeps the patient from wandering off while it is still
            // fading in.
            if (IsTimeOut() == true && ColorAlpha >= 1f)
            {
                RequestState(State.WONDER);
                PlayAnimation(PatientAnimation.SickWalk, true, 1f);
                SetDuration(4f, 6f);
            }
        }
        else if (_currentState == State.WONDER)
        {
            // Walks in the facing direction until the line of sight reaches a room bound, then
            // turns around.
            if (ReachMaxMinRoom(_lineOfSight) == false)
            {
                _motor.BlindMove();
            }
            else
            {
                _motor.Flip();
            }
            
            if (IsTimeOut() == true)
            {
                // With WonderInstance 3, the patient wanders four times with three idle pauses
                // before heading to the door.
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
                    
                    PlayAnimation(PatientAnimation.SickIdle, true, 0.5f);
                }
            }
        }
        else if (_currentState == State.GO_TO_DOOR)
        {
            Vector3 direction = _doorPos - transform.position;

            // Compares the full 3D squared distance with the motor's squared stop distance;
            // MoveWithDir itself uses only the x gap.
            if (direction.sqrMagnitude > _motor.MinimumDistGoal)
            {
                _motor.MoveWithDir(_doorPos);
            }
            else
            {
                FadeOut(0.025f, 0.1f);
                if (ColorAlpha <= 0.1f)
                {
                    // A judged or timed-out patient reappears at the door position for 0, 0 and
                    // heads out. Any other patient reappears in another random room.
                    if (_cannotBeTreated == true)
                    {
                        transform.position = GetRoomDoorPos(0f, 0f, transform.position.z);
                        RequestState(State.RETURN);
                    }
                    else
                    {
                        transform.position = GetRandomRoom(_currentRoom, transform.position.z);
                        RequestState(State.IDLE);
                        
                        PlayAnimation(PatientAnimation.SickIdle, true, 0.5f);
                    }
                }
            }
        }
        else if (_currentState == State.DIAGNOSE)
        {
            _motor.Stop();
        }
        else if (_currentState == State.RETURN)
        {
            // Fades back in, then walks toward the current room's MinRoomPos until the entrance
            // check passes.
            if (ReachDoorHospitalEntrance() == false)
            {
                FadeIn(0.025f, 0.1f);

                if (ColorAlpha >= 1f)
                {
                    _motor.MoveWithDir(_currentRoom.MinRoomPos);
                }
            }
            else
            {
                // Set directly, so the room data is not re-read for EXIT.
                _currentState = State.EXIT;
            }
        }
        else if (_currentState == State.EXIT)
        {
            // The object is despawned once the squared distance to the spawner falls within the
            // motor's squared stop distance.
            Vector3 direction = _spawner.transform.position - transform.position;

            if (direction.sqrMagnitude > _motor.MinimumDistGoal)
            {
                _motor.MoveWithDir(_spawner.transform.position);
            }
            else
            {
                Dranorel.Apps.Game.DeSpawnObject(this.gameObject);
            }
        }
    }

    private void DisableCollider()
    {
        this.gameObject.collider.enabled = false;
    }

    private void EnableCollider()
    {
        // Only a patient that can still be treated gets its collider back.
        if(this.gameObject != null)
        {
        if(this._cannotBeTreated == false)
        {
            this.gameObject.collider.enabled = true;
        }
        }
    }

    protected override void UpdateOnDay(int day)
    {
        base.UpdateOnDay(day);
        // This override sets only the state back to StartState.
        _currentState = StartState;
    }
}
