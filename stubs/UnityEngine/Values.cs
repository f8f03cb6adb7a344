// Stand-in for the engine (UnityEngine): LayerMask, Touch, TouchPhase, Resolution and TextureFormat.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 },
			{ "UI", 5 }, { "People", 8 }, { "GUI", 9 }, { "ScrollView", 10 }
		};

		// -1 for a name that is not a layer.
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase { get; }
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public enum TextureFormat
	{
		ARGB4444 = 2,
		RGBA32 = 4
	}
}
