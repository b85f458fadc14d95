/*
 * Drives a camera that hovers over a ground plane: drag gestures move a target pan point, pinch
 * gestures change the camera height, and every LateUpdate eases the real values toward those
 * targets. Start seeds both targets from the camera's current placement, so the camera must be
 * placed in the scene beforehand. The pitch drops as the camera descends below XAngleDistance. The
 * pan target can be confined to the horizontal box of CameraBound.
 */
using UnityEngine;

public class CameraPanZoomListener : InputListener {
	public float InitDistance {
		get { return initDistance; }
	}
	
	public float Distance {
		get { return distance; }
		set { distance = value; }
	}
	
	public float IdealDistance {
		get { return idealDistance; }
		// Only this setter clamps. Start and pinch zoom both go through it, so the zoom target
		// stays within minDistance..maxDistance, while Distance accepts any value.
		set { idealDistance = Mathf.Clamp( value, minDistance, maxDistance ); }
	}
	
	public Vector3 IdealPanOffset {
		get { return idealPanOffset; }
		set { idealPanOffset = value; }
	}
	
	public Vector3 PanOffset {
		get { return panOffset; }
		set { panOffset = value; }
	}
	public float minDistance = 1.0f;
	public float maxDistance = 20.0f;
	/// <summary>
	/// Acts as the camera height, because Apply writes it straight into the position's y.
	/// </summary>
	private float distance = 10.0f;
	
	public bool allowPinchZoom = true;
	public float pinchZoomSensitivity = 2.0f;
	public bool smoothMotion = true;
	public float smoothZoomSpeed = 3.0f;

	
	public bool allowPanning;
	public float panningSensitivity = 1.0f;
	public bool invertPanningDirections = false;
	public bool smoothPanning = true;
	public float smoothPanningSpeed = 8.0f;
	public Camera panningCamera;
	public Collider CameraBound;
	
	public float XAngleDistance = 30;
	public float XAngleMaxAngle = 30;
	
	private float InitAngle;
	
	private float lastPanTime = 0;
	// Internal variables
	private float idealDistance = 0; // Set internally
	private float initDistance = 0;
	private Vector3 idealPanOffset = Vector3.zero;
	private Vector3 panOffset = Vector3.zero;
	
	/// <summary>
	/// One-shot nudge from other code: Apply adds it to the pan target and zeroes it in the same
	/// frame.
	/// </summary>
	public Vector3 EventedOffset = Vector3.zero;
	
	void OnDiable() {		
		
		CameraBound =null;
	}
	
	void Start() {
		if ( null == panningCamera ) 
		{
			panningCamera = Camera.mainCamera;
		}
		
		// The chain assigns right to left. initDistance and distance take the raw camera height,
		// and only IdealDistance is clamped.
		IdealDistance = distance = initDistance = panningCamera.transform.position.y;

		// The pan point is the spot distance units ahead along the camera's view direction.
		panOffset = idealPanOffset = panningCamera.transform.position + distance * panningCamera.transform.forward;
		
		InitAngle = panningCamera.transform.rotation.eulerAngles.x;
		Apply();	
	}
	
