/*
 * Shows the current quest card. It slides the menu on from off-screen and fills the title, fame
 * and money labels from the current quest's data. For a completed quest it plays a two-stamp
 * animation before clicks are accepted. Clicks then drive a small state machine held in
 * quest_is_out and _can_be_clicked: an unfinished quest just closes the menu, a completed one
 * first slides out the reward panel with fireworks, and a second click slides everything away,
 * runs the quest's completion hook and closes the menu. Each animation step reports back through a
 * TweenState callback, and most callbacks act only on DONE.
 */
using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Type = Dranorel.Event.Type;

public class QuestMenu : DranorelBehaviour
{
    public UILabel QuestName;
    public UILabel FameValue;
    public UILabel MoneyValue;
    public UISprite TickSymbol;
    public GameObject CompletedChildrens;
    public GameObject CompletedStamp1;
    public GameObject CompletedStamp2;
    public GameObject CompletedTick;
    public UIButton CloseButton;

    Vector3 localPositionOnStage = new Vector3(0, 0, 0);
    /// <summary>
    /// On-stage is the local origin; the off-stage position is derived from it in Awake and reused
    /// whenever the menu is hidden.
    /// </summary>
    Vector3 localPositionOffStage;

    /// <summary>
    /// Initial local x of the reward panel, captured in Awake so OnEnable can put the panel back
    /// before each showing.
    /// </summary>
    float offsetInforPanel;

    public UILabel NameLabel;

    public GameObject Fireworks;

    public UILabel TapToContinue;

    /// <summary>
    /// Shared static copies of the current quest's description and rewards; OnEnable overwrites
    /// them, and a missing key leaves the previous quest's value in place.
    /// </summary>
    public static string Text;

    public GameObject QuestMenuInfo;
    public static int GainMoney;
    public static int GainFame;
    float offset_slide;
    /// <summary>
    /// Keeps the stamp sound to one play until _closeEndingSlide resets it to 0.
    /// </summary>
    private int soundCounter;

    /// <summary>
    /// Number of slide callbacks received since the last OnEnable; AfterEnable uses it to start the
    /// stamping exactly once.
    /// </summary>
    private int counter;

    /// <summary>
    /// True while the reward panel is slid out; it chooses the branch in OnClick and makes
    /// OnDisable slide the panel away.
    /// </summary>
    private bool quest_is_out;
    /// <summary>
    /// Clicks are ignored while an animation runs; the last callback of each animation sets this
    /// back to true.
    /// </summary>
    private bool _can_be_clicked;

    protected override void Awake()
    {
        TapToContinue.text = "<Click to continue>";
        DisableCompleteObjects();

        // World x of a point one viewport width left of the UI camera's left edge, so the menu and
        // the reward panel can be parked fully off-screen.
        offset_slide = CameraCollection.Ui.ViewportToWorldPoint(new Vector3(-1, 0, 0)).x;
        localPositionOffStage = new Vector3(localPositionOnStage.x + offset_slide, localPositionOnStage.y, localPositionOnStage.z);
        // Starts hidden; OnEnable slides it to localPositionOnStage.
        transform.localPosition = localPositionOffStage;

        offsetInforPanel = QuestMenuInfo.transform.localPosition.x;


    }

    protected override void Start()
    {
        base.Start();
        // OnEnable writes the same text again, so the label is refreshed each time the menu
        // reopens.
        NameLabel.text = "Quest #" + Configure.GetInt("Quest.Current.Id") + " for \nDr. " + Configure.GetString("DB.Player", "PlayerName");
    }

    public void OnDisable()
    {
        // If the menu is disabled while the reward panel is out, the panel is slid off and the
        // completion objects are hidden once that slide is DONE.
        if (quest_is_out)
        {
            quest_is_out = false;
            DisableInformation(TweenState.DONE);
        }

        DisableCompleteObjects();
        // Snaps back off-stage without animation so the next OnEnable slides in from the same
        // place.
        transform.localPosition = localPositionOffStage;
    }

    /// <summary>
    /// The DONE default lets this run both as a direct call and as a tween callback that ignores
    /// intermediate states.
    /// </summary>
    void DisableCompleteObjects(TweenState state = TweenState.DONE)
    {
        if (state == TweenState.DONE)
        {
            TickSymbol.gameObject.SetActive(false);
            CompletedChildrens.SetActive(false);
            CompletedStamp1.SetActive(false);
            CompletedStamp2.SetActive(false);
            CompletedTick.SetActive(false);
            CompletedChildrens.transform.position.Set(-654.0801f, -494.9412f, -100);
        }
    }

