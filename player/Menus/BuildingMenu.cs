/*
 * Builds the building and restock menus and the icons that fill their lists, each as a root
 * object. Children made here are wired into the controller's fields. In the building menu, the tab
 * badges hang on a notification component the menu holds in TabNoty. The room list keeps the menu
 * object as its Parent, and the information pane gets the menu as RootController. Positions are
 * local to the menu: the tabs and close button sit in a row at y 330, the category row at 260, and
 * the content below.
 */
using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The building clipboard: three category tabs, the list of rooms to build and a room's details with Buy.
		/// </summary>
		static GameObject BuildingMenu()
		{
			BuildingMenuController menu = Make.Add<BuildingMenuController>("BuildingMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			menu.CloseButton = Make.Button("BuildingMenuClose", go, 80f, 80f).At(450f, 330f, -1f);
			// The tabs are 150 wide and 160 apart, at x -300, -140 and 20.
			menu.AdministrativeTabButton = Make.Button("AdminTab", go, 150f, 60f).At(-300f, 330f, -1f);
			menu.DiagnosisTabButton = Make.Button("DiagnosisTab", go, 150f, 60f).At(-140f, 330f, -1f);
			menu.VipTabButton = Make.Button("VipTab", go, 150f, 60f).At(20f, 330f, -1f);

			TabListNotification tabs = Make.Add<TabListNotification>("TabNotifications", go);
			// Each badge sits 60 right of and 20 above its tab, one step further along -z: the
			// admin tab at x -300 puts its badge at -240, y 350.
			tabs.NewForAdminTab = Make.Sprite("NewAdmin", tabs, 30f, 30f).gameObject.At(-240f, 350f, -2f);
			tabs.NewForDiagTab = Make.Sprite("NewDiagnosis", tabs, 30f, 30f).gameObject.At(-80f, 350f, -2f);
			tabs.NewForVipTab = Make.Sprite("NewVip", tabs, 30f, 30f).gameObject.At(80f, 350f, -2f);
			menu.TabNoty = tabs;

			GameObject titles = Make.Obj("MenuTitleContainer", go);
			menu.MenuTitle = Make.Label("MenuTitle", titles, 700f);
			menu.Title = Make.Label("CategoryTitle", go, 300f).At(0f, 260f, -1f);
			menu.TitleImage = Make.Sprite("CategoryImage", go, 60f, 60f).At(-200f, 260f, -1f);
			menu.Having = Make.Label("RoomsInCategory", go, 60f).At(300f, 260f, -1f);
			menu.Purchased = Make.Label("RoomsBuilt", go, 60f).At(380f, 260f, -1f);

			BMListIconCollection list = Make.Add<BMListIconCollection>("RoomList", go);
			list.Parent = go;
			// The list's view area is a bare 900 by 500 collider with no widget, held in the field
			// named RestockScrollView.
			list.RestockScrollView = Make.Hit("RoomListView", list.gameObject, 900f, 500f);
			// The list makes its scroll panel in its Start; until then (the menu's own Start may come
			// first) it holds this one.
			list.GridContainer = Make.Add<UIDraggablePanel>("RoomListPanel", list);
			menu.RoomLists = list;

			BuildingMenuInformation info = Make.Add<BuildingMenuInformation>("RoomInformation", go);
			info.RootController = menu;
			// The pane's four icons lie in one row at y -20, 100 apart from x -150 to 150, below
			// the name and description labels.
			info.NameLabel = Make.Label("RoomInfoName", info, 400f).At(0f, 200f);
			info.DescriptionLabel = Make.Label("RoomInfoDescription", info, 600f, 120f).At(0f, 100f);
			info.CostLabel = Make.Label("RoomInfoCost", info).At(-150f, -100f);
			info.TimeLabel = Make.Label("RoomInfoDays", info).At(150f, -100f);
			info.ImageHolder = Make.Sprite("RoomInfoImage", info, 200f, 200f).gameObject.At(-250f, 0f);
			info.Icon1 = Make.Sprite("RoomInfoIcon1", info, 60f, 60f).At(-150f, -20f);
			info.Icon2 = Make.Sprite("RoomInfoIcon2", info, 60f, 60f).At(-50f, -20f);
			info.Icon3 = Make.Sprite("RoomInfoIcon3", info, 60f, 60f).At(50f, -20f);
			info.Icon4 = Make.Sprite("RoomInfoIcon4", info, 60f, 60f).At(150f, -20f);
			info.Swinger = Make.Add<Swing>("RoomInfoSwing", info);
			// Only Buy is kept in a field and marked with IsBuyButton. The back button gets the
			// same component without the mark and is held by nothing here.
			info.BuyButton = Make.Button("Buy", info).At(150f, -250f).gameObject.AddComponent<BuildingInformationButton>();
			info.BuyButton.IsBuyButton = true;
			Make.Button("RoomInfoBack", info).At(-150f, -250f).gameObject.AddComponent<BuildingInformationButton>();
			menu.RoomInformation = info;
			return go;
		}

		/// <summary>
		/// One room in the building list: its picture, which is clicked, a lock, its name or level, a new badge.
		/// </summary>
		static GameObject BuildingMenuIcon()
		{
			GameObject go = Make.Obj("BuildingMenuIcon");
			// The icon root has its own 256 by 300 collider, taller than the picture's 256 square
			// hit area, so the label below the picture is covered as well. The picture sprite
			// starts at 1 by 1.
			Make.Box(go, 256f, 300f);
			BuildingMenuIconContainer icon = go.AddComponent<BuildingMenuIconContainer>();
			icon.Parent = Make.Hit("BuildingIcon", go, 256f, 256f);
			icon.Child = Make.Sprite("BuildingIconImage", go, 1f, 1f);
			icon.Lock = Make.Sprite("BuildingIconLock", go, 60f, 60f).gameObject.At(0f, 0f, -1f);
			icon.Label = Make.Label("BuildingIconLabel", go).At(0f, -150f);
			icon.NewSptrite = Make.Sprite("BuildingIconNew", go, 40f, 40f).At(100f, 100f, -1f);
			return go;
		}

		/// <summary>
		/// The restock list of treatment items, each with Buy.
		/// </summary>
		static GameObject RestockMenu()
		{
			RestockMenuController menu = Make.Add<RestockMenuController>("RestockMenu", (GameObject)null);
			GameObject go = menu.gameObject;
			menu.CloseButton = Make.Button("RestockMenuClose", go, 80f, 80f).At(450f, 330f, -1f);
			// The restock menu has only a close button and a bare collider for its view; its items
			// come from the separate RestockMenuIcon.
			menu.RestockScrollView = Make.Hit("RestockView", go, 900f, 500f);
			return go;
		}

		static GameObject RestockMenuIcon()
		{
			GameObject go = Make.Obj("RestockMenuIcon");
			RestockMenuIcon icon = go.AddComponent<RestockMenuIcon>();
			icon.IconicButton = Make.Button("RestockItem", go, 200f, 200f);
			// The item picture is a child of the item's button and moves with it. The stock count,
			// lock and new badge sit at z -2, a step past the picture's -1.
			icon.Child = Make.Sprite("RestockItemImage", icon.IconicButton, 180f, 180f).At(0f, 0f, -1f);
			icon.NameLabel = Make.Label("RestockItemName", go).At(0f, 120f);
			icon.CostLabel = Make.Label("RestockItemCost", go).At(0f, -120f);
			icon.Label = Make.Label("RestockItemStock", go, 100f).At(70f, 70f, -2f);
			icon.Lock = Make.Sprite("RestockItemLock", go, 60f, 60f).gameObject.At(0f, 0f, -2f);
			icon.NewIcon = Make.Sprite("RestockItemNew", go, 40f, 40f).At(-70f, 70f, -2f);
			icon.BuyButton = Make.Button("RestockBuy", go, 150f, 50f).At(0f, -170f);
			return go;
		}
	}
}
