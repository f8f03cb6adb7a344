// Stand-in for the engine (UnityEngine): Application (scenes registered by the host, data paths, Quit, OpenURL) and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string persistentPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		static string streamingPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static Action SceneBuilder(string name)
		{
			return scenes[name];
		}

		public static string loadedLevelName { get; internal set; } = "";

		public static bool HasQuit { get; private set; }

		// Created on first use.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
			set { persistentPath = value; }
		}

		public static string streamingAssetsPath
		{
			get { return streamingPath; }
			set { streamingPath = value; }
		}

		// The current scene is replaced at the end of the frame.
		public static void LoadLevel(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.ScheduleLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		public static void Quit()
		{
			// Only sets the flag that stops Engine.Run; Unity closes the player instead.
			HasQuit = true;
		}

		public static void OpenURL(string url)
		{
			// Only prints the address, unlike Unity, which opens it in the browser.
			Console.Out.WriteLine("[url] " + url);
		}

		internal static void Reset()
		{
			HasQuit = false;
			loadedLevelName = "";
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static void Register(string path, Func<Object> build)
		{
			builders[path] = build;
			loaded.Remove(path);
		}

		// The builder runs once, inside a prefab scope; an unregistered path gives null.
		public static Object Load(string path)
		{
			Object found;
			if (loaded.TryGetValue(path, out found) && found != null)
			{
				return found;
			}
			Func<Object> build;
			if (!builders.TryGetValue(path, out build))
			{
				return null;
			}
			using (Engine.PrefabScope())
			{
				found = build();
			}
			loaded[path] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing in this stub, unlike Unity, which unloads assets no longer referenced.
			return new AsyncOperation();
		}

		internal static void Reset()
		{
			loaded.Clear();
		}
	}
}
