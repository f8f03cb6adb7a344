/*
 * Drives the in-game options panel: sound and full-screen toggles, a reset confirmation, a credits
 * view, a return to the splash scene, and a few text codes typed into a field. Start registers
 * every button handler with the Dranorel event dispatcher through OnStart, and OnDestroy removes
 * the same handlers. Each time the panel is shown, OnEnable decides from State.Last whether Reset
 * can be clicked. CloseOnClick hands control back to a state that depends on State.Last and the
 * loaded scene. The full-screen choice is kept in the PlayerPrefs key "shouldGoFullScreen".
 */
using UnityEngine;
using Dranorel;
using Dranorel.Event;
using Event = Dranorel.Event;
using Input = Dranorel.Event.Input;
using Games;
using System.Collections.Generic;

public class OptionMenuController : DranorelBehaviour {

	public UIButton Reset;
	public UISprite ResetButtonSprite;
	public UIButton Google;
	public UIButton Facebook;
	public UIButton Close;
	/// <summary>
	/// Opens a web page in the system browser through DranorelOnClick.
	/// </summary>
	public UIButton dranorel;
	public UIButton ResetClose;
	public UIButton ResetConfirm;
	public GameObject Credits;
	public GameObject mainMenu;

	/// <summary>
	/// Its text is read once when the panel closes and then cleared; DeactivateCustom hides it at
	/// start.
	/// </summary>
	public UIInput Inpot;

	public UIButton MusicButton;
	public UIButton SfxButton;
	public UIButton fullScreenButton;
	public GameObject MusicTick;
	public GameObject SfxTick;
	public GameObject fullScreenTick;
	public GameObject CreditContainer;
	public GameObject ResetContainer;

	/// <summary>
	/// Each Remove here pairs with a Listen call in OnStart, so adding a button means adding it in
	/// both places.
	/// </summary>
	protected override void OnDestroy ()
	{
		Event.Dispatcher.Remove (Input.OnClick, Reset.gameObject, ResetOnClick);
		Event.Dispatcher.Remove (Input.OnClick, Google.gameObject, GoogleOnClick);
		Event.Dispatcher.Remove (Input.OnClick, Facebook.gameObject, FacebookOnClick);
		Event.Dispatcher.Remove (Input.OnClick, Close.gameObject, CloseOnClick);
		Event.Dispatcher.Remove (Input.OnClick, dranorel.gameObject, DranorelOnClick);
		Event.Dispatcher.Remove (Input.OnClick, MusicButton.gameObject, MusicOnClick);
		Event.Dispatcher.Remove (Input.OnClick, SfxButton.gameObject, SfxOnClick);
		Event.Dispatcher.Remove (Input.OnClick, Credits.gameObject, (CreditsOnClick));
		Event.Dispatcher.Remove (Input.OnClick, CreditContainer, (CreditsMenuOnClick));
		Event.Dispatcher.Remove (Input.OnClick, ResetClose.gameObject, (ResetCloseClick));
		Event.Dispatcher.Remove (Input.OnClick, ResetConfirm.gameObject, (ResetConfirmClick));
		Event.Dispatcher.Remove (Input.OnClick, fullScreenButton.gameObject, (fullScreenOnClick));
		Event.Dispatcher.Remove (Input.OnClick, mainMenu.gameObject, (mainMenuOnClick));
	}

