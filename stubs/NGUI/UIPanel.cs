// Stand-in for the UI plug-in: panels (UIPanel, UIDraggablePanel, UIDrawCall clipping), UIRoot and UIAnchor, as plain state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public bool disableDragIfFits;
	public bool iOSDragEmulation = true;
	public bool smoothDragStart = true;
	public Vector3 scale = Vector3.one;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public void DisableSpring()
	{
	}

	// Nothing scrolls: the content stays where it is.
	public void ResetPosition()
	{
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, AlphaClip }
}

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}
