// Stand-in for the engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines), and Coroutine.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public Collider collider
		{
			get { return go.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return go.GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return go.GetComponent<AudioSource>(); }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			go.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		// On a MonoBehaviour that has had Awake on an active object, switching calls OnEnable/OnDisable.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
				{
					Engine.EnabledChanged(mb);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		internal bool started;
		internal bool enableCalled;
		internal bool queued;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
			IEnumerator routine = m == null ? null : Engine.Invoke(m, this, null) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		// Stops the coroutines of this behaviour that were started by that method name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner == this && co.methodName == methodName)
				{
					co.done = true;
				}
			}
		}
	}

	// A running coroutine; yielding one waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Engine.Wait wait;
		internal long resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine()
		{
		}
	}
}
