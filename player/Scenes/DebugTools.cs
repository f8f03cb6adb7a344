using UnityEngine;

namespace Host
{
	/// <summary>
	/// The developers' tools, in a scene of their own that no game code loads: the player opens it with
	/// "load DebugTools", as a developer opens a scene. The sprite checker (its CHECK button is drawn by the
	/// immediate-mode GUI) tests the treatments' item sprites; AddButton and SubtractButton step DebugScript's
	/// factor; Escape locks the cursor; the splash image is drawn over all.
	/// </summary>
	static class DebugTools
	{
		public const string Name = "DebugTools";

		public static void Build()
		{
			Sprites.FromData();
			GameObject root = Scene.Root("UI Root");
			root.AddComponent<UIRoot>();
			Make.Camera("MainCamera", root, "MainCamera", 1f);

			DBSpriteChecker checker = Make.Add<DBSpriteChecker>("SpriteChecker", root);
			checker.SpriteCheck = Make.Sprite("SpriteSample", checker, 200f, 200f);
			checker.DBName = "treatments";
			checker.Inflector = DBSpriteChecker.InflectorType.JOIN_LOWER_CASE;
			checker.PrefixName = "item_";
			checker.hasSuffix = true;

			Make.Button("AddButton", root, 100f, 60f).At(-100f, -200f).gameObject.AddComponent<DebugScript>();
			Make.Button("SubtractButton", root, 100f, 60f).At(100f, -200f).gameObject.AddComponent<DebugScript>();

			GameObject cursor = Make.Obj("Cursor", root);
			cursor.AddComponent<GUITexture>();
			cursor.AddComponent<MouseScreenLockingBehavour>();

			Make.Obj("Splash", root).AddComponent<WImage>();
		}
	}
}
