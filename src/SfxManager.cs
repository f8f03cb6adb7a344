/*
 * Plays named sound effects through SoundManager. Awake maps each SfxName to its clip from the
 * serialized list, where a repeated name makes Dictionary.Add throw. The first update applies the
 * saved sfx mute setting. The three PlaySfx overloads differ only in what they pass on: no
 * position, a world position or a transform. A name missing from the list logs a warning and plays
 * nothing, while a listed name with no clip logs an error and still passes the null clip on.
 */
using System;
using System.Collections.Generic;

using Dranorel;
using UnityEngine;
using Event = Dranorel.Event.NamedDispatcher;

[System.Serializable]
public class SfxData
{
	public SfxManager.SfxName SfxName;
	public AudioClip SfxClip;
}


public class SfxManager : UnitySingletonNonPersistent<SfxManager> {



	public enum SfxName
	{
		sfx_bg_construction,
		sfx_bg_countdown,
		sfx_bg_levelup,
		sfx_bg_start,
		sfx_bg_thunder,
		sfx_dnt_correct,
		sfx_dnt_incorrect,
		sfx_dnt_refertodoctor,
		sfx_emergency_on,
		sfx_global_button,
		sfx_global_close,
		sfx_global_lockbutton,
		sfx_global_menu,
		sfx_global_paper,
		sfx_global_spend,
		sfx_global_tag_stamp,
		sfx_quest_cheque,
		sfx_statistic_on,
		sfx_summary_beaker,
		sfx_summary_bubble,
		sfx_ui_bonus_off,
		sfx_ui_bonus_on,
		sfx_ui_feederclick,
		sfx_ui_vipboost,
		sfx_bg_cheer
	}
	/// <summary>
	/// Entries are read once in Awake, so later changes to this array do not reach the dictionary.
	/// </summary>
	public SfxData[] sfxDataList = new SfxData[0];
	private Dictionary<SfxName,SfxData> sfxDataDict = new Dictionary<SfxName, SfxData>();
	
	protected override void Awake()
	{
		base.Awake();	
		InitSfx();
	}
	
	private void InitSfx()
	{
		for(int i=0;i<sfxDataList.Length;i++)
		{
			sfxDataDict.Add(sfxDataList[i].SfxName, sfxDataList[i]);
		}
		
	}
	
 
	protected override void UpdateOnce()
	{
		SoundManager.Instance.MuteSfx(!SoundManager.IsEnabledSfx);
	}

	
	public static void PlaySfx(SfxName sfxName,bool loop = false)
	{
		if(!Instance.sfxDataDict.ContainsKey(sfxName))
		{
			Debug.LogWarning(sfxName+" sfx is not register in sfxManager");
			return;
	
		}
		
		
		SfxData sfxData = Instance.sfxDataDict[sfxName];
		if(sfxData.SfxClip == null)
		{
			Debug.LogError("Sfx for "+sfxName+"have not register the audio clip in sfxManager");
		}
		SoundManager.Instance.PlaySfx(sfxData.SfxClip,loop);
	}
	
	
	/// <summary>
	/// Uses the same lookup as the overload above, with the world position added to the
	/// SoundManager call.
	/// </summary>
	public static void PlaySfx(SfxName sfxName, Vector3 pos, bool loop = false)
	{
		if(!Instance.sfxDataDict.ContainsKey(sfxName))
		{
			Debug.LogWarning(sfxName+" sfx is not register in sfxManager");
			return;
		}
		
		SfxData sfxData = Instance.sfxDataDict[sfxName];
		if(sfxData.SfxClip == null)
		{
			Debug.LogError("Sfx for "+sfxName+"have not register the audio clip in sfxManager");
		}
		SoundManager.Instance.PlaySfx(sfxData.SfxClip,pos,loop);
	}
		
	
	public static void PlaySfx(SfxName sfxName, Transform trans, bool loop = false)
	{
		if(!Instance.sfxDataDict.ContainsKey(sfxName))
		{
			Debug.LogWarning(sfxName+" sfx is not register in sfxManager");
			return;
		}
		
		
		SfxData sfxData = Instance.sfxDataDict[sfxName];
		if(sfxData.SfxClip == null)
		{
			Debug.LogError("Sfx for "+sfxName+"have not register the audio clip in sfxManager");
		}
		SoundManager.Instance.PlaySfx(sfxData.SfxClip,trans,loop);
	}
	
	


}
