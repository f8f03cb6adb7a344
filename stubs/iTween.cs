// Stand-in for iTween: each tween is an iTween component on its target until it ends; callbacks by method name and the game's callback keys.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutQuad, easeOutExpo, easeInBounce, easeOutBounce }
	public enum LoopType { none, loop, pingPong }

	enum Kind { MoveTo, MoveAdd, ScaleTo, ScaleFrom, PunchScale, RotateAdd, ShakeRotation, FadeTo, ValueTo }

	// The game's own keys; each holds a one-argument delegate taking its TweenState enum.
	static readonly string[] StateCallbackKeys = { "dranorelcallback", "wigucallback" };
	static readonly List<iTween> tweens = new List<iTween>();
	/// <summary>
	/// The fixed seed gives the same shake offsets on every run, while iTween draws its shake
	/// offsets from UnityEngine.Random.
	/// </summary>
	static readonly System.Random shake = new System.Random(1);

	Kind kind;
	Dictionary<string, object> args;
	float duration;
	float delay;
	float waited;
	float elapsed;
	float lastRealTime;
	EaseType ease;
	LoopType loop;
	bool started;
	bool finished;
	bool disposed;
	bool forward = true;
	object from;
	object to;
	object current;
	Vector3 baseScale;
	Quaternion baseRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		// An odd argument count drops the last key here, while iTween logs an error and returns
		// null instead.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Hash("position", position, "time", time), Kind.MoveTo);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveAdd);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), Kind.ScaleTo);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleTo);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleFrom);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.PunchScale);
	}

	public static void RotateAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), Kind.RotateAdd);
	}

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.RotateAdd);
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), Kind.ShakeRotation);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, Hash("alpha", alpha, "time", time), Kind.FadeTo);
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.FadeTo);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ValueTo);
	}

	// Stops every running tween.
	public static void Stop()
	{
		foreach (iTween tween in tweens.ToArray())
		{
			if (tween != null)
			{
				tween.Dispose();
			}
		}
		tweens.Clear();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable table, Kind kind)
	{
		// Keys are read case-insensitively; the table is copied, as callers reuse theirs.
		Dictionary<string, object> args = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in table)
		{
			args[entry.Key.ToString()] = entry.Value;
		}
		tweens.RemoveAll(t => t == null);
		// A new tween takes over from one of the same sort on the target.
		foreach (iTween other in target.GetComponents<iTween>())
		{
			if (!other.finished && kind != Kind.ValueTo && Sort(other.kind) == Sort(kind))
			{
				other.Dispose();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args);
		tweens.Add(tween);
	}

	static int Sort(Kind kind)
	{
		switch (kind)
		{
			case Kind.MoveTo: case Kind.MoveAdd: return 0;
			case Kind.ScaleTo: case Kind.ScaleFrom: case Kind.PunchScale: return 1;
			case Kind.RotateAdd: case Kind.ShakeRotation: return 2;
			case Kind.FadeTo: return 3;
			default: return 4;
		}
	}

	void Setup(Kind kind, Dictionary<string, object> args)
	{
		this.kind = kind;
		this.args = args;
		lastRealTime = Time.realtimeSinceStartup;
		duration = Number("time", 1f);
		delay = Number("delay", 0f);
		ease = Choice("easetype", EaseType.easeOutExpo);
		loop = Choice("looptype", LoopType.none);
		if (kind == Kind.ScaleFrom)
		{
			// Jumps to the given scale at once and tweens back to the current one.
			to = transform.localScale;
			transform.localScale = VectorArg("scale", transform.localScale);
		}
	}

	// Start values are taken when the delay is over.
	void Begin()
	{
		bool local = Flag("islocal");
		switch (kind)
		{
			case Kind.MoveTo:
				from = local ? transform.localPosition : transform.position;
				to = VectorArg("position", (Vector3)from);
				break;
			case Kind.MoveAdd:
				from = transform.position;
				to = (Vector3)from + transform.rotation * VectorArg("amount", Vector3.zero);
				break;
			case Kind.ScaleTo:
				from = transform.localScale;
				to = VectorArg("scale", transform.localScale);
				break;
			case Kind.ScaleFrom:
				from = transform.localScale;
				break;
			case Kind.PunchScale:
				baseScale = transform.localScale;
				break;
			case Kind.RotateAdd:
			case Kind.ShakeRotation:
				baseRotation = transform.localRotation;
				break;
			case Kind.FadeTo:
				from = Alpha();
				to = Number(args.ContainsKey("alpha") ? "alpha" : "amount", 0f);
				break;
			case Kind.ValueTo:
				from = Value(args["from"]);
				to = Value(args["to"]);
				break;
		}
		if (args.ContainsKey("speed") && from is Vector3)
		{
			float speed = Number("speed", 0f);
			duration = speed > 0f ? Vector3.Distance((Vector3)from, (Vector3)to) / speed : 0f;
		}
	}

	void Update()
	{
		if (finished)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (Flag("ignoretimescale"))
		{
			dt = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		}
		if (!started)
		{
			waited += dt;
			if (waited < delay)
			{
				return;
			}
			started = true;
			Begin();
			dt = waited - delay;
		}
		elapsed += dt;
		float p = duration > 0f ? System.Math.Min(elapsed / duration, 1f) : 1f;
		Apply(forward ? p : 1f - p);
		if (p < 1f || loop != LoopType.none)
		{
			Callback("onupdate");
			StateCallback(false);
			if (p >= 1f)
			{
				elapsed = 0f;
				if (loop == LoopType.pingPong)
				{
					forward = !forward;
				}
			}
			return;
		}
		finished = true;
		try
		{
			Callback("onupdate");
			StateCallback(true);
			Callback("oncomplete");
		}
		finally
		{
			Dispose();
		}
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		switch (kind)
		{
			case Kind.MoveTo:
			case Kind.MoveAdd:
				Vector3 position = Vector3.Lerp((Vector3)from, (Vector3)to, e);
				if (kind == Kind.MoveTo && Flag("islocal"))
				{
					transform.localPosition = position;
				}
				else
				{
					transform.position = position;
				}
				break;
			case Kind.ScaleTo:
			case Kind.ScaleFrom:
				transform.localScale = Vector3.Lerp((Vector3)from, (Vector3)to, e);
				break;
			case Kind.PunchScale:
				// This is a sine with three full cycles that shrinks linearly, not iTween's
				// exponentially damped punch curve; at p = 0.25 the wave is sin(1.5π) × 0.75 =
				// -0.75, so the scale sits at the base minus three quarters of the amount.
				float wave = (float)(System.Math.Sin(p * System.Math.PI * 6) * (1 - p));
				transform.localScale = baseScale + VectorArg("amount", Vector3.zero) * wave;
				break;
			case Kind.RotateAdd:
				transform.localRotation = baseRotation * Quaternion.Euler(VectorArg("amount", Vector3.zero) * e);
				break;
			case Kind.ShakeRotation:
				Vector3 amount = VectorArg("amount", Vector3.zero) * (1 - p);
				Vector3 offset = new Vector3(amount.x * Jitter(), amount.y * Jitter(), amount.z * Jitter());
				transform.localRotation = p < 1f ? baseRotation * Quaternion.Euler(offset) : baseRotation;
				break;
			case Kind.FadeTo:
				float alpha = (float)from + ((float)to - (float)from) * e;
				foreach (Renderer r in GetComponentsInChildren<Renderer>())
				{
					if (r.material != null)
					{
						Color c = r.material.color;
						r.material.color = new Color(c.r, c.g, c.b, alpha);
					}
				}
				break;
			case Kind.ValueTo:
				if (from is Vector3 && to is Vector3)
				{
					current = Vector3.Lerp((Vector3)from, (Vector3)to, e);
				}
				else if (from is float && to is float)
				{
					current = (float)from + ((float)to - (float)from) * e;
				}
				else
				{
					current = e < 1f ? from : to;
				}
				break;
		}
	}

	void Dispose()
	{
		if (disposed)
		{
			return;
		}
		disposed = true;
		finished = true;
		tweens.Remove(this);
		Destroy(this);
	}

	// "oncomplete" / "onupdate": a method name sent to the target or to "<key>target", with "<key>params" when given.
	void Callback(string key)
	{
		object name;
		if (!args.TryGetValue(key, out name) || !(name is string))
		{
			return;
		}
		object value;
		GameObject receiver = args.TryGetValue(key + "target", out value) ? value as GameObject : gameObject;
		if (receiver == null)
		{
			return;
		}
		bool hasParam = args.TryGetValue(key + "params", out value);
		if (!hasParam && kind == Kind.ValueTo && key == "onupdate")
		{
			value = current;
			hasParam = true;
		}
		if (hasParam)
		{
			receiver.SendMessage((string)name, value, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage((string)name, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The game's callback keys: its enum's first member while running, DONE once finished.
	void StateCallback(bool done)
	{
		foreach (string key in StateCallbackKeys)
		{
			object value;
			System.Delegate callback = args.TryGetValue(key, out value) ? value as System.Delegate : null;
			if (callback == null)
			{
				continue;
			}
			ParameterInfo[] parameters = callback.GetType().GetMethod("Invoke").GetParameters();
			object[] arguments = new object[parameters.Length];
			if (parameters.Length > 0 && parameters[0].ParameterType.IsEnum)
			{
				System.Type state = parameters[0].ParameterType;
				arguments[0] = done ? Finished(state) : System.Enum.ToObject(state, 0);
			}
			try
			{
				callback.DynamicInvoke(arguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	static object Finished(System.Type state)
	{
		foreach (string name in new string[] { "DONE", "Complete" })
		{
			if (System.Enum.IsDefined(state, name))
			{
				return System.Enum.Parse(state, name);
			}
		}
		return System.Enum.ToObject(state, 1);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			default: return t >= 1f ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
		}
	}

	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	static float Jitter()
	{
		return (float)(shake.NextDouble() * 2 - 1);
	}

	float Alpha()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (r.material != null)
			{
				return r.material.color.a;
			}
		}
		return 1f;
	}

	float Number(string key, float fallback)
	{
		object value;
		return args.TryGetValue(key, out value) && value != null ? System.Convert.ToSingle(value) : fallback;
	}

	// An enum member, given as itself or by name; an unknown name keeps the fallback.
	T Choice<T>(string key, T fallback) where T : struct
	{
		object value;
		T result;
		if (!args.TryGetValue(key, out value))
		{
			return fallback;
		}
		if (value is T)
		{
			return (T)value;
		}
		return value is string && System.Enum.TryParse((string)value, true, out result) ? result : fallback;
	}

	bool Flag(string key)
	{
		object value;
		return args.TryGetValue(key, out value) && value is bool && (bool)value;
	}

	// A vector from key (a Vector3, a Transform's position or one number for all axes), then "x"/"y"/"z" override its axes.
	Vector3 VectorArg(string key, Vector3 fallback)
	{
		Vector3 v = fallback;
		object value;
		if (args.TryGetValue(key, out value) && value != null)
		{
			if (value is Vector3)
			{
				v = (Vector3)value;
			}
			else if (value is Transform)
			{
				v = key == "scale" ? ((Transform)value).localScale : ((Transform)value).position;
			}
			else
			{
				float n = System.Convert.ToSingle(value);
				v = new Vector3(n, n, n);
			}
		}
		v.x = Number("x", v.x);
		v.y = Number("y", v.y);
		v.z = Number("z", v.z);
		return v;
	}

	static object Value(object value)
	{
		// Anything but a Vector3 goes through Convert.ToSingle, so a Color, Rect or Vector2 throws
		// here, while iTween's ValueTo tweens those types too.
		return value is Vector3 ? value : (object)System.Convert.ToSingle(value);
	}
}
