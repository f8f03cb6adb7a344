// Stand-in for the engine (UnityEngine): the immediate-mode GUI (GUI, GUILayout, Gizmos) and GUIElement/GUITexture; nothing is drawn, and a GUILayout button is clicked by its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		[SerializeField]
		Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}
	}

	public static class GUI
	{
		public static bool enabled { get; set; } = true;

		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public static class GUILayout
	{
		// The frame each button was last drawn in, and the ones clicked since.
		static readonly Dictionary<string, long> drawn = new Dictionary<string, long>();
		static readonly HashSet<string> clicked = new HashSet<string>();

		// True once after the host clicked it.
		public static bool Button(string text)
		{
			drawn[text] = Engine.frame;
			return clicked.Remove(text);
		}

		// The host's click on a button drawn in the last frame; false if none is.
		public static bool Click(string text)
		{
			long frame;
			if (!drawn.TryGetValue(text, out frame) || frame < Engine.frame)
			{
				return false;
			}
			clicked.Add(text);
			return true;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
