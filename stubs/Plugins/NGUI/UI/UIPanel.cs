// Stand-in for the NGUI plug-in: see README.md.
using UnityEngine;

/// Holds its widgets' alpha and the clip rectangle; nothing is drawn.
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset;
	public bool widgetsAreStatic;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// Centre (x, y) and size (z, w) of the clip area before scrolling.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// Scrolling moves the panel one way and the clip area the other way by this much.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// The clip area with the scroll offset applied.
	public Vector4 clipRange
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
		set { mClipRange = new Vector4(value.x - mClipOffset.x, value.y - mClipOffset.y, value.z, value.w); }
	}

	/// Rebuilds draw calls in NGUI; there is nothing to draw here.
	public void Refresh()
	{
	}
}

/// Scrolls the panel on the same object. It knows no widget bounds, so a reset goes back to
/// where the view started.
public class UIScrollView : MonoBehaviour
{
	public Vector2 relativePositionOnReset = Vector2.zero;
	UIPanel mPanel;
	bool mStartKept;
	Vector3 mStartPos;
	Vector2 mStartOffset;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPos = transform.localPosition;
		if (panel != null) mStartOffset = panel.clipOffset;
	}

	public void MoveRelative(Vector3 relative)
	{
		KeepStart();
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			panel.clipOffset = co;
		}
	}

	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = mStartPos;
		if (panel != null) panel.clipOffset = mStartOffset;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UIDrawCall : MonoBehaviour
{
}
