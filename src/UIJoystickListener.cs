/*
 * Implements an on-screen virtual joystick: a held touch sets normalizedAxis from the knob's
 * offset to the background center, limited to a circle, and releasing snaps the knob back and
 * zeroes the axis. Touches don't start the stick while the time scale is near zero. Holding the
 * stick suspends InGameData.AutoPlay until release. A coroutine started in Start keeps blending
 * both sprites' alpha toward full while touched and toward half otherwise. The tutorial message it
 * can open is closed by the next touch down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIJoystickListener : InputListener {
	/// <summary>
	/// The vector's length never exceeds 1, because ApplyAxis clamps the offset to the radius
	/// before dividing.
	/// </summary>
	public Vector2 normalizedAxis {
		get;
		private set;
	}
	
	
	public UISprite BGSprite;
	public UISprite DirectionSprite;
	
	
	private Vector2 defaultVirtualStickScreenPos;
	/// <summary>
	/// Stick radius in reference-resolution units; radiusScreenLength holds it in pixels.
	/// </summary>
	private static float radius = 80;
	private float radiusScreenLength;
	
	private bool isTouchDown;
	/// <summary>
	/// Set only when this joystick turned AutoPlay off, so release re-enables it only in that case.
	/// </summary>
	private bool restoreAutoPlay;	
	
	private static float maxAlpha = 1.0f;
	private static float defaultAlpha = 0.5f;
	
	private float currentAlpha = 0.0f;
	private bool fadeIn = false;
	private static float fadeSpeed = 5.0f;

    GameObject tutorial_info;
	
	void Start() {
		if( collider == null )
		{
			// Gives the listener a hit area when it has no collider.
			BoxCollider box = gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3( 400, 300, 1 );			
		}
		
		DirectionSprite.transform.position = BGSprite.transform.position;
		Vector3 center = InputDispatcher.Instance.UICamera.WorldToScreenPoint( DirectionSprite.transform.position );
		defaultVirtualStickScreenPos = new Vector2( center.x, center.y );
		// Scales the reference radius by screen height; a screen twice the reference height gives
		// 160 pixels.
		radiusScreenLength = Screen.height/(float)CResolution.height * radius;

		currentAlpha = defaultAlpha;
		BGSprite.alpha = currentAlpha;
		DirectionSprite.alpha = currentAlpha;
		
		StartCoroutine( Fade() );
	}

	/// <summary>
	/// Recomputes the center and pixel radius as Start does and zeroes the axis, but leaves alpha,
	/// touch state and AutoPlay alone.
	/// </summary>
	public void Reset()
	{
		normalizedAxis = Vector2.zero;

		DirectionSprite.transform.position = BGSprite.transform.position;
		Vector3 center = InputDispatcher.Instance.UICamera.WorldToScreenPoint( DirectionSprite.transform.position );
		defaultVirtualStickScreenPos = new Vector2( center.x, center.y );
		radiusScreenLength = Screen.height/(float)CResolution.height * radius;
	}

	public void CreateTutorialInfo()
	{
		// Any open message is hidden before reopening. The object is renamed to the name
		// OnTouchDown looks for when it closes the message.
		if(null != UIManager.Instance.Message_Info.obj)
		{
			UIManager.Instance.Message_Info.Show(false);
		}


		UIManager.Instance.Message_Info.Show(true);
		tutorial_info = UIManager.Instance.Message_Info.obj;
		tutorial_info.transform.name = "U_TutorialInfo";
		tutorial_info.transform.parent = this.transform.parent;
		tutorial_info.transform.localPosition = new Vector3(200, -100, 0);
		tutorial_info.transform.localScale = new Vector3(1, 1, 1);

		tutorial_info.transform.FindChild("MESSAGE_TITLE").GetComponent<UILabel>().text = StringTable.Get(215);
		tutorial_info.transform.FindChild("MESSAGE_INFO").GetComponent<UILabel>().text = StringTable.Get(216);
		tutorial_info.transform.FindChild("BTN_CONFIRM").GetComponentInChildren<UILabel>().text = StringTable.Get(299);
	}
	
	public void Show( bool enable ) 
	{
		BGSprite.enabled = enable;
		DirectionSprite.enabled = enable;
		collider.enabled = enable;
	}
	
	void ApplyAxis( Vector2 position ) 
	{	
		Vector2 screenDiff = position - defaultVirtualStickScreenPos;
		
		// Offsets beyond the radius are cut back to it. With a 120-pixel radius, an offset of
		// (240, 0) becomes (120, 0) and the axis (1, 0), while (60, 0) gives (0.5, 0).
		if( radiusScreenLength * radiusScreenLength < screenDiff.sqrMagnitude ) 
		{
			screenDiff = screenDiff.normalized * radiusScreenLength;
		}
		
		normalizedAxis = screenDiff / radiusScreenLength;
		
		Vector2 pos = defaultVirtualStickScreenPos + screenDiff;
		
		DirectionSprite.transform.position = InputDispatcher.Instance.UICamera.ScreenToWorldPoint( new Vector3( pos.x, pos.y, 0 ) );
	}
	
	IEnumerator Fade()
	{

		float dir = 1;
		// Unscaled time keeps the fade running when timeScale is zero. dir changes only after the
		// step, so a new direction shows one frame late. With fadeSpeed 5, a swing from 0.5 to 1
		// takes about 0.1 s.
		float deltaSec = Time.unscaledTime;
	
		while( true )
		{
			deltaSec = Time.unscaledTime - deltaSec;
		
			currentAlpha += deltaSec * fadeSpeed * dir;

			if( fadeIn )
			{			
			
				dir = 1;
			
				if( currentAlpha  >= maxAlpha  )
				{
					currentAlpha = maxAlpha;
				}
				
			}
			else
			{
				 
				dir = -1;
				
				if( currentAlpha  <= defaultAlpha  )
				{
					currentAlpha = defaultAlpha;
				}
				
			}	

			BGSprite.alpha =  currentAlpha;
			DirectionSprite.alpha= currentAlpha;

			
			deltaSec = Time.unscaledTime;
			
			yield return null;
		
		}
		
	}
	
	#region InputHandler functions

	public override void OnTouchDown(Vector2 position) 
	{
		if( isTouchDown ) return;

		// A time scale within Epsilon of zero counts as paused, and touches then don't start the
		// stick.
		if( RavenExtentions.IsRangeOf(Time.timeScale, -GlobalVar.Epsilon, GlobalVar.Epsilon)  )
		{
			return;
		}

        if (null != UIManager.Instance.Message_Info.obj)
        {
            if (UIManager.Instance.Message_Info.obj.name.Contains("U_TutorialInfo"))
            {
                UIManager.Instance.Message_Info.Show(false);
            }
        }

		isTouchDown = true;
		ApplyAxis(position);
		
		if( InGameData.AutoPlay )
		{
			InGameData.AutoPlay = false;
			restoreAutoPlay = true;
		
		}

		fadeIn = true;
	}
	
	public override void OnTouchMove(Vector2 position) 
	{		
		if( RavenExtentions.IsRangeOf(Time.timeScale, -GlobalVar.Epsilon, GlobalVar.Epsilon)  )
		{
			return;
		}

		// Moves only drive the knob after an accepted touch down.
		if( isTouchDown )
		{
			
			bool val = false;
		
			foreach( Touch o in Input.touches )
			{
				if( 1 < o.fingerId ) continue;
				
				if( o.fingerId == 0 )
				{
					if( o.phase == TouchPhase.Moved )
					{	
						if( Screen.width / 2.0f < position.x )
						{
							val = true;
						}
					}
					
				}
				else if( o.fingerId == 1 )
				{
					if( o.phase == TouchPhase.Moved  )
					{	
						if( Screen.width / 2.0f < position.x )
						{
							val = true;
						}
					}
				}
			}
			
			ApplyAxis(position);
		}
	}
	
	public override void OnTouchUp(Vector2 position) 
	{
		// Returns early only when paused and not already held, so a touch that began before a
		// pause still releases the stick.
		if( !isTouchDown && RavenExtentions.IsRangeOf(Time.timeScale, -GlobalVar.Epsilon, GlobalVar.Epsilon)  )
		{
			return;
		}

		
		if( isTouchDown )
		{
			
			bool val = false;
		
			foreach( Touch o in Input.touches )
			{
				if( 1 < o.fingerId ) continue;
				
				if( o.fingerId == 0 )
				{
					if( o.phase == TouchPhase.Ended || o.phase == TouchPhase.Canceled )
					{	
						if( Screen.width / 2.0f < position.x )
						{
							val = true;
						}
					}
					
				}
				else if( o.fingerId == 1 )
				{
					if( o.phase == TouchPhase.Ended || o.phase == TouchPhase.Canceled )
					{	
						if( Screen.width / 2.0f < position.x )
						{
							val = true;
						}
					}
				}
			}
			
			// The Vector2 center converts to a point with z 0.
			DirectionSprite.transform.position = InputDispatcher.Instance.UICamera.ScreenToWorldPoint( defaultVirtualStickScreenPos );
			normalizedAxis = new Vector2( 0.0f, 0.0f );
			
			isTouchDown = false;
			
			if( restoreAutoPlay )
			{
				InGameData.AutoPlay = true;
				restoreAutoPlay = false;
			}			
		}
		
		// Reached even when no touch was held, so the sprites fade back toward half alpha after
		// any touch up.
		fadeIn = false;
	}
	
	public override void OnTouchDragMove(Vector2 deltaPos)
	{}

	public override void OnTouchPinchMove( float delta ) 
	{}
	
	public override void OnCancelTouch() 
	{
		
	}
	#endregion
}
