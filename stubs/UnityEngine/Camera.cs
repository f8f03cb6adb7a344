// Stand-in for the engine (UnityEngine): Camera, orthographic and unrotated, looking along +z from its position.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField]
		float m_OrthographicSize = 5f;
		[SerializeField]
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged MainCamera in the scene, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.objects.ToArray())
				{
					if (go.destroyed || !go.activeInHierarchy)
					{
						continue;
					}
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled)
					{
						continue;
					}
					if (go.CompareTag("MainCamera"))
					{
						return cam;
					}
					if (first == null)
					{
						first = cam;
					}
				}
				// The fallback to any enabled camera belongs to this stub; Unity's Camera.main
				// gives null when no enabled camera is tagged MainCamera.
				return first;
			}
		}

		// Half the view's height in world units.
		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		// The part of the screen drawn into, 0..1 each way.
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		public int pixelWidth
		{
			get { return (int)Math.Round(Screen.width * m_Rect.width); }
		}

		public int pixelHeight
		{
			get { return (int)Math.Round(Screen.height * m_Rect.height); }
		}

		public float aspect
		{
			get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float h = m_OrthographicSize;
			// The camera's rotation is ignored here, unlike Unity, which maps the point through
			// the whole transform.
			return new Vector3(c.x + (position.x - 0.5f) * 2f * h * aspect, c.y + (position.y - 0.5f) * 2f * h, c.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float h = m_OrthographicSize;
			float w = h * aspect;
			return new Vector3(w == 0f ? 0.5f : (position.x - c.x) / (2f * w) + 0.5f, h == 0f ? 0.5f : (position.y - c.y) / (2f * h) + 0.5f, position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width * m_Rect.width, h = Screen.height * m_Rect.height;
			Vector3 viewport = new Vector3(
				w == 0f ? 0f : (position.x - m_Rect.x * Screen.width) / w,
				h == 0f ? 0f : (position.y - m_Rect.y * Screen.height) / h,
				position.z);
			return ViewportToWorldPoint(viewport);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(m_Rect.x * Screen.width + v.x * Screen.width * m_Rect.width, m_Rect.y * Screen.height + v.y * Screen.height * m_Rect.height, v.z);
		}
	}
}
