/*
 * Tracks the character's level and the fame earned toward the next level, capped at level 50. Fame
 * thresholds and titles come from the levels table through WSql. Start has to load the level,
 * title and threshold before it sizes the thermometer bar. EarningDidChange adds fame, and when
 * the threshold is crossed it persists the new level to Configure, broadcasts LeveledUp, and
 * refreshes the title, threshold and label. The level is held in a static field, so it is shared
 * by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;

public class FameManager : IEarnFactory {
	#region Public variables
	public UILabel LevelLabel;
	public UISprite ThermometerBar;
	public UILabel PlayerTitle;
	public float LabelSpeed;
	#endregion

	private int _maxFameToNextLv;
	private int _maxCurrentFame;
	private int _levelGained;
	private string _currentTitle;
	private bool _newTitleObtain;

	/// <summary>
	/// Static, so every FameManager sees one value. Level reads Configure first and uses this only
	/// as the fallback.
	/// </summary>
	protected static int _currentLevel;
	public static int charLevelWhenDayStarted;

	public override string EarnName {
		get {
			return "Fame";
		}

		set {
		}
	}

	/// <summary>
	/// Example: a threshold of 500 with Current at 320 reports 180.
	/// </summary>
	public int EarnForNextValue {
		get {return (int)(_maxFameToNextLv - Current);}
	}

	public void OnClick() {
		if(_currentLevel < 50) {
			Apps.Feed.DisplayFeed("Next level requires " + EarnForNextValue + " fame", Feeder.Type.INFORMATION);
		} else {
			Apps.Feed.DisplayFeed ("Max Level Reached. Congrats!", Feeder.Type.INFORMATION);
		}
		
		SfxManager.PlaySfx(SfxManager.SfxName.sfx_ui_feederclick, false);
	}

	protected override void Start ()
	{
		base.Start ();

		//Get character stats
		_currentLevel = Configure.GetInt ("Character.Level", 1);

		//Set title
		SetTitle(_currentLevel);

		LevelLabel.text = _currentLevel.ToString ();

		//Get the required xps to next level
		GetMaxFameNextLevel (_currentLevel);

		//Set the fame progress bar
		AdjustFameBar ();

		Apps apps = Apps.Instance;

		if (apps.IsTutorialActivate ()) {
			apps.GetTutorial.FameManagerSetup (this);
		}
		if(Configure.HasKey("Vip.Boost.Fame")) {
			float fameMultiplier = Configure.GetFloat("Vip.Boost.Fame");
			ActivateVipMultiplierLabel(fameMultiplier);
		}
	}

	/// <summary>
	/// Clears both the count of levels gained and the new-title flag. Both otherwise stay set until
	/// this is called.
	/// </summary>
	public void ResetAfterLevelGain ()
	{
		_levelGained = 0;
		_newTitleObtain = false;
	}

	public int LevelGained {
		get { return _levelGained; }
		set { _levelGained = value; }
	}

	/// <summary>
	/// Single quotes are doubled so the title fits inside the SQL string literal. The method
	/// expects at least one matching row and returns the lowest id among them.
	/// </summary>
	public static int GetLevelByTitle (string title)
	{
		string query = "SELECT * FROM levels WHERE levels.title='{0}' ORDER BY levels.id ASC LIMIT 1";
		List<Dictionary<string, object>> result = WSql.Exec (string.Format (query, title.Replace ("'", "''")));

		return (int)result [0] ["id"];
	}

	public bool NewTitleObtain {
		get {return _newTitleObtain;}
	}

	public static int Level { get {
		return Configure.GetInt ("Character.Level", _currentLevel);
	} }

	/// <summary>
	/// Rows are ordered by id descending, so row 0 holds the fame for `level` (the threshold to
	/// reach) and row 1 holds the fame for level-1 (where the current band starts). For example,
	/// level 3 reads ids 3 and 2. If only one row comes back, the band starts at 0. At level 50 or
	/// above, the two rows below _currentLevel are read instead, and Current is set to the top so
	/// the bar shows full.
	/// </summary>
	private void GetMaxFameNextLevel (int level)
	{
		if(level >= 50) {
			Debug.Log ("reach maximum level!");

			string query = string.Format("SELECT levels.fame FROM levels WHERE levels.id IN ({0},{1}) ORDER BY levels.id DESC LIMIT 2", _currentLevel-1, _currentLevel-2);
			List<Dictionary<string, object>> capRows = WSql.Exec (query);

			if(capRows.Count > 0) {
				_maxFameToNextLv = (int) capRows[0]["fame"];
				_maxCurrentFame = (int) capRows[1]["fame"];
				Current = _maxFameToNextLv;
			} else {
				Debug.LogError("Query to check for max level not found!");
			}

			return;
		}

		string query1 = "SELECT levels.fame FROM levels WHERE levels.id IN (" + level + "," + (level-1).ToString () + ") ORDER BY levels.id DESC LIMIT 2";
		List<Dictionary<string, object>> rows = WSql.Exec (query1);
		
		// With no rows, the previous threshold values are kept.
		if (rows.Count == 0) {
			return;
		} else {
			_maxFameToNextLv = (int) rows[0]["fame"];

			if(rows.Count > 1) {
				_maxCurrentFame = (int) rows[1]["fame"];
			} else {
				_maxCurrentFame = 0;
			}
		}
	}

	/// <summary>
	/// The bar width is the fraction of the current band already earned, times 380, plus 90. For
	/// example, with a band of 200 to 500 and Current at 350, the fraction is 150/300 = 0.5, giving
	/// a width of 280. The width runs from 90 at the band start to 470 at the threshold.
	/// </summary>
	private void AdjustFameBar ()
	{
		Transform thermoTransform = ThermometerBar.transform;

		//Calculate the total screen after formuma
		float scaleFactorX = Current - _maxCurrentFame;

		//In case that current is 0. Mathf.Clamp doesn't work with this.
		if(scaleFactorX != 0) {
			// When Current equals the band start, the division is skipped, so a zero-width band
			// cannot produce 0/0.
			scaleFactorX /= _maxFameToNextLv - _maxCurrentFame;
		}

		float finalScale = scaleFactorX * 380.0f + 90f;
		thermoTransform.transform.localScale = new Vector3 (finalScale, thermoTransform.localScale.y, thermoTransform.localScale.z);
	}

	/// <summary>
	/// Only the part above the base costing is added to SummaryData.FameBonus. For example, if the
	/// base returns 120 for a costing of 100, 20 is added.
	/// </summary>
	protected override float CalculateBonusMultiplier (float costing)
	{
		float value = base.CalculateBonusMultiplier(costing);
		float bonus = value - costing;
		SummaryData.FameBonus += bonus;
		return value;
	}

	/// <summary>
	/// A single call raises at most one level. Fame beyond the new threshold stays in Current and
	/// is measured against the next band.
	/// </summary>
	public override void EarningDidChange (float fameValue)
	{
		if (_currentLevel >= 50)
			return;

		//Increment the fame value by fame
		Current += fameValue;

		if (Current >= _maxFameToNextLv) {
			LevelGained++;
			_currentLevel++;
			Configure.SetInt ("Character.Level", _currentLevel);

			// This is broadcast after Configure is written, so Level already returns the new
			// value.
			Dranorel.Event.NamedDispatcher<int>.Broadcast (Dranorel.Event.Name.LeveledUp, Level, Dranorel.Event.Type.Generic);

			//Set title
			SetTitle(_currentLevel);
			GetMaxFameNextLevel (_currentLevel);
			LevelLabel.text = _currentLevel.ToString();
		}
		
		//Change the position of the fame bar
		AdjustFameBar ();
	}

	/// <summary>
	/// The value is truncated, not rounded (12.7 shows as "12"). The label starts at LabelOffset to
	/// the right and rises 4 units while fading.
	/// </summary>
	public override void DisplayCostingLabel (float costing)
	{
		if(_currentLevel >= 50)
			return;
	
		string newLabel = string.Empty + (int) costing;
		Vector3 initialPos = transform.position + Vector3.right * LabelOffset;
		Vector3 movePos = initialPos + (Vector3.up * 4f);

		WidgetMotor draggableObj = CreateUiLabel (gameObject, newLabel);

		draggableObj.gameObject.transform.position = initialPos;
		draggableObj.MaxSpeed = LabelSpeed;
		draggableObj.MoveTo (movePos, true);
		draggableObj.FadeOut (0.1f, 0.05f, 0.02f);
	}

	public string CurrentTitle {
		get { return _currentTitle; }
	}

	/// <summary>
	/// The title last saved under "ObtainTitle" is compared with the table's title for this level.
	/// A mismatch marks a new title, saves it and displays it. If the level has no row, the label
	/// and flag are left unchanged.
	/// </summary>
	public void SetTitle (int currentLevel)
	{
		//Get title from level.
		string sql = string.Format ("SELECT levels.title FROM levels WHERE levels.id = {0}", currentLevel);
		List<Dictionary<string, object>> result = WSql.Exec (sql);

		if (result.Count == 0) {
			Debug.LogWarning ("[FAME_MANAGER]No title found based on lvl " + currentLevel);
			return;
		}

		_currentTitle = Log.GetString ("ObtainTitle");
		PlayerTitle.text = _currentTitle;

		string title = result [0] ["title"].ToString ();

		//This title is newly earned.
		if (!_currentTitle.Equals (title)) {
			_newTitleObtain = true;
			_currentTitle = title;

			//Set newly obtained title
			Log.SetString ("ObtainTitle", _currentTitle);

			//Set title to the player
			PlayerTitle.text = _currentTitle;
		}
	}
}