	void Apply() {
		// Calculate the new camera distance
		if( smoothMotion ) 
		{
			// Lerp by deltaTime*speed closes a fixed fraction of the gap each frame; with speed 3
			// at 60 fps that is about 5% of the remaining gap.
			distance = Mathf.Lerp( distance, IdealDistance, Time.deltaTime * smoothZoomSpeed );
		}
		else 
		{
			distance = IdealDistance;
		}
		
		if( Vector3.zero != EventedOffset ) 
		{
			IdealPanOffset += EventedOffset;
			EventedOffset.x = EventedOffset.y = EventedOffset.z = 0;
		}

		if( smoothPanning ) 
		{
			panOffset = Vector3.Lerp( panOffset, idealPanOffset, Time.deltaTime * smoothPanningSpeed );
		}
		else 
		{		
			panOffset = idealPanOffset;
			
		}
		
		
		// Below XAngleDistance the pitch drops linearly, reaching XAngleMaxAngle below the start
		// angle at minDistance. For example, with both at 30, minDistance 1 and distance 10, per =
		// 20/29 ≈ 0.69 and the pitch falls by about 20.7 degrees.
		if( XAngleDistance > distance ) 
		{
			float per = (XAngleDistance - distance) / (XAngleDistance-minDistance) ;
			
			Quaternion targetRotation = panningCamera.transform.rotation;			
			Vector3 rotationEuler = targetRotation.eulerAngles;			
			rotationEuler.x = InitAngle - XAngleMaxAngle * per;			
			targetRotation.eulerAngles = rotationEuler;
			
			panningCamera.transform.rotation = targetRotation;
		}
		else 
		{
			Quaternion targetRotation = panningCamera.transform.rotation;
			Vector3 rotationEuler = targetRotation.eulerAngles;
			rotationEuler.x = InitAngle;
			targetRotation.eulerAngles = rotationEuler;
			
			panningCamera.transform.rotation = targetRotation;
		}

		// Steps back from the pan point along the new forward axis, then forces y to distance so
		// the height equals the zoom value whatever the pitch.
		Vector3 zoomOffset = panOffset - distance * panningCamera.transform.forward;
		panningCamera.transform.position = new Vector3(zoomOffset.x, distance, zoomOffset.z);
	}
	
	void LateUpdate() {	
		Apply();
	}
	
	public void ResetPanning() {
		IdealPanOffset = Vector3.zero;
	}
	
	public override void OnTouchDown( Vector2 position ) {
		
	}
	
	public override void OnTouchMove( Vector2 position ) {
		
	}
	
	public override void OnTouchUp(Vector2 position) {
	}

	public override void OnTouchDragMove( Vector2 deltaPos ) {
		if( allowPanning ) 
		{
			// Screen drag maps onto the camera's right and up axes at 0.02 world units per unit of
			// drag, negated so the scene follows the finger. Scaling by IdealDistance/InitDistance
			// makes the same drag cover more ground when zoomed out.
			Vector3 delta = -0.02f * panningSensitivity * (panningCamera.transform.right * deltaPos.x + panningCamera.transform.up * deltaPos.y);
			if( invertPanningDirections ) {
				IdealPanOffset -= delta * (IdealDistance / InitDistance);
			} 
			else 
			{
				IdealPanOffset += delta * (IdealDistance / InitDistance);
			}
			
			if( null != CameraBound ) 
			{
				
				Vector3 zoomOffset = IdealPanOffset - IdealDistance * panningCamera.transform.forward;
				zoomOffset.y = IdealDistance;
				
				
				// Clamps the pan target's x and z to the collider's world-space box; y is not
				// bounded.
				if( CameraBound.bounds.center.x - CameraBound.bounds.extents.x > IdealPanOffset.x )
				{
					this.idealPanOffset.x = CameraBound.bounds.center.x - CameraBound.bounds.extents.x;
				}
				else if( CameraBound.bounds.center.x + CameraBound.bounds.extents.x < IdealPanOffset.x )
				{
					this.idealPanOffset.x = CameraBound.bounds.center.x + CameraBound.bounds.extents.x;					
				}
				
				if( CameraBound.bounds.center.z - CameraBound.bounds.extents.z > IdealPanOffset.z )
				{
					this.idealPanOffset.z = CameraBound.bounds.center.z - CameraBound.bounds.extents.z;
				}
				else if( CameraBound.bounds.center.z + CameraBound.bounds.extents.z < IdealPanOffset.z )
				{
					this.idealPanOffset.z = CameraBound.bounds.center.z + CameraBound.bounds.extents.z;					
				}
				
			}
			
			lastPanTime = Time.time;
		}
	}

	public override void OnTouchPinchMove( float delta ) {
		if( allowPinchZoom ) 
		{
			// A positive delta lowers the camera (zooms in), and the setter keeps the result in
			// range.
			IdealDistance = IdealDistance - delta * pinchZoomSensitivity;
		}
	}
	
	public override void OnCancelTouch() 
	{
		
	}
	
}
