/*
 * Watches the ParticleSystem on the same GameObject and fires optional callbacks. One fires once
 * playback passes a set fraction of the system's duration, and another fires when the system is no
 * longer alive, after which the GameObject is destroyed. Callers register through
 * OnCompleteParticle and the OnDurationParticle overloads, and Update polls every frame.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
	public delegate void ParticleVoidDelegate();
	public delegate void ParticleVoidDelegateGo(GameObject go);
	
	private ParticleSystem _particleSystem;
	
	private ParticleVoidDelegate _particleOnComplete;
	private ParticleVoidDelegate _particleOnDuration;

	private ParticleVoidDelegateGo _particleOnDurationGo;
	/// <summary>
	/// Both duration callbacks share this fraction, so registering either overload overwrites the
	/// fraction for the other.
	/// </summary>
	private float _onDurationCallbackTime = 1.0F;
	
	void Awake() {
		_particleSystem = GetComponent<ParticleSystem>();
	}
	
	public void OnCompleteParticle(ParticleVoidDelegate onComplete) {
		_particleOnComplete = new ParticleVoidDelegate(onComplete);
	}
	
	public void OnDurationParticle(ParticleVoidDelegate onDuration, float duration01) {
		_particleOnDuration = new ParticleVoidDelegate(onDuration);
		_onDurationCallbackTime = duration01;
	}

	public void OnDurationParticle(ParticleVoidDelegateGo onDuration, float duration01) {
		_particleOnDurationGo = new ParticleVoidDelegateGo(onDuration);
		_onDurationCallbackTime = duration01;
	}
	
	void Update() {
		if(_particleOnDuration != null)  {
			if(_onDurationCallbackTime > 1.0F){
				_onDurationCallbackTime = 1.0F;
			} else if(_onDurationCallbackTime < 0.0F) {
				_onDurationCallbackTime = 0.0F;
			}
			// The fraction is clamped to 0..1 and scaled by duration: 0.5 of a 4 s system fires
			// once time reaches 2 s. The callback is then cleared, so it runs only once.
			float elapsed = _particleSystem.duration * _onDurationCallbackTime;
			if(_particleSystem.time >= elapsed) {
				_particleOnDuration();
				_particleOnDuration = null;
			}
		}

		if(_particleOnDurationGo != null) {
			if(_onDurationCallbackTime > 1.0F){
				_onDurationCallbackTime = 1.0F;
			} else if(_onDurationCallbackTime < 0.0F) {
				_onDurationCallbackTime = 0.0F;
			}
			float elapsed = _particleSystem.duration * _onDurationCallbackTime;
			if(_particleSystem.time >= elapsed) {
				_particleOnDurationGo(this.gameObject);
				_particleOnDurationGo = null;
			}
		}
			
		if(!_particleSystem.IsAlive()) {
			if(_particleOnComplete != null) {
				_particleOnComplete();
			}
			// Runs after the completion callback, if one is set; the object is destroyed whether
			// or not a callback was registered.
			Destroy(this.gameObject);
		}
	}
}
