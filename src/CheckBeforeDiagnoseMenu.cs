/*
 * Shows a menu and pauses WTimer when the game moves from the building phase to the diagnose
 * phase, and on any other transition hides it without touching the timer. The static FinishMenu
 * setter pauses or resumes the timer and toggles the container that Awake copies into a static
 * field, so it needs an instance to have run Awake.
 */
using Dranorel.Event;
using UnityEngine;
using Dranorel;

public class CheckBeforeDiagnoseMenu : DranorelBehaviour 
{
	public GameObject MenuContainer;
	
	private static bool _finishmenu;
	private static GameObject _menuContainer;
	
	public static bool FinishMenu
	{
		get 
		{
			return _finishmenu;
		}
		set 
		{
			if(value)
			{
				Debug.Log("Check Before Diagnose Menu pause!");
				WTimer.Pause();
			}
			else
			{
				WTimer.Resume();
			}
			
			_menuContainer.SetActive(value);
			_finishmenu = value;
		}
	}

	protected override void Awake ()
	{
		_menuContainer = MenuContainer;
		NamedDispatcher<Games.State.Type, Games.State.Type>.AddListener(Name.GameStateChangeBetween, GameStateChangeBetween);
	}

	protected override void OnDestroy ()
	{
		_finishmenu = false;
		_menuContainer = null;
		NamedDispatcher<Games.State.Type, Games.State.Type>.RemoveListener(Name.GameStateChangeBetween, GameStateChangeBetween);
	}

	private void GameStateChangeBetween (Games.State.Type frm, Games.State.Type to)
	{
		if (frm != Games.State.Type.BUILDING_PHASE || to != Games.State.Type.DIAGNOSE_PHASE) 
		{
			MenuContainer.SetActive       (false);
			_finishmenu = false;
			return;
		}
		
		// This also broadcasts ResponsiveDisable, which State turns into Response = false.
		FinishMenu = true;
		NamedDispatcher.Broadcast(Name.ResponsiveDisable, Dranorel.Event.Type.RequireListener);
	}
}
