using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Dranorel;
using Dranorel.Event;

/// <summary>
/// Class controlls the scrollview in building menu that creates a grid to then hold all the spawned items.
/// </summary>
public class BMListIconCollection : DranorelBehaviour
{
	//Hold references to the container which to parent the item to, and 
	public GameObject Parent;
	[HideInInspector]
	public UIDraggablePanel GridContainer;
	/// <summary>
	/// This instance is replaced in Start, so settings made on it before Start are lost.
	/// </summary>
	public WGrid _grid = new WGrid();
	GameObject _icon;
	// Reference to the scrollview which need be turned off when list became inactive.
	public GameObject RestockScrollView;
	
	// Integer for the maximum number of buildings
	public static int MaxCollection;
	
    public bool Animating { get { return IsAnimating; } }
    bool IsAnimating = false;
	
	bool fade_in;
	
	//Spawn the grid collection under a UIDraggable panel.
	protected override void Start ()
	{
		base.Start();
		
		_grid = new WGrid();
		// Creating the panel game object under whichever object that has this control and set the panel's local postion.
		GridContainer = ScrollView.CreatePanel();
		_grid.SetContainer(GridContainer.gameObject);
		
		// Set the global row, col length to be used in displaying active buildings.
		_grid.RowLength = 10;
		_grid.ColLength = 3;
		
		// With 10 rows and 3 columns this gives 30.
		MaxCollection = _grid.RowLength*_grid.ColLength;
		
		//Set the grid dimensions and position.
        _grid.ContainerName = "Building Menu List";
        _grid.Grid = new Vector2(10f, 8.5f);
		_grid.LocalStart = new Vector3(-488f, 100f, 0f);
		_grid.Pivot = WGrid.PushPivot.TopLeft;
		_grid.Arrangement = WGrid.PushDirection.HorizontalToVertical;
		_grid.GridSize();
		
		// Load the new title and set parent to be the grid container.
		GameObject menuTitle = Apps.Menu.BuildingMenuObject.MenuTitle.transform.parent.gameObject;
		
		//Set active false to prevent update being fired off on initiation.
		menuTitle.SetActive(false);
		// The title is reparented into the scrolling panel, so it scrolls together with the icons.
		menuTitle.transform.parent = GridContainer.gameObject.transform;
		menuTitle.transform.localPosition = new Vector3(550,300,0);
		
		//parent layer
		menuTitle.layer = GridContainer.gameObject.layer;
		
		//Load the icon prefab.
		_icon = Dranorel.Resources.Load("Icons/BuildingMenuIcon");
		
		//spawn the data into scrollview to be scrollable from start.
		var panelConfig = new Dictionary<ScrollView.Config, object>();
		// These are NGUI clipping values for the panel and set the visible scroll area.
		panelConfig.Add(ScrollView.Config.ClippingRange, new Vector4(596.75F, -137.7F, 1513.7F, 813.6F));
		
		ScrollView.SetupPanel(GridContainer, panelConfig);
		
	}
	
	// Activates the list includeing the scrollview. Which is common for controlling the list.
	//Immediate bool is used over gradual contribution that makes it visually appealing.
	public void SetActive(bool sets, bool immediate = false) 
	{
		// The restock scroll view is switched right away in both cases; only the grid container
		// fades.
		RestockScrollView.SetActive(sets);
		
		if (sets == true) {
			
			if (immediate) {
				IsAnimating = false;
				GridContainer.panel.alpha = 1f;
				GridContainer.gameObject.SetActive(true);
			} else {				
				fade_in = true;
				IsAnimating = true;
			}
			
            // When shown, the scroll view and its viewport are pointed at the restock view and the
            // panel scroll is reset.
            ScrollView.SetTargetGameObjects(RestockScrollView);
            ScrollView.Controller.SetupViewPort(RestockScrollView, CameraCollection.Ui);
            
			GridContainer.ResetPosition();
		} else {
			if (immediate) 
			{
				IsAnimating = false;
				// This null check matters because OnDisable can run before Start has created the
				// container.
				if (GridContainer != null)
					GridContainer.gameObject.SetActive(false);
			} else {
				fade_in = false;
				IsAnimating = true;
			}
		}
	}
	
