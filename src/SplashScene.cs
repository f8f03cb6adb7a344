/*
 * Runs the title scene. It wires the menu buttons and clears per-session statistics from
 * PlayerPrefs. It settles fullscreen mode from a saved preference and then shows either the splash
 * sequence or the menu, depending on the static showSplashScreen. Play either starts an async load
 * of Apps.LoadSceneName (the InitateLoadingScene path) or resets Apps and loads NewGameScene or
 * the load scene, depending on whether the current profile directory exists. Closing a menu raises
 * MenuDeactivated, which restores the main buttons and the profile greeting.
 */
using System;
using UnityEngine;
using System.IO;
using Dranorel;

public sealed class SplashScene : MonoBehaviour
{
	
	public UILabel Progress;
	
	public UIButton playButton;
	public UIButton profileButton;
	public UIButton optionButton;
	public UIButton quitButton;
	
	
	// configs
	public static bool configSetup = false;
	/// <summary>
	/// Static, so the value survives scene reloads in the same run. When false, Awake goes straight
	/// to the menu.
	/// </summary>
	public static bool showSplashScreen = true;
	
	/// <summary>
	/// Only assigned on the skip path of OnPlayClick.
	/// </summary>
	public AsyncOperation loadOp;

	public bool addPellaRaSplash = true;

	
	/// <summary>
	/// Set by InitateLoadingScene. It switches OnPlayClick to the async load branch.
	/// </summary>
	private bool _skip = false;

	public AudioListener AListen;
	public UILabel TipText;
	public GameObject optionMenu;
	public GameObject profileMenu;
	
	public GameObject panel;
	public GameObject popUpPanel;
	public GameObject managers;

	public GameObject DranorelSplash;
	public GameObject PellaRaSplash;

	/// <summary>
	/// Cached in Awake. OnEnable and menuClosed recolor these to show whether the profile button is
	/// usable.
	/// </summary>
	private UISprite[] profileButtonSprites;
	private UILabel profileButtonLabel;
	
	/// <summary>
	/// Sets _skip before reusing the play handler, so no profile check or Apps.Reset happens. Turns
	/// off the audio listener if one is assigned.
	/// </summary>
	public void InitateLoadingScene()
	{
		_skip = true;
		if(AListen != null){
			AListen.enabled = false;
		}

		OnPlayClick(playButton.gameObject);
	}
	
