/*
 * Base behaviour for hospital people: it owns the Motor, a line-of-sight point, one countdown
 * timer and a fade flag, and offers room queries built on Rooms.Grid. Subclasses drive their state
 * machines by pairing SetDuration with IsTimeOut every frame, fading with FadeIn and FadeOut, and
 * calling GetCurrentRoomData so that ReachMaxMinRoom tests the right room. Pooled instances are
 * reset on re-enable when their PoolObjectConfig is dirty. Active people are despawned on a day
 * update unless a subclass overrides that.
 */
using UnityEngine;
using System.Collections;
using Dranorel;
using Dranorel.Event;

[RequireComponent(typeof(Motor))]
public class IPeople : Dranorel.DranorelBehaviour
{
    #region public data
    public enum Gender
    {
        Female = 0,
        Male,
        TOTAL
    };

    public Gender MyGender;
    public float SightRange = 2.0f;
    #endregion

    string _name;
    protected Vector3 _lineOfSight;
    protected Vector3 _entrancePos; // where the patient usually enter
    protected GameObject _spawner;
    protected bool _fadingFlag; // to check if the alpha is in the process of fading mode
    protected Motor _motor;

    /// <summary>
    /// Time gathered by IsTimeOut toward durationTimer; it only advances while IsTimeOut is being
    /// called.
    /// </summary>
    float timer;
    float durationTimer;
    PoolObjectConfig _poolObjectConfig;
    protected RoomController _currentRoom;

    public override void OnEnable()
    {
        // The config is looked up once and cached; objects without one are never reset here.
        if (_poolObjectConfig == null)
        {
            _poolObjectConfig = this.GetComponent<PoolObjectConfig>();
            if (_poolObjectConfig == null)
            {
                return;
            }
        }

        if (_poolObjectConfig.IsDirty == true)
        {
            Reset();
        }
    }

    protected override void Start()
    {
        base.Start ();
        // The entrance is the minimum corner of the room at grid cell (0, 0).
        _entrancePos = Rooms.Grid.ObjectAtGrid(0f, 0f).GetComponent<RoomController>().MinRoomPos;
        _spawner = GameObject.FindGameObjectWithTag("Spawner");
        if (_spawner == null)
        {
            Debug.LogError("The spawner is not assigned to the scene. Attach it to the Main Root panel as parent!");
        }

        _motor = GetComponent<Motor>();
        if (_motor == null)
        {
            Debug.LogError("The motor script is not attach to this object: " + this.gameObject.name);
        }
        // Reset also relies on _motor, which is assigned only here.
        _motor.Init();
    }

    public virtual void Reset()
    {
        this.timer = 0;
        this._fadingFlag = false;
        _motor.Reset();
    }

    public string Name
    {
        get { return _name;  }
        set { _name = value; }
    }

