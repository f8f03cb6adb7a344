/*
 * A pop-down that slides from the medal icon and lists the conditions for the next award, each
 * with a tick when met. Awake fixes a start point at the medal and a goal point OffsetDownValue
 * below it. Each OnEnable resets to the start point, fills the rows from Apps.Award and starts the
 * slide coroutine. Closing goes through Apps.Menu.Deactivate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dranorel;

public class AwardMenuController : DranorelBehaviour
{
    public AwardConditionObject[] awardConditionList = new AwardConditionObject[]{};
    public UISprite CloseButton;
    public Vector3 _goalPos;
    public Vector3 _startPos;
    public float OffsetDownValue = 14;
    public UILabel LabelDoctorName;
    public float AnimationSpeed = 20;
    
	protected override void Awake () 
    {
        // Medal position minus half its collider width on x: the medal's left edge in world space.
        _startPos = Apps.Medal.transform.position - Vector3.right * Apps.Medal.collider.bounds.extents.x;
        // With the default OffsetDownValue of 14, the menu ends 14 units below its start point.
        _goalPos = _startPos + Vector3.down * OffsetDownValue;
        UIEventListener.Get(CloseButton.gameObject).onClick += CloseMenu;
        // The menu shows "Dr." followed by the stored player name.
        LabelDoctorName.text = "Dr." + Configure.GetString("DB.Player");
    }

    protected override void Start()
    {
        // This is called after start method in Apps
        // So Apps.Instance.IsTutorialActivate() is valid as its set in Apps Start method
        if (Apps.Instance.IsTutorialActivate())
        {
            Debug.Log("THIS IS TUTORIAL FOR AWARD MENU");
            Apps.Instance.GetTutorial.AwardManagerSetup(this);
        }
    }

    public override void OnEnable()
    {
        // So the menu is on the same position each time its opened
        transform.position = _startPos;
        // Rows are refilled on every opening, so ticks show the values current at that moment.
        AssignData();
        StartCoroutine(AnimateAwardMenu());
    }

    public void CloseMenu(GameObject go)
    {
        Apps.Menu.Deactivate(false);

        // SFX
        SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_close, false);
    }

    /// <summary>
    /// Moves toward _goalPos at AnimationSpeed units per second, one step per frame. It stops once
    /// the remaining distance is at most 1.1 units (1.21 is 1.1 squared).
    /// </summary>
    private IEnumerator AnimateAwardMenu()
    {
        Vector3 dir = _goalPos - transform.position;
        dir.z = 0;
        while(dir.sqrMagnitude > 1.21f)
        {
            dir = _goalPos - transform.position;
            transform.Translate(dir.normalized * AnimationSpeed * Time.deltaTime);
            yield return null;
        }
    }

    private void AssignData()
    {
        List<string> displayTextList = Apps.Award.GetAwardConditionText();
        List<bool> displayTickList = Apps.Award.GetAwardConditionMet();

        // Null from either call means every award has been earned, so all rows are hidden.
        if (displayTextList == null || displayTickList == null)
        {
            for (int i = 0; i < awardConditionList.Length; ++i)
            {
                awardConditionList[i].ConditionObjControl(false);
            }
            return;
        }
        
        // awardConditionList must have at least as many rows as there are conditions.
        // ConditionObjControl(true) hides the tick, and TickControl then shows it for met
        // conditions.
        for (int i = 0; i < displayTextList.Count; ++i)
        {
            awardConditionList[i].ConditionObjControl(true);
            awardConditionList[i].AwardConditionLabel.text = displayTextList[i];
            awardConditionList[i].TickControl(displayTickList[i]);
        }

        // startingPoint works out to displayTextList.Count. With 5 rows and 3 conditions,
        // blankField is 2 and rows 3 and 4 are hidden.
        int blankField = awardConditionList.Length - displayTextList.Count;
        int startingPoint = awardConditionList.Length - blankField;
        // This is reached only when there are no conditions; the error is logged and every row is
        // hidden.
        if(startingPoint <= 0)
        {
            Debug.LogError("The amount of log is more than the maximum of what the pop down can cater!!");
            startingPoint = 0;
        }
        for (int i = startingPoint; i < awardConditionList.Length; ++i)
        {
            awardConditionList[i].ConditionObjControl(false);
        }
    }
}

/// <summary>
/// Serializable, so each row's label, checkbox and tick are assigned in the inspector.
/// </summary>
[System.Serializable]
public class AwardConditionObject
{
    public UILabel AwardConditionLabel;
    public UISprite Checkbox;
    public UISprite Tick;

    /// <summary>
    /// Shows the label and checkbox with the tick hidden, or hides all of them
    /// </summary>
    /// <param name="enable"></param>
    public void ConditionObjControl(bool enable)
    {
        // Enabling always leaves the tick hidden, so TickControl must follow to show a met
        // condition.
        if(enable == true)
        {
            AwardConditionLabel.gameObject.SetActive(true);
            Checkbox.gameObject.SetActive(true);
            Tick.gameObject.SetActive(false);
        }
        else
        {
            AwardConditionLabel.gameObject.SetActive(false);
            Checkbox.gameObject.SetActive(false);
            Tick.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Switches on and off Tick to indicate if player has met criteria
    /// </summary>
    /// <param name="enable"></param>
    public void TickControl(bool enable)
    {
        // SetActive is called only when the tick's state actually changes.
        if (enable == true && Tick.gameObject.activeSelf == false)
        {
            Tick.gameObject.SetActive(true);
        }
        else if(enable == false && Tick.gameObject.activeSelf == true)
        {
            Tick.gameObject.SetActive(false);
        }
    }
}
