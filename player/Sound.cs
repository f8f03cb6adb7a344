/*
 * Adds an SfxManager and a BgmManager to the given object and fills each one's list with one entry
 * per enum value, its clip fetched from Art.Clip by that value's name.
 */
using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The sound managers with a silent clip for every name they map.
	/// </summary>
	static class Sound
	{
		public static void Managers(GameObject go)
		{
			SfxManager sfx = go.AddComponent<SfxManager>();
			Array names = Enum.GetValues(typeof(SfxManager.SfxName));
			// The list is sized to the enum's value count, so entry i holds the i-th value in
			// Enum.GetValues order, which sorts by value rather than by declaration.
			sfx.sfxDataList = new SfxData[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				SfxData data = new SfxData();
				data.SfxName = (SfxManager.SfxName)names.GetValue(i);
				data.SfxClip = Art.Clip(data.SfxName.ToString());
				sfx.sfxDataList[i] = data;
			}

			BgmManager bgm = go.AddComponent<BgmManager>();
			names = Enum.GetValues(typeof(BgmManager.BgmName));
			bgm.bgmDataList = new BgmData[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				BgmData data = new BgmData();
				data.BgmName = (BgmManager.BgmName)names.GetValue(i);
				data.BgmClip = Art.Clip(data.BgmName.ToString());
				bgm.bgmDataList[i] = data;
			}
		}
	}
}
