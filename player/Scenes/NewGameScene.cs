using UnityEngine;

namespace Host
{
	/// <summary>
	/// The new game: the intro comic with its skip button, the character selection (two characters, the name,
	/// start, the name-used pop-up, the tutorial prompt) and a SplashScene as the loader of the game scene.
	/// </summary>
	static class NewGameScene
	{
		public static void Build()
		{
			AudioListener listener;
			GameObject root = SplashScreen.Root(out listener);

			IntroCutSceneManager intro = Make.Add<IntroCutSceneManager>("IntroCutSceneManager", root);
			intro.InstantiateLocation = Make.Obj("CutScenes", root);
			intro.InitZindex = 0f;
			intro.CutScenePrefab = new CutSceneController[3];
			using (Engine.PrefabScope())
			{
				for (int i = 0; i < intro.CutScenePrefab.Length; i++)
				{
					intro.CutScenePrefab[i] = Make.ComicPanel<IntroCutSceneController>("IntroPanel" + (i + 1));
				}
			}
			intro.SkipButton = Make.Button("Skip", root, 120f, 60f).gameObject.At(420f, -320f);

			CharacterSelectionMenuController menu = Make.Add<CharacterSelectionMenuController>("CharacterSelectionMenu", root);
			GameObject go = menu.gameObject;
			intro.CharacterSelectionMenu = go;
			menu.DefaultName = "Doctor";

			GameObject bg = Make.Obj("CharSelectionBg", go).At(0f, 0f, 5f);
			bg.AddComponent<Renderer>();
			menu.CharSelectionBg = bg;
			menu.MaleCharacter = Character("Male", go).At(-250f, 0f);
			menu.FemaleCharacter = Character("Female", go).At(250f, 0f);
			menu.NameInput = Make.Input("NameInput", go).At(0f, -200f);
			menu.StartButton = Make.Button("Start", go).At(0f, -300f);
			menu.CharacterSelectionParticle = Make.Obj("CharacterSelectionParticle", go);

			GameObject used = Make.Obj("PopUpNameUsed", go).At(0f, 0f, -3f);
			Make.Button("NameUsedOk", used).At(0f, -60f);
			menu.PopUpNameUsed = used;

			TutorialSkipController prompt = Make.Add<TutorialSkipController>("TutorialSkipMenu", go).At(0f, 0f, -3f);
			prompt.AcceptButton = Make.Button("Accept", prompt).gameObject.At(-120f, -80f);
			prompt.DeniedButton = Make.Button("Deny", prompt).gameObject.At(120f, -80f);
			menu.TutorialSkipMenu = prompt.gameObject;

			// Shown only to load the game scene once the profile exists.
			SplashScene loader = Make.Add<SplashScene>("Loader", root, false);
			SplashScreen.Wire(loader, listener, false);
			menu.SScene = loader;
		}

		static GameObject Character(string name, GameObject parent)
		{
			GameObject go = Make.Hit(name, parent, 200f, 400f);
			Make.Skeleton(name + "Skeleton", go);
			return go;
		}
	}
}
