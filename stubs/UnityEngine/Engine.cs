// Stand-in for the engine (UnityEngine): the host that runs frames, the life-cycle messages, coroutines, destruction, scene loads and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			FixedUpdate,
			EndOfFrame,
			Coroutine
		}

		sealed class Scope : IDisposable
		{
			bool done;

			public void Dispose()
			{
				if (!done)
				{
					done = true;
					prefabDepth--;
				}
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> callCache = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static int buildDepth;
		static int prefabDepth;
		static bool inFrame;
		static string pendingScene;
		internal static long frame;
		internal static double time;
		internal static double realTime;

		// One frame: Start calls, FixedUpdate, Update, coroutines, OnGUI, end-of-frame coroutines, destruction, scene load.
		public static void Frame(float deltaTime)
		{
			frame++;
			inFrame = true;
			realTime += deltaTime;
			// Not capped here: Frame(1f) at timeScale 1 gives a deltaTime of 1, while Unity limits
			// deltaTime to Time.maximumDeltaTime, a third of a second by default.
			Time.deltaTime = deltaTime * Time.timeScale;
			time += Time.deltaTime;
			Input.NextFrame();
			try
			{
				RunStarts();
				// FixedUpdate gets one call a frame, and none when scaled time stands still; Unity
				// runs it on a fixed timestep, zero or more times a frame, so here its rate
				// follows the frame step.
				if (Time.deltaTime > 0f)
				{
					CallAll("FixedUpdate");
					Resume(Wait.FixedUpdate);
				}
				CallAll("Update");
				Resume(Wait.Frame);
				// No LateUpdate is sent, and OnGUI gets one call a frame, unlike Unity, which
				// sends LateUpdate after Update and calls OnGUI once for each GUI event, several
				// times a frame.
				CallAll("OnGUI");
				Resume(Wait.EndOfFrame);
				DestroyDue();
				if (pendingScene != null)
				{
					LoadNow();
				}
			}
			finally
			{
				inFrame = false;
			}
		}

		public static void Run(float seconds, float step = 0.05f)
		{
			int frames = (int)Math.Ceiling(seconds / step - 1e-4);
			for (int i = 0; i < frames && !Application.HasQuit; i++)
			{
				Frame(step);
			}
		}

		// GameObjects made inside are assets: outside the scene, without life cycle.
		public static IDisposable PrefabScope()
		{
			prefabDepth++;
			return new Scope();
		}

		public static void Clear()
		{
			// OnDestroy may make new objects; those of the last pass go without messages.
			for (int pass = 0; pass < 5 && objects.Exists(go => !go.destroyed); pass++)
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (!go.destroyed && go.transform.parentT == null)
					{
						DestroyGameObject(go);
					}
				}
				Compact();
			}
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
			}
			pendingScene = null;
			destroyQueue.Clear();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			pendingAwake.Clear();
			buildDepth = 0;
			prefabDepth = 0;
			frame = 0;
			time = 0;
			realTime = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Application.Reset();
			Resources.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
		}

		internal static bool InPrefabScope
		{
			get { return prefabDepth > 0; }
		}

		internal static void Register(GameObject go)
		{
			if (!go.isAsset)
			{
				objects.Add(go);
			}
		}

		// While building, Awake/OnEnable wait until the outermost build ends.
		internal static void BeginBuild()
		{
			buildDepth++;
		}

		internal static void EndBuild()
		{
			if (--buildDepth > 0)
			{
				return;
			}
			buildDepth = 0;
			List<MonoBehaviour> list = new List<MonoBehaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list)
			{
				mb.queued = false;
				Wake(mb);
			}
		}

		internal static void ScheduleLoad(string name)
		{
			pendingScene = name;
		}

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad)
				{
					DestroyGameObject(go);
				}
			}
			Compact();
			Application.loadedLevelName = name;
			BeginBuild();
			try
			{
				Application.SceneBuilder(name)();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				EndBuild();
			}
		}

		static void Compact()
		{
			objects.RemoveAll(go => go.destroyed);
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		// --- life cycle ---

		internal static Component AddComponent(GameObject go, Type type, bool withRequired)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: " + type + " can't be added to '" + go.name + "'.");
				return null;
			}
			if (withRequired)
			{
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				{
					if (req.m_Type0 != null && !req.m_Type0.IsAbstract && go.GetComponent(req.m_Type0) == null)
					{
						AddComponent(go, req.m_Type0, true);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isAsset)
			{
				behaviours.Add(mb);
				Wake(mb);
			}
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.destroyed || go.activeFlag == value)
			{
				return;
			}
			bool before = go.activeInHierarchy;
			go.activeFlag = value;
			bool after = go.activeInHierarchy;
			if (before != after)
			{
				ActiveChanged(go, after);
			}
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isAsset)
			{
				return;
			}
			if (active)
			{
				WakeTree(go);
			}
			else
			{
				SleepTree(go);
			}
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Wake(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.go.activeFlag)
				{
					WakeTree(child.go);
				}
			}
		}

		static void SleepTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.go.activeFlag)
				{
					SleepTree(child.go);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go == null || mb.go.isAsset || !mb.awakened)
			{
				return;
			}
			if (mb.enabled)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb);
			}
		}

		// Awake once (deferred while building), then OnEnable when enabled and active.
		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go.isAsset || !mb.go.activeInHierarchy)
			{
				return;
			}
			if (!mb.awakened)
			{
				if (buildDepth > 0)
				{
					if (!mb.queued)
					{
						mb.queued = true;
						pendingAwake.Add(mb);
					}
					return;
				}
				mb.awakened = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.destroyed && mb.enableCalled && !mb.started)
					{
						mb.started = true;
						any = true;
						IEnumerator routine = Call(mb, "Start") as IEnumerator;
						if (routine != null)
						{
							StartCoroutine(mb, routine, "Start");
						}
					}
				}
				if (!any)
				{
					break;
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.destroyed && mb.enableCalled && mb.started)
				{
					Call(mb, message);
				}
			}
		}

		static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			return m == null ? null : Invoke(m, mb, null);
		}

		// --- methods by name ---

		// Instance methods of that name, any access, the most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition)
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			methodCache[(type, name)] = found;
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			MethodInfo cached;
			if (parameterCount == 0 && callCache.TryGetValue((type, name), out cached))
			{
				return cached;
			}
			cached = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				if (m.GetParameters().Length == parameterCount)
				{
					cached = m;
					break;
				}
			}
			if (parameterCount == 0)
			{
				callCache[(type, name)] = cached;
			}
			return cached;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return null;
		}

		// An exception in a script is logged as an error and the frame goes on.
		internal static void Report(Exception e)
		{
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		static MethodInfo MessageMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo zero = null;
			MethodInfo one = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 && zero == null)
				{
					zero = m;
				}
				else if (ps.Length == 1 && one == null)
				{
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
					{
						one = m;
					}
				}
			}
			return hasValue ? one ?? zero : zero ?? one;
		}

		// upwards: the object and its parents, else the object alone.
		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options, bool upwards)
		{
			List<GameObject> targets = new List<GameObject>();
			if (upwards)
			{
				for (Transform t = go.transform; t != null; t = t.parentT)
				{
					targets.Add(t.go);
				}
			}
			else
			{
				targets.Add(go);
			}
			bool received = false;
			foreach (GameObject target in targets)
			{
				if (target.destroyed || !target.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in target.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed)
					{
						continue;
					}
					MethodInfo m = MessageMethod(mb.GetType(), methodName, value, hasValue);
					if (m != null)
					{
						received = true;
						Invoke(m, mb, m.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Subtree(child.go, list);
			}
		}

		internal static bool PathMatches(GameObject go, string path)
		{
			if (path.IndexOf('/') < 0)
			{
				return go.name == path;
			}
			string[] parts = path.Trim('/').Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.go.name != parts[i])
				{
					return false;
				}
				t = t.parentT;
			}
			return !path.StartsWith("/") || t == null;
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("Coroutine couldn't be started: the routine is null.");
				return null;
			}
			if (owner.destroyed || owner.go == null || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.methodName = methodName;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == owner)
				{
					co.done = true;
				}
			}
		}

		// Runs the coroutine to its next yield; a yielded IEnumerator runs nested inside it.
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Report(ex);
					co.done = true;
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						co.done = true;
						return;
					}
					continue;
				}
				object y = e.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitFor = null;
				co.resumeFrame = frame + 1;
				if (y is WaitForSeconds)
				{
					co.wait = Wait.Seconds;
					co.resumeTime = time + ((WaitForSeconds)y).seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					co.wait = Wait.EndOfFrame;
					if (inFrame)
					{
						co.resumeFrame = frame;
					}
				}
				else if (y is WaitForFixedUpdate)
				{
					co.wait = Wait.FixedUpdate;
				}
				else if (y is Coroutine && !((Coroutine)y).done)
				{
					co.wait = Wait.Coroutine;
					co.waitFor = (Coroutine)y;
				}
				else
				{
					co.wait = Wait.Frame;
				}
				return;
			}
		}

		static void Resume(Wait phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || frame < co.resumeFrame)
				{
					continue;
				}
				bool ready;
				switch (co.wait)
				{
					case Wait.Seconds:
						ready = phase == Wait.Frame && time + 1e-5 >= co.resumeTime;
						break;
					case Wait.Coroutine:
						ready = phase == Wait.Frame && co.waitFor.done;
						break;
					default:
						ready = co.wait == phase;
						break;
				}
				if (ready)
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
		}

		// --- destruction ---

		// The GameObject itself, or the one a component is on.
		static GameObject OwnerOf(Object obj)
		{
			return obj is Component c ? c.go : obj as GameObject;
		}

		static bool IsAsset(Object obj)
		{
			GameObject go = OwnerOf(obj);
			return go != null && go.isAsset;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if (IsAsset(obj))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			destroyQueue.Add(obj);
		}

		static void DestroyDue()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				if (destroyQueue.Count == 0)
				{
					break;
				}
				List<Object> due = new List<Object>(destroyQueue);
				destroyQueue.Clear();
				foreach (Object obj in due)
				{
					DestroyNow(obj);
				}
			}
			Compact();
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the game object instead.");
			}
			else if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb);
					if (mb.awakened)
					{
						Call(mb, "OnDestroy");
					}
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else
			{
				obj.destroyed = true;
			}
		}

		// OnDisable for the whole tree, then OnDestroy, then everything is null.
		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			List<Component> all = new List<Component>();
			foreach (GameObject g in tree)
			{
				all.AddRange(g.components);
			}
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Sleep(mb);
					StopCoroutines(mb);
				}
			}
			foreach (Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awakened && !mb.destroyed)
				{
					Call(mb, "OnDestroy");
				}
			}
			foreach (Component c in all)
			{
				c.destroyed = true;
			}
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
			}
			if (go.transform.parentT != null)
			{
				go.transform.parentT.children.Remove(go.transform);
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = OwnerOf(target);
			if (go != null)
			{
				go.transform.root.go.keepOnLoad = true;
			}
		}

		// --- Instantiate ---

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = OwnerOf(original);
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject root;
			BeginBuild();
			try
			{
				root = CloneTree(source, null, map, sources);
				foreach (Component c in sources)
				{
					CopyFields(c, map[c], map, 0);
				}
				root.name = source.name + "(Clone)";
				root.transform.localPosition = position ?? source.transform.position;
				root.transform.localRotation = rotation ?? source.transform.rotation;
				root.transform.localScale = source.transform.localScale;
			}
			finally
			{
				EndBuild();
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentT = parent;
				parent.children.Add(copy.transform);
				copy.transform.localPosition = source.transform.localPosition;
				copy.transform.localRotation = source.transform.localRotation;
				copy.transform.localScale = source.transform.localScale;
			}
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					map[c] = AddComponent(copy, c.GetType(), false);
					sources.Add(c);
				}
			}
			foreach (Transform child in source.transform.children.ToArray())
			{
				if (!child.go.destroyed)
				{
					CloneTree(child.go, copy.transform, map, sources);
				}
			}
			return copy;
		}

		// Serialized fields: public or [SerializeField], not static, readonly, const or [NonSerialized].
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] found;
			if (fieldCache.TryGetValue(type, out found))
			{
				return found;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
					{
						list.Add(f);
					}
				}
			}
			found = list.ToArray();
			fieldCache[type] = found;
			return found;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && Element(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Element(t.GetGenericArguments()[0]);
			}
			return Element(t);
		}

		static bool Element(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
			{
				return true;
			}
			// A [Serializable] class or struct of the game's own.
			return !t.IsArray && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !(t.Namespace ?? "").StartsWith("System");
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				// A null string, array, list or [Serializable] class field stays null in the copy;
				// Unity's serializer gives an empty string, an empty array or list, or a new
				// instance instead.
				return null;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == "UnityEngine")
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			if (depth >= 7)
			{
				return null;
			}
			object made = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(value, made, map, depth + 1);
			return made;
		}
	}
}
