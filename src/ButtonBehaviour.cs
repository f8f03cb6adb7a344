/*
 * Drives a UIButton that opens a menu: a click switches the game to PAUSE, disables the button and
 * activates the configured menu through Apps.Menu. The button comes back on PAUSE, on
 * BUILDING_PHASE or on a ResponsiveEnable event, and ResponsiveDisable turns it off except while
 * paused.
 */
using UnityEngine;
using Dranorel;

using Games;
using Dranorel.Event;

public class ButtonBehaviour : DranorelBehaviour
{
	#region Game_Object_Component
	
	public MenuType menu;
	
	#endregion
	
	private UIButton	_button;

	protected override void Awake()
	{
		base.Awake();
		
		_button = GetComponent<UIButton>();
		
		// Listeners added here are removed in OnDestroy.
		Games.State.AddChangeState(GameStateChanged);
		
		NamedDispatcher.AddListener(Name.ResponsiveEnable, 	EnableButton);
		NamedDispatcher.AddListener(Name.ResponsiveDisable, DisableButton);
	}
	
	protected override void OnDestroy()
	{
		Games.State.RemoveChangeState(GameStateChanged);		
		NamedDispatcher.RemoveListener(Name.ResponsiveEnable, 	EnableButton);
		NamedDispatcher.RemoveListener(Name.ResponsiveDisable, DisableButton);
		
		base.OnDestroy();
	}

	public void GameStateChanged(Games.State.Type state)
	{
		// Only PAUSE and BUILDING_PHASE re-enable the button; every other state leaves it as it
		// is.
		switch(state)
		{
			case Games.State.Type.PAUSE:
			case Games.State.Type.BUILDING_PHASE: 	
				_button.isEnabled = true;
			break;
		}
	}
	
	private void EnableButton()
	{
		_button.isEnabled = true;
	}

	private void DisableButton()
	{
		// A disable request during PAUSE is ignored, so the button stays usable while the game is
		// paused.
		if(Games.State.Current == Games.State.Type.PAUSE)
			return;
		
		_button.isEnabled = false;
	}

	public void OnClick()
	{
		if(Games.State.Current != Games.State.Type.PAUSE)
			Games.State.Current = Games.State.Type.PAUSE;
			
		_button.isEnabled = false;
		
		Apps.Menu.Activate(menu);
	}
}
