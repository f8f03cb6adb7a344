/*
 * Stretches Background's y scale up while enabled and down otherwise, reporting each new height
 * through the static OnUpdatePosition callback. OnEnable, OnDisable and game state changes,
 * subscribed in Awake and dropped in OnDestroy, set the enabled flag.
 */
using UnityEngine;

public class SideBarController : Dranorel.DranorelBehaviour
{
	public static Dranorel.Callback<float> OnUpdatePosition;

	public float Speed = 200;
	public GameObject Background;

	private float _start_y = 1200;
	public bool _is_enabled = false;
	float _end_y;

	protected override void Awake()
	{
		Games.State.AddChangeState(GameStateChange);
	}

	protected override void OnDestroy()
	{
		OnUpdatePosition = null;
		Games.State.RemoveChangeState(GameStateChange);
	}

	public override void OnEnable()
	{
        
		_is_enabled = true;
	}

    public void OnDisable()
    {
        _is_enabled = false;
    }

	private void GameStateChange(Games.State.Type now)
	{
		// Stays open only while paused or at night.
		_is_enabled = now == Games.State.Type.PAUSE || Games.State.IsAtNight;
	}

	public override void Update()
	{
		// Hidden whenever the y scale is 30 or less.
		Background.gameObject.SetActive(Background.transform.localScale.y > 30);
		if (_is_enabled)
		{
			// Tested before stepping, so height can overshoot: 1199 plus 200 × 0.02 reaches 1203.
			if (_start_y >= Background.transform.localScale.y)
			{
				Background.transform.localScale += Vector3.up * Speed * Time.fixedDeltaTime;
				if (OnUpdatePosition != null)
					OnUpdatePosition(Background.transform.localScale.y);
			}
		}
		else
		{
			if (_end_y <= Background.transform.localScale.y)
			{
				Background.transform.localScale -= Vector3.up * Speed * Time.fixedDeltaTime;
				if (OnUpdatePosition != null)
					OnUpdatePosition(Background.transform.localScale.y);
			}
		}
	}
}
