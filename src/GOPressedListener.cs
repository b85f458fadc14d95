/*
 * Turns a touch release on this object into up to three notifications: a plain callback, a
 * callback with the release position, and an event that passes the listener itself. Down, move,
 * drag, pinch and cancel are ignored.
 */
using UnityEngine;

public class GOPressedListener : InputListener
{
	public delegate void PressedHandler();
	public PressedHandler OnPressed;

	public delegate void PressedHandlerPosition(Vector2 position);
	public PressedHandlerPosition OnPressedPosition;

	public delegate void PressedSenderHandler(GOPressedListener listener);
	public event PressedSenderHandler OnPressedSender;
	

	public override void OnTouchDown(Vector2 position)
	{

	}
	
	public override void OnTouchMove(Vector2 position)
	{

	}
	
	public override void OnTouchUp(Vector2 position)
	{
		if(null != OnPressed)
		{
			OnPressed();
		}

		if(null != OnPressedPosition)
		{
			OnPressedPosition(position);
		}

		if(null != OnPressedSender)
		{
			OnPressedSender(this);
		}
	}
	
	public override void OnTouchDragMove(Vector2 deltaPos)
	{

	}
	
	public override void OnTouchPinchMove(float delta)
	{

	}
	public override void OnCancelTouch(){

	}
}
