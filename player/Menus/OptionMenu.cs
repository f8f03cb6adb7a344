/*
 * Builds the options menu under the given parent, or as a root object when parent is null, as
 * Register passes it. The toggles stand in a left column at x -150 and the reset, credits and
 * main-menu buttons in a right column at x 150, on rows at y 200, 120 and 40.
 */
using UnityEngine;

namespace Host
{
	static partial class Menus
	{
		/// <summary>
		/// The options: music, sound, full screen, credits, the studio logo, reset with its confirmation, main menu,
		/// and the code input with the two hidden cheat buttons.
		/// </summary>
		public static GameObject OptionMenu(GameObject parent)
		{
			OptionMenuController menu = Make.Add<OptionMenuController>("OptionMenu", parent);
			GameObject go = menu.gameObject;

			menu.MusicButton = Make.Button("Music", go).At(-150f, 200f);
			// Each tick is a child sprite of its button, so it moves with the button.
			menu.MusicTick = Make.Sprite("MusicTick", menu.MusicButton, 40f, 40f).gameObject;
			menu.SfxButton = Make.Button("Sfx", go).At(-150f, 120f);
			menu.SfxTick = Make.Sprite("SfxTick", menu.SfxButton, 40f, 40f).gameObject;
			menu.fullScreenButton = Make.Button("FullScreen", go).At(-150f, 40f);
			menu.fullScreenTick = Make.Sprite("FullScreenTick", menu.fullScreenButton, 40f, 40f).gameObject;

			menu.Reset = Make.Button("Reset", go).At(150f, 200f);
			menu.ResetButtonSprite = menu.Reset.GetComponent<UISprite>();
			menu.Credits = Make.Button("Credits", go).At(150f, 120f).gameObject;
			menu.mainMenu = Make.Button("MainMenu", go).At(150f, 40f).gameObject;
			// The main-menu button and the credits container start inactive, while the reset
			// container starts active.
			menu.mainMenu.SetActive(false);
			menu.dranorel = Make.Button("Dranorel", go).At(0f, -100f);
			menu.Google = Make.Button("Google", go, 80f, 80f).At(-300f, -250f);
			menu.Facebook = Make.Button("Facebook", go, 80f, 80f).At(300f, -250f);
			menu.Inpot = Make.Input("Inpot", go).At(0f, -180f);
			menu.Close = Make.Button("Close", go, 80f, 80f).At(350f, 300f);

			GameObject credits = Make.Obj("CreditContainer", go, false).At(0f, 0f, -2f);
			Make.Box(credits, 800f, 700f);
			menu.CreditContainer = credits;

			GameObject reset = Make.Obj("ResetContainer", go).At(0f, 0f, -2f);
			menu.ResetConfirm = Make.Button("ResetConfirm", reset).At(-120f, -80f);
			menu.ResetClose = Make.Button("ResetClose", reset).At(120f, -80f);
			menu.ResetContainer = reset;
			return go;
		}
	}
}
