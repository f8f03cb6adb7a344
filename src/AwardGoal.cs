/*
 * Holds serializable award settings: a cutscene manager prefab, an award ID, and log goals that
 * each name a log entry, its value type and its target value.
 */
using System;
using UnityEngine;

[Serializable]
public class AwardGoal
{
    public AwardCutSceneManager AwardCutSceneMgrPrefab;
	public LogGoal[] LogGoalList = new LogGoal[0];
    private int _awardID;
    public int  AwardID
    {
        get{
            return this._awardID;
        }
        set{
            this._awardID = value;
        }
    }
}

[Serializable] 
public class LogGoal  
{
    public string LogPrefix = "Log";

    public enum GoalType { STRING, INTEGER, BOOL }
	public GoalType Type;
    public string LogName;
    public string Goal;

    public string AwardConditionPromptPopDown;
}
