/*
 * Turns joystick input into camera-relative movement directions written into Movement each frame,
 * and holds the settings and runtime state for the in-game camera modes. Start caches the main
 * camera and builds a yaw-only rotation from it; the rotation's right and forward axes map the
 * joystick's x and y. Setting screenValueReset rebuilds that rotation on the next Update after the
 * camera turns. lockMovement stops input by zeroing the directions every frame until
 * unLockMovement is called. Most of the camera fields are not read by the code in this class.
 */
using UnityEngine;

public class PlayerMoveController : MonoBehaviour
{
	public Camera MainCamera;

    public MovementBase Movement;
	
    public Transform CharTrans;
	
	/// <summary>
	/// Write-only: assigning a non-null transform records where that target and the camera stand at
	/// that moment, and assigning null only clears the reference. It reads camTrans, so it must not
	/// be set before Start has run.
	/// </summary>
	public Transform targetTrans
	{
		set
		{
			_targetTrans = value;
			if(_targetTrans != null)
			{
				originTargetPostion = _targetTrans.position;
				originPostion = camTrans.position;
			}
		}
	}
	
	public UIJoystickListener Joystick;
    [HideInInspector]
    public CameraMoveWork adventureCamera;
    [HideInInspector]
    public CameraMoveWork questCamera;
    [HideInInspector]
    public CameraMoveWork dailyAdventureCamera;
    [HideInInspector]
    public CameraMoveWork defaultCamera;

	/// <summary>
	/// Static, so the camera chosen for story and daily adventure modes is shared by every
	/// instance.
	/// </summary>
	public static CameraMoveWork commonCamera = CameraMoveWork.FarDistance;

    void Start()
    {
		// Clears any directions left on Movement so the player does not move before input arrives.
		Movement.movementDirection		= Vector3.zero;
		Movement.contollerDirection		= Vector3.zero;
		Movement.facingDirection		= Vector3.zero;

		MainCamera = Camera.main;
		camTrans = this.MainCamera.transform;
		// Only the camera's yaw is kept, so a tilted camera still gives horizontal movement axes;
		// for example, a camera yawed 90 degrees makes forward point along world +X.
		screenMovementSpace = Quaternion.Euler (0, camTrans.eulerAngles.y, 0);
		screenMovementForward = screenMovementSpace * Vector3.forward;
		screenMovementRight = screenMovementSpace * Vector3.right;
        originPostion = camTrans.position;
        originRotation = camTrans.rotation;
    }

	public bool screenValueReset = false;
    
	/// <summary>
	/// Story and daily adventure modes use whatever commonCamera holds, FarDistance unless it is
	/// changed; every other mode gets Default.
	/// </summary>
	public CameraMoveWork DecideInGameCamera()
	{
		switch (GlobalVar.GameMode)
		{
			case EGameMode.E_GM_STORY: 
			case EGameMode.E_GM_DAILY_ADVENTURE:
				return commonCamera;
			default :
				return CameraMoveWork.Default;
		}
	}
	
	void Update()
	{
		// Another component raises this flag after the camera turns; the directions are cleared
		// and the axes recomputed once, then the flag is dropped.
		if ( screenValueReset == true)
		{
			this.Movement.movementDirection		= Vector3.zero;
			this.Movement.contollerDirection	= Vector3.zero;
			this.Movement.facingDirection		= Vector3.zero;
			
			screenMovementSpace   = Quaternion.Euler (0, camTrans.eulerAngles.y, 0);
			screenMovementForward = screenMovementSpace * Vector3.forward;
			screenMovementRight   = screenMovementSpace * Vector3.right;
			
			screenValueReset = false;
		}

		// The directions are zeroed every frame while locked, so neither joystick input nor other
		// writers can leave the player moving.
		if (bLockMovement == true)
		{
			this.Movement.movementDirection = Vector3.zero;
			this.Movement.contollerDirection= Vector3.zero;
			this.Movement.facingDirection	= Vector3.zero;
			return;
		}
        
		// Joystick x steers along the screen's right axis and y along its forward axis; with no
		// joystick, Movement keeps whatever direction was set elsewhere.
		if (Joystick != null)
		{
			Movement.movementDirection = Joystick.normalizedAxis.x * screenMovementRight + Joystick.normalizedAxis.y * screenMovementForward;
			Movement.contollerDirection = Movement.movementDirection;
		}
		
		// Diagonal input can exceed unit length; for example, an axis of (1,1) gives a length of
		// about 1.41. It is normalized so that diagonals are not faster, and the controller
		// direction is kept in step.
		if (Movement.movementDirection.sqrMagnitude > 1.0f)
		{
			Movement.movementDirection.Normalize();
			Movement.contollerDirection = Movement.movementDirection;
		}
	}	
	
