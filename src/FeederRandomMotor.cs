using UnityEngine;
using System.Collections.Generic;
using Dranorel;


// Generate random texts to be sent to the Feeder
// when there is absolutely nothing else going on
public class FeederRandomMotor : MonoBehaviour
{
    /// <summary>
    /// Seconds the ticker must stay idle before a random tip is posted.
    /// </summary>
    public float TimerDelay = 10f;
	private float TimerCount;
	private FeederManager _feederManager;
	private List<string> _randomQuotes = new List<string>();



	private void Awake()
	{
		_feederManager = GetComponent<FeederManager>();
		TimerCount = 0f;
        InitQuotes();
	}

	// Add the random quotes into a List of strings
	private void InitQuotes()
	{
		string quote = string.Empty;

        // Reads the player name once at Awake; a later rename does not update this quote.
        quote = "Dr. " + Configure.GetString("DB.Player") + "'s hospital";
        _randomQuotes.Add(quote);

		quote = "Earn 5 medals to save your hospital";
		_randomQuotes.Add(quote);
	}

	// Randomly select a quote from the List of strings
	private string GetRandomQuote()
	{
		int index = Random.Range(0, _randomQuotes.Count);

		return _randomQuotes[index];
	}

	// Logic for Feeding software
	private void Update()
	{
		// don't do anything if there are no random quotes
		if (_randomQuotes.Count <= 0) return;
		// Tips appear only during DAY_START, and the idle time resumes from where it was when play
		// returns to that state.
		if (Games.State.Current != Games.State.Type.DAY_START) return;

		if (_feederManager._stop)
		{
			TimerCount += Time.deltaTime;
			if (TimerCount >= TimerDelay)
			{
				// generate a quote message
				string text = GetRandomQuote();

				_feederManager.DisplayFeed(text, Feeder.Type.MISC);

				// reset timer
				TimerCount = 0;
			}
		}
	}
}
