/*
 * Builds scene objects from plain engine calls and returns the component that callers wire into
 * their fields. Every object starts in Obj, which handles parent, position, scale, layer and
 * active state. Sprite and Label then size the widget and attach Art's shared atlas or font.
 * Button, Input, Hit and ComicPanel add a BoxCollider of the widget's size so clicks land on it.
 * At returns what it was given, so any builder call can be followed by its position.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builders for scene objects with plain engine calls: named objects, widgets, buttons with colliders, cameras.
	/// Art is blank: sprites and labels are sized rectangles.
	/// </summary>
	static class Make
	{
		/// <summary>
		/// With no parent, the object stays at the scene root. With a parent, it is moved under it
		/// and takes the parent's layer. Deactivation comes last, so a hidden object is still fully
		/// placed.
		/// </summary>
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				// Setting transform.parent keeps the world position, so local position and scale
				// are reset to put the child at the parent's origin and scale. At then places it
				// relative to the parent.
				go.transform.parent = parent.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.layer = parent.layer;
			}
			if (!active)
			{
				go.SetActive(false);
			}
			return go;
		}

		/// <summary>
		/// The Component overloads read parent.gameObject, so a null Component throws. Callers that
		/// want a root object pass (GameObject)null to pick this overload's GameObject twin.
		/// </summary>
		public static GameObject Obj(string name, Component parent, bool active = true)
		{
			return Obj(name, parent.gameObject, active);
		}

		public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
		{
			return Obj(name, parent, active).AddComponent<T>();
		}

		public static T Add<T>(string name, Component parent, bool active = true) where T : Component
		{
			return Obj(name, parent.gameObject, active).AddComponent<T>();
		}

		public static GameObject At(this GameObject go, float x, float y, float z = 0f)
		{
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T At<T>(this T c, float x, float y, float z = 0f) where T : Component
		{
			c.transform.localPosition = new Vector3(x, y, z);
			return c;
		}

		/// <summary>
		/// An existing BoxCollider is reused and only resized, so calling Box twice leaves one
		/// collider with the last size. The depth is 1 in every case.
		/// </summary>
		public static BoxCollider Box(GameObject go, float w, float h)
		{
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box == null)
			{
				box = go.AddComponent<BoxCollider>();
			}
			box.size = new Vector3(w, h, 1f);
			return box;
		}

		public static BoxCollider Box(Component c, float w, float h)
		{
			return Box(c.gameObject, w, h);
		}

		/// <summary>
		/// The sprite name defaults to empty, and every sprite shares the one atlas Art creates on
		/// first use.
		/// </summary>
		public static UISprite Sprite(string name, GameObject parent, float w = 100f, float h = 100f, string sprite = "")
		{
			UISprite s = Add<UISprite>(name, parent);
			s.size = new Vector2(w, h);
			s.spriteName = sprite;
			s.atlas = Art.Atlas;
			return s;
		}

		public static UISprite Sprite(string name, Component parent, float w = 100f, float h = 100f, string sprite = "")
		{
			return Sprite(name, parent.gameObject, w, h, sprite);
		}

		public static UILabel Label(string name, GameObject parent, float w = 200f, float h = 40f)
		{
			UILabel l = Add<UILabel>(name, parent);
			l.size = new Vector2(w, h);
			l.font = Art.Font;
			return l;
		}

		public static UILabel Label(string name, Component parent, float w = 200f, float h = 40f)
		{
			return Label(name, parent.gameObject, w, h);
		}

		/// <summary>
		/// A clickable button: a sprite the size of its collider, with the plug-in's UIButton.
		/// </summary>
		public static UIButton Button(string name, GameObject parent, float w = 200f, float h = 60f)
		{
			UISprite s = Sprite(name, parent, w, h);
			Box(s, w, h);
			return s.gameObject.AddComponent<UIButton>();
		}

		public static UIButton Button(string name, Component parent, float w = 200f, float h = 60f)
		{
			return Button(name, parent.gameObject, w, h);
		}

		/// <summary>
		/// A comic panel the size of the screen, clicked to go on.
		/// </summary>
		public static T ComicPanel<T>(string name) where T : CutSceneController
		{
			// The panel has no parent and is the full 1024 by 768 screen. Its collider is the same
			// size, so a click anywhere reaches it.
			UISprite panel = Sprite(name, (GameObject)null, 1024f, 768f);
			Box(panel, 1024f, 768f);
			T comic = panel.gameObject.AddComponent<T>();
			comic.Type = CutSceneController.TransitionType.Click;
			return comic;
		}

		/// <summary>
		/// A clickable area with no widget of its own.
		/// </summary>
		public static GameObject Hit(string name, GameObject parent, float w, float h)
		{
			GameObject go = Obj(name, parent);
			Box(go, w, h);
			return go;
		}

		public static UIPanel Panel(string name, GameObject parent, bool active = true)
		{
			return Add<UIPanel>(name, parent, active);
		}

		public static Camera Camera(string name, GameObject parent, string tag, float size)
		{
			Camera cam = Add<Camera>(name, parent);
			cam.orthographicSize = size;
			if (tag != null)
			{
				cam.gameObject.tag = tag;
			}
			return cam;
		}

		public static UIInput Input(string name, GameObject parent, float w = 300f, float h = 60f)
		{
			UISprite s = Sprite(name, parent, w, h);
			Box(s, w, h);
			UIInput input = s.gameObject.AddComponent<UIInput>();
			// The text label is a child of the input's sprite, the same size, and named after it
			// with "Text" added.
			input.label = Label(name + "Text", s, w, h);
			return input;
		}

		public static int Layer(string name)
		{
			return LayerMask.NameToLayer(name);
		}

		/// <summary>
		/// Walks every descendant depth-first, so a whole built tree changes layer in one call. Obj
		/// copies a parent's layer only when the object is created.
		/// </summary>
		public static void SetLayer(GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform child in go.transform)
			{
				SetLayer(child.gameObject, layer);
			}
		}

		/// <summary>
		/// Particles that play for a second and then destroy their object.
		/// </summary>
		public static GameObject Particles(string name)
		{
			GameObject go = Obj(name);
			go.AddComponent<ParticleSystem>().duration = 1f;
			go.AddComponent<ParticleAutoDestroy>();
			return go;
		}

		/// <summary>
		/// A Spine skeleton showing one of the skins the game names.
		/// </summary>
		public static SkeletonAnimation Skeleton(string name, GameObject parent)
		{
			// The skeleton gets its own copy of Art's skin list, so skins that VipSkins adds later
			// reach only skeletons made after that.
			SkeletonAnimation skeleton = Add<SkeletonAnimation>(name, parent);
			Art.Skeleton(skeleton);
			return skeleton;
		}
	}
}
