using System.Collections.Generic;
using UnityEngine;
using Dranorel.Event;

namespace Dranorel
{
	/// <summary>
	/// The game scene's hub. The static accessors hand on the scene's managers, found on first use
	/// and again once the scene that held them has gone.
	/// </summary>
	public class Apps : MonoBehaviour
	{
		public static class Paths
		{
			/// <summary>
			/// The shipped data: the game databases, the profile skeleton and the default settings.
			/// </summary>
			public static string Private
			{
				get { return Application.streamingAssetsPath + "/"; }
			}

			/// <summary>
			/// The current profile's folder, ending in a separator; ProfileManager sets it.
			/// </summary>
			public static string Public { get; set; }
		}

		public const string LoadSceneName = "GameScene";

		public static bool DEBUG;
		public static bool ICHEATED;

		/// <summary>
		/// While set, MenuManager ignores further activations.
		/// </summary>
		public static bool MenuActive { get; set; }

		public static bool IsMobile
		{
			get { return false; }
		}

		static Dictionary<System.Type, Object> _found = new Dictionary<System.Type, Object>();
		Tutorial _tutorial;

		/// <summary>
		/// Usable from other objects' Awake, before this one's has run.
		/// </summary>
		public static Apps Instance
		{
			get { return Find<Apps>(); }
		}

		static T Find<T>() where T : Object
		{
			Object found;
			if (!_found.TryGetValue(typeof(T), out found) || found == null)
			{
				found = FindObjectOfType(typeof(T));
				_found[typeof(T)] = found;
			}
			return found as T;
		}

		public static CameraCollection Cam { get { return Find<CameraCollection>(); } }
		public static Collection.Panel Panel { get { return Find<Collection.Panel>(); } }
		public static MenuManager Menu { get { return Find<MenuManager>(); } }
		public static RoomMenuManager RoomMenu { get { return Find<RoomMenuManager>(); } }
		public static FeederManager Feed { get { return Find<FeederManager>(); } }
		public static GameManager Game { get { return Find<GameManager>(); } }
		public static MoneyManager Money { get { return Find<MoneyManager>(); } }
		public static FameManager Fame { get { return Find<FameManager>(); } }
		public static AwardManager Award { get { return Find<AwardManager>(); } }
		public static MedalManager Medal { get { return Find<MedalManager>(); } }
		public static LabotaryManager Labotary { get { return Find<LabotaryManager>(); } }
		public static BackgroundManager Background { get { return Find<BackgroundManager>(); } }

		public BackgroundManager background { get { return Background; } }
		public FeederManager feed { get { return Feed; } }
		public GameManager game { get { return Game; } }

		/// <summary>
		/// The tutorial runs until the profile's Tutorial.Key is set, when it ends or is skipped.
		/// </summary>
		public bool IsTutorialActivate()
		{
			return !Configure.GetBool("Tutorial.Key");
		}

		/// <summary>
		/// Made on first use while the tutorial runs; null once it has ended.
		/// </summary>
		public Tutorial GetTutorial
		{
			get
			{
				if (_tutorial == null && IsTutorialActivate())
				{
					StartTutorial();
				}
				return _tutorial;
			}
		}

		/// <summary>
		/// The clock takes the profile's day count before the rooms read it to learn which are built.
		/// </summary>
		void Awake()
		{
			_found[typeof(Apps)] = this;
			WTimer.LoadTimer();
		}

		/// <summary>
		/// Every Awake has run by now, so the tutorial can set the game state.
		/// </summary>
		void Start()
		{
			if (_tutorial == null && IsTutorialActivate())
			{
				StartTutorial();
			}
		}

		void StartTutorial()
		{
			_tutorial = new GameObject("Tutorial").AddComponent<Tutorial>();
		}

		/// <summary>
		/// Ends the session's state before another scene or profile: stops the day timer, drops
		/// every event listener and the loaded settings, so they are read again for the current
		/// profile. Unflushed settings are lost. Needs no Apps object.
		/// </summary>
		public static void Reset()
		{
			WTimer.Stop();
			WTimer.Reset();
			NamedDispatcher.Clear();
			Configure.Reload();
			MenuActive = false;
		}

		/// <summary>
		/// Frees the cached prefabs that no one holds any more.
		/// </summary>
		public static void MemClean()
		{
			Dranorel.Resources.Flush();
		}
	}
}