	private void OnStart ()
	{
		Event.Dispatcher.Listen (Input.OnClick, Reset.gameObject, ResetOnClick);
		Event.Dispatcher.Listen (Input.OnClick, Google.gameObject, GoogleOnClick);
		Event.Dispatcher.Listen (Input.OnClick, Facebook.gameObject, FacebookOnClick);
		Event.Dispatcher.Listen (Input.OnClick, Close.gameObject, CloseOnClick);
		Event.Dispatcher.Listen (Input.OnClick, dranorel.gameObject, DranorelOnClick);
		Event.Dispatcher.Listen (Input.OnClick, MusicButton.gameObject, MusicOnClick);
		Event.Dispatcher.Listen (Input.OnClick, SfxButton.gameObject, SfxOnClick);
		Event.Dispatcher.Listen (Input.OnClick, Credits, CreditsOnClick, false);
		Event.Dispatcher.Listen (Input.OnClick, CreditContainer, CreditsMenuOnClick);
		Event.Dispatcher.Listen (Input.OnClick, ResetClose.gameObject, ResetCloseClick);
		Event.Dispatcher.Listen (Input.OnClick, ResetConfirm.gameObject, ResetConfirmClick);
		Event.Dispatcher.Listen (Input.OnClick, fullScreenButton.gameObject, fullScreenOnClick);
		Event.Dispatcher.Listen (Input.OnClick, mainMenu.gameObject, mainMenuOnClick);

		// The reset confirmation starts hidden and its colliders off, so its two buttons cannot be
		// clicked until ResetOnClick opens it.
		ResetContainer.gameObject.SetActive (false);
		ResetClose.collider.enabled = false;
		ResetConfirm.collider.enabled = false;

		// Order matters: DeactivateCustom runs last and hides Google, Facebook, Inpot and Credits
		// again after SetActiveForAll has shown them, leaving Close, Music, Sfx and (off the
		// splash scene) mainMenu visible.
		SetActiveForAll (true);
		DeactivateCustom (false);
	}

