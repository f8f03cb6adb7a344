using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Finds objects of the loaded scene by name for the commands, shown or hidden. A name may be a path of names
	/// ("RoomCollection/(2.0, 0.0)/Buyspace"), may leave out the "(Clone)" of copies, and may end in #n for the
	/// n-th object of that name.
	/// </summary>
	static class Scene
	{
		static readonly List<GameObject> Roots = new List<GameObject>();

		/// <summary>
		/// The scene builders' top objects; objects the game makes at the top level are found while they are shown.
		/// </summary>
		public static GameObject Root(string name)
		{
			GameObject go = Make.Obj(name);
			Roots.Add(go);
			return go;
		}

		public static List<GameObject> All()
		{
			List<GameObject> all = new List<GameObject>();
			Roots.RemoveAll(delegate(GameObject go) { return go == null; });
			foreach (GameObject root in Roots)
			{
				Walk(root.transform, all);
			}
			return all;
		}

		static void Walk(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform child in t)
			{
				Walk(child, all);
			}
		}

		static bool Matches(GameObject go, string name)
		{
			string[] parts = name.Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				// A copy keeps its original's name with "(Clone)" after it; either names it.
				if (t == null || (t.gameObject.name != parts[i] && t.gameObject.name != parts[i] + "(Clone)"))
				{
					return false;
				}
				t = t.parent;
			}
			return true;
		}

		/// <summary>
		/// The object a click means: of several with the name, the first shown one that takes clicks.
		/// </summary>
		public static GameObject Pick(string name)
		{
			int index = 0;
			int hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
			{
				name = name.Substring(0, hash);
			}

			List<GameObject> found = All().FindAll(delegate(GameObject go) { return Matches(go, name); });
			GameObject shown = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
			if (shown != null && !found.Contains(shown))
			{
				found.Add(shown);
			}
			if (found.Count == 0)
			{
				System.Console.WriteLine("[player] no object named " + name);
				return null;
			}
			if (index > 0)
			{
				if (index > found.Count)
				{
					System.Console.WriteLine("[player] only " + found.Count + " objects named " + name);
					return null;
				}
				return found[index - 1];
			}
			GameObject pick = found.Find(Clickable);
			if (pick == null)
			{
				pick = found.Find(delegate(GameObject go) { return go.activeInHierarchy; });
			}
			if (pick == null)
			{
				pick = found[0];
			}
			if (found.Count > 1)
			{
				System.Console.WriteLine("[player] " + found.Count + " objects named " + name + ": #" + (found.IndexOf(pick) + 1) + " (say " + name + "#n for another)");
			}
			return pick;
		}

		public static bool Clickable(GameObject go)
		{
			Collider col = go.GetComponent<Collider>();
			return go.activeInHierarchy && col != null && col.enabled;
		}

		/// <summary>
		/// The input to type into when none was clicked: the only one shown.
		/// </summary>
		public static UIInput OnlyInput()
		{
			UIInput only = null;
			foreach (GameObject go in All())
			{
				UIInput input = go.GetComponent<UIInput>();
				if (input != null && go.activeInHierarchy)
				{
					if (only != null)
					{
						return null;
					}
					only = input;
				}
			}
			return only;
		}
	}
}
