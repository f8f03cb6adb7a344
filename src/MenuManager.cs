/*
 * Owns the game's menus: each MenuType maps to a controller that FetchMenu loads from a prefab
 * under the menu container on first use and caches in a field. Activate marks Apps.MenuActive,
 * selects the menu through CurrentMenuType, shows it and holds off the end of the day, while
 * Deactivate releases that hold and resets the type to None. Game state changes drive it: gameplay
 * phases and the level-up popup close the menu, PAUSE dims the full screen, and SUMMARY replaces
 * what is open with the summary menu.
 */
using UnityEngine;
using System;

using Dranorel;
using Dranorel.Event;

public class MenuManager : IMenu 
{
	public BuildingMenuController  		BuildingMenuObject;
	public RestockMenuController   		RestockMenuObject;
	public DiagnosisMenuController 		DiagnosisMenuObject;
	public SummaryMenuController			SummaryMenuObject;
	public OptionMenuController			OptionMenuObject;
	public LevelUpMenuController			LevelUpMenuObject;
	public UnlockMenuManager				UnlockMenuObject;
	public QuestMenu						QuestMenuObject;
	public AwardMenuController				AwardMenuObject;
	public IAPMenuController				IAPMenuObject;
	
	MenuType _currentMenu;
	
	#region Check state

	/// <summary>
	/// Subscribes for the object's lifetime, and OnDestroy removes the same handler; both hide the
	/// base methods and do not call them.
	/// </summary>
	protected new void Awake()
	{
		Games.State.AddChangeState(GameStateChanged);	
	}

	protected new void OnDestroy()
	{
		Games.State.RemoveChangeState(GameStateChanged);
	}

	public void GameStateChanged(Games.State.Type state)
	{
		switch(state)
		{
			case Games.State.Type.BUILDING_PHASE:
			case Games.State.Type.DIAGNOSE_PHASE:
				Deactivate();
				break;
			case Games.State.Type.PAUSE:
				Apps.Background.Dim.Typed = Dimmer.Type.FULLSCREEN;
				break;
			case Games.State.Type.SUMMARY:
				// Deactivate resets the current type to None first, so the setter reached through
				// Activate sees a change and fetches the summary menu.
				Deactivate();
				Activate(MenuType.Summary);
				break;
			case Games.State.Type.LEVELING_POPUP:
				Deactivate();
				break;
		}
	}

	#endregion

	public MenuType CurrentMenuType
	{
		get
		{
			return _currentMenu;
		}
		
		set
		{
			// Setting the same type does nothing, so no fetch or MenuChange broadcast happens.
			if(_currentMenu == value) return;
			
			// The menu is fetched, and created if needed, and the change is broadcast before the
			// new type is stored, so MenuChange listeners reading CurrentMenuType still see the
			// old type.
			_currents = FetchMenu(value);
						
			NamedDispatcher<MenuType>.Broadcast(Name.MenuChange, value);
			_currentMenu = value;
		}
	}
	
	public void Activate(MenuType type, bool background = false)
	{
		// Only one menu at a time: a call while Apps.MenuActive is set logs a warning and changes
		// nothing.
		if(Apps.MenuActive)
		{
			UnityEngine.Debug.LogWarning("MY MENU IS STILL ACTIVE!!!");
			return;
		}
		
		Apps.MenuActive = true;
		// With background set the menu slot is only marked busy; no menu is selected, shown or
		// broadcast, and ShouldNotEndDay is left alone.
		if(background) return;
		
		if(type != CurrentMenuType)
			CurrentMenuType = type;
		
		base.Activate();
		
		// Update Purpose
		WTimer.ShouldNotEndDay = true;
		
		NamedDispatcher<MenuType>.Broadcast(Name.MenuActivated, type);
	}
	
	public override void Deactivate(bool dont_clear_dim = false)
	{
		// Update Purpose
		WTimer.ShouldNotEndDay = false;
		
		// Written to the field directly, bypassing the setter, so no MenuChange is broadcast and
		// the fetched menu object is kept.
		_currentMenu = MenuType.None;
		base.Deactivate(dont_clear_dim);
	}
	
