/*
 * Plays day or night background music through SoundManager. Awake builds a name-to-clip map from
 * the serialized list, where a repeated name makes Dictionary.Add throw, and subscribes to game
 * state changes. The first update starts the night track and applies the saved mute setting. After
 * that, the start of day switches to day music and SUMMARY switches back to night.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranorel;
using UnityEngine;
using Event = Dranorel.Event.NamedDispatcher;

[System.Serializable]
public class BgmData
{
	public BgmManager.BgmName BgmName;
	public AudioClip BgmClip;
	
}
public class BgmManager : UnitySingletonNonPersistent<BgmManager> {


	public BgmData[] bgmDataList = new BgmData[0];

	Dictionary<BgmManager.BgmName,BgmData> bgmDataDict = new Dictionary<BgmManager.BgmName, BgmData>();
	
	public enum BgmName
	{
		bgm_day,
		bgm_night
	}
	
	void InitBgm()
	{
		for(int i=0;i<bgmDataList.Length;i++)
		{
			bgmDataDict.Add(bgmDataList[i].BgmName, bgmDataList[i]);
		}
	}

	
	protected override void Awake()
	{
		base.Awake();
		
		Dranorel.Event.NamedDispatcher<Games.State.Type>.AddListener(Dranorel.Event.Name.GameStateChanged,PhaseChange);
		
		InitBgm();
		Debug.Log("bgmDataDict count: "+bgmDataDict.Count);
	}
	
	protected override void UpdateOnce()
	{
		PlayBgm(BgmName.bgm_night);
		SoundManager.Instance.MuteBgm(!SoundManager.IsEnabledBgm);
	}
	
	private void PhaseChange(Games.State.Type type)
	{

		if(Games.State.IsStartOfDay)
		{
			Debug.Log("[BgmManager] Change to day bgm!");
			PlayBgm(BgmName.bgm_day);
		}
		else if(type == Games.State.Type.SUMMARY)
		{
			Debug.Log("[BgmManager] Change to night bgm!");
			PlayBgm(BgmName.bgm_night);
		}
	}
	
	public static void PlayBgm(BgmManager.BgmName type)
	{
		// A name absent from bgmDataList throws KeyNotFoundException here. A null clip is logged
		// but still handed on to SoundManager.
		AudioClip bgmClip = Instance.bgmDataDict[type].BgmClip;
		if(bgmClip == null)
		{
			Debug.LogError("The requested bgm audio clip is null or not set in bgm Manager");
		}
		
		SoundManager.Instance.PlayBgm(bgmClip,true,true);
		
	}
				


}
