// Stand-in for the UI plug-in: its list type and the NGUITools and NGUIMath helpers (children, colours, widget bounds).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the UI plug-in's list type, helpers for adding children and widgets, hexadecimal colour
/// text and bounds of widgets. In this stub BetterList has only Add and Contains, kept in a List,
/// unlike the plug-in's BetterList, which manages its own growable array and has many more members.
/// </summary>
public class BetterList<T>
{
	List<T> mList = new List<T>();

	public void Add(T item)
	{
		mList.Add(item);
	}

	public bool Contains(T item)
	{
		return mList.Contains(item);
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Attach(parent, go);
		}
		return go;
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			depth = System.Math.Max(depth, w.depth + 1);
		}
		GameObject child = new GameObject(typeof(T).Name);
		Attach(go, child);
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		UnityEngine.Object.Destroy(obj);
	}

	// "RRGGBB" in hexadecimal.
	public static string EncodeColor(Color c)
	{
		return ToByte(c.r).ToString("X2") + ToByte(c.g).ToString("X2") + ToByte(c.b).ToString("X2");
	}

	// Six hexadecimal digits from offset; the alpha is 1.
	public static Color ParseColor(string text, int offset)
	{
		int r = (HexDigit(text[offset]) << 4) | HexDigit(text[offset + 1]);
		int g = (HexDigit(text[offset + 2]) << 4) | HexDigit(text[offset + 3]);
		int b = (HexDigit(text[offset + 4]) << 4) | HexDigit(text[offset + 5]);
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	static int ToByte(float v)
	{
		return Mathf.RoundToInt(Mathf.Clamp(v, 0f, 1f) * 255f);
	}

	static int HexDigit(char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return 0xF;
	}
}

public static class NGUIMath
{
	// Bounds in world space of the widgets under (and on) the transform.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return Enclose(trans, null);
	}

	// The same bounds, in the transform's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return Enclose(trans, trans);
	}

	public static Vector3[] CalculateWidgetCorners(UIWidget w)
	{
		return w.WorldCorners();
	}

	static Bounds Enclose(Transform trans, Transform space)
	{
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			foreach (Vector3 corner in w.WorldCorners())
			{
				Vector3 v = space != null ? space.InverseTransformPoint(corner) : corner;
				if (!any)
				{
					min = v;
					max = v;
					any = true;
				}
				else
				{
					min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
					max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
				}
			}
		}
		if (!any)
		{
			return new Bounds(space != null ? Vector3.zero : trans.position, Vector3.zero);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