    void DisableInformation(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            // Slides in world space (islocal false) to the off-screen x computed in Awake, then
            // hides the completion objects.
            Tween.Slide(QuestMenuInfo.gameObject, iTween.Hash(
                "x", offset_slide,
                "islocal", false
            ), DisableCompleteObjects);
        }

    }

    void _secondStampLanded(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            _can_be_clicked = true;
        }
    }

    void _firstStampLanded(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            CompletedStamp2.SetActive(true);
            // Ensures the stamp sound plays once per close cycle even if the stamp sequence runs
            // again.
            if (soundCounter <= 0)
            {
                SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_tag_stamp);
                soundCounter++;
            }
            // Stamps the second stamp in 0.2 seconds; its DONE unlocks clicks in
            // _secondStampLanded.
            Tween.Stamping(CompletedStamp2, 0.2f, _secondStampLanded);

        }

    }

    void AfterEnable(TweenState state)
    {
        counter++;
        // Runs on every slide callback; the stamping starts once, at the 21st call or when the
        // slide reports DONE, whichever comes first.
        if (counter == 21 || (state == TweenState.DONE && counter < 21))
        {
            //stomping procedure
            if (Quests.IsCompleted)
            {

                CompletedChildrens.SetActive(true);
                CompletedTick.SetActive(true);
                CompletedStamp1.SetActive(true);

                var go = CompletedStamp1;
                // Scales the first stamp down from ten times its current x scale over 0.2 seconds,
                // e.g. a scale of 1 starts at 10; the callback chains into _firstStampLanded,
                // which runs the second stamp.
                iTween.ScaleFrom(go, (iTween.Hash("time", 0.2f, "scale", go.transform.localScale.x * 10, "DranorelCallback", (Callback<TweenState>)_firstStampLanded)));


            }
            else
            {
                // An unfinished quest has no stamps, so clicks unlock as soon as this point is
                // reached.
                _can_be_clicked = true;
            }

        }
    }

    public override void OnEnable()
    {

        // Nothing to show, or the object was already inactive: deactivate and skip all setup.
        if (Quests.IsEmpty || !gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            return;
        }


        // For a completed quest the completion objects are left alone here; AfterEnable turns them
        // on.
        if (!Quests.IsCompleted)
        {
            DisableCompleteObjects();
        }

        QuestManager.HasCheckout = true;



        // Reset before the slide starts so AfterEnable counts from this showing and clicks stay
        // locked until an animation finishes.
        counter = 0;
        _can_be_clicked = false;
        CompletedChildrens.transform.position.Set(-654.0801f, -494.9412f, -100);
        // Restores the reward panel's saved x, undoing any earlier slide-out.
        QuestMenuInfo.transform.localPosition = new Vector3(offsetInforPanel, QuestMenuInfo.transform.localPosition.y, QuestMenuInfo.transform.localPosition.z);
        Tween.Slide(gameObject, iTween.Hash(
            "position", localPositionOnStage,
            "islocal", true
        ), AfterEnable);


        var questInfo = Quests.Current;
        object value;
        const string description = "description";
        // Each lookup logs through Error when its key is missing; the casts below need money and
        // fame stored as boxed ints, or an InvalidCastException is thrown.
        if (questInfo.TryGetValue(description, out value))
        {
            Text = value as string;
        }
        else
        {
            Error(description);
        }

        const string money = "money";
        if (questInfo.TryGetValue(money, out value))
        {
            GainMoney = (int)value;
        }
        else
        {
            Error(money);
        }

        const string fame = "fame";
        if (questInfo.TryGetValue(fame, out value))
        {
            GainFame = (int)value;
        }
        else
        {
            Error(fame);
        }

        QuestName.text = Text;
        FameValue.text = string.Empty + GainFame;
        MoneyValue.text = string.Empty + GainMoney;

        base.OnEnable();
        NameLabel.text = "Quest #" + Configure.GetInt("Quest.Current.Id") + " for \nDr. " + Configure.GetString("DB.Player", "PlayerName");
    }

    void _afterFinishSlide(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            Fireworks.SetActive(true);
            _can_be_clicked = true;
        }
    }

    void _closeEndingSlide(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            // Re-arms the stamp sound for the next completed quest.
            soundCounter = 0;
            Apps.Menu.Deactivate();
            NamedDispatcher.Broadcast(Name.CheckLevelUp, Type.RequireListener);
        }
    }

    void _afterEndingSlide(TweenState state)
    {
        if (state == TweenState.DONE)
        {
            _can_be_clicked = true;
            Quests.AfterOnCompleteInvoke();
        }

    }

    protected override void OnAfterDeactive()
    {
        base.OnAfterDeactive();
    }


    void OnClick()
    {
        if (_can_be_clicked)
        {
            // Taken for an unfinished quest, or for a completed one whose reward panel is already
            // out; TURNMEIN is cleared in both cases.
            if (!Quests.IsCompleted || quest_is_out)
            {
                if (Quests.TURNMEIN)
                {
                    Quests.TURNMEIN = false;
                }

                // Second click on a completed quest: locks clicks, hides fireworks and slides the
                // panel and the menu off using the two position hashes, the second delayed 0.35
                // seconds; _afterEndingSlide unlocks clicks and runs the completion hook,
                // _closeEndingSlide closes the menu and broadcasts the level-up check.
                if (quest_is_out)
                {
                    _can_be_clicked = false;
                    quest_is_out = false;
                    Fireworks.SetActive(false);
                    SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper);
                    Tween.SlideOffQuest(QuestMenuInfo.gameObject, gameObject, iTween.Hash(
                        "x", -925.4038f,
                        "islocal", true
                    ), iTween.Hash(
                        "x", -821.6504f,
                        "delay", 0.35f,
                        "islocal", true
                    ),
                    _afterEndingSlide,
                    _closeEndingSlide);
                }
                else
                {
                    // Unfinished quest: close straight away with the same level-up broadcast that
                    // _closeEndingSlide sends.
                    SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper);
                    Apps.Menu.Deactivate();
                    NamedDispatcher.Broadcast(Name.CheckLevelUp, Type.RequireListener);
                }

            }
            else
            {
                // First click on a completed quest: reveal the reward panel, with clicks locked
                // until _afterFinishSlide shows fireworks and unlocks them.
                SfxManager.PlaySfx(SfxManager.SfxName.sfx_quest_cheque);
                quest_is_out = true;
                _can_be_clicked = false;
                Tween.Slide(QuestMenuInfo.gameObject, iTween.Hash(
                    "x", -26.6f,
                    "islocal", true
                ),

                _afterFinishSlide

                );
            }
        }


    }


}
