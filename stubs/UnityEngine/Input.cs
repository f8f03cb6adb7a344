// Stand-in for the engine (UnityEngine): Input, fed by the host (keys, mouse position, axes); no touches and no mouse buttons.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> pressed = new HashSet<string>();
		static HashSet<string> down = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>
		/// An axis that was never set gives 0 here; Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// An unknown key name gives false here, where Unity throws.
		/// </summary>
		public static bool GetKey(string name)
		{
			return held.Contains(name.ToLowerInvariant());
		}

		// True during the first frame after the key went down.
		public static bool GetKeyDown(string name)
		{
			return down.Contains(name.ToLowerInvariant());
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static void SetKey(string key, bool isHeld)
		{
			key = key.ToLowerInvariant();
			if (isHeld && held.Add(key))
			{
				pressed.Add(key);
			}
			else if (!isHeld)
			{
				held.Remove(key);
			}
		}

		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		// Kept until set again.
		public static void SetAxis(string axis, float value)
		{
			axes[axis] = value;
		}

		internal static void NextFrame()
		{
			down = new HashSet<string>(pressed);
			pressed.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			down.Clear();
			axes.Clear();
			mousePosition = new Vector3(0f, 0f, 0f);
		}
	}
}
