// The engine's part: it registers the scenes and resources the scripts load by name, starts at the splash screen,
// runs frames and delivers typed commands (clicks, typing, keys, waits). Everything else is the game's own code.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Player
	{
		// Frames run after each command so that its effects show.
		public const float Settle = 0.5f;
		public const float Step = 0.05f;

		static bool _registered;
		static bool _quit;
		static UIInput _focused;
		static string _scene;

		public static bool Ended
		{
			get { return _quit || Application.HasQuit; }
		}

		public static int Main(string[] args)
		{
			Start(args.Length > 0 ? args[0] : null);
			string line;
			while (!Ended && (line = Console.ReadLine()) != null)
			{
				Do(line);
			}
			return 0;
		}

		/// <summary>
		/// A fresh launch: folder (default: beside the program) holds the save data, as the user's home would.
		/// </summary>
		public static void Start(string folder)
		{
			if (!_registered)
			{
				_registered = true;
				Application.RegisterScene("SplashScreen", SplashScreen.Build);
				Application.RegisterScene("NewGameScene", NewGameScene.Build);
				Application.RegisterScene(Dranorel.Apps.LoadSceneName, GameScene.Build);
				Application.RegisterScene(DebugTools.Name, DebugTools.Build);
				Prefabs.Register();
				UILabel.TextChanged += label => Console.WriteLine("[label " + label.gameObject.name + "] " + label.text);
			}
			Engine.Clear();
			_quit = false;
			_focused = null;
			Launch.Reset();

			if (string.IsNullOrEmpty(folder))
			{
				folder = Path.Combine(AppContext.BaseDirectory, "save");
			}
			folder = Path.GetFullPath(folder);
			// The profile folders live three levels above persistentDataPath, under Roaming.
			Directory.CreateDirectory(Path.Combine(folder, "AppData", "Roaming"));
			Application.persistentDataPath = Path.Combine(folder, "AppData", "LocalLow", "Studio", "Game");
			Directory.CreateDirectory(Application.persistentDataPath);

			Input.SetMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
			_scene = null;
			Application.LoadLevel("SplashScreen");
			Run(Settle);
		}

		/// <summary>
		/// One typed command; false once the player has ended.
		/// </summary>
		public static bool Do(string command)
		{
			command = (command ?? string.Empty).Trim();
			if (command.Length == 0 || Ended)
			{
				return !Ended;
			}
			string verb = command;
			string rest = string.Empty;
			int space = command.IndexOf(' ');
			if (space > 0)
			{
				verb = command.Substring(0, space);
				rest = command.Substring(space + 1).Trim();
			}
			Console.WriteLine("> " + command);

			switch (verb.ToLowerInvariant())
			{
			case "click":
				Click(rest);
				break;
			case "type":
				Type(rest);
				break;
			case "key":
				Key(rest);
				break;
			case "load":
				Application.LoadLevel(rest);
				break;
			case "mouse":
				Pointer.Move(rest);
				break;
			case "scroll":
				Pointer.Scroll(rest, Step);
				break;
			case "wait":
				float seconds;
				if (!Number(rest, out seconds))
				{
					Console.WriteLine("[player] wait needs seconds");
					return true;
				}
				Run(seconds);
				return !Ended;
			case "quit":
				_quit = true;
				return false;
			default:
				Console.WriteLine("[player] unknown command: " + verb + " (click, type, key, mouse, scroll, load, wait, quit)");
				return true;
			}
			Run(Settle);
			return !Ended;
		}

		static void Run(float seconds)
		{
			Engine.Run(seconds, Step);
			if (Application.loadedLevelName != _scene)
			{
				_scene = Application.loadedLevelName;
				Console.WriteLine("[scene] " + _scene);
			}
			if (Application.HasQuit)
			{
				Console.WriteLine("[player] the game quit");
			}
		}

		static bool Number(string text, out float value)
		{
			return Pointer.Parse(text, out value) && value >= 0f;
		}

		static void Click(string name)
		{
			if (name.Length == 0)
			{
				Console.WriteLine("[player] click needs an object name");
				return;
			}
			// A button the scripts draw with the immediate-mode GUI, named by its text.
			if (GUILayout.Click(name))
			{
				return;
			}
			GameObject go = Scene.Pick(name);
			if (go == null)
			{
				return;
			}
			if (!go.activeInHierarchy)
			{
				Console.WriteLine("[player] " + name + " is not shown; it can't be clicked");
				return;
			}
			Collider col = go.GetComponent<Collider>();
			if (col == null || !col.enabled)
			{
				Console.WriteLine("[player] " + name + " takes no clicks now");
				return;
			}
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
			{
				_focused = input;
			}
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		static void Type(string text)
		{
			UIInput input = _focused;
			if (input == null || !input.gameObject.activeInHierarchy)
			{
				input = Scene.OnlyInput();
			}
			if (input == null)
			{
				Console.WriteLine("[player] no input to type into; click one first");
				return;
			}
			_focused = input;
			// A typed line replaces what the field held.
			input.text = string.Empty;
			input.Type(text);
			input.Submit();
		}

		static void Key(string args)
		{
			string[] parts = args.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				Console.WriteLine("[player] key needs a key name");
				return;
			}
			float seconds = Step;
			if (parts.Length > 1 && !Number(parts[1], out seconds))
			{
				Console.WriteLine("[player] key: " + parts[1] + " is not a number of seconds");
				return;
			}
			string key = parts[0].ToLowerInvariant();
			Input.SetKey(key, true);
			Engine.Run(Math.Max(seconds, Step), Step);
			Input.SetKey(key, false);
		}
	}
}
