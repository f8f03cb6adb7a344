/*
 * Shows one message at a time on a feed bar. DisplayFeed, reached directly or through the
 * DisplayFeed event, sets a coloured type tag, stops the running display and starts one of two
 * coroutines: text up to _max_length characters shows whole for about two seconds, and longer text
 * scrolls in from the right and then out to the left. Both end with stopFeeder and ClearFeed,
 * leaving _stop true as the idle signal other components poll. Awake narrows the bar sprite, and
 * any game state change restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Dranorel;
using Event = Dranorel.Event;


[System.Serializable]
public class FeederManager : DranorelBehaviour
{
	public UILabel DescriptionLabel;
	public UILabel DescriptionLabelForLong;
	public UILabel DescriptionTypeLabel;
	public UISprite LabelBackGroundSprite;
	public UISprite FeedSprite;
	public float Timer;
	/// <summary>
	/// Each coroutine overwrites this (2 for short text, 1 for long), so ClearFeed uses the last
	/// value written rather than this default.
	/// </summary>
	public float TimerDuration = 5f;
	/// <summary>
	/// Indexed by the integer value of Feeder.Type, so it needs an entry for each value used.
	/// </summary>
	[HideInInspector] public List<Color> ColorList = new List<Color>();
	
	private float _oriPosition;
	private float _oriScale;
	private float _transPosition;
	private float _transScale;
	
	private string _display_string = string.Empty;
	/// <summary>
	/// Longest text shown on the short label; also the width of the scroll buffer.
	/// </summary>
	private int _max_length = 43;
	/// <summary>
	/// True while idle; FeederRandomMotor only counts toward a random quote while it is set, and
	/// both coroutine loops exit once it is set.
	/// </summary>
	public bool _stop;
	
	public float Interval = 0.1f;
	public float RestockOffset = 160;

	/// <summary>
	/// Clears the feeder and registers the event listeners.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		ClearFeed();
		ClearLabels();

        _resize(false); // Align the feeder to the correct position when tick counter is not active.

        Event.NamedDispatcher<string, Feeder.Type>.AddListener(Event.Name.DisplayFeed, DisplayFeed);
		Event.NamedDispatcher<Games.State.Type>.AddListener(Event.Name.GameStateChanged, GameStateChanged);
	}

    protected override void Start()
    {
        Dranorel.Apps app_root = Dranorel.Apps.Instance;
        if (app_root.IsTutorialActivate())
        {
            app_root.GetTutorial.RestockButtonSetup(this);
        }
    }

    /// <summary>
    /// Cleanup event listeners.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Dranorel.Event.NamedDispatcher<string, Feeder.Type>.RemoveListener(Event.Name.DisplayFeed, DisplayFeed);
        Dranorel.Event.NamedDispatcher<Games.State.Type>.RemoveListener(Event.Name.GameStateChanged, GameStateChanged);
    }

    public void ClearFeed()
	{
		Timer = TimerDuration;
		_stop = true;
		DescriptionLabel.text = string.Empty;
		DescriptionTypeLabel.text = string.Empty;
		DescriptionLabelForLong.text = string.Empty;
	}
	
	public void ClearLabels()
	{
		DescriptionLabel.text = string.Empty;
		DescriptionTypeLabel.text = string.Empty;
	}

    private Transform GetFeederBackgroundTransform()
    {
        return LabelBackGroundSprite.gameObject.transform;
    }

	// Listen for DisplayFeed events
	public void DisplayFeed(string information, Feeder.Type type)
	{	
		// set feed type text
		switch (type)
		{
			case Feeder.Type.INFORMATION:
				DescriptionTypeLabel.text = "Info";
				break;
				
			case Feeder.Type.QUEST:
				DescriptionTypeLabel.text = "Quest";
				break;
				
			case Feeder.Type.WARNING:
				DescriptionTypeLabel.text = "Alert";
				break;
				
			case Feeder.Type.VIP:
				DescriptionTypeLabel.text = "VIP";
				break;
				
			case Feeder.Type.MISC:
				DescriptionTypeLabel.text = "Misc";
				break;
		}

        // Types missing from the switch keep the previous tag text but still take their colour
        // here.
        Color color = ColorList[(int)type];
        DescriptionTypeLabel.color = color;
		// Runs before _display_string is replaced, so it stops the coroutine matching the previous
		// message's length.
		stopFeeder();

		_display_string = information;
		if (_checkifsmallstring)
        {
			DescriptionLabel.color = color;

            DescriptionLabel.gameObject.SetActive(true);
            DescriptionLabelForLong.gameObject.SetActive(false);

            StartCoroutine("_feedsmalltext");
        }
        else
        {
            DescriptionLabelForLong.color = color;

            DescriptionLabel.gameObject.SetActive(false);
            DescriptionLabelForLong.gameObject.SetActive(true);

            StartCoroutine("_feedlongtext");
		}
	}
	
	private void stopFeeder()
	{
		_stop = true;
		Timer = 0;

        if (_checkifsmallstring)
		    StopCoroutine("_feedsmalltext");
        else
            StopCoroutine("_feedlongtext");
	}
	
	#region Feeder core functions
	/// <summary>
	/// Null or empty text counts as short, and null is replaced with an empty string, so the short
	/// path shows a blank label.
	/// </summary>
	private bool _checkifsmallstring
    {
        get
        {
            if (_display_string != null && _display_string.Length <= _max_length) return true;
            else
            {
                if (string.IsNullOrEmpty(_display_string) == true)
                {
                    _display_string = string.Empty;
                    return true;
                }
                return false;
            }
        }
    }
    /// <summary>
    /// Resize the feeder
    /// </summary>
    /// <param name="toOriginal">
    /// If the tick counter is enabled, the feeder is aligned to the 7th bar.
    /// When it is disabled, set this param to true.
    /// </param>
    private void _resize(bool toOriginal)
    {
        // Initialize the original position and scale values when invoke this function for the first time.
        if (_oriScale == 0)
        {
            _oriPosition = FeedSprite.gameObject.transform.localPosition.x;
            _oriScale = FeedSprite.gameObject.transform.localScale.x;
        }

        if (toOriginal)
        {
            FeedSprite.gameObject.transform.localScale = new Vector3(_oriScale, FeedSprite.gameObject.transform.localScale.y, FeedSprite.gameObject.transform.localScale.z);
            FeedSprite.gameObject.transform.localPosition = new Vector3(_oriPosition, FeedSprite.gameObject.transform.localPosition.y, FeedSprite.gameObject.transform.localPosition.z);
        }
        else
        {
            // Narrows by RestockOffset and shifts left by half of it; e.g. scale 600 at x 0 with
            // an offset of 160 becomes scale 440 at x -80.
            FeedSprite.gameObject.transform.localScale = new Vector3(_oriScale - RestockOffset, FeedSprite.gameObject.transform.localScale.y, FeedSprite.gameObject.transform.localScale.z);
            FeedSprite.gameObject.transform.localPosition = new Vector3(_oriPosition - (RestockOffset / 2), FeedSprite.gameObject.transform.localPosition.y, FeedSprite.gameObject.transform.localPosition.z);
        }
    }

    public void GameStateChanged(Games.State.Type state)
    {
        _resize(true);
    }

    private IEnumerator _feedsmalltext()
    {
        _stop = false;
        DescriptionLabel.text = _display_string;
        // Timer starts from zero and gains Interval per wait until it passes 2; with 0.1 that is
        // about 21 waits.
        TimerDuration = 2f;
        while (Timer <= TimerDuration)
        {
            if (_stop) break;
            Timer += Interval;
            yield return new WaitForSeconds(Interval);
        }

        stopFeeder();
        ClearFeed();
    }

    private IEnumerator _feedlongtext()
    {
        _stop = false;
        int cutoff_position = 0;
        float startduration = 1f;
        // cutoff_position is still zero here, so TimerDuration becomes 1.
        float endduration = (((float)cutoff_position) * Interval);
        TimerDuration = startduration + endduration;

        // Write the initial 43 letters.
        int i = 0;

        // Buffer of _max_length spaces; each step drops one space and appends one more character,
        // so the text enters from the right edge.
        StringBuilder sb = new StringBuilder(_max_length);
        for (int j = 0; j < _max_length; j++) sb.Append(" ");
        DescriptionLabelForLong.text = sb.ToString();

        while (Timer <= startduration && !_stop)
        {
            sb.Remove(0, 1);

            DescriptionLabelForLong.text = sb.ToString() + _display_string.Substring(0, i);
            // Timer gains the frame delta, not the waited Interval, so this phase ends at
            // whichever comes first, the one-second bound or the step count below.
            Timer += Time.deltaTime;
            yield return new WaitForSeconds(Interval);
            i++;
            // The last step shows the first 42 characters with no leading spaces.
            if (i == _max_length) break;
        }

        int final_position = _max_length + cutoff_position;

        // Each step drops one more leading character; for a 50-character message, step 50 empties
        // the label and calls ClearFeed, whose _stop ends the loop.
        while (_display_string.Length > 0 && !_stop)
        {
            cutoff_position++;
            final_position = (final_position > _display_string.Length) ? _max_length + cutoff_position : _display_string.Length;
            final_position--;

            Timer += Time.fixedDeltaTime;
            if (_display_string.Length > cutoff_position)
            {
                DescriptionLabelForLong.text = _display_string.Substring(cutoff_position, _display_string.Length - cutoff_position);
            }
            else
            {
                DescriptionLabelForLong.text = string.Empty;

                ClearFeed();
            }
            yield return new WaitForSeconds(Interval);
        }

        stopFeeder();
        ClearFeed();
	}
	#endregion
}
