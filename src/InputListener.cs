/*
 * This is the base class for objects that receive touches from InputDispatcher. A touch-down
 * reaches an object only when its LayerID matches the dispatcher's UsingUIID.
 */
using UnityEngine;

public abstract class InputListener : MonoBehaviour
{
	public int LayerID = -1;
    
	public abstract void OnTouchDown(Vector2 position);
	public abstract void OnTouchMove(Vector2 position);
	public abstract void OnTouchUp(Vector2 position);
	public abstract void OnTouchDragMove(Vector2 deltaPos);
	public abstract void OnTouchPinchMove(float delta);
	public abstract void OnCancelTouch();
}