	void Awake()
	{	

		UIEventListener.Get(playButton.gameObject).onClick  += OnPlayClick;
		resetSpecifiedPlayerPref();
		// Awake runs before OnEnable, so the profile paths are ready before OnEnable asks
		// ProfileManager for profile counts and names.
		ProfileManager.InitBasePath();
		ProfileManager.GetPreviousProfilePath();
		
		UIEventListener.Get(profileButton.gameObject).onClick += OnProfileClick;
		UIEventListener.Get(optionButton.gameObject).onClick += OnOptionClick;
		UIEventListener.Get(quitButton.gameObject).onClick += OnQuitClick;
		UIEventListener.Get(DranorelSplash.gameObject).onClick += skipSplash;
		UIEventListener.Get(PellaRaSplash.gameObject).onClick += skipSplash;
		
		// menuClosed undoes what OnProfileClick and OnOptionClick changed.
		Dranorel.Event.NamedDispatcher.AddListener(Dranorel.Event.Name.MenuDeactivated, menuClosed);

		// GetComponentsInChildren also includes the button's own object.
		profileButtonSprites = profileButton.gameObject.GetComponentsInChildren<UISprite>();
		profileButtonLabel = profileButton.gameObject.GetComponentInChildren<UILabel>();
		
		Resolution[] resolutions = Screen.resolutions;
		Resolution currentResolution = Screen.currentResolution;
		// The local copy is replaced by the last entry of Screen.resolutions. That entry feeds the
		// aspect checks and the SetResolution calls.
		currentResolution = resolutions[resolutions.Length - 1];

		// The ratio is rounded to two decimals. For example, 1920x1080 gives 1.7777, then 178
		// after the ×100 rounding, then 1.78, which matches ratio16_9. 1280x1024 gives 1.25, which
		// matches ratio5_4.
		double aspectRatio = Mathf.Round((Mathf.Round(((float)currentResolution.width/(float)currentResolution.height) * 100)))/100;
		double ratio16_9 = Mathf.Round(177.7777777f)/100;
        double ratio16_10 = Mathf.Round(177.5f)/100;
        double ratio4_3 = Mathf.Round(133.3333333f)/100;
        double ratio8_5 = Mathf.Round(160f)/100;
        double ratio5_4 = Mathf.Round(125f)/100;

        Rect newScreenRect = new Rect(0, 0, 800, 600);
        if( aspectRatio == ratio16_9)
        {
            newScreenRect.width = 1280;
            newScreenRect.height = 720;
        }
        else if( aspectRatio == ratio4_3)
        {
            newScreenRect.width = 1024;
            newScreenRect.height = 768;
        }
        else if ( aspectRatio == ratio16_10)
        {
            newScreenRect.width = 1136;
            newScreenRect.height = 640;
        }
        else if ( aspectRatio == ratio8_5 )
        {
            newScreenRect.width = 1280;
            newScreenRect.height = 800;
        }
        else if( aspectRatio == ratio5_4 )
        {
            newScreenRect.width = 1280;
            newScreenRect.height = 1024;
        }
        else
        {
			newScreenRect.width = 1024;
            newScreenRect.height = 768;
        }

        // Reads the real current resolution, not the local copy above. The warning is set only
        // when both width and height are below 800x600.
        if( Screen.currentResolution.width < 800 && Screen.currentResolution.height < 600 )
        {
            PlayerPrefs.SetInt("warnResolution", 1);
        }
        else
            PlayerPrefs.SetInt("warnResolution", 0);

        // GetInt returns 0 for a missing key. The HasKey check below then makes fullscreen the
        // first-run default and saves it.
        int res = PlayerPrefs.GetInt("shouldGoFullScreen");
        bool shouldGoFullScreen = res > 0 ? true : false;

        if(!PlayerPrefs.HasKey("shouldGoFullScreen"))
        {
            shouldGoFullScreen = true;
            PlayerPrefs.SetInt("shouldGoFullScreen", 1);
        }

		// SetResolution is called only when the wanted mode differs from the current one.
		if(shouldGoFullScreen && !Screen.fullScreen )
		{
			Screen.SetResolution (currentResolution.width, currentResolution.height, shouldGoFullScreen);
			
			// For resolutions wider than 2048, fullScreen is switched off and back on after
			// SetResolution.
			if(resolutions.Length > 0 && resolutions[resolutions.Length - 1].width > 2048)
			{
				Screen.fullScreen = false; 
				Screen.fullScreen = true; 
			}
		}
		else if(!shouldGoFullScreen && Screen.fullScreen)
		{
			Screen.SetResolution (currentResolution.width, currentResolution.height, shouldGoFullScreen);
			Screen.fullScreen = false;
		}
		
		if(showSplashScreen){
			panel.SetActive(false);
			popUpPanel.SetActive(false);
			
			if(managers != null)
				managers.SetActive(false);

			// With addPellaRaSplash set, the PellaRa splash is shown first; otherwise the Dranorel
			// splash is shown straight away.
			if(addPellaRaSplash){
				PellaRaSplash.SetActive(true);
				DranorelSplash.SetActive(false);
			}else{
				splashDranorel();
			}
			
		}else{
			panel.SetActive(true);
			popUpPanel.SetActive(true);
			
			if(managers != null)
				managers.SetActive(true);

			PellaRaSplash.SetActive(false);
			DranorelSplash.SetActive(false);
		}
	}

