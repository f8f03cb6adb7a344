/*
 * Fades a renderer's material out in equal alpha steps and then hides the object. Start
 * precomputes one color per step from the material's starting color and the shared
 * Apps.Background.SmoothFadeValue. FadeOut starts a coroutine that applies those colors one by
 * one. When the coroutine finishes, it restores the original color so the object looks right when
 * reactivated.
 */
using UnityEngine;
using System.Collections;

using Dranorel;

public class BackgroundState : DranorelBehaviour {
	#region Member Variables
	public int TimeToTransition = 1;
	public float TransitionDuration = 1f;
	public BackgroundState TargetBackground;
	public bool IsEnd;
	#endregion

	Material _material;
	Color _originalColor;
	bool _fadingFlag;
	Color[] _colorCache;
	float _fadeOutInterval;

	protected override void Start ()
	{
		base.Start ();

		// Values of zero or below are raised to at least 1.
		if(TimeToTransition <= 0) {
			TimeToTransition = 1;
		}

		float alphaDecrement = Apps.Background.SmoothFadeValue;
		_material = GetComponent<Renderer>().material;

		_originalColor = _material.color;
		Color oldColor = _material.color;

		// The step count below works out to TransitionDuration divided by (TransitionDuration *
		// SmoothFadeValue). For example, a SmoothFadeValue of 0.1 with a 1 s duration gives steps
		// of 0.1 s, 10 colors, and alpha falling by 0.1 each step.
		_fadeOutInterval = TransitionDuration * alphaDecrement;

		int loop = Mathf.RoundToInt(TransitionDuration / _fadeOutInterval);
		_colorCache = new Color[loop];

		for(int i = 0; i < loop; i++) {
			Color newColor = new Color(oldColor.r, oldColor.g, oldColor.b, oldColor.a - alphaDecrement);
			oldColor = newColor;
			_colorCache[i] = newColor;
		}
	}

	public void FadeOut ()
	{
		// The flag stops a second call from starting an overlapping fade while one is running.
		if (!_fadingFlag) {
			StartCoroutine(FadeOutNumerator(_fadeOutInterval));
			_fadingFlag = true;
		}
	}

	private IEnumerator FadeOutNumerator (float timeInterval)
	{
		int counter = 0;

		while (counter < _colorCache.Length) {
			_material.color = _colorCache[counter];
			counter++;
			yield return new WaitForSeconds(timeInterval);
		}

		// The flag is cleared and the original color is restored before deactivation, so a later
		// FadeOut starts from the full color.
		_fadingFlag = false;
		_material.color = _originalColor;
		gameObject.SetActive(false);
	}
}
