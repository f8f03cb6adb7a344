// Stand-in for the engine (UnityEngine): the immediate-mode GUI (GUI, GUILayout, Gizmos) and GUIElement/GUITexture; nothing is drawn.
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
		// Never clicked.
		public static bool Button(string text)
		{
			return false;
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
