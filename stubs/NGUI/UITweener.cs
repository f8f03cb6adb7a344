// Stand-in for the UI plug-in: UITweener and the TweenAlpha and TweenColor components, run over scaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mElapsed;
	float mFactor;
	bool mForward = true;

	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay)
		{
			return;
		}
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp(mFactor + (mForward ? step : -step), 0f, 1f);
		OnUpdate(mFactor);
		if (mForward ? mFactor >= 1f : mFactor <= 0f)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Back to the start of the current direction; the delay counts again.
	public void Reset()
	{
		mElapsed = 0f;
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		float value = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = value;
			return;
		}
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = value;
		}
	}
}

public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			// Only a UIWidget on this object is tinted in this stub; NGUI's TweenColor also
			// colours the renderer's material and a Light when the object has them.
			widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
				from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
		}
	}
}
