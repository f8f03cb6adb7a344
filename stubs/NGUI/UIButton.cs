// Stand-in for the UI plug-in: UIButtonColor, UIButton (enabled through its collider, tinted when disabled) and UIButtonScale.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	Color mDefaultColor;
	bool mStarted;

	void Awake()
	{
		Init();
	}

	protected void Init()
	{
		if (mStarted)
		{
			return;
		}
		mStarted = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		UIWidget widget = tweenTarget.GetComponent<UIWidget>();
		mDefaultColor = widget != null ? widget.color : new Color(1f, 1f, 1f, 1f);
	}

	protected Color defaultColor
	{
		get { Init(); return mDefaultColor; }
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mEnabled = true;

	// A button without a collider keeps the flag itself; with one, the collider decides whether it can be clicked.
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			if (isEnabled == value)
			{
				return;
			}
			mEnabled = value;
			Collider col = collider;
			if (col != null)
			{
				col.enabled = value;
			}
			UpdateColor(value, false);
		}
	}

	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		Init();
		UIWidget widget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		if (widget != null)
		{
			widget.color = shouldBeEnabled ? defaultColor : disabledColor;
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;

	void Awake()
	{
		if (tweenTarget == null)
		{
			tweenTarget = transform;
		}
	}
}
