/*
 * Base for menu components that keep the open panel in _currents. Activate shows it, picks the
 * dimmer type and broadcasts ResponsiveDisable; Deactivate hides it (or destroys it in the
 * tutorial states), broadcasts ResponsiveEnable and clears the feed.
 */
using UnityEngine;

using Dranorel;
using Dranorel.Event;
using Type = Dranorel.Event.Type;
using Dranorel.Utility;


public class IMenu :  MonoBehaviour {

	protected Component _currents;
	
	public Component Currents {
		get { return _currents; } 
	}
	
	protected GameObject _menuContainer {
		get { return Apps.Panel.UICenter.gameObject; }
	}
	
	/// <summary>
	/// Passing true leaves the dimmer on, for handing straight over to another menu.
	/// </summary>
	public virtual void Deactivate(bool dont_clear_dim = false) {
		
		Apps.MenuActive 	= false;
		
		Apps a = Apps.Instance;
		
		if(!dont_clear_dim)	a.background.Dim.Deactivate();
		
		// With no current panel, only the flag, the dimmer and the feed are reset.
		if(_currents == null) {
			// To make sure no deference null is used
			a.feed.ClearFeed();
			
			return;
		}
		
		try {
						
			if(Games.State.Current == Games.State.Type.TUTORIAL_BUILDING ||
			   Games.State.Current == Games.State.Type.TUTORIAL_DIAGNOSE) 
			{
				Destroy(_currents.gameObject);				
				_currents = null;
				
				a.GetTutorial.ExecuteTutorialMenuControl();
			}
			else {
				_currents.gameObject.SetActive(false);
				_currents 			= null;
				NamedDispatcher.Broadcast(Name.ResponsiveEnable, Type.Generic);
			}
		}
		catch (UnityException e)
		{
			Debug.Log(e);
		}
		finally
		{
			// Runs even after a logged UnityException, so the reference is dropped and the feed
			// cleared either way.
			_currents = null;
			a.feed.ClearFeed();
		}
		
	}
	
	protected virtual void Activate() {
		
		if(_currents != null)
			_currents.gameObject.SetActive(true);
		
		if(Games.State.Current != Games.State.Type.PAUSE) {
			Apps.Background.Dim.Typed = Dimmer.Type.BACKGROUND;	
		} else {
			Apps.Background.Dim.Typed = Dimmer.Type.FULLSCREEN;
		}
		
		
		NamedDispatcher.Broadcast(Name.ResponsiveDisable, Type.RequireListener);
	}
}
