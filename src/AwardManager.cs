/*
 * Keeps the player's award level, stored under "Award.Level" through Log, and checks whether every
 * goal of the next award has been met. Awake numbers each AwardGoal by its array index and loads
 * the stored level. CheckRequirement compares each LogGoal of AwardGoalList[level] with the value
 * Configure holds under "LogPrefix.LogName". When every goal matches, it spawns the goal's
 * cut-scene prefab, stores level + 1 and broadcasts ResponsiveDisable. GetAwardConditionText and
 * GetAwardConditionMet report the same goal's prompts and pass flags in matching order, and both
 * return null once every award has been earned.
 */
using UnityEngine;
using System.Collections.Generic;

using Dranorel;

public class AwardManager : MonoBehaviour
{
    public GameObject CutSceneSpawnLocation;
    /// <summary>
    /// Both the number of awards earned and the index in AwardGoalList of the award being worked
    /// on: 0 means AwardGoalList[0] is the current target.
    /// </summary>
    private int _playerCurrentAward;
    public AwardGoal[] AwardGoalList = new AwardGoal[]{};

    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < AwardGoalList.Length; ++i)
        {
            // Any AwardID set in the inspector is overwritten, so each goal's ID always equals its
            // position in the array.
            AwardGoalList[i].AwardID = i;
        }

		// The field's current value (0 on a first run) is the default when the log has no entry;
		// the result is cast to int.
		_playerCurrentAward = (int)Log.Get("Award.Level", _playerCurrentAward);
        // Without an assigned spawn point, cut scenes are parented to the UI centre panel.
        if(CutSceneSpawnLocation == null)
        {
            CutSceneSpawnLocation = Apps.Panel.UICenter.gameObject;
        }
    }

    /// <summary>
    /// CheckRequirement is called after each time the player completes a consultation
    /// </summary>
    public bool CheckRequirement()
    {
        // Example with three goals: level 2 checks AwardGoalList[2]; level 3 gives nextAward 4 >
        // 3, so nothing is left to earn and false is returned.
        int nextAward = _playerCurrentAward + 1;
        if (nextAward > AwardGoalList.Length)
        {
            return false;
        }

        AwardGoal currGoal = AwardGoalList[_playerCurrentAward];
        // The award needs every goal to match. An empty LogGoalList gives a tally of 0 == 0, so it
        // is granted at once.
        int goalTally = currGoal.LogGoalList.Length;
        int isGoalReachedTally = 0;
        
        foreach (LogGoal goals in currGoal.LogGoalList)
        {
            // INTEGER goals are "at least" checks: a logged 5 meets a Goal of "3". int.Parse
            // throws if Goal is not a whole number.
            if (goals.Type == LogGoal.GoalType.INTEGER)
            {
                int playerLogProgressInt = Configure.GetInt(goals.LogPrefix + "." + goals.LogName);
                int goalToMeet = int.Parse(goals.Goal);
                if (playerLogProgressInt >= goalToMeet)
                {
                    isGoalReachedTally++;
                }
            }
            else if (goals.Type == LogGoal.GoalType.BOOL)
            {
                bool playerLogProgressBool = Configure.GetBool(goals.LogPrefix + "." + goals.LogName);
                // BOOL progress becomes 1 or 0 and must equal the parsed Goal exactly, so the Goal
                // text has to be "1" or "0".
                int playerLogProgressInt = System.Convert.ToInt32(playerLogProgressBool);
                int goalToMeet = int.Parse(goals.Goal);
                if (playerLogProgressInt == goalToMeet)
                {
                    isGoalReachedTally++;
                }
            }
            else if (goals.Type == LogGoal.GoalType.STRING)
            {
                // STRING goals need an exact, case-sensitive match with Goal.
                string playerLogProgressString = Configure.GetString(goals.LogPrefix + "." + goals.LogName);
                if (playerLogProgressString.Equals(goals.Goal))
                {
                    isGoalReachedTally++;
                }
            }
        }
        
        if (isGoalReachedTally == goalTally)
        {
            // The prefab is instantiated as a child of CutSceneSpawnLocation, and the new instance
            // is what the next lines configure.
            GameObject cutSceneObject = NGUITools.AddChild(CutSceneSpawnLocation, currGoal.AwardCutSceneMgrPrefab.gameObject);

            // SFX
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_bg_cheer, false);
            
            // The cut-scene manager is given its own instance as the place to create its scenes,
            // and only then told to create them.
            cutSceneObject.GetComponent<AwardCutSceneManager>().InstantiateLocation = cutSceneObject;
            cutSceneObject.GetComponent<AwardCutSceneManager>().InstantiateCutScenes();
            
            //Increase award level in log
            Log.Set("Award.Level", nextAward);
		    // Configure.Flush is called right after the new level is stored.
		    Configure.Flush();
            // Reread from the log rather than set from nextAward, so the cached level matches what was
            // stored.
            _playerCurrentAward = Log.GetInt("Award.Level");
            
		    Dranorel.Event.NamedDispatcher.Broadcast(Dranorel.Event.Name.ResponsiveDisable, Dranorel.Event.Type.RequireListener);

            #region XXX :: AWARD ACHIEVED :: END SESSION
            // Example: session start 100, Time.time 160 and accumulated 500 give totalPlaytime
            // 560, keyed by the new award number.
            float sessionStartTimeStamp = UnityEngine.PlayerPrefs.GetFloat("sessionStartTimeStamp");
            float sessionPlaytime = Time.time - sessionStartTimeStamp;
            float totalPlaytime = sessionPlaytime + UnityEngine.PlayerPrefs.GetFloat("totalAccumulatedPlayTime");
            Dictionary<string,string> tempDictionary = new Dictionary<string, string>();
            tempDictionary.Add(nextAward.ToString(),totalPlaytime.ToString());

            #endregion
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Read-only, so the level changes only through CheckRequirement.
    /// </summary>
    public int PlayerCurrAward
    {
        get { return _playerCurrentAward; }
    }

    public List<string> GetAwardConditionText()
    {
        // Same bound as CheckRequirement. Callers must handle null, which means every award has
        // been earned.
        if (_playerCurrentAward + 1 > AwardGoalList.Length)
        {
            Debug.Log("[AwardManager] Award reached maximum");
            return null;
        }
        
        List<string> messageList = new List<string>();
        AwardGoal currGoal = AwardGoalList[_playerCurrentAward];
        for (int i = 0; i < currGoal.LogGoalList.Length; ++i)
        {
            // One prompt per LogGoal in list order, so index i here lines up with index i of
            // GetAwardConditionMet.
            messageList.Add(currGoal.LogGoalList[i].AwardConditionPromptPopDown);
        }
        return messageList;
    }

    public List<bool> GetAwardConditionMet()
    {
        if (_playerCurrentAward + 1 > AwardGoalList.Length)
        {
            Debug.Log("[AwardManager] Award reached maximum");
            return null;
        }
        
        List<bool> messageList = new List<bool>();
        AwardGoal currGoal = AwardGoalList[_playerCurrentAward];
        // Uses the same three comparisons as CheckRequirement, but records each result instead of
        // counting them.
        for (int i = 0; i < currGoal.LogGoalList.Length; ++i)
        {
            if (currGoal.LogGoalList[i].Type == LogGoal.GoalType.INTEGER)
            {
                int playerLogProgressInt = Configure.GetInt(currGoal.LogGoalList[i].LogPrefix + "." + currGoal.LogGoalList[i].LogName);
                int goalToMeet = int.Parse(currGoal.LogGoalList[i].Goal);
                if (playerLogProgressInt >= goalToMeet)
                {
                    messageList.Add(true);
                }
                else
                {
                    messageList.Add(false);
                }
            }
            else if (currGoal.LogGoalList[i].Type == LogGoal.GoalType.BOOL)
            {
                bool playerLogProgressBool = Configure.GetBool(currGoal.LogGoalList[i].LogPrefix + "." + currGoal.LogGoalList[i].LogName);
                int playerLogProgressInt = System.Convert.ToInt32(playerLogProgressBool);
                int goalToMeet = int.Parse(currGoal.LogGoalList[i].Goal);
                if (playerLogProgressInt == goalToMeet)
                {
                    messageList.Add(true);
                }
                else
                {
                    messageList.Add(false);
                }
            }
            else if (currGoal.LogGoalList[i].Type == LogGoal.GoalType.STRING)
            {
                string playerLogProgressString = Configure.GetString(currGoal.LogGoalList[i].LogPrefix + "." + currGoal.LogGoalList[i].LogName);
                if (playerLogProgressString.Equals(currGoal.LogGoalList[i].Goal))
                {
                    messageList.Add(true);
                }
                else
                {
                    messageList.Add(false);
                }
            }
        }
        return messageList;
    }
}
