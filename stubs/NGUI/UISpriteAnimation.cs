// Stand-in for the UI plug-in: the game's customised UISpriteAnimation; with blank art every run lasts one second.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	const float Length = 1f;

	public bool WithOutPixelPerfect;

	float mTime;
	bool mActive = true;

	public bool isPlaying
	{
		get { return mActive; }
	}

	void Update()
	{
		if (!mActive)
		{
			return;
		}
		mTime += Time.deltaTime;
		if (mTime >= Length)
		{
			mActive = false;
		}
	}

	// Back to the first frame; plays again when play is true.
	public void Reset(bool play)
	{
		mTime = 0f;
		mActive = play;
	}
}
