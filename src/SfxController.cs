/*
 * Plays one clip on a pooled audio object and returns the object to the "Audio" pool once the clip
 * stops playing.
 */
using UnityEngine;

using Dranorel;

public class SfxController: MonoBehaviour 
{
	Pool _sfxPool;
	bool assignedSfx = false;
	
	private PoolObjectConfig _poolObjectConfig;

	void Start()
	{
		_sfxPool = SpawnManager.Instance.GetPool("Audio");

	}
	
	void Reset()
	{
		assignedSfx = false;
	}
	
	void OnEnable()
	{
		// A reused object flagged dirty by its pool config clears assignedSfx. Update then waits
		// for a new clip instead of despawning the object at once.
		if(_poolObjectConfig == null)
		{
			_poolObjectConfig = GetComponent<PoolObjectConfig>();
			if(_poolObjectConfig == null)
			{
				return;
			}
		}
		if (_poolObjectConfig.IsDirty)
		{
			Reset();
		}
	}

	public void AssignSfx(AudioClip clip, float volume, bool loop)
	{
		audio.clip = clip;
		audio.volume = volume;
		audio.loop = loop;
		audio.Play();
		
		assignedSfx =  true;
		
	}
	
	void Update()
	{
		if(assignedSfx && !audio.isPlaying)
		{
			_sfxPool.Destroy(gameObject);
		}
		
	}




}