	// Calls disable all on the grid class. In case of switching between types so previous object is disabled before creation of a new list.
	public void DisableAll()
	{
		_grid.DisableAll();
	}
	
	//Update runs the animations for the panel fading.
	public override void Update()
	{
		if (IsAnimating) 
		{
			if (fade_in == true) 
			{
				GridContainer.gameObject.SetActive(true);
				// Fade in adds 0.25 alpha per second and stops once alpha reaches 1, which takes
				// about four seconds from zero.
				if (GridContainer.panel.alpha < 1f)
					GridContainer.panel.alpha += 0.25f * Time.deltaTime;
				else 
					IsAnimating = false;
			}
			else 
			{
				// Fade out drops 0.1 per second down to 0.1 and then hides the container, so going
				// from 1 takes about nine seconds.
				if (GridContainer.panel.alpha > 0.1)
					GridContainer.panel.alpha -= 0.1f * Time.deltaTime;
				else {
					GridContainer.gameObject.SetActive(false);
					IsAnimating = false;
				}
			}
		}
	}
	
	//On disable hides the list immediately without the fading animations.
	public void OnDisable()
	{
		// Disabling hides the grid at once; the gradual fade needs Update, which does not run
		// while the object is disabled.
		SetActive(false,true);
	}
	
	// Clears the items spawned in the list.
	public void ClearList()
	{
		_grid.ResetPushStack();
	}
	
	public GameObject SetVector(int x, int y, string roomName, int roomID, bool locked = false, int lvl = 1)
	{
		return SetVector(new Vector2((float)x,(float)y),roomName, roomID, locked, lvl);
	}
	
	// Spawns the icon prefabs into the grid set, and sets the information to be dislayed on the grid.
	public GameObject PushDetails(string roomName, int roomID, bool locked = false, int lvl = 1)
	{
		// The icon is pushed onto the grid first, then popped and destroyed again if SetProps
		// returns an inactive object, so hidden rooms leave no gap in the grid.
		GameObject go = _grid.PushGameObject(_icon);

		BuildingMenuIconContainer icon = go.GetComponent<BuildingMenuIconContainer>();

		// The click listener is added only when the icon's parent has no Dispatcher yet, so a
		// reused icon does not get a second handler.
		if (icon.Parent.gameObject.GetComponent<Dispatcher>() == null) {
			Dispatcher.Listen(Dranorel.Event.Input.OnClick, icon.Parent.gameObject, OnClickIcons);
		}
		
		if(FolderMenuManager.ExistsById(FolderMenuManager.Types.Rooms, roomID))
			icon.NewSptrite.gameObject.SetActive(true);
		else
			icon.NewSptrite.gameObject.SetActive(false);
			
		icon.RoomId = roomID;
        GameObject iconObject = icon.SetProps(roomName, locked, lvl);
		if (iconObject.activeSelf == true)
			return iconObject;
		else
		{
			go = _grid.PopGameObject();
			Destroy(go);
			return null;
		}
	}
	
	// Same method bu accepts a vector instead of two ints.
	public GameObject SetVector(Vector2 cell, string roomName, int roomID, bool locked = false, int lvl = 1)
	{
		// Places the icon at a given grid cell instead of pushing it to the next free cell, and
		// returns the object from SetProps whether it is active or not.
		GameObject go = _grid.CloneToGrid(cell, _icon);
		
		BuildingMenuIconContainer icon = go.GetComponent<BuildingMenuIconContainer>();
		icon.RoomId = roomID;
		return icon.SetProps(roomName, locked, lvl);
	}

	public void OnClickIcons(GameObject go)
	{
        gameObject.SetActive(true);
		BuildingMenuController.IconOnClick(go);
	}
}