	public DranorelBehaviour FetchMenu(MenuType typ)
	{
		// Every case follows one pattern: load the prefab, add it as a child of _menuContainer
		// with NGUITools.AddChild and keep its controller, so later calls return the cached one.
		// Types without a case, such as None, return null.
		switch(typ)
		{
			case MenuType.Options:
				if(OptionMenuObject == null)
				{
					GameObject option_menu;
					option_menu = Dranorel.Resources.Load("Prefabs/Menus/OptionMenu");
					option_menu = NGUITools.AddChild(_menuContainer, option_menu);
					OptionMenuObject = option_menu.GetComponent<OptionMenuController>();
					
				}
				return OptionMenuObject;
			case MenuType.Buildings:	
				if(BuildingMenuObject == null)
				{
					GameObject building_menu;
					building_menu = Dranorel.Resources.Load("Prefabs/Menus/BuildingMenu");
					building_menu = NGUITools.AddChild(_menuContainer, building_menu);
					BuildingMenuObject = building_menu.GetComponent<BuildingMenuController>();
					
				}
				return BuildingMenuObject;
			case MenuType.Diagnosis:
				if(DiagnosisMenuObject == null)
				{	
					GameObject diagnosis_menu;
					diagnosis_menu = Dranorel.Resources.Load("Prefabs/Menus/DiagnoseMenu");
					diagnosis_menu = NGUITools.AddChild(_menuContainer, diagnosis_menu);
					DiagnosisMenuObject = diagnosis_menu.GetComponent<DiagnosisMenuController>();
					
				}

				return DiagnosisMenuObject;
			case MenuType.Restock:
				if(RestockMenuObject == null)
				{	
					GameObject restock_menu;
					restock_menu = Dranorel.Resources.Load("Prefabs/Menus/RestockMenu");
					restock_menu = NGUITools.AddChild(_menuContainer, restock_menu);
					RestockMenuObject = restock_menu.GetComponent<RestockMenuController>();
					
				}
				return RestockMenuObject;
			case MenuType.Summary:
				if(SummaryMenuObject == null)
				{	
					GameObject summary_menu;
					summary_menu = Dranorel.Resources.Load("Prefabs/Menus/SummaryMenu2");
					summary_menu = NGUITools.AddChild(_menuContainer, summary_menu);
					SummaryMenuObject = summary_menu.GetComponent<SummaryMenuController>();
					
				}
				return SummaryMenuObject;
			case MenuType.LevelUp:
				if(LevelUpMenuObject == null)
				{	
					GameObject levelup_menu;
					levelup_menu = Dranorel.Resources.Load("Prefabs/Menus/LevelUpMenu");
					levelup_menu = NGUITools.AddChild(_menuContainer, levelup_menu);
					LevelUpMenuObject = levelup_menu.GetComponent<LevelUpMenuController>();
					
				}
				return LevelUpMenuObject;
			case MenuType.Unlock:
				if(UnlockMenuObject == null)
				{	
					GameObject unlock_menu;
					unlock_menu = Dranorel.Resources.Load("Prefabs/Menus/UnlockMenu");
					unlock_menu = NGUITools.AddChild(_menuContainer, unlock_menu);
					UnlockMenuObject = unlock_menu.GetComponent<UnlockMenuManager>();
					
				}
				return UnlockMenuObject;
			case MenuType.Quest:
				if(QuestMenuObject == null)
				{	
					GameObject quest_menu;
					quest_menu = Dranorel.Resources.Load("Prefabs/Menus/QuestMenu");
					quest_menu = NGUITools.AddChild(_menuContainer, quest_menu);
					QuestMenuObject = quest_menu.GetComponent<QuestMenu>();
					
				}
				return QuestMenuObject;
			case MenuType.Award:
				if(AwardMenuObject == null)
				{	
					GameObject award_menu;
					award_menu = Dranorel.Resources.Load("Prefabs/Menus/AwardMenu");
					award_menu = NGUITools.AddChild(_menuContainer, award_menu);
					AwardMenuObject = award_menu.GetComponent<AwardMenuController>();
					
				}
				return AwardMenuObject;
			case MenuType.IAP:
				if(IAPMenuObject == null)
				{	
					GameObject iap_menu;
					iap_menu = Dranorel.Resources.Load("Prefabs/Menus/IAPMenu");
					iap_menu = NGUITools.AddChild(_menuContainer, iap_menu);
					IAPMenuObject = iap_menu.GetComponent<IAPMenuController>();
					
				}
				return IAPMenuObject;
				
			default:
				return null;
		}
	}
}
