/*
 * Pulses a sprite and its label together while active. Each fixed step, both fade by 0.05 until
 * the label alpha drops below 0.5, then rise until it passes 1, and the cycle repeats. SetActive
 * restores full alpha and starts each pulse with a fade.
 */
using UnityEngine;

public class CorrectIconAnim : MonoBehaviour {
	public UISprite LinkedIcon;
	public UILabel LinkedLabel;
	
	private bool animate = false;
	private bool movedown = true;
	
	public void SetActive(bool act)
	{
		LinkedIcon.alpha = 1f;
		LinkedLabel.alpha = 1f;
		
		if (act)
			movedown = true;
		
		animate = act;
	}
	
	void FixedUpdate()
	{
		if (animate)
		{
			float rate = 0.05f;
			if (movedown)
			{
				if (LinkedLabel.alpha >= 0.5f)
				{
					LinkedLabel.alpha -= rate;
					LinkedIcon.alpha -= rate;
				}
				else
					movedown = false;
			}
			else if (LinkedLabel.alpha <= 1f)
			{
				LinkedLabel.alpha += rate;
				LinkedIcon.alpha += rate;
			}
			else
				movedown = true;
		}
	}
}
