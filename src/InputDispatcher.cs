/*
 * Routes touches from InputSensor to InputListener components. A touch-down raycasts the UI layer
 * through the UI camera, picks the nearest listener on the active UI layer, and captures it
 * together with the finger id. Later moves and the release of that finger go to the captured
 * listener. Drags and pinches go to GlobalListener only while no UI control is captured. A release
 * also handles two named buttons, toggling auto play and the camera state. OnEnable subscribes the
 * handlers and resets capture; OnDestroy unsubscribes them.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class InputDispatcher : MonoBehaviour {

	public static int InvalidUIID = 0;
	public static int EnableDirectionUIID;
	public static int DisableDirectionUIID;

	[HideInInspector]
	public bool		 DisableGOID = false;
	[HideInInspector]
	public int UsingUIID = -1;

	[HideInInspector]
	public InputListener	activateUI =null;

	[HideInInspector]
	public InputListener	activateDirectionUI =null;
    
	[HideInInspector]
	public InputListener	activateGO =null;
    
	public int UIUnityLayerID = -1;

	public Camera	UICamera;
	Camera mainCamera;
	
	public float GOMagnaticFactor = 5.0f;

	public bool GlobalStop = false;
    public InputListener GlobalListener;

    Vector2 startPoint;
    Vector2 movingPoint;

	GameObject	goJoystic;
	GameObject	uiGameObj;
        
    /// <summary>
    /// The finger that owns the current capture. -1 means no owner, so down and move events from
    /// any finger are accepted.
    /// </summary>
    int inputListenerFingerId = -1;

	static InputDispatcher instance;
	public static InputDispatcher Instance
	{
		get { return instance; }
	}
	static void DestoryInstance()
	{
		instance = null;
	}

    public void OnEnable()
    {
		InputDispatcher.instance = this;
		UsingUIID = 0;
		activateUI = null;
		activateDirectionUI = null;
		activateGO = null;

		inputListenerFingerId = -1;

		ResetMainCamera();
		if(null != UICamera)
		{
			// Removing the handlers before adding them keeps a repeated OnEnable from subscribing
			// each one twice.
			OnDestroyDelegate();
	   		InputSensor.TouchDown += OnTouchDown;
			InputSensor.TouchMove += OnTouchMove;
			InputSensor.TouchUp += OnTouchUp;
			InputSensor.TouchDragMove += OnTouchDragMove;
			InputSensor.TouchPinchMove += OnTouchPinchMove;

			Vector3 origin = UICamera.ScreenToWorldPoint(new Vector3(0,0,0));
			// This is the world-space width of one screen pixel for the UI camera: the x
			// difference between screen points 0 and 1.
			GlobalVar.UIScaleUnit = Mathf.Abs(origin.x - UICamera.ScreenToWorldPoint(new Vector3(1, 0, 0)).x);

			GlobalStop = false;
		}

	}

    void Start()
    {
    }

    void OnDestroy()
    {

		InputSensor.TouchDown -= OnTouchDown;
		InputSensor.TouchMove -= OnTouchMove;
		InputSensor.TouchUp -= OnTouchUp;
		InputSensor.TouchDragMove -= OnTouchDragMove;
		InputSensor.TouchPinchMove -= OnTouchPinchMove;

		DestoryInstance();
    }

    public void OnDestroyDelegate()
    {
        InputSensor.TouchDown -= OnTouchDown;
        InputSensor.TouchMove -= OnTouchMove;
        InputSensor.TouchUp -= OnTouchUp;
        InputSensor.TouchDragMove -= OnTouchDragMove;
        InputSensor.TouchPinchMove -= OnTouchPinchMove;
    }

    public void ResetMainCamera()
    {
		mainCamera = Camera.main;
		// Picks the in-game UI root by game mode. UICamera and the joystick are replaced only when
		// that root is found.
		if(GlobalVar.IsPVPGameMode())
		{
			uiGameObj = GameObject.Find ("UI_InGame_PVP(Clone)");
		}
		else
		{
			uiGameObj = GameObject.Find ("_UI_InGame_Tutorial");
		}

		if(null != uiGameObj)
		{
			UICamera = uiGameObj.GetComponentInChildren<Camera>();
			goJoystic = uiGameObj.GetComponentInChildren<UIJoystickListener>().gameObject;
		}
    }
	public void OnAutoButtonOn()
	{
		// Sends a release at the origin to the captured direction control, if there is one.
		if(activateDirectionUI)
		{
			activateDirectionUI.OnTouchUp((Vector2)Vector4.zero);
		}
	}
    

    void OnTouchDown(Vector2 position, int fingerId = -1)
    {
    	// While a finger owns the capture, events from any other finger are dropped.
    	if(-1 != inputListenerFingerId)
		{
    		if(inputListenerFingerId != fingerId)
    			return;
		}
        startPoint = position;


		Ray ray = UICamera.ScreenPointToRay(new Vector3(position.x, position.y, 0));
        // The mask has only the UI layer bit set. For example, UIUnityLayerID 5 gives 1 << 5 = 32.
        RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity, 1 << UIUnityLayerID);
        
		if(0 < hits.Length)
		{
			List<InputListener>	listenerList= new List<InputListener>();
 
			foreach (RaycastHit hit in hits)
			{
				InputListener listener = hit.transform.GetComponent<InputListener>();
				
				if(null != listener && UsingUIID == listener.LayerID)
				{
					listenerList.Add (listener);
				}
			}
			
			if(0 < listenerList.Count)
			{
				Vector3 newOrigin = ray.origin;
				newOrigin.z = 0;
				//def_ray 와의 거리가 가장 가까운 놈을 Activating
                

                
				listenerList.Sort((left, right) => {
					Vector3 l = left.transform.position; l.z = 0;
					Vector3 r = right.transform.position; r.z = 0;

					return (l-newOrigin).sqrMagnitude.CompareTo((r-newOrigin).sqrMagnitude);
				});
                
				activateUI = listenerList[0];
				inputListenerFingerId = fingerId;// boss ui eventtrigger
				activateUI.OnTouchDown(position);
                
				// The direction capture is the same listener here, so the check below sends it no
				// second touch-down.
				activateDirectionUI = listenerList[0];
				if(activateDirectionUI != activateUI)
					activateDirectionUI.OnTouchDown(position);
			}
		}
    }
    
    void OnTouchMove(Vector2 position, int fingerId = -1)
    {
    	if(-1 != inputListenerFingerId)
		{
    		if(inputListenerFingerId != fingerId)
    			return;
		}
        movingPoint = position;

		// A captured UI control takes moves before any scene object. The direction control, when
		// it is another listener, gets them as well.
		if(activateUI)
		{
			activateUI.OnTouchMove(position);
            
		}
		else
		{
			if(activateGO)
			{
				activateGO.OnTouchMove(position);
			}
		}

		if(activateDirectionUI && activateDirectionUI != activateUI)
		{
			activateDirectionUI.OnTouchMove(position);
		}

    }
    
    void OnTouchUp(Vector2 position, int fingerId = -1)
    {
		// The release is raycast again, independent of any capture, so the two named buttons react
		// to any finger.
		Ray ray = UICamera.ScreenPointToRay(new Vector3(position.x, position.y, 0));
        RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity, 1 << UIUnityLayerID);

		if (0 < hits.Length)
		{
			foreach (RaycastHit hit in hits)
			{
				// While the rare-boss tutorial plays, any UI hit returns from the whole method, so
				// the captured listener is not released.
				if(GlobalVar.isRareBossTutorialPlaying == true)
				{
					return;
				}

				if(hit.transform.name.Equals("AutoShootOnOff"))
				{
					// Switching auto play off hides the On_SelectOn marker and clears both auto
					// flags. Switching it on shows the marker, sets both flags and releases the
					// direction control.
					if (InGameData.AutoPlay) // auto on
					{
						(uiGameObj.transform.FindChild("CenterPoint").FindChild("CameraBtnGroup").FindChild("AutoBtnGroup").FindChild("AutoShootOnOff").FindChild("On_SelectOn")).gameObject.SetActive(false);
						InGameData.AutoPlay = InGameInitializer.Instance.bCurrentAutoFlag = false;
						InGameInitializer.Instance.SetAutoPlay(true);
					}
					else // auto off
					{
						(uiGameObj.transform.FindChild("CenterPoint").FindChild("CameraBtnGroup").FindChild("AutoBtnGroup").FindChild("AutoShootOnOff").FindChild("On_SelectOn")).gameObject.SetActive(true);
						InGameData.AutoPlay = InGameInitializer.Instance.bCurrentAutoFlag = true;
						InputDispatcher.instance.OnAutoButtonOn();
						InGameInitializer.Instance.SetAutoPlay(false);
					}
				}
				else if(hit.transform.name.Equals("CameraActionBtn"))
				{
					OptionManager.Instance.nextCameraState();
					InGameInitializer.Instance.SetCameraMoveButton();
					OptionManager.Instance.SetCameraDirection();
				}
			}
		}
		
		// fingerId -2 releases whatever is captured, whoever owns it; otherwise only the owning
		// finger can release. A release clears the UI and direction captures and frees the finger.
		if(fingerId == -2 || (-1 != inputListenerFingerId && inputListenerFingerId == fingerId))
		{
			if(activateUI)
			{
				activateUI.OnTouchUp(position);
				activateUI = null;
				activateDirectionUI = null;
				inputListenerFingerId = -1; // boss ui eventtrigger
			}
		}
    }

    void OnTouchDragMove(Vector2 deltaPos)
    {
		// A captured scene object keeps the drag until the touch has moved more than
		// GOMagnaticFactor from its start. With the default of 5, a 6-unit move cancels the object
		// and passes the drag on. Without a GlobalListener, the drag is dropped.
		if(activateUI)
        {
            return;
        }
        else
        {
			if(activateGO)
			{
                if (null != GlobalListener)
				{
					if(GOMagnaticFactor < (startPoint- movingPoint).magnitude)
					{
						activateGO.OnCancelTouch();
						activateGO = null;
					}
					else
					{
                        return ;
					}
				}
                else
				{
                    return ;
				}
			}
        }
        // GlobalStop blocks forwarding to the global listener without changing any capture.
        if(false == GlobalStop)
		{
            if (null != GlobalListener)
	        { 
                GlobalListener.OnTouchDragMove(deltaPos);
		    }
		}
    }

    void OnTouchPinchMove(float delta)
    {
		// Unlike a drag, a pinch cancels a captured scene object at once whenever a GlobalListener
		// exists.
		if(activateUI)
        {
			return;
        }
        else
        {
			if(activateGO)
			{
                if (null != GlobalListener)
				{
					activateGO.OnCancelTouch();
					activateGO = null;
				}
                else
				{
					return ;
				}
            }
        }
        if(false == GlobalStop)
		{
            if (null != GlobalListener)
	        {
                GlobalListener.OnTouchPinchMove(delta);
		    }
		}
    }
}
