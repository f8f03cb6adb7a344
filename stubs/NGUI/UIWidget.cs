// Stand-in for the UI plug-in: widgets (UIWidget, UILabel, UISprite) and the blank font and atlas they use.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	// Host state: the widget's rectangle in its own local units (scaled by the transform, as the plug-in sizes widgets).
	public Vector2 size = new Vector2(1f, 1f);

	[SerializeField] Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] int mDepth;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual void MakePixelPerfect()
	{
	}

	// Corners in world space: top-left, top-right, bottom-right, bottom-left.
	internal Vector3[] WorldCorners()
	{
		int p = (int)mPivot;
		float x0 = (p % 3 == 0) ? 0f : (p % 3 == 1) ? -0.5f * size.x : -size.x;
		float y1 = (p / 3 == 0) ? 0f : (p / 3 == 1) ? 0.5f * size.y : size.y;
		float x1 = x0 + size.x;
		float y0 = y1 - size.y;
		Transform t = transform;
		return new Vector3[]
		{
			t.TransformPoint(new Vector3(x0, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y0, 0f)),
			t.TransformPoint(new Vector3(x0, y0, 0f)),
		};
	}
}

public class UILabel : UIWidget
{
	// The player prints labels as their text changes.
	public static event System.Action<UILabel> TextChanged;

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null)
			{
				value = "";
			}
			if (mText != value)
			{
				mText = value;
				if (TextChanged != null)
				{
					TextChanged(this);
				}
			}
		}
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}
}

public class UISprite : UIWidget
{
	public enum FillDirection { Horizontal, Radial360 }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] float mFillAmount = 1f;
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}

	public FillDirection fillDirection
	{
		get { return mFillDirection; }
		set { mFillDirection = value; }
	}
}

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
	}

	// Host state: the art is blank, so the player names the sprites an atlas holds.
	public List<string> spriteNames = new List<string>();

	public BetterList<string> GetListOfSprites()
	{
		BetterList<string> list = new BetterList<string>();
		foreach (string name in spriteNames)
		{
			list.Add(name);
		}
		return list;
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || !spriteNames.Contains(name))
		{
			return null;
		}
		return new Sprite();
	}
}
