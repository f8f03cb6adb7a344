using System;
using UnityEngine;
using Dranorel.Event;
using Dranorel;
using System.Collections.Generic;

public class RestockMenuController : IFolderMenu
{
	#region Restock Menu Inspector
	/// <summary>
	/// The resotck buttons container.
	/// </summary>
	public UIDraggablePanel GridContainer;
	/// <summary>
	/// The restock menu.
	/// </summary>
	public GameObject RestockScrollView;
	#endregion

	#region Restock Menu Behavior
	public Dranorel.WGrid Grid;
	private GameObject _icon;
	#endregion

	/// <summary>
	/// Set up the grid by setup the containers
	/// </summary>
	private void SetupGrid ()
	{
		Grid = new Dranorel.WGrid();
		Grid.SetContainer(GridContainer.gameObject);
		List<Dictionary<string, object>> count = Dranorel.WSql.Exec("SELECT count(*) FROM treatments");
		
		// There is one row per treatment and a single column, so the grid height matches the
		// treatment count.
		Grid.RowLength = (int)count[0]["count(*)"];
		Grid.ColLength = 1;
		Grid.ContainerName = "Restock Menu List";
		Grid.Grid = new Vector2(17.3914f, 5f);
		Grid.LocalStart = new Vector3(-600f, 148f, 0);
		Grid.Pivot = Dranorel.WGrid.PushPivot.TopLeft;
		Grid.Arrangement = Dranorel.WGrid.PushDirection.HorizontalToVertical;
		Grid.GridSize();
	}
	
	/// <summary>
	/// Let this script awake as the hierarchy is triggered
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		GridContainer = ScrollView.CreatePanel();
		
		GridContainer.gameObject.SetActive(true);
		SetupGrid ();
		
		if (_icon == null)
			_icon = Dranorel.Resources.Load("Prefabs/Menus/RestockMenuIcon");
	}
	
	/// <summary>
	/// Set up the view port and target gameObject when the hierarchy start
	/// </summary>
	protected override void Start ()
	{
		base.Start ();

		Dictionary<ScrollView.Config, object> configurations = new Dictionary<ScrollView.Config, object>();
		configurations.Add(ScrollView.Config.Clipping, UIDrawCall.Clipping.AlphaClip);
		configurations.Add(ScrollView.Config.ClippingRange, new Vector4(596.75f, -137.7f, 1513.7f, 813.6f));
		ScrollView.SetupPanel(GridContainer, configurations);

		Apps a = Apps.Instance;

		if(a.IsTutorialActivate())
		{
			a.GetTutorial.RestockMenuSetup(this);
		}
		ScrollView.SetTargetGameObjects(RestockScrollView);
		ScrollView.Controller.SetupViewPort(RestockScrollView, CameraCollection.Ui);
	}
	#region IMenuFactory implementation
	
  bool _cleared =false;
	
	/// <summary>
	/// This method will query all the treatments and push the query to the grid object, before this script are enable.
	/// </summary>
	protected override void beforeEnable ()
	{
		_cleared = false;
		if (Grid == null)
			SetupGrid ();
		// The push stack is reset before pushing, so each open rebuilds the list from the first
		// cell.
		Grid.ResetPushStack ();
		List<Dictionary<string, object>> data = WSql.Exec("SELECT id,name, level_id,cost,descriptions FROM treatments ORDER BY level_id");
		int currentCharLevel = FameManager.Level;
		for (int i = 0, l = data.Count; i < l; i++) 
		{
			string d_name = data [i]["name"] as string;
			int d_id = (int)data [i]["id"];
			int d_level = (int)data [i]["level_id"];
		    int d_cost = Convert.ToInt32(data[i]["cost"]);
		    // Treatments above the current level are still listed, only flagged as needing a
		    // higher level.
		    bool needLvL = currentCharLevel < d_level;
		    string description = data[i]["descriptions"] as string;
        
			GameObject iconObject = Grid.PushGameObject (_icon);
			RestockMenuIcon treatmentMenuIcon = iconObject.GetComponent<RestockMenuIcon>();
			treatmentMenuIcon.SetProps (d_name, d_id, d_level, d_cost, needLvL, description);

            iconObject.SetActive(true);
        }

        // Opening the menu clears the "new items" marks and saves the level, which hides the
        // restock badge.
        FolderMenuManager.Commit(FolderMenuManager.Types.Items);
	}
	#endregion
	
	#region MenuFactory
		public void GameStateChanged(Games.State.Type state){
		if(state != Games.State.Type.DIAGNOSE_PHASE || _cleared)
			return;
		
		// The flag blocks a second destroy if the state event fires again before the object is
		// gone.
		_cleared = true;
		Grid.DestroyOnClear();
		
		Destroy(gameObject);
	}
	#endregion

	#region DraggablePanel
	/// <summary>
	/// Hide restock menu if close button was been click.
	/// </summary>
	protected override void OnCloseClick ()
	{
		if (Games.State.Current != Games.State.Type.TUTORIAL_BUILDING)
		{
			// Preferences are written on close except while the building tutorial runs.
			Configure.Flush();
		}
		if (GridContainer != null)
		{
			GridContainer.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Active restock menu if open button was been click.
	/// </summary>
	protected override void OnResponseEnable ()
	{
		GridContainer.gameObject.SetActive(true);
		GridContainer.ResetPosition();
	}

	protected override void OnAnimationUpdate ()
	{
        // The viewport is set up again on every animation frame so that it follows the moving
        // menu.
        ScrollView.SetTargetGameObjects(RestockScrollView);
        ScrollView.Controller.SetupViewPort(RestockScrollView, CameraCollection.Ui);
	}
	#endregion
}
