using UnityEngine;

namespace Dranorel.Event
{
	/// <summary>
	/// Added to an object by Listen. It receives the UI plug-in's OnClick, OnHover and OnPress
	/// messages on that object and calls the listeners with the object.
	/// </summary>
	public class Dispatcher : MonoBehaviour
	{
		Callback<GameObject> _onClick;
		Callback<GameObject, bool> _onHover;
		Callback<GameObject, bool> _onPress;

		/// <summary>
		/// OnClick carries no state; OnHover and OnPress take a Callback with a bool.
		/// attachNGUIButton also gives the object the plug-in's button, for its hover and press
		/// colours.
		/// </summary>
		public static void Listen(Input evt, GameObject target, Callback<GameObject> cb, bool attachNGUIButton = false)
		{
			Get(target, attachNGUIButton)._onClick += cb;
		}

		public static void Listen(Input evt, GameObject target, Callback<GameObject, bool> cb, bool attachNGUIButton = false)
		{
			Dispatcher dispatcher = Get(target, attachNGUIButton);
			if (evt == Input.OnHover)
			{
				dispatcher._onHover += cb;
			}
			else
			{
				dispatcher._onPress += cb;
			}
		}

		public static void Remove(Input evt, GameObject target, Callback<GameObject> cb)
		{
			Dispatcher dispatcher = target == null ? null : target.GetComponent<Dispatcher>();
			if (dispatcher != null && evt == Input.OnClick)
			{
				dispatcher._onClick -= cb;
			}
		}

		static Dispatcher Get(GameObject target, bool attachNGUIButton)
		{
			if (attachNGUIButton && target.GetComponent<UIButton>() == null)
			{
				target.AddComponent<UIButton>();
			}
			Dispatcher dispatcher = target.GetComponent<Dispatcher>();
			if (dispatcher == null)
			{
				dispatcher = target.AddComponent<Dispatcher>();
			}
			return dispatcher;
		}

		void OnClick()
		{
			if (_onClick != null)
			{
				_onClick(gameObject);
			}
		}

		void OnHover(bool isOver)
		{
			if (_onHover != null)
			{
				_onHover(gameObject, isOver);
			}
		}

		void OnPress(bool isDown)
		{
			if (_onPress != null)
			{
				_onPress(gameObject, isDown);
			}
		}
	}
}
