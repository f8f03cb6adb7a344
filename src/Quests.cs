/*
 * Holds the single current quest as static state and mirrors its goal into Configure keys for
 * observation. Assigning Current stores req_key and a target value and resets completion. Setting
 * Status to Complete fires OnComplete. AfterOnCompleteInvoke pays the reward, advances the saved
 * quest id, clears the observe keys and fires AfterOnComplete. Deactivate resets all of it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Dranorel;

public class Quests : ModelBehaviour {

	private static Dictionary<string, object> _current;
	private static Quest.Status _status = Quest.Status.Incomplete;
	public static Callback OnComplete;
	public static Callback AfterOnComplete;
	private static int _currentId;
	public static bool TURNMEIN = false;

	public override void Deactivate()
	{
		_current = null;
		OnComplete = null;
		AfterOnComplete = null;
		_currentId = 0;
		TURNMEIN = false;
		_status = Quest.Status.Incomplete;
	}

	public static Dictionary<string, object> Current {
		get {
			return _current;
		}
		set {
			try
			{

				string reqKey = value["req_key"] as string;
				if(observekeystring == reqKey && CurrentID == (int)value["id"])
				{
					Debug.Log("[QUEST] The current quest already logged");
					// Returning here still runs finally, which flushes and stores value as
					// Current.
					return;
				}

				if(!string.IsNullOrEmpty(reqKey)){
					Configure.Set("Quest.Observe.Key", reqKey);
				} else {
					Configure.DeleteKey("Quest.Observe.Key");
				}

				object reqValue = value["req_value"];
				
				if(reqValue is string)
				{
					Debug.Log("[QUEST] The current quest is a string!!!");
					Configure.SetString("Quest.Observe.Value", reqValue.ToString());
				} else if(reqValue is float){
					// Numeric targets are the current log value plus req_value: a log value of 3
					// and an int req_value of 5 store 8.
					Configure.SetFloat("Quest.Observe.Value", Log.GetFloat(reqKey) + (float)reqValue);
				} else if(reqValue is int){
					Configure.SetInt("Quest.Observe.Value", Log.GetInt(reqKey) + (int)reqValue);
				} else if(reqValue is bool){
					Configure.SetBool("Quest.Observe.Value", (bool)reqValue);
				}
				
			} catch {
				// On an exception, such as a missing key or a value of another type, finally still
				// flushes and stores value, but this return skips resetting IsCompleted.
				return;
			} finally {
				Configure.Flush();
				_current = value;
			}
			IsCompleted = false;
		}
	}

	public static void AfterOnCompleteInvoke()
	{
		Status = Quest.Status.Incomplete;

		int currMoney, currFame;
		// A null Current, a missing key or a non-int value returns here after Status is reset but
		// before the id advances or any reward is paid.
		try
		{
			currMoney = (int)Current["money"];
			currFame = (int)Current["fame"];

		} catch(Exception)
		{
			Debug.Log("[AfterOnCompleteInvoke] Current key error");
			return;
		}

		_currentId++;
		Configure.SetInt("Quest.Current.Id", _currentId);
		
		Apps.Money.EarnFor(EarnType.GENERIC, currMoney);
		Apps.Fame.EarnFor(EarnType.GENERIC, currFame);
		
		Configure.DeleteKey("Quest.Observe.Key");
		Configure.DeleteKey("Quest.Observe.Value");

		// release the data
		if( _current != null)
		{
			_current.Clear();
			_current = null;
		}

		if(AfterOnComplete != null)
		{
			AfterOnComplete();
		}

	}
	
	public static Quest.Status Status {
		get {
			return _status;
		}
		set {
			// Only a change fires anything, so setting Complete twice calls OnComplete once.
			if(value == _status) return;
			_status = value;
			if(value == Quest.Status.Complete && OnComplete != null) {
				OnComplete();
			}
		}
	}

	public static bool IsEmpty {
		get {
			return Current == null || Current.Count <= 0 || observevalueobject == null;
		}
	}
	
	public static int CurrentID {
		get {
			if(_currentId == 0) {
				// Zero means not yet loaded; the stored id is read, defaulting to 1.
				_currentId = Configure.GetInt("Quest.Current.Id", 1);
			}
			return _currentId;
		}
		set {
			if(value == _currentId) return;
			Configure.SetInt("Quest.Current.Id", value);
			_currentId = value;
		}
	}

	public static bool IsCompleted {
		get { return _status == Quest.Status.Complete; }
		set {
			if(value) {
				Status = Quest.Status.Complete;
			}
			else {
				Status = Quest.Status.Incomplete;
			}
		}
	}
	
	public static object observevalueobject {
		get { 
			return Configure.Get("Quest.Observe.Value");
		}
	}
	
	public static string observekeystring {
		get { return Configure.Get("Quest.Observe.Key", string.Empty) as string; }
	} 
}
