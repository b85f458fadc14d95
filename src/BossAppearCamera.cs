/*
 * Drives the camera while a boss appears: it finds the player and camera by tag and the boss
 * through EnemyManager, then each late update eases the camera toward the boss's "CameraInfo"
 * child. The look point eases toward a spot ahead of that child, and the results are written into
 * the player's PlayerMoveController. Once position and look point both settle within 0.8 units, a
 * timer runs, and after viewDurationTime it broadcasts OnEndBossAppearCamera. OnLateUpdate spends
 * its first call only setting bFirstUpdate, and OnUpdate does nothing until then.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Raven Camera")]
public class BossAppearCamera : InGameCamera
{
	public GameObject spawnObject;
	public GameObject bossObject;
	public CameraAngleInfo cameraAngleInfo;
	
	public Vector3 offset = new Vector3( 1.06f, 4.96f, -8.61f  );
	
	public override void Reset()
	{
		cameraObject	= null;
		targetObject	= null;
		bossObject		= null;
		cameraAngleInfo	= null;
		
		vOffset = Vector3.zero;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		DoSearchCameraTarget();
		
		bool bList = DoSearchBossTarget();
		
		// Only the direction of offset is kept: its length is about 9.99, so manualOffset becomes
		// roughly (0.106, 0.496, -0.862).
		manualOffset = offset;		
		manualOffset.Normalize();
	}
	
	public override void OnUpdate()
	{
		if( null == InGameInitializer.Instance )
			return;
		
		if( null == InGameInitializer.Instance.PlayerActorInst )
			return;
		
		// 고유기술 연출중
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera || InGameInitializer.Instance.PlayerActorInst.IsShakeCamera )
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
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera || InGameInitializer.Instance.PlayerActorInst.IsShakeCamera )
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

		BossAppearCameraProc();
	}

	void DoSearchCameraTarget()
	{	
		if( targetObject == null )
		{
			targetObject 	= GameObject.FindGameObjectWithTag("Player");
			moveCtrl		= targetObject.GetComponentInChildren<PlayerMoveController>();
		}
		
		// 직접 참조 할 수 없으니 포인터를 찾아 준다
		if( cameraObject == null )
		{
			// Main Camera를 찾는듯...
			cameraObject	= GameObject.FindGameObjectWithTag("Caemra");
		}
	}
	
	void BossAppearCameraProc()
	{
		// 카메라 보간 조건
		// 1. 보스의 생성 위치
		// 2. 보스의 생성 방향
		
		if( null == bossObject || null == cameraAngleInfo )
		{
			if( !DoSearchBossTarget() )	
				return ;
		}
		
		moveCtrl.bossPosition = bossObject.transform.position;
		
		Vector3 srcPosition = cameraObject.transform.position;
		
		// DoSearchBossTarget clears isInitBossAppearCamera, so the starting look point is captured
		// again after each boss lookup.
		if( !moveCtrl.isInitBossAppearCamera )
		{
			moveCtrl.initLookAt = moveCtrl.curLookAt;
			moveCtrl.isInitBossAppearCamera = true;
		}
		
		Vector3 dstPosition = cameraAngleInfo.transform.position;
		
		// A speed-times-deltaTime factor gives an easing approach rather than a fixed duration:
		// with speed 2 at 0.016 s, each frame covers 3.2% of the remaining gap.
		srcPosition = Vector3.Lerp( srcPosition, dstPosition, cameraAngleInfo.positionMoveSpeed * Time.deltaTime );	
		
		cameraObject.transform.position = srcPosition;
		
		// The look point sits ahead of CameraInfo along its forward axis, at a distance equal to
		// its local offset length, for example 5 units for a localPosition of length 5.
		Vector3 srcLookAt = cameraAngleInfo.transform.position + cameraAngleInfo.transform.forward * cameraAngleInfo.transform.localPosition.magnitude ;
		moveCtrl.curLookAt = Vector3.Lerp( moveCtrl.curLookAt, srcLookAt, cameraAngleInfo.lookAtMoveSpeed * Time.deltaTime );
		
		Vector3 vOffset = moveCtrl.curLookAt;
		
		cameraObject.transform.LookAt( vOffset, Vector3.up );
		moveCtrl.screenValueReset = true;
		
		// 위치 저장
		moveCtrl.curLookAt 	= vOffset;
		
		// BossCombatCamera starts its transition from prevCamPos and prevCamLook.
		moveCtrl.prevPos 		= targetObject.transform.position;
		moveCtrl.prevCamPos 	= srcPosition;
		moveCtrl.prevCamLook 	= vOffset;
		
		// 카메라와 LOOK 의 거리가 멀면리턴
		Vector3 vTemp = moveCtrl.curLookAt - srcLookAt;
		// The view timer advances only after both the look point and the position are within 0.8
		// units.
		if( vTemp.magnitude > 0.8f )
			return ;
		
		// 카메라와 LOOK 의 유지에 실패하면 리턴
		if( (srcPosition - dstPosition).magnitude > 0.8f )
			return;
		
		// 카메라 뷰 시간이 초과하면 떠나가자
		if( moveCtrl.curBossViewDelay > cameraAngleInfo.viewDurationTime )
			base.Fsm.BroadcastEvent( "OnEndBossAppearCamera", false );
		
		// 현재 카메라 시간 업데이트
		moveCtrl.curBossViewDelay += Time.deltaTime;
	}
	
	/// <summary>
	/// Returns false when there is no boss or no CameraAngleInfo. A missing CameraInfo child leaves
	/// any earlier cameraAngleInfo in place, and every call that finds a boss resets the view
	/// timer.
	/// </summary>
	bool DoSearchBossTarget()
	{
		// 보스를 찾아보자
		bossObject = EnemyManager.Instance.bossEnemy;
		
		if( null == bossObject )
			return false;
		
		// 카메라 관련하여 플레이어 무브 컨트롤러에 시간 초기화
		moveCtrl.curBossViewDelay 		= 0.0f;
		moveCtrl.isInitBossAppearCamera = false;
		
		// 이제 카메라 위치를 찾자
		Transform childTm = bossObject.transform.FindChild( "CameraInfo" );
		
		if( null != childTm )
			cameraAngleInfo = childTm.gameObject.GetComponent<CameraAngleInfo>();
		
		if( null == cameraAngleInfo )
			return false;
		
		return true;
	}
}
