using UnityEngine;

namespace Host
{
	/// <summary>
	/// The main menu: the splash images, the play, profile, options and quit buttons, the options and the profile
	/// picker (below the SplashScene object, which its rows message upwards).
	/// </summary>
	static class SplashScreen
	{
		public static void Build()
		{
			AudioListener listener;
			GameObject root = Root(out listener);

			SplashScene splash = Make.Add<SplashScene>("SplashScene", root);
			Wire(splash, listener, true);

			GameObject managers = Make.Obj("Managers", root);
			Sound.Managers(managers);
			splash.managers = managers;
		}

		/// <summary>
		/// The UI root and its camera, which carries the listener; the new-game scene starts with the same.
		/// </summary>
		public static GameObject Root(out AudioListener listener)
		{
			GameObject root = Scene.Root("UI Root");
			root.AddComponent<UIRoot>();
			Make.SetLayer(root, Make.Layer("GUI"));
			Camera cam = Make.Camera("Camera", root, "UICamera", 1f);
			listener = cam.gameObject.AddComponent<AudioListener>();
			return root;
		}

		/// <summary>
		/// Everything SplashScene reads; the new-game scene reuses it as its loader, without the real menus.
		/// </summary>
		public static void Wire(SplashScene splash, AudioListener listener, bool menus)
		{
			GameObject go = splash.gameObject;
			splash.AListen = listener;

			GameObject panel = Make.Panel("Panel", go).gameObject;
			splash.panel = panel;
			splash.playButton = Make.Button("Play", panel).At(0f, 60f);
			splash.profileButton = Make.Button("Profile", panel).At(0f, -20f);
			Make.Label("ProfileText", splash.profileButton);
			splash.optionButton = Make.Button("Options", panel).At(0f, -100f);
			splash.quitButton = Make.Button("Quit", panel).At(0f, -180f);
			splash.Progress = Make.Label("Progress", panel).At(0f, -260f);
			splash.TipText = Make.Label("TipText", panel, 600f).At(0f, 200f);

			GameObject popUps = Make.Panel("PopUpPanel", go).gameObject;
			splash.popUpPanel = popUps;
			if (menus)
			{
				splash.optionMenu = Menus.OptionMenu(popUps);
				splash.optionMenu.SetActive(false);
				splash.profileMenu = ProfileMenu(popUps);
			}
			else
			{
				splash.optionMenu = Make.Obj("OptionMenu", popUps, false);
				splash.profileMenu = Make.Obj("ProfileMenu", popUps, false);
			}

			// The splashes play an animation whose events call splashDranorel and splashDone; a click skips them.
			splash.PellaRaSplash = Make.Button("PellaRaSplash", go, 1024f, 768f).gameObject.At(0f, 0f, -5f);
			splash.DranorelSplash = Make.Button("DranorelSplash", go, 1024f, 768f).gameObject.At(0f, 0f, -6f);
			splash.DranorelSplash.SetActive(false);
			if (menus)
			{
				Timeline.After(splash.PellaRaSplash, 1.5f, go, "splashDranorel");
				Timeline.After(splash.DranorelSplash, 1.5f, go, "splashDone");
			}
		}

		static GameObject ProfileMenu(GameObject parent)
		{
			ProfileMenuController menu = Make.Add<ProfileMenuController>("ProfileMenu", parent, false);
			GameObject go = menu.gameObject;

			using (Engine.PrefabScope())
			{
				GameObject row = Make.Obj("ProfileItem", (GameObject)null, false);
				ProfileItem item = row.AddComponent<ProfileItem>();
				item.profileItem = Make.Button("Slot", row, 500f, 150f);
				item.deleteButton = Make.Button("Delete", row, 80f, 80f).At(300f, 0f);
				item.profileNameLbl = Make.Label("ProfileName", row, 400f);
				menu.profileItemPrefab = row;
			}

			menu.backButton = Make.Button("Back", go).At(-300f, -300f);
			GameObject confirm = Make.Obj("ConfirmationPopUp", go, false);
			menu.confirmationPopUp = confirm;
			menu.confirmationProfileName = Make.Label("ConfirmationProfileName", confirm).At(0f, 60f);
			menu.deleteConfirm = Make.Button("DeleteConfirm", confirm).At(-120f, -80f);
			menu.closeButton = Make.Button("DeleteCancel", confirm).At(120f, -80f);
			return go;
		}
	}
}
