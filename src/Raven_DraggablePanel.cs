using UnityEngine;

/// <summary>
/// The game's scroll view: its contents forward press, drag and wheel input to it. The wheel
/// moves the view along the scroll axis.
/// </summary>
public class Raven_DraggablePanel : UIScrollView
{
	/// <summary>
	/// The axis the view scrolls along (vertical by default).
	/// </summary>
	public Vector3 scale = new Vector3(0f, 1f, 0f);
	public float scrollWheelFactor = 0.25f;

	private bool mPressed = false;
	private bool mDragging = false;

	public void Press(bool pressed)
	{
		mPressed = pressed;
		if (!pressed)
		{
			mDragging = false;
		}
	}

	/// <summary>
	/// A drag counts only while the contents are pressed.
	/// </summary>
	public void Drag()
	{
		if (mPressed)
		{
			mDragging = true;
		}
	}

	public void Scroll(float delta)
	{
		MoveRelative(scale * (delta * scrollWheelFactor));
	}
}