	private bool bLockMovement = false;
	public bool IsLockMovement(){return bLockMovement;}
	/// <summary>
	/// Clears the directions immediately, so movement stops in this frame rather than at the next
	/// Update, and turns on gravity for the player's rigidbody.
	/// </summary>
	public void lockMovement()
	{
		bLockMovement = true;
        Movement.movementDirection = Vector3.zero;
        Movement.contollerDirection = Vector3.zero;
        Movement.facingDirection= Vector3.zero;
		InGameInitializer.Instance.PlayerActorInst.rigidbody.useGravity = true;
    }

	/// <summary>
	/// Only clears the flag; the directions resume from the next Update's joystick reading.
	/// </summary>
	public void unLockMovement()
	{
		bLockMovement = false;
		InGameInitializer.Instance.PlayerActorInst.rigidbody.useGravity = true;
	}

	/// <summary>
	/// Camera behaviours that DecideInGameCamera returns and that the camera fields are stored for.
	/// </summary>
	public enum CameraMoveWork
	{
	    Default,
	    Delay,
	    UserControll,
	    NearDistance,
	    MiddleDistance,
	    FarDistance,
	    Dynamic
	}
    

    public float ratioMin = 1f;
    public float ratioMax = 1f;
    public float delayTime;
    /// <summary>
    /// These curves default to a straight line from (0,0) to (1,1), so until they are edited,
    /// evaluating them between 0 and 1 returns the time itself.
    /// </summary>
    public AnimationCurve zoomCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public AnimationCurve dashCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public AnimationCurve rollCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    //기본
    public float holdLookRadius = 0.5f;
    public float cameraRotationLimit = 45f;
    public float testLookAtSpeed = 1f;
    public float testHoldSpeed = 1f;
    [HideInInspector]
	public bool isEnableUserControllCamera;
	public static bool userControllCamera = false;
    [HideInInspector]
    public Vector3 satellitePosition = Vector3.zero;
    [HideInInspector]
    public float satelliteZoom = 1f;
    [HideInInspector]
    public bool autoRotateY;
    [HideInInspector]
    public bool autoRotateX;
    [HideInInspector]
    public GameObject dummy;
    [HideInInspector]
    public GameObject satellite;

	
    [HideInInspector]
    public float speedLeftRight = 30f;
    [HideInInspector]
    public float speedUpDown = 30f;
    [HideInInspector]
    public float aroundY;
    [HideInInspector]
    public float aroundX;
    [HideInInspector]
    public bool isLeft = true;
    [HideInInspector]
    public bool isTop = true;
    [HideInInspector]
    public float rotY;
    [HideInInspector]
    public float rotX;
    [HideInInspector]
    public float leftLimit = -45f;
    [HideInInspector]
    public float rightLimit = 45f;
    [HideInInspector]
    public float upLimit = -45f;
    [HideInInspector]
    public float downLimit = 45f;

    [HideInInspector]
    public System.Type prevObjectType;
    [HideInInspector]
    public EGameMode prevGameMode;
    [HideInInspector]
    public CameraMoveWork currentCamera;

    [HideInInspector]
    public Vector3 prevPos = Vector3.zero;
    [HideInInspector]
    public Vector3 origCameraForward = Vector3.zero;
    [HideInInspector]
    public Vector3 holdMovePos = Vector3.zero;
    [HideInInspector]
    public Vector3 holdLookPos = Vector3.zero;
    [HideInInspector]
    public Vector3 holdLookTag = Vector3.zero;
    [HideInInspector]
    public bool isHoldLookOut;
    [HideInInspector]
    public bool isAttacking;
    [HideInInspector]
    public bool isRolling;
    [HideInInspector]
    public float curRollCurveTime;
    [HideInInspector]
    public bool isRollingReset;
    [HideInInspector]
    public bool isDashing;
    [HideInInspector]
    public float curDashCurveTime;
    [HideInInspector]
    public bool isDashingReset;
    [HideInInspector]
    public Vector3 curOffset = Vector3.zero;
    [HideInInspector]
    public float curZoomCurveTime00;
    [HideInInspector]
    public float curZoomCurveTime01;
    [HideInInspector]
    public float curZoomCurveTime02;
    [HideInInspector]
    public float curDelayTime;
    [HideInInspector]
    public float curRatio = 1f;
    
