/*
 * A building menu that shows either a room list for one category or the details of a single room,
 * both read from the rooms and room_categories tables through WSql. Categories are 1 admin, 2
 * diagnosis and 3 VIP, as the tab handlers wire them. Tab clicks, Reload and the static Refresh
 * and Renderer helpers all end in Render on the instance held by Apps.Menu.BuildingMenuObject.
 * Category and room IDs that have been listed are committed with FolderMenuManager.CommitById when
 * the menu is disabled. ExistsById on the same types turns on the tabs' "new" markers.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using Dranorel;
using Dranorel.Event;

[System.Serializable]
public class BuildingMenuController : IFolderMenu
{
    public BuildingMenuInformation RoomInformation;
    public BMListIconCollection RoomLists;
    private WGrid    _tabGrid;

    public UIButton AdministrativeTabButton;
    public UIButton VipTabButton;
    public UIButton DiagnosisTabButton;

    public UILabel MenuTitle;
    public TabListNotification TabNoty;

    public UILabel Having;
    public UILabel Purchased;


    public bool InformationIsDisplay;
    /// <summary>
    /// Starts at category 2 (diagnosis), the category Reload falls back to.
    /// </summary>
    private int _current_category = 2;
    private int _current_room = 1;

    public UILabel Title;
    public UISprite TitleImage;

    private List<string> _propsListCache;
    private GameObject _selectedTab;

    /// <summary>
    /// IDs listed since the last disable, kept without duplicates until OnDisable commits them.
    /// </summary>
    private List<int> _toberemoveid = new List<int>();
    private List<int> _toberemovecatid = new List<int>();

    public enum View
    {
        Information,
        List,
        Tab
    }

    /// <summary>
    /// Reloads the room list of the building menu
    /// </summary>
    /// <param name="x">
    /// x pass TRUE to re-render the list of the last shown category
    /// </param>
    public static void Refresh(bool x)
    {
        Apps.Menu.BuildingMenuObject.Reload(x);        
    }

    protected override void Start()
    {
        base.Start();

        //Register event.
        var toRegister = new[] {
            new Callback<GameObject> (AdministrativeTabButtonOnClick),
            new Callback<GameObject> (VipTabButtonOnClick),
            new Callback<GameObject> (DiagnosisTabButtonOnClick)
        };

        // Parallel to toRegister: index i pairs each tab button with its own click callback.
        var gamereg = new[] {
            AdministrativeTabButton.gameObject,
            VipTabButton.gameObject,
            DiagnosisTabButton.gameObject
        };

        for(var i = 0; i < toRegister.Length; i++){
            Dispatcher.Listen(Dranorel.Event.Input.OnClick, gamereg[i], toRegister[i], true);
            // All three tabs share the hover and press handlers, which only restore the tab's
            // colour.
            Dispatcher.Listen(Dranorel.Event.Input.OnHover, gamereg[i], new Callback<GameObject, bool> (HoveredTabs), true);
            Dispatcher.Listen(Dranorel.Event.Input.OnPress, gamereg[i], new Callback<GameObject, bool> (PressedTabs), true);
        }

        // This is called after start method in Apps
        // So Apps.Instance.IsTutorialActivate() is valid as its set in Apps Start method
        Apps app = Apps.Instance;
        if (app.IsTutorialActivate())
        {
            app.GetTutorial.BuildingMenuSetup(this);
        }
    }

    public static void Renderer(BuildingMenuController.View view, int id = 0)
    {
        Apps.Menu.BuildingMenuObject.Render(view, id);
    }

    /// <summary>
    /// With loadLast true, the current category is re-rendered. Otherwise the menu switches to
    /// diagnosis only when another category is showing, so on diagnosis nothing is re-rendered.
    /// </summary>
    public void Reload(bool loadLast = false)
    {
        if (loadLast)
        {
            Render(View.List, _current_category);
        }
        else
        {
            if (_current_category != 2)
            {
                Render(View.List, 2);
            }
        }
    }

    public void Render(View view, int id = 0)
    {
        switch (view)
        {
            case View.Information:
                // The details view hides the title bar along with the room list.
                MenuTitle.transform.parent.gameObject.SetActive(false);
                InformationIsDisplay = true;

                //Setup items
                //Hide other
                RoomLists.DisableAll();
                
                //Test lines
                Debug.Log("I AM SO MANY");
                _current_room = id;

                // Selects by both the current category and the room id, so a room from another
                // category is not found.
                var ld = WSql.Exec(string.Format("SELECT id,name,room_category_id,level_id as level,descriptions,feed,ttl,cost,room_ability_id, icon1, icon2, icon3, icon4, image FROM rooms WHERE rooms.room_category_id={0} AND rooms.id={1} AND 1=1 LIMIT 1",
                    _current_category, _current_room));

                // When nothing is found, only Description and RoomName are replaced; the other
                // RoomInformation fields keep whatever was set earlier.
                if (ld.Count > 0)
                {
                    RoomInformation.Description = ld[0]["descriptions"] as string;
                    RoomInformation.RoomID = (int)ld[0]["id"];
                    RoomInformation.RoomName = ld[0]["name"] as string;
                    // When RoomManager.TERUSBINA is set, cost and TTL show as 0.
                    RoomInformation.Cost = RoomManager.TERUSBINA ? 0f : (float)ld[0]["cost"];
                    RoomInformation.TTL = RoomManager.TERUSBINA ? 0 : System.Convert.ToInt32(ld[0]["ttl"]);
                    RoomInformation.AbilityID = (int)ld[0]["room_ability_id"];
                    RoomInformation.Feed = ld[0]["feed"] as string;
                    RoomInformation.RoomImage = ld[0]["image"] as string;

                    RoomInformation.SetIcon(ld[0]["icon1"] as string,
                                            ld[0]["icon2"] as string,
                                            ld[0]["icon3"] as string,
                                            ld[0]["icon4"] as string);
                }
                else
                {
                    RoomInformation.Description = "No description";
                    RoomInformation.RoomName = "Not Found";
                }

                // SFX
                SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_paper, false);

                //Display stuff
                MenuTitle.gameObject.SetActive(false);
                RoomLists.SetActive(false);
                RoomInformation.SetActive(true);
                break;
            // Also used for any other view value. id selects the description as
            // menuDesListAvailable[id - 1], so it must be 1 to 3; the default of 0 throws.
            case View.List:
            default:
                MenuTitle.transform.parent.gameObject.SetActive(true);
                MenuTitle.gameObject.SetActive(true);
                //Screw you language!  :(
                var menuDesListAvailable = new string[]{
                    "Build admin rooms to unlock new features and provide boosts!",
                    "Build diagnosis rooms to detect more patient symptoms!",
                    "Build VIP rooms to attract more VIPs to your hospital!"
                };

                MenuTitle.text = menuDesListAvailable[id - 1];
                RoomInformation.Deactivate();

                // SFX
                SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_button, false);

                _current_category = id;
                // Lists every room of the category, ordered by the level needed to unlock it.
                var query =
                 string.Format(@"SELECT Room.id,Room.name,Room.cost,Room.level_id as level,Room.descriptions,RoomCategory.name as category, Room.feed FROM rooms AS Room 
                                LEFT JOIN room_categories AS RoomCategory 
                                ON (Room.room_category_id = RoomCategory.id) 
                                WHERE RoomCategory.id={0} AND 1=1 ORDER BY level", id);

                var d = WSql.Exec (query);
                int count = d.Count;
                // The category name is read from the first row, so the category needs at least one
                // room.
                string storesCategoryText = d[0]["category"] as string;

                if(!_toberemovecatid.Contains(id))
                {
                    _toberemovecatid.Add(id);
                }

                Title.text = storesCategoryText;
                // The title sprite name is built from the slug of the category name.
                string categoryTexture = "mgui_building_icon" + Dranorel.Utility.WString.Slug(storesCategoryText, "_") + "room_2731x1536";
                TitleImage.spriteName = categoryTexture;

                //Clean up
                RoomLists.ClearList();
                // icount counts listed rooms, which are capped; cpcount counts rooms already
                // built.
                int icount = 0;
                int cpcount = 0; // purchased count.

                for (int i = 0; i < count; i++)
                {
                    int roomId = (int) d[i]["id"];

                    // Only rooms not yet built are listed, up to
                    // BMListIconCollection.MaxCollection; only built rooms are counted as purchased.
                    if (!Rooms.IsIDExists(roomId) && icount < BMListIconCollection.MaxCollection)
                    {
                        icount++;
                        // A room is locked while FameManager.Level is below its level: fame 2
                        // locks a level-3 room. This never happens when RoomManager.TERUSBINA is
                        // set.
                        bool requireFame = RoomManager.TERUSBINA ? false : FameManager.Level < System.Convert.ToSingle(d[i]["level"]);
                        RoomLists.PushDetails(d[i]["name"] as string, roomId, requireFame, (int)d[i]["level"]);
                        if(!_toberemoveid.Contains(roomId))
                        {
                            _toberemoveid.Add(roomId);
                        }
                    }
                    else if (Rooms.IsIDExists(roomId))
                    {
                        // Unbuilt rooms past the cap are neither listed nor counted.
                        cpcount++;
                    }
                }

                // Example: 6 rooms in the category with 2 built shows Purchased "2" and Having
                // "6".
                Purchased.text = string.Empty + cpcount;
                Having.text = string.Empty + count;

                //Render
                RoomInformation.SetActive(false);
                RoomLists.SetActive(true);
                MenuTitle.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Ignored while _can_click is false. Otherwise the tab is highlighted, the others are dimmed
    /// and the tab's category is rendered.
    /// </summary>
    private void DiagnosisTabButtonOnClick(GameObject go)
    {
        if (!_can_click)
        {
            return;
        }

        DiagnosisTabButton.UpdateColor(true, true);
        AdministrativeTabButton.UpdateColor(false, true);
        VipTabButton.UpdateColor(false, true);
        Render (View.List, 2);
        _selectedTab = go;
    }

    private void AdministrativeTabButtonOnClick(GameObject go)
    {
        if (!_can_click)
        {
            return;
        }

        DiagnosisTabButton.UpdateColor(false, true);
        AdministrativeTabButton.UpdateColor(true, true);
        VipTabButton.UpdateColor(false, true);
        Render (View.List, 1);
        _selectedTab = go;
    }

    private void VipTabButtonOnClick(GameObject go)
    {
        if (!_can_click)
        {
            return;
        }

        DiagnosisTabButton.UpdateColor(false, true);
        AdministrativeTabButton.UpdateColor(false, true);
        VipTabButton.UpdateColor(true, true);
        Render (View.List, 3);
        _selectedTab = VipTabButton.gameObject;
    }

    /// <summary>
    /// On hover exit, a tab gets its highlight back only if it is the selected tab.
    /// </summary>
    private void HoveredTabs(GameObject go, bool isOver)
    {
        if (!isOver)
        {
            if (go == AdministrativeTabButton.gameObject || go == VipTabButton.gameObject || go == DiagnosisTabButton.gameObject)
            {
                go.GetComponent<UIButton>().UpdateColor(go == _selectedTab, true);
            }
        }
    }

    /// <summary>
    /// Called after an BuildingMenuIconContainer is activated.
    /// </summary>
    /// <param name="go">The clicked icon.</param>
    public static void IconOnClick (GameObject go)
    {
        // Routes a click to the instance held by Apps.Menu, so static callers need no reference.
        Apps.Menu.BuildingMenuObject.IconClicked (go);
    }

    public void IconClicked (GameObject go)
    {
        if (!_can_click)
        {
            return;
        }

        // The clicked object is a child of the icon, and the BuildingMenuIconContainer sits on its
        // parent.
        BuildingMenuIconContainer bmi = go.transform.parent.gameObject.GetComponent<BuildingMenuIconContainer>();

        // Locked icons open the details view only when RoomManager.DEBUG is set.
        if (!bmi.IsLocked || RoomManager.DEBUG)
        {
            // SelectedIcon is static, so the chosen icon is shared across instances.
            SelectedIcon = bmi;
            Render(BuildingMenuController.View.Information, SelectedIcon.RoomId);
            Dranorel.Apps.Feed.ClearFeed();
        }
        else
        {
            // A locked icon's label reads "Level N", so the feed shows, for example, "Room
            // unlocked at level 3".
            Apps.Feed.DisplayFeed("Room unlocked at " + bmi.Label.text.ToLower(), Feeder.Type.WARNING);

            // SFX
            SfxManager.PlaySfx(SfxManager.SfxName.sfx_global_lockbutton, false);
        }
    }

    public static BuildingMenuIconContainer SelectedIcon;

    private void PressedTabs(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            // On release, the pressed tab's colour is restored from whether it is the selected
            // tab.
            go.GetComponent<UIButton>().UpdateColor(go == _selectedTab, true);
        }
    }

    protected override void OnResponseEnable()
    {
        // Each category that FolderMenuManager still reports turns on that tab's "new" marker.
        if (FolderMenuManager.ExistsById(FolderMenuManager.Types.RoomCategory, 1))
        {
            TabNoty.NewForAdminTab.SetActive(true);
        }

        if (FolderMenuManager.ExistsById(FolderMenuManager.Types.RoomCategory, 2))
        {
            TabNoty.NewForDiagTab.SetActive(true);
        }

        if (FolderMenuManager.ExistsById(FolderMenuManager.Types.RoomCategory, 3))
        {
            TabNoty.NewForVipTab.SetActive(true);
        }

        // Each opening starts on the diagnosis tab.
        DiagnosisTabButtonOnClick(DiagnosisTabButton.gameObject);
    }

    protected override void OnAnimationUpdate()
    {
        RoomLists.SetActive(true);
        MenuTitle.gameObject.SetActive(true);
    }

    protected override void OnDisable()
    {
        RoomInformation.FlushCache();

        #region XXX :: Touch :: Clear/ retrace if touched.
        // Each listed ID is committed once and the list is cleared, so the next opening collects
        // afresh.
        for(int i = 0; i < _toberemovecatid.Count; ++i)
        {
            FolderMenuManager.CommitById(FolderMenuManager.Types.RoomCategory, _toberemovecatid[i]);
        }
        _toberemovecatid.Clear();

        for (int i = 0; i < _toberemoveid.Count; ++i)
        {
            FolderMenuManager.CommitById(FolderMenuManager.Types.Rooms, _toberemoveid[i]);
        }
        _toberemoveid.Clear();
        #endregion
    }
}
