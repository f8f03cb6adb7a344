using UnityEngine;

/// <summary>
/// Plays the music on its own AudioSource and each effect on an object of the "Audio" pool, which
/// goes back to the pool when its clip ends. The music and effects switches are kept in
/// PlayerPrefs, for every profile.
/// </summary>
public class SoundManager : UnitySingletonNonPersistent<SoundManager>
{
	GameObject _sfxPrefab;
	bool _sfxMuted;

	public static bool IsEnabledBgm
	{
		get { return PlayerPrefs.GetInt("Sound.Bgm", 1) == 1; }
	}

	public static bool IsEnabledSfx
	{
		get { return PlayerPrefs.GetInt("Sound.Sfx", 1) == 1; }
	}

	/// <summary>
	/// Switches the music and returns whether it is now on.
	/// </summary>
	public static bool ToogleBgm()
	{
		PlayerPrefs.SetInt("Sound.Bgm", IsEnabledBgm ? 0 : 1);
		PlayerPrefs.Save();
		Instance.MuteBgm(!IsEnabledBgm);
		return IsEnabledBgm;
	}

	public static bool ToogleSfx()
	{
		PlayerPrefs.SetInt("Sound.Sfx", IsEnabledSfx ? 0 : 1);
		PlayerPrefs.Save();
		Instance.MuteSfx(!IsEnabledSfx);
		return IsEnabledSfx;
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.AddComponent<AudioSource>();
		MuteBgm(!IsEnabledBgm);
		MuteSfx(!IsEnabledSfx);
	}

	public void MuteBgm(bool mute)
	{
		audio.volume = mute ? 0f : 1f;
	}

	/// <summary>
	/// Effects started while muted are skipped.
	/// </summary>
	public void MuteSfx(bool mute)
	{
		_sfxMuted = mute;
	}

	/// <summary>
	/// With keepSame set, the clip already playing goes on rather than starting over.
	/// </summary>
	public void PlayBgm(AudioClip clip, bool loop, bool keepSame)
	{
		if (clip == null || (keepSame && audio.clip == clip && audio.isPlaying))
		{
			return;
		}
		audio.clip = clip;
		audio.loop = loop;
		audio.Play();
	}

	public void PlaySfx(AudioClip clip, bool loop)
	{
		Play(clip, transform, transform.position, loop);
	}

	public void PlaySfx(AudioClip clip, Vector3 pos, bool loop)
	{
		Play(clip, transform, pos, loop);
	}

	public void PlaySfx(AudioClip clip, Transform trans, bool loop)
	{
		Play(clip, trans, trans.position, loop);
	}

	void Play(AudioClip clip, Transform parent, Vector3 pos, bool loop)
	{
		if (clip == null || _sfxMuted)
		{
			return;
		}
		GameObject go = SpawnManager.Instance.GetPool("Audio").Create(SfxPrefab, parent, pos, Quaternion.identity);
		go.GetComponent<SfxController>().AssignSfx(clip, 1f, loop);
	}

	/// <summary>
	/// The pool's prefab for effects: kept inactive under this object.
	/// </summary>
	GameObject SfxPrefab
	{
		get
		{
			if (_sfxPrefab == null)
			{
				_sfxPrefab = new GameObject("Sfx");
				_sfxPrefab.SetActive(false);
				_sfxPrefab.transform.parent = transform;
				_sfxPrefab.AddComponent<AudioSource>();
				_sfxPrefab.AddComponent<SfxController>();
			}
			return _sfxPrefab;
		}
	}
}
