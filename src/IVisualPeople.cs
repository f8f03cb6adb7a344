/*
 * Adds to IPeople the skin and default-animation hooks that run on Reset and Start, visibility
 * rules for each part of the day, and a click hook. On a game state change, an active object is
 * returned to the People pool at the start of day if AppearDuringDay is false, or at the end of
 * day if AppearDuringNight is false.
 */
using UnityEngine;

public class IVisualPeople : IPeople
{
    #region public data members
    public bool AppearDuringDay = true;
    public bool AppearDuringNight = true;
    #endregion



    
    //nothing to modify character body! derived only

    public override void Reset()
    {
        base.Reset();
        // The skin is applied before the default animation, so a subclass's animation settings
        // have the last word on alpha.
        this.SetSkeletonSkin();
        DefaultAnimationSettings();
    }

    protected override void Start()
    {
        base.Start();
        SetSkeletonSkin();
        DefaultAnimationSettings();
    }

    protected override void Awake()
    {
        base.Awake();
        Dranorel.Event.NamedDispatcher<Games.State.Type>.AddListener(Dranorel.Event.Name.GameStateChanged, GameStateChange);
    }

    protected virtual void SpawnAtLocation(Vector3 pos)
    {
    }

    void GameStateChange(Games.State.Type type)
    {
        if (Games.State.IsStartOfDay)
        {
            if (!AppearDuringDay)
            {
                if (this.gameObject.activeSelf)
                    SpawnManager.Instance.GetPool("People").Destroy(this.gameObject);
            }
        }
        else if (Games.State.IsEndOfDay)
        {
            if (!AppearDuringNight)
            {
                if (this.gameObject.activeSelf)
                    SpawnManager.Instance.GetPool("People").Destroy(this.gameObject);
            }
        }
    }

    protected virtual void SetSkeletonSkin()
    {
    }

    /// <summary>
    /// An empty override, so visual people are not despawned on each day the way IPeople despawns
    /// others.
    /// </summary>
    protected override void UpdateOnDay(int no_of_days_passed)
    {
    }

    public override void Update()
    {
        base.Update();
        // Subclasses that call base.Update get their sight point refreshed every frame.
        UpdateLineOfSight();
    }

    protected virtual void FeedBackOnClick()
    {

    }

    void OnClick()
    {
        // Clicks are routed to the FeedBackOnClick hook, which does nothing unless a subclass
        // overrides it.
        FeedBackOnClick();
    }
}
