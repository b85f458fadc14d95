using UnityEngine;

using HutongGames.PlayMaker;

/// <summary>
/// Moves the camera from where it was on entry to the player plus an offset over `time` seconds,
/// then finishes.
/// </summary>
[ActionCategory("Raven Camera")]
public class BossCamera : InGameCamera
{
	[RequiredField]
	public float targetFov;
	public float time;
	public enum ZoomType		// 최종 카메라 타입
	{
		BOSS_INSIDE = 0,		// 보스 앞모습 
		BOSS_OUTSIDE,			// 보스 뒷모습
	}
	
	[ActionSection("")]
	public ZoomType zoomType = ZoomType.BOSS_INSIDE;
		
	public Vector3 localPosition;
	public float localRatio;
	
	public override void Reset()
	{
		cameraObject	= null;
		targetObject	= null;
		targetFov		= 35.0f;
		time			= 1.0f;
		localPosition	= Vector3.zero;
		localRatio		= 1.0f;
		
		vOffset 		= Vector3.zero;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		
		DoSearchforCameraTarget();
				
		manualOffset = InGameInitializer.Instance.OriginManualOffset;
		
		vOffset = manualOffset;
		// Builds the offset as the origin offset times localRatio, plus localPosition. For
		// example, (0,4,-8) with ratio 0.5 and local (1,0,0) gives (1,2,-4).
		if( localRatio != 1.0f )
			vOffset = manualOffset * localRatio;
			
		if( Vector3.zero != localPosition )
			vOffset += localPosition;
		
		srcPosition = cameraObject.transform.position;
		
		fromFov = cameraObject.camera.fieldOfView;
		
		dstPosition		= vOffset;
		toFov			= targetFov;
		
		bChangeFov = false;
		// A FOV change is only flagged for differences of at least 0.1.
		if( 0.1f <= Mathf.Abs( toFov - fromFov ) )
			bChangeFov = true;
		
		// fPrevPlayTime keeps the full duration as the Lerp divisor while fPlayTime counts down.
		// With time 2, after 0.5 s the camera is a quarter of the way.
		fPrevPlayTime = fPlayTime	= time;
	}
	
	public override void OnUpdate()
	{
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera )
			return;
		
		// OnLateUpdate를 한번 건너뛰어 줘야해!!!
		// FSM이 실행되면 카메라 위치나 셋팅이 틀어진다구!!!
		if( !bFirstUpdate )
			return;

		if( fPlayTime >= 0.0f )
		{
			fPlayTime -= Time.deltaTime;
			
			float dstTime = fPrevPlayTime - fPlayTime;
			
			// The destination is recomputed each frame, so the end point follows the player while
			// the start stays fixed.
			dstPosition = targetObject.transform.position + vOffset;
			
			resultPosition 	= Vector3.Lerp( srcPosition, dstPosition, dstTime / fPrevPlayTime );
		}
		else 
		{
			base.Finish();
		}
	}
	
	public override void OnLateUpdate()
	{		
		if( InGameInitializer.Instance.PlayerActorInst.IsSkillCamera )
			return;
		
		
		// OnLateUpdate를 한번 건너뛰어 줘야해!!!
		// FSM이 실행되면 카메라 위치나 셋팅이 틀어진다구!!!
		if( !bFirstUpdate )
		{
			bFirstUpdate = true;
			return;
		}

		// 참조에 실패 했어!
		if( cameraObject == null )
			return;
		
		if( targetObject == null )
			return;

		Vector3 vOffset = targetObject.transform.position;
		// The camera looks at a point 0.8 units above the player's pivot.
		vOffset.y += 0.8f;
		
		cameraObject.transform.position = resultPosition;
		cameraObject.transform.LookAt(  vOffset, Vector3.up );
		
		// 어떤놈이 연기를 피우면...
		// 보스전 카메라 시점에서 카메라가 연기 속으로 들어가서,
		// 시점을 변경해 주지 않으면 연기를 통과해서 좌표 계산이 불가능하다.
		// moveCtrl.screenValueReset을 true로 강제해서 시점을 보정하자.
		if( moveCtrl ) 
		{
			moveCtrl.continuousCamera( cameraObject.transform.position, cameraObject.transform.rotation,
									   cameraObject.camera.fieldOfView, targetObject.transform.position );
			moveCtrl.screenValueReset = true;
		}
	}

	void DoSearchforCameraTarget()
	{
		// 타겟 참조
		if( null == targetObject )
		{
			targetObject 	= GameObject.FindGameObjectWithTag("Player");
			moveCtrl		= targetObject.GetComponentInChildren<PlayerMoveController>();
		}
		
		// 직접 참조 할 수 없으니 포인터를 찾아 준다
		if( null == cameraObject )
		{
			// Main Camera를 찾는듯...
			cameraObject	= GameObject.FindGameObjectWithTag("Caemra");
		}
	}
}
