/*
 * Drives the play/pause button: clicks advance the game state, state changes swap the button icon,
 * and the foreground fill drains as ticks arrive and refills when a new day begins. Responsive
 * enable and disable events toggle the foreground collider unless ForceTutorial is set. Listeners
 * added in Awake are removed in OnDestroy before the base cleanup.
 */
using UnityEngine;
using Dranorel;
using Event = Dranorel.Event;


public class PlayButtonManager : DranorelBehaviour
{
	public UISprite ForegroundSprite;
	public UISprite GameStateSprite;

    private float _currentFillValue;
    private UIButton _button;

    public bool ForceTutorial;

    protected override void Awake()
    {
        base.Awake();
        _button = GetComponentInChildren<UIButton>();
        Games.State.AddChangeState(GameStateChanged);

        Event.NamedDispatcher.AddListener(Event.Name.ResponsiveDisable, DisableButton);
        Event.NamedDispatcher.AddListener(Event.Name.ResponsiveEnable, EnableButton);

        Event.Dispatcher.Listen(Event.Input.OnClick, _button.gameObject, OnClick, true);
    }

    protected override void Start()
    {
        base.Start();
        Dranorel.Apps app_root = Dranorel.Apps.Instance;
        if (app_root.IsTutorialActivate())
        {
            app_root.GetTutorial.PlaySetupButton(this);
        }
    }

    protected override void OnDestroy()
    {
        Event.NamedDispatcher.RemoveListener(Event.Name.ResponsiveDisable, DisableButton);
        Event.NamedDispatcher.RemoveListener(Event.Name.ResponsiveEnable, EnableButton);

        Event.Dispatcher.Remove(Event.Input.OnClick, _button.gameObject, OnClick);

        Games.State.RemoveChangeState(GameStateChanged);
        base.OnDestroy();
    }


    public void AssignSprite(string name, float scaleMultiplier)
    {
        // Sprite names follow "ui_button_" + name + "_2731x1536"; the icon is made pixel-perfect
        // first and then scaled by scaleMultiplier.
        string newSpriteString = "ui_button_" + name + "_2731x1536";
        GameStateSprite.spriteName = newSpriteString;
        GameStateSprite.MakePixelPerfect();
        GameStateSprite.transform.localScale *= scaleMultiplier;
    }

    public void DisableButton()
    {
        // With ForceTutorial set the collider keeps whatever state it has.
        if (ForceTutorial) return;

        ForegroundSprite.collider.enabled = false;
    }
    public void EnableButton()
    {
        if (ForceTutorial) return;

        ForegroundSprite.collider.enabled = true;
    }

    public void GameStateChanged(Games.State.Type state)
    {
        if (state == Games.State.Type.DAY_START)
        {
            AssignSprite("open", 2.5f);
        }
        else if (state == Games.State.Type.DIAGNOSE_PHASE)
        {
            AssignSprite("pause", 2.5f);
        }
        else if (state == Games.State.Type.PAUSE)
        {
            AssignSprite("play", 2.5f);
            // Pause also re-enables the foreground collider, unless ForceTutorial is set.
            EnableButton();
        }
        else if (state == Games.State.Type.TUTORIAL_BUILDING)
        {
            AssignSprite("open", 2.5f);
        }
        else if (state == Games.State.Type.TUTORIAL_DIAGNOSE)
        {
            AssignSprite("pause", 2.5f);
        }
    }

    public void ResetForegroundSprite()
    {
        ForegroundSprite.fillAmount = 1;
    }

    public override void UpdateOnTick(int no_of_tick_so_far)
    {
		// Fraction of the day left; e.g. DayInSeconds 60 at tick 15 gives 0.75.
		float fillValue = (WTimer.DayInSeconds - (float)no_of_tick_so_far) / WTimer.DayInSeconds;
		ForegroundSprite.fillAmount = fillValue;

		// Exact float comparison: the countdown sound plays only on the tick that leaves exactly 5
		// seconds.
		if (WTimer.DayInSeconds - (float)no_of_tick_so_far == 5f)
		{
			SfxManager.PlaySfx(SfxManager.SfxName.sfx_bg_countdown, false);
		}
	}

    protected override void UpdateOnDay(int no_of_days_passed)
    {
        ResetForegroundSprite();
    }

    private void OnClick(GameObject go)
    {
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_button, false);
        // DAY_START and PAUSE go to DIAGNOSE_PHASE, DIAGNOSE_PHASE goes to PAUSE,
        // TUTORIAL_BUILDING goes to TUTORIAL_DIAGNOSE; any other state stays unchanged, though the
        // click sound still plays.
        if (Games.State.Current == Games.State.Type.DIAGNOSE_PHASE) Games.State.Current = Games.State.Type.PAUSE;
        else if (Games.State.Current == Games.State.Type.DAY_START) Games.State.Current = Games.State.Type.DIAGNOSE_PHASE;
        else if (Games.State.Current == Games.State.Type.PAUSE) Games.State.Current = Games.State.Type.DIAGNOSE_PHASE;
        else if (Games.State.Current == Games.State.Type.TUTORIAL_BUILDING) Games.State.Current = Games.State.Type.TUTORIAL_DIAGNOSE;
    }
}
