/*
 * Shows the player's earned medals by swapping dark sprite names for coloured ones. MedalManager
 * reads the award level from Log at Start and colours every slot up to it, while InvokeMedal
 * colours just the newest one. Clicks open the award menu while goals remain and the state is
 * DAY_START or TUTORIAL_BUILDING. The collider follows the responsive enable and disable events.
 */
using UnityEngine;
using Dranorel;
using Event = Dranorel.Event;


[System.Serializable]
public class MedalData
{
    private int _medalRank;
    public UISprite Medal;
    public UISprite MedalRibbon;

    public void ApplyMedalColor(int medalRank)
    {
        _medalRank = medalRank;

        System.Text.StringBuilder medalStrBuilder = new System.Text.StringBuilder(Medal.spriteName);
        System.Text.StringBuilder medalRibbonStrBuilder = new System.Text.StringBuilder(MedalRibbon.spriteName);
        // Rank 5 drops "_dark" outright; any other rank replaces it with a numbered part, e.g.
        // rank 3 turns "_dark" into "_003". A name without "_dark" is left unchanged, so repeat
        // calls do nothing.
        if (_medalRank == 5)
        {
            medalStrBuilder.Replace("_dark", string.Empty);
        }
        else
        {
            medalStrBuilder.Replace("_dark", "_00" + _medalRank);
        }

        // The ribbon removes "dark" without the underscore, for every rank.
        medalRibbonStrBuilder.Replace("dark", string.Empty); 

        Medal.spriteName = medalStrBuilder.ToString();
        MedalRibbon.spriteName = medalRibbonStrBuilder.ToString();
    }
}

public class MedalManager : DranorelBehaviour
{
    public MedalData[] MedalData = new MedalData[0];

    private int _medalRank;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Event.NamedDispatcher.RemoveListener(Event.Name.ResponsiveEnable, EnableCollider);
        Event.NamedDispatcher.RemoveListener(Event.Name.ResponsiveDisable, DisableCollider);        
    }

    protected override void Awake()
    {
       Event.NamedDispatcher.AddListener(Event.Name.ResponsiveEnable, EnableCollider);
        Event.NamedDispatcher.AddListener(Event.Name.ResponsiveDisable, DisableCollider);        
    }

    private void EnableCollider()
    {
        collider.enabled = true;
    }

    private void DisableCollider()
    {
        collider.enabled = false;
    }

    protected override void Start()
    {
        // Invoke the Medal and Medalribbon color
        _medalRank = Log.GetInt("Award.Level");
        // Slot i gets rank i + 1, so MedalData needs at least as many entries as the stored level.
        for (int i = 0; i < _medalRank; i++) MedalData[i].ApplyMedalColor((i + 1));

        Dranorel.Apps app_root = Dranorel.Apps.Instance;
        if (app_root.IsTutorialActivate())
        {
            app_root.GetTutorial.MedalManagerSetup(this);
        }
    }

    public void InvokeMedal()
    {
        _medalRank = Log.GetInt("Award.Level");
        // Only the slot for the current level changes; the level must lie between 1 and
        // MedalData.Length.
        MedalData[_medalRank - 1].ApplyMedalColor(_medalRank);
    }

    /// <summary>
    /// Get the Medal ribbon's gameObject transform.position
    /// </summary>
    public Vector3 GetMedalRibbonPos(int awardLevel)
    {
        // Guard to prevent out of bounds
        if (awardLevel <= 0) awardLevel = 1;
        else if (awardLevel > MedalData.Length) awardLevel = MedalData.Length;
        return MedalData[awardLevel - 1].MedalRibbon.transform.position;
    }

    /// <summary>
    /// Get the Medal's gameObject transform.position
    /// </summary>
    public Vector3 GetMedalPos(int awardLevel)
    {
        // Guard to prevent out of bounds
        if (awardLevel <= 0) awardLevel = 1;
        else if (awardLevel > MedalData.Length) awardLevel = MedalData.Length;
        return MedalData[awardLevel - 1].Medal.transform.position;
    }

    public int MedalRank
    {
        get { return _medalRank; }
    }

    public void OnClick()
    {
        // Returns once the current award index plus one exceeds the number of goals, so no menu
        // opens after the last goal.
        if (Dranorel.Apps.Award.PlayerCurrAward + 1 > Dranorel.Apps.Award.AwardGoalList.Length)
        {
            return;
        }

        if (Games.State.Current == Games.State.Type.DAY_START ||
            Games.State.Current == Games.State.Type.TUTORIAL_BUILDING)
        {
            Apps.Menu.Activate(MenuType.Award, false);
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_ui_feederclick, false);
        }
    }
}