    //시작시
    public Vector3 startCamOffset = Vector3.zero;
    public Vector3 startLookOffset = Vector3.zero;
    public float startCamRatio = 1f;
    public float startCamDelay = 1f;
    public Vector3 dynamicCamOffset = Vector3.zero;
    public Vector3 dynamicLookOffset = Vector3.zero;

    /// <summary>
    /// Each distance preset pairs a camera offset, a look-at offset and a ratio; by default the
    /// offsets are zero and the ratio is 1.
    /// </summary>
    public Vector3 nearCamOffset = Vector3.zero;
    public Vector3 nearLookOffset = Vector3.zero;
    public float nearCamRatio = 1f;

    public Vector3 middleCamOffset = Vector3.zero;
    public Vector3 middleLookOffset = Vector3.zero;
    public float middleCamRatio = 1f;

    public Vector3 farCamOffset = Vector3.zero;
    public Vector3 farLookOffset = Vector3.zero;
    public float farCamRatio = 1f;
    [HideInInspector]
    public Vector3 prevCamPos = Vector3.zero;
    [HideInInspector]
    public Vector3 prevCamLook = Vector3.zero;
    //카메라 포지션 트리거 공용
    [HideInInspector]
    public Vector3 triggerCamOffset = Vector3.zero;
    [HideInInspector]
    public bool isTriggerEnter;
    [HideInInspector]
    public bool isPrevTriggerEnter;
    [HideInInspector]
    public float changeSpeed = 1f;
    //카메라 회전값 세팅, 조이스틱 값 스크린에 맞추기
    [HideInInspector]
    public Vector3 prevMovementDirection = Vector3.zero;
    /// <summary>
    /// The camera's yaw-only rotation and the axes derived from it; Start sets them and
    /// screenValueReset refreshes them.
    /// </summary>
    private Quaternion screenMovementSpace;
    private Vector3 screenMovementForward;
    private Vector3 screenMovementRight;
    //보스 카메라에서 쓰이는 boolean 카메라 계속 흔들림
    [HideInInspector]
    public bool holdInput = false;
    //보스 카메라 흔들림 커브값
    public AnimationCurve bossAngleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(10f, 10f));
    [HideInInspector]
    public bool initLockMovement;
    [HideInInspector]
    public bool isInitBossCamera;

    //보스 카메라 등장 효과 카메라 관련 수치들
    [HideInInspector]
    public float initBossDistance;
    [HideInInspector]
    public bool autoPlayBackup;
    [HideInInspector]
    public Vector3 bossPosition;
    
    [HideInInspector]
    public bool isInitBossAppearCamera;
    [HideInInspector]
    public bool isCompleteBossAppearCamera;
    [HideInInspector]
    public Vector3 initLookAt;
    [HideInInspector]
    public Vector3 curLookAt;
    [HideInInspector]
    public float curBossViewDelay = 0f;

    /// <summary>
    /// Defaults to a linear ramp from 0 to 10 over times 0 to 10.
    /// </summary>
    public AnimationCurve pvpAngleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(10f, 10f));
    public float rotateDelay = 2.0f;
    public float rotateDelayAngle = 10f;
    public float rotateDelaySpeed = 2f;
    public bool rotateDelayMoveCancel;	
	public Transform _targetTrans;
    /// <summary>
    /// The body is empty, so calls have no effect.
    /// </summary>
    public void continuousCamera(Vector3 _vecPosition, Quaternion _qtRotation, float _fFov, Vector3 _vecPlayer)
    {
    }

    /// <summary>
    /// These start as the camera's position and rotation at Start. originPostion and
    /// originTargetPostion are overwritten whenever a non-null target is assigned.
    /// </summary>
    public Vector3 originPostion;
    public Vector3 originTargetPostion;
    public float targetMinDistance;
    public float targetMaxDistance;
    public Quaternion originRotation;
	public int nCamPos;
	/// <summary>
	/// The main camera's transform, cached in Start; Update and the targetTrans setter depend on
	/// it.
	/// </summary>
	Transform camTrans;
}
