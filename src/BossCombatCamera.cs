using UnityEngine;

using HutongGames.PlayMaker;

/// <summary>
/// Blends the camera from the last saved position and look-at to a framing around the player. The
/// distance comes from moveCtrl.bossAngleCurve evaluated at the player-to-boss distance.
/// </summary>
[ActionCategory("Raven Camera")]
public class BossCombatCamera : InGameCamera
{
	public GameObject spawnObject;
	public GameObject bossObject;
	public CameraAngleInfo cameraAngleInfo;
	
	[RequiredField]
	public float targetFov;
	public float time;
	
	
	public Vector3 offset = new Vector3( 1.06f, 4.96f, -8.61f  );
	
	[HideInInspector]
	Vector3	srcLookAt, dstLookAt, resultLookAt;
	[HideInInspector]
	float	tempTime;
	
	public override void Reset()
	{
		cameraObject	= null;
		targetObject	= null;
		
		vOffset = Vector3.zero;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
	    
	    // Under manual camera control, this hands over to the "FSM_BOSS" zoom and finishes without
	    // any blending.
	    if( PlayerMoveController.userControllCamera )
	    {
			InGameInitializer.Instance.SetZoomCamera( "FSM_BOSS" );
		    base.Finish();		// FSM 종료
		    return;
	    }
		
		DoSearchCameraTarget();
		
		manualOffset = offset;		
		// Only the direction is used; the distance comes from the curve.
		manualOffset.Normalize();
		
		// 보스전 카메라 강화
		// 전환 카메라 시작 이벤트 전송
		PlayMakerFSM fsm = base.Owner.GetComponent<PlayMakerFSM>();
		// Goes to the first PlayMakerFSM found on the owner.
		fsm.SendEvent( InGameCamera.FsmBeginTransitionEvent );
		
		// Starts from the values the previous camera action stored in moveCtrl, so the blend
		// continues without a jump.
		srcPosition	= moveCtrl.prevCamPos;
		srcLookAt	= moveCtrl.prevCamLook;
		
		fPrevPlayTime = fPlayTime	= time;
		
		tempTime = 0.0f;
	}
	
	public override void OnUpdate()
	{
		if( null == InGameInitializer.Instance )
			return;
		
		if( null == InGameInitializer.Instance.PlayerActorInst )
			return;
		
		// 고유기술 연출중
		// 키보드 조작시 카메라가 흔들리는 현상 때문에 추가
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera || InGameInitializer.Instance.PlayerActorInst.IsShakeCamera)
		{
			return;
		}

		if( false == bFirstUpdate )
			return;
		
		if( targetObject == null || bossObject == null )
		{
			DoSearchCameraTarget();
			bool bList = DoSearchBossTarget();
		}
	}
	
	public override void OnLateUpdate()
	{		
		if( null == InGameInitializer.Instance )
			return;
		
		if( null == InGameInitializer.Instance.PlayerActorInst )
			return;
		
		// 고유기술 연출중
		// 키보드 조작시 카메라가 흔들리는 현상 때문에 추가
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera || InGameInitializer.Instance.PlayerActorInst.IsShakeCamera)
		{
			return;
		}
		
		// OnLateUpdate를 한번 건너뛰어 줘야해!!!
		// FSM이 실행되면 카메라 위치나 셋팅이 틀어진다구!!!
		if( !bFirstUpdate )
		{
			bFirstUpdate = true;
			return;
		}

		if( cameraObject == null )
			return;
		
		if( targetObject == null )
			return;

		BossCombatCameraProc();
	}

	void DoSearchCameraTarget()
	{
		
		// Player를 참조
		if( targetObject == null )
		{
			targetObject 	= GameObject.FindGameObjectWithTag("Player");
			moveCtrl		= targetObject.GetComponentInChildren<PlayerMoveController>();
		}
		
		// 보스
		if( bossObject == null )
			bossObject 		= GameObject.FindGameObjectWithTag("Boss");
		
		// 직접 참조 할 수 없으니 포인터를 찾아 준다
		if( cameraObject == null )
		{
			// Main Camera를 찾는듯...
			cameraObject	= GameObject.FindGameObjectWithTag("Caemra");
		}
		
	}

	void BossCombatCameraProc()
	{	
		if( null == bossObject || null == cameraAngleInfo )
		{
			if( !DoSearchBossTarget() )	
				return ;
		}
		
		Vector3 vOffset = manualOffset;
				
		// 시작점과 종료점을 잇는다
		moveCtrl.bossPosition = bossObject.transform.position;
		
		// 보스의 거리에 따른 Angle을 셋팅
		float val 			= (bossObject.transform.position - targetObject.transform.position).magnitude;
		// The curve needs at least one key, because keyArr[size-1] throws on an empty array.
		Keyframe[] keyArr 	= moveCtrl.bossAngleCurve.keys;
		
		// 체크 갯수
		int size = keyArr.Length;
		
		// 마지막 출력범위		
		float maxOffset 	= keyArr[size-1].time;
		
		// 설정된 거리
		float vOut 			= moveCtrl.bossAngleCurve.Evaluate( val );
		
		// 시간을 비교, 1 이 최대 여야 한다
		tempTime += Time.deltaTime;
		
		// Clamping tempTime keeps resultTime within 0..1, and time <= 0 jumps straight to the
		// destination. For example, with time 2, resultTime is 0.25 after 0.5 s.
		if( tempTime > time )
			tempTime = time;
			
		float resultTime = 1.0f;
		if( 0.0f < time )
			resultTime = tempTime / time;
		
		// If the curve gives 10 at the current boss distance, the camera ends 10 units from the
		// player along the offset direction.
		dstPosition 	= targetObject.transform.position + vOffset.normalized * vOut;
		
		dstLookAt		= targetObject.transform.position;
		dstLookAt.y 	+= 0.8f;
		
		// Lerp를 구하자
		resultPosition 	= Vector3.Lerp( srcPosition, dstPosition, resultTime );
		resultLookAt	= Vector3.Lerp( srcLookAt, dstLookAt, resultTime );
		
		// 카메라에 적용을 하자
		cameraObject.transform.position = resultPosition;
		cameraObject.transform.LookAt( resultLookAt, Vector3.up );
		
		// look At을 보정해 준다
		moveCtrl.curLookAt = resultLookAt;
		
		// 신규 스크린 좌표 계산법 적용
		// 카메라가 보정되었다. 다시 계산해라
		moveCtrl.screenValueReset = true;
	}
	
	bool DoSearchBossTarget()
	{
		// 보스를 찾아보자
		bossObject = EnemyManager.Instance.bossEnemy;
		
		// 보스가 죽었을때, 카메라가 보스에게 맞춰 계속 계산하는 문제를 해결
		// 보스가 없으면, 보스전 카메라가 잘못된 동작을 할 가능성이 크다.
		if( null == bossObject )
			return false;
		
		// 카메라 관련하여 플레이어 무브 컨트롤러에 시간 초기화
		moveCtrl.isInitBossCamera 		= false;
		// This is the distance at the moment of the search; it is not updated afterwards.
		moveCtrl.initBossDistance		= (bossObject.transform.position - targetObject.transform.position).magnitude;
		
		// 이제 카메라 위치를 찾자
		Transform childTm = bossObject.transform.FindChild( "CameraInfo" );
		
		if( null != childTm )
			cameraAngleInfo = childTm.gameObject.GetComponent<CameraAngleInfo>();
		
		if( null == cameraAngleInfo )
			return false;
		
		return true;
	}
}
