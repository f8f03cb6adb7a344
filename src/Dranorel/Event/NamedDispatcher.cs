using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dranorel.Event
{
	/// <summary>
	/// Event bus by name. A broadcast calls the listeners at once, in the order they were added.
	/// </summary>
	public static class NamedDispatcher
	{
		public static void AddListener(Name name, Callback cb)
		{
			Listeners.Add(name, cb);
		}

		public static void RemoveListener(Name name, Callback cb)
		{
			Listeners.Remove(name, cb);
		}

		public static void Broadcast(Name name, Type mode = Type.Generic)
		{
			foreach (Callback cb in Listeners.Get(name, typeof(Callback), mode))
			{
				cb();
			}
		}

		/// <summary>
		/// Drops every listener of every signature.
		/// </summary>
		public static void Clear()
		{
			Listeners.Clear();
		}
	}

	public static class NamedDispatcher<T>
	{
		public static void AddListener(Name name, Callback<T> cb)
		{
			Listeners.Add(name, cb);
		}

		public static void RemoveListener(Name name, Callback<T> cb)
		{
			Listeners.Remove(name, cb);
		}

		public static void Broadcast(Name name, T arg, Type mode = Type.Generic)
		{
			foreach (Callback<T> cb in Listeners.Get(name, typeof(Callback<T>), mode))
			{
				cb(arg);
			}
		}
	}

	public static class NamedDispatcher<T, U>
	{
		public static void AddListener(Name name, Callback<T, U> cb)
		{
			Listeners.Add(name, cb);
		}

		public static void RemoveListener(Name name, Callback<T, U> cb)
		{
			Listeners.Remove(name, cb);
		}

		public static void Broadcast(Name name, T arg1, U arg2, Type mode = Type.Generic)
		{
			foreach (Callback<T, U> cb in Listeners.Get(name, typeof(Callback<T, U>), mode))
			{
				cb(arg1, arg2);
			}
		}
	}

	public static class NamedDispatcher<T, U, V>
	{
		public static void AddListener(Name name, Callback<T, U, V> cb)
		{
			Listeners.Add(name, cb);
		}

		public static void RemoveListener(Name name, Callback<T, U, V> cb)
		{
			Listeners.Remove(name, cb);
		}

		public static void Broadcast(Name name, T arg1, U arg2, V arg3, Type mode = Type.Generic)
		{
			foreach (Callback<T, U, V> cb in Listeners.Get(name, typeof(Callback<T, U, V>), mode))
			{
				cb(arg1, arg2, arg3);
			}
		}
	}

	/// <summary>
	/// One multicast delegate per name and signature. Removal matches delegates by value, so a new
	/// delegate over the same method and object removes the one added before.
	/// </summary>
	internal static class Listeners
	{
		static Dictionary<KeyValuePair<Name, System.Type>, Delegate> _table = new Dictionary<KeyValuePair<Name, System.Type>, Delegate>();

		public static void Add(Name name, Delegate cb)
		{
			KeyValuePair<Name, System.Type> key = new KeyValuePair<Name, System.Type>(name, cb.GetType());
			Delegate listeners;
			_table.TryGetValue(key, out listeners);
			_table[key] = Delegate.Combine(listeners, cb);
		}

		public static void Remove(Name name, Delegate cb)
		{
			KeyValuePair<Name, System.Type> key = new KeyValuePair<Name, System.Type>(name, cb.GetType());
			Delegate listeners;
			if (!_table.TryGetValue(key, out listeners))
			{
				return;
			}
			listeners = Delegate.Remove(listeners, cb);
			if (listeners == null)
			{
				_table.Remove(key);
			}
			else
			{
				_table[key] = listeners;
			}
		}

		/// <summary>
		/// A copy of the listeners, so they may add or remove listeners while it is called.
		/// Listeners on a destroyed object (one of a scene that has gone) are dropped here.
		/// </summary>
		public static List<Delegate> Get(Name name, System.Type signature, Type mode)
		{
			List<Delegate> live = new List<Delegate>();
			Delegate listeners;
			if (_table.TryGetValue(new KeyValuePair<Name, System.Type>(name, signature), out listeners))
			{
				foreach (Delegate cb in listeners.GetInvocationList())
				{
					Object target = cb.Target as Object;
					if (cb.Target is Object && target == null)
					{
						Remove(name, cb);
					}
					else
					{
						live.Add(cb);
					}
				}
			}
			if (live.Count == 0 && mode == Type.RequireListener)
			{
				Debug.LogWarning("[NamedDispatcher] " + name + " was broadcast with no listener");
			}
			return live;
		}

		public static void Clear()
		{
			_table.Clear();
		}
	}
}