	protected override void Start ()
	{
		base.Start ();
		OnStart ();

		MusicTick.SetActive (SoundManager.IsEnabledBgm);
		SfxTick.SetActive (SoundManager.IsEnabledSfx);
		
		// On the first run the preference defaults to 1; later reads treat any value above zero as
		// full screen.
		if (!PlayerPrefs.HasKey ("shouldGoFullScreen")) {
			PlayerPrefs.SetInt ("shouldGoFullScreen", 1);
		}
		fullScreenTick.SetActive ((PlayerPrefs.GetInt ("shouldGoFullScreen") > 0 ? true : false));

		// on the splash screen, disable google and fb button
		if (Application.loadedLevelName == "SplashScreen") {
			Facebook.gameObject.SetActive (false);
			Google.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Runs on every show, so the Reset availability always follows the latest State.Last rather
	/// than the state at Start.
	/// </summary>
	public override void OnEnable ()
	{
		CreditContainer.SetActive (false);
		SfxManager.PlaySfx (SfxManager.SfxName.sfx_global_paper);

		// Only BUILDING_PHASE enables Reset; DIAGNOSE_PHASE greys it out, and any other state
		// leaves the collider off with the sprite color unchanged.
		var act = false;
		if (State.Last == State.Type.DIAGNOSE_PHASE) {
			act = false;
			ResetButtonSprite.color = Reset.disabledColor;
		} else if (State.Last == State.Type.BUILDING_PHASE) {
			act = true;
			ResetButtonSprite.color = Color.white;
		}
		Reset.collider.enabled = act;
	}

	public void CloseOnClick (GameObject obj = null)
	{
		SfxManager.PlaySfx (SfxManager.SfxName.sfx_global_close);
		
		// Branches are tested in order, so on the splash scene a BUILDING_PHASE state skips the
		// first branch and reaches the splash branch, which hides this panel itself and broadcasts
		// MenuDeactivated.
		if (State.Last == State.Type.BUILDING_PHASE && Application.loadedLevelName != "SplashScreen") {
			Apps.Menu.Deactivate ();
			State.Current = State.Type.BUILDING_PHASE;
		} else if (State.Last == State.Type.DIAGNOSE_PHASE) {
			Apps.Menu.Deactivate (true);
		} else if (Application.loadedLevelName == "SplashScreen") {
			gameObject.SetActive (false);
			NamedDispatcher.Broadcast (Name.MenuDeactivated);
		}

		// The typed text is compared in lower case, so any casing of a known code matches; each
		// known code toggles its flags and sets Apps.ICHEATED, and unknown text does nothing.
		var code = Inpot.text;
		switch(code.ToLower())
		{
		case "showmethebug":
			Apps.DEBUG = !Apps.DEBUG;
			Apps.ICHEATED = true;
			break;
		case "buildfast":
			RoomManager.DEBUG = !RoomManager.DEBUG;
			RoomManager.TERUSBINA = !RoomManager.TERUSBINA;
			Apps.ICHEATED = true;
			break;
		case "broombroom":
			RoomManager.DEBUG = !RoomManager.DEBUG;
			Apps.ICHEATED = true;
			break;
		case "tempusedaxrerum":
			RoomManager.TERUSBINA = !RoomManager.TERUSBINA;
			Apps.ICHEATED = true;
			break;
		default:
			break;
		}
		Inpot.text = string.Empty;
	}

	/// <summary>
	/// Resets app data and time scale, then reloads the splash scene with showSplashScreen false.
	/// </summary>
	void mainMenuOnClick (GameObject go)
	{
		Apps.Reset ();
		WTimer.resetTimeScale ();
		SplashScene.showSplashScreen = false;
		Application.LoadLevel ("SplashScreen");
	}

	void fullScreenOnClick (GameObject go)
	{
		Resolution[] resolutions = Screen.resolutions;
		Resolution currentResolution = resolutions [resolutions.Length - 1];

		// The warning is set to 1 only when both dimensions are small, e.g. 640x480 gives 1 but
		// 640x800 gives 0.
		if (Screen.currentResolution.width < 800) {
			if (Screen.currentResolution.height < 600) {
				PlayerPrefs.SetInt("warnResolution", 1);
			} else {
				PlayerPrefs.SetInt("warnResolution", 0);
			}
		} else {
			PlayerPrefs.SetInt("warnResolution", 0);
		}

		// The stored preference is flipped first; isPrefFullScreen keeps the old value until it is
		// inverted below.
		bool isPrefFullScreen = (PlayerPrefs.GetInt("shouldGoFullScreen") > 0 ? true : false);
		if(isPrefFullScreen){
			PlayerPrefs.SetInt("shouldGoFullScreen" , 0);
		}
		else {
			PlayerPrefs.SetInt("shouldGoFullScreen" , 1);
		}

		// Ratios are rounded to two decimals before exact comparison, e.g. 1920x1080 gives 1.7777
		// → 177.78 → 178 → 1.78, which equals aspect169 and picks 1280x720.
		float resolutionAspectRatio = Mathf.Round ((float)currentResolution.width / (float)currentResolution.height*100f)/100f;
		float aspect169 = Mathf.Round (16f / 9f * 100f)/100f;
		float aspectiPhone = Mathf.Round ((1136f / 640f) * 100f) /100f;
		float aspect43 = Mathf.Round ((4f/3f) * 100f) /100f;		
		float aspect1610 = Mathf.Round ((16f/10f) * 100f) /100f;
		float aspect54 = Mathf.Round ((5f/4f) * 100f) /100f;

		Rect selectedRes = new Rect (0,0, 800, 600);

		if(resolutionAspectRatio == aspect169)
		{
			selectedRes.width = 1280;
			selectedRes.height= 720;
		}
		else if (resolutionAspectRatio == aspect43)
		{
			selectedRes.width = 1024;
			selectedRes.height= 768;
		}	
		else if (resolutionAspectRatio == aspectiPhone)
		{
			selectedRes.width = 1136;
			selectedRes.height= 640;
		}
		else if (resolutionAspectRatio == aspect1610)
		{
			selectedRes.width = 1280;
			selectedRes.height= 800;
		}
		else if (resolutionAspectRatio == aspect54)
		{
			selectedRes.width = 1280;
			selectedRes.height= 1024;
		}	
		else //default aspectratio
		{
			selectedRes.width = 1024;
			selectedRes.height= 768;
		}


		// From here isPrefFullScreen holds the new preference, and the screen mode changes only
		// when it differs from Screen.fullScreen.
		isPrefFullScreen = !isPrefFullScreen;
		if (isPrefFullScreen && !Screen.fullScreen)
		{
			Screen.SetResolution(currentResolution.width, currentResolution.height, true);
			if(resolutions.Length >0)
			{
				// For a last listed resolution wider than 2048, full screen is switched off and on
				// again right after SetResolution.
				if(resolutions[resolutions.Length-1].width > 2048)
				{
					Screen.fullScreen = false;
					Screen.fullScreen = true;
				}

			}
		}
		else if (!isPrefFullScreen && Screen.fullScreen)
		{
			Screen.SetResolution(currentResolution.width, currentResolution.height, false);
			Screen.fullScreen = false;
		}
		// The tick always shows the new preference, even when the screen mode was already
		// matching.
		fullScreenTick.SetActive(isPrefFullScreen);
	}

	void DranorelOnClick(GameObject go)
	{
		Application.OpenURL("http://www.studio-games.example");
	}

	void FacebookOnClick (GameObject go)
	{
		SfxManager.PlaySfx (SfxManager.SfxName.sfx_global_button);
		// Grants one more than EarnForNextValue to Fame with EarnType.GENERIC.
		Apps.Fame.EarnFor (EarnType.GENERIC, Apps.Fame.EarnForNextValue + 1);
	}
	void GoogleOnClick (GameObject go)
	{
		SfxManager.PlaySfx (SfxManager.SfxName.sfx_global_button);
		Apps.Money.EarnFor (EarnType.GENERIC, 1000);
	}
	
	/// <summary>
	/// Opens the confirmation and turns off the other buttons' colliders so only ResetClose and
	/// ResetConfirm respond.
	/// </summary>
	void ResetOnClick (GameObject go)
	{
		ResetContainer.gameObject.SetActive (true);
		ResetClose.collider.enabled = true;
		ResetConfirm.collider.enabled = true;
		SetEnableForAll (false);
	}

	/// <summary>
	/// Resets app data, starts loading the splash scene, then asks the application to quit.
	/// </summary>
	void ResetConfirmClick (GameObject go)
	{
		Apps.Reset ();
		Application.LoadLevelAsync ("SplashScreen");
		Application.Quit ();
	}

	void MusicOnClick (GameObject go)
	{
		// ToogleBgm returns the new state, which the tick mirrors.
		MusicTick.SetActive (SoundManager.ToogleBgm ());
	}

	void SfxOnClick (GameObject go)
	{
		SfxTick.SetActive (SoundManager.ToogleSfx ());
	}

	/// <summary>
	/// Hides the option buttons while the credits are shown; a click on CreditContainer brings them
	/// back.
	/// </summary>
	void CreditsOnClick (GameObject go)
	{
		CreditContainer.SetActive(true);
		SetActiveForAll(false);
	}

	void CreditsMenuOnClick (GameObject go)
	{
		// SetActiveForAll(true) also shows Google and Facebook again, which OnStart had hidden.
		SetActiveForAll(true);
		CreditContainer.SetActive(false);
	}

	/// <summary>
	/// Toggles only colliders, so buttons stay visible but ignore clicks; ResetCloseClick passes
	/// true to restore them.
	/// </summary>
	void SetEnableForAll(bool act){
		Reset.collider.enabled = act;
		Google.collider.enabled = act;
		Facebook.collider.enabled = act;
		Close.collider.enabled = act;
		dranorel.collider.enabled = act;
		MusicButton.collider.enabled = act;
		SfxButton.collider.enabled = act;
		Credits.collider.enabled = act;
		mainMenu.collider.enabled = act;
	}

	void DeactivateCustom(bool act){
		Google.gameObject.SetActive (act);
		Facebook.gameObject.SetActive (act);
		Inpot.gameObject.SetActive (act);
		Credits.SetActive (act);
	}

	/// <summary>
	/// Passing false leaves mainMenu as it is, and Inpot is never touched here.
	/// </summary>
	void SetActiveForAll(bool act){
		//the main menu button is not shown on the splash screen
		if(Application.loadedLevelName != "SplashScreen" && act)
		{
			mainMenu.SetActive(act);
		}
		
		Google.gameObject.SetActive (act);
		Facebook.gameObject.SetActive (act);
		Close.gameObject.SetActive (act);
		MusicButton.gameObject.SetActive(act);
		SfxButton.gameObject.SetActive(act);
		Credits.SetActive (act);
	}

	void ResetCloseClick (GameObject go)
	{
		ResetContainer.gameObject.SetActive (false);
		ResetClose.collider.enabled = false;
		ResetConfirm.collider.enabled = false;
		SetEnableForAll (true);
	}

}