    public void ChangeGender(Gender gender)
    {
        MyGender = gender;
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public Vector3 LineOfSight
    {
        get { return _lineOfSight; }
    }

    public Motor CharacterMotor
    {
        get { return _motor; }
    }

    public SkeletonAnimation SkeleAnimation
    {
        get { return _motor.SkeleAnimation; }
    }

    public virtual void DefaultAnimationSettings()
    {
        //nothing
    }

    public virtual string GetRandomAnimation(string animationPrefix, int maxId)
    {
        // The integer Random.Range excludes the upper bound, so maxId 2 yields 1 or 2, giving
        // names like Idle1 or Idle2.
        int id = Random.Range(1, maxId + 1);
        return animationPrefix + id;
    }

    protected virtual bool ReachMaxMinRoom(Vector3 lineOfSight)
    {
        // Both edges count as reached, so a point exactly on MinRoomPos.x or MaxRoomPos.x returns
        // true.
        if (lineOfSight.x >= _currentRoom.MaxRoomPos.x || lineOfSight.x <= _currentRoom.MinRoomPos.x)
        {
            return true;
        }
        return false;
    }

    protected void UpdateLineOfSight()
    {
        // The point lies SightRange ahead, opposite the mesh's right axis: at x 10 with
        // ChildMeshRightAxis.x 1 and SightRange 2, it sits at x 8.
        _lineOfSight.Set(this.transform.position.x + (-_motor.ChildMeshRightAxis.x) * this.SightRange, transform.position.y, transform.position.z);
        Debug.DrawLine(this.transform.position, _lineOfSight, Color.yellow);
    }

    protected void ForceHide()
    {
        SkeleAnimation.skeleton.A = 0.0f;
        _fadingFlag = false;
    }

    protected void ForceReveal()
    {
        SkeleAnimation.skeleton.A = 1.0f;
        _fadingFlag = false;
    }

    protected void FadeOut(float timeInterval, float alpha)
    {
        // A new fade starts only when none is running and alpha has not yet reached the target.
        // Otherwise the call does nothing, so subclasses can call it every frame.
        if(_fadingFlag == false && SkeleAnimation.skeleton.A > 0)
        {
            // fade out!
            StartCoroutine(FadeOutNumerator(timeInterval, alpha));
        }
    }

    protected void FadeIn(float timeInterval, float alpha)
    {
        if (_fadingFlag == false && SkeleAnimation.skeleton.A < 1.0f)
        {
            StartCoroutine(FadeInNumerator(timeInterval, alpha));
        }
    }
    
    protected void SetDuration(float duration)
    {
        this.durationTimer = duration;
    }

    protected void SetDuration(float min, float max)
    {
        // The float Random.Range gives any duration between min and max.
        durationTimer = Random.Range(min, max);
    }

    protected bool IsTimeOut()
    {
        // Meant to be polled once per frame. On timeout the timer restarts from 0 and any
        // overshoot is dropped. With durationTimer 2 and half-second frames, it returns true on
        // the fourth call.
        timer += Time.deltaTime;
        if (timer >= durationTimer)
        {
            timer = 0;
            return true;
        }
        return false;
    }

    protected bool ReachDoorHospitalEntrance()
    {
        // Uses the collider's lower corner and ignores z; the squared distance is compared with
        // MinimumDistGoal.
        Vector3 dir = _entrancePos - this.collider.bounds.min;
        dir.z = 0;
        if (dir.sqrMagnitude <= _motor.MinimumDistGoal)
        {
            return true;
        }
        return false;
    }

    protected bool IsDestinationReached(Vector3 goal, Vector3 currentPos)
    {
        Vector3 dir = (goal - currentPos);
        dir.z = 0f;
        if (dir.sqrMagnitude <= _motor.MinimumDistGoal)
        {
            return true;
        }
        return false;       
    }

    protected Vector3 GetRoomDoorPos(float indexX, float indexY, float zPos)
    {
        return (Rooms.Grid.ObjectAtGrid(indexX, indexY).GetComponent<RoomController>().GetRoomDoor(zPos));
    }

    protected Vector3 GetRandomRoom(RoomController currRoomController, float zPos)
    {
        int ctr = 0;
        RoomController room = currRoomController;
        // Draws random working rooms until one differs from the current room. After 1000 draws it
        // gives up and returns Vector3.zero, which happens when every draw returns the current
        // room.
        while (currRoomController == room)
        {
            room = Rooms.RandomWorkingRoom; 
            ++ctr;
            if (ctr > 1000)
            {
                Debug.LogError("[IPeople] Cannot find room!!! Infinite loop occured!");
                return Vector3.zero; // something wrong!
            }
        }

        return room.GetRoomDoor(zPos);
    }

    protected Vector3 GetRandomRoom(float zPos)
    {
        RoomController room = Rooms.RandomWorkingRoom;

        return room.GetRoomDoor(zPos);
    }

    protected IEnumerator FadeOutNumerator(float timeInterval, float alpha)
    {
        _fadingFlag = true;
        // FadeOut(0.025, 0.1) from alpha 1 takes ten steps, about 0.25 seconds. The loop also ends
        // early when ForceHide or ForceReveal clears _fadingFlag.
        while(SkeleAnimation.skeleton.A > 0 && _fadingFlag == true)
        {
            SkeleAnimation.skeleton.A -= alpha;
            yield return new WaitForSeconds(timeInterval);
        }
        _fadingFlag = false;
    }

    protected IEnumerator FadeInNumerator(float timeInterval, float alpha)
    {
        _fadingFlag = true;
        while (SkeleAnimation.skeleton.A < 1.0f && _fadingFlag == true)
        {
            SkeleAnimation.skeleton.A += alpha;
            yield return new WaitForSeconds(timeInterval);
        }
        _fadingFlag = false;
    }

    public RoomController CurrentRoom
    {
        get { return _currentRoom; }
    }

    public void GetCurrentRoomData()
    {
        GameObject roomGameObj = Rooms.Grid.ObjectAtPosition(this.transform.position);
        if (roomGameObj == null)
        {
            //HARDOCDED until we find solution for global clean up!
            Debug.LogWarning("Cannot get the room based on the position!: " + this.transform.position);
            // Falls back to the room at grid cell (0, 0) when no room covers the position.
            roomGameObj = Rooms.Grid.ObjectAtGrid(Vector2.zero);
        }

        _currentRoom = roomGameObj.GetComponent<RoomController>();
    }

    public float ColorAlpha
    {
        get
        {
            return SkeleAnimation.skeleton.A;
        }
    }

    protected override void UpdateOnDay(int day)
    {
        // Each active person is despawned on a day update; IVisualPeople replaces this with an
        // empty method.
        if (gameObject.activeSelf)
            Dranorel.Apps.Game.DeSpawnObject(gameObject);
    }

    protected override void Awake()
    {
        base.Awake();
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveEnable, _enableCollider);
        Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.ResponsiveDisable, _disableCollider);
    }

    protected override void OnDestroy()
    {
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveEnable, _enableCollider);
        Dranorel.Event.NamedDispatcher.RemoveListener(Dranorel.Event.Name.ResponsiveDisable, _disableCollider);

        base.OnDestroy();
    }

    void _enableCollider()
    {
        // The handlers skip inactive objects, because pooled people stay subscribed while
        // disabled.
        if (!gameObject.activeSelf)
            return;
        collider.enabled = true;
    }

    void _disableCollider()
    {
        if (!gameObject.activeSelf)
            return;
        collider.enabled = false;
    }
}