	void OnEnable()
	{
		// Re-enabling the scene always brings back the main buttons and hides the progress label.
		playButton.gameObject.SetActive(true);
		Progress.gameObject.SetActive(false);
		profileButton.gameObject.SetActive(true);
		optionButton.gameObject.SetActive(true);
		quitButton.gameObject.SetActive(true);


		
		// With no profiles, the profile button is disabled and its sprites and label are tinted
		// grey. Otherwise they are restored to white.
		if(ProfileManager.GetNumProfiles() > 0)
		{
			TipText.text = "Welcome Back Dr." + ProfileManager.GetProfileName(ProfileManager.CurrProfileType);
			profileButton.isEnabled = true;
			foreach(UISprite sprite in profileButtonSprites)
			{
				sprite.color = new Color(1f, 1f, 1f, 1f);
			}
			profileButtonLabel.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{	
			TipText.text = "Welcome to Doctor Life!";
			profileButton.isEnabled = false;
			foreach(UISprite sprite in profileButtonSprites)
			{
				sprite.color = new Color(0.8352941f, 0.8352941f, 0.8352941f, 1f);
			}
			profileButtonLabel.color = new Color(0.8352941f, 0.8352941f, 0.8352941f, 1f);
		}
	}

	private void OnPlayClick(GameObject go)
	{
		Progress.gameObject.SetActive(false);
		playButton.gameObject.SetActive(false);
		profileButton.gameObject.SetActive(false);
		optionButton.gameObject.SetActive(false);
		quitButton.gameObject.SetActive(false);
		if(_skip){
			loadOp = Application.LoadLevelAsync(Apps.LoadSceneName);
		}else{

			// The normal path resets Apps. If the current profile folder is missing, the player
			// goes to NewGameScene instead of the load scene.
			Apps.Reset();
			//check if this is a new profile or load file profile
			if(!Directory.Exists(ProfileManager.CurrentPath))
				Application.LoadLevel("NewGameScene");
			else
				Application.LoadLevel(Apps.LoadSceneName);
			// Time.time at this moment, in seconds since the application started.
			PlayerPrefs.SetFloat("sessionStartTimeStamp", Time.time);
		}
	}
	
	private void OnProfileClick(GameObject go)
	{
		profileMenu.SetActive(true);
		deactivateMainMenuButtons();
	}
	
	private void OnOptionClick(GameObject go)
	{
		// This disables the UIButton component but leaves the object active, and OnQuitClick
		// checks that flag. So Quit does nothing while options are open, until menuClosed
		// re-enables it.
		quitButton.enabled = false;
		optionMenu.SetActive(true);
	}
	
	private void OnQuitClick(GameObject go)
	{
		if(quitButton.enabled)
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Repeats the OnEnable greeting and button tint, and also re-enables the quit button.
	/// </summary>
	private void menuClosed()
	{
		playButton.gameObject.SetActive(true);
		profileButton.gameObject.SetActive(true);
		optionButton.gameObject.SetActive(true);
		quitButton.gameObject.SetActive(true);
		
		quitButton.enabled = true;
		
		if(ProfileManager.GetNumProfiles() > 0)
		{
			TipText.text = "Welcome Back Dr." +ProfileManager.GetProfileName(ProfileManager.CurrProfileType);
			profileButton.isEnabled = true;
			foreach(UISprite sprite in profileButtonSprites)
			{
				sprite.color = new Color(1f, 1f, 1f, 1f);
			}
			profileButtonLabel.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{	
			TipText.text = "Welcome to Doctor Life!";
			profileButton.isEnabled = false;
			foreach(UISprite sprite in profileButtonSprites)
			{
				sprite.color = new Color(0.8352941f, 0.8352941f, 0.8352941f, 1f);
			}
			profileButtonLabel.color = new Color(0.8352941f, 0.8352941f, 0.8352941f, 1f);
		}
	}

	/// <summary>
	/// Clicking either splash jumps straight to the menu state that splashDone produces.
	/// </summary>
	private void skipSplash(GameObject go)
	{
		panel.SetActive(true);
		popUpPanel.SetActive(true);
		
		if(managers != null)
			managers.SetActive(true);

		PellaRaSplash.SetActive(false);
		DranorelSplash.SetActive(false);
	}

	public void splashDone()
	{
		panel.SetActive(true);
		popUpPanel.SetActive(true);
		
		if(managers != null)
			managers.SetActive(true);

		PellaRaSplash.SetActive(false);
		DranorelSplash.SetActive(false);
	}
	
	/// <summary>
	/// Only activates the Dranorel splash. Hiding the other splash is left to the caller.
	/// </summary>
	public void splashDranorel()
	{
		DranorelSplash.SetActive(true);
		
	}

	private void deactivateMainMenuButtons()
	{
		playButton.gameObject.SetActive(false);
		profileButton.gameObject.SetActive(false);
		optionButton.gameObject.SetActive(false);
		quitButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs on every Awake, so these statistics are cleared each time the title scene loads.
	/// </summary>
	private void resetSpecifiedPlayerPref()
	{
		PlayerPrefs.DeleteKey("treated");
		PlayerPrefs.DeleteKey("diagnosed");
		PlayerPrefs.DeleteKey("referred");
		PlayerPrefs.DeleteKey("mistreated");
		PlayerPrefs.DeleteKey("misdiagnosed");
		PlayerPrefs.DeleteKey("highestCombo");
		PlayerPrefs.DeleteKey("VIPTreated");
		PlayerPrefs.DeleteKey("daysPlayed");
	}
}
