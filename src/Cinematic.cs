/*
 * A PlayMaker action that stages a cinematic camera move. On entry it passes slow-motion settings
 * to InGamePause. In the 3vs3, friendly PvP and uncleared boss raid modes it hands the zoom to
 * InGameInitializer and finishes at once. Otherwise it finds the player and main camera and builds
 * an offset, vOffset, from the zoom type, a boss-camera ratio kept in InGameData and
 * localPosition. It then either snaps the camera to the target or records start and end positions,
 * field of view and duration.
 */
using UnityEngine;

using HutongGames.PlayMaker;

[ActionCategory("Raven Camera")]
public class Cinematic : InGameCamera
{
	public enum ZoomType
	{
		ZOOM_IN,
		ZOOM_OUT,
		RESULT_ZOOM,
		TRIGGER_ZOOM_ON,
		TRIGGER_ZOOM_OFF
	}

	[RequiredField]
	public float targetFov;
	public float time;

	[ActionSection("")]
	public ZoomType zoomType = ZoomType.ZOOM_IN;
	public Vector3 localPosition;
	public float localRatio;
	public bool goManual = false;

	[ActionSection("Cinematic Control")]
	public float timeScale;
	public float waitForSecond;
	public PlayerStateFSMGeneral.FSMState finishedPlayerMotion;

	public override void Reset()
	{
		cameraObject = null;
		targetObject = null;
		targetFov = 35f;
		time = 1f;

		localPosition = Vector3.zero;
		localRatio	= 1f;
		timeScale = 0.1f;
		waitForSecond = 3.0f;
		finishedPlayerMotion = PlayerStateFSMGeneral.FSMState.Condition;
		vOffset = Vector3.zero;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		// In guild war the pause settings are left as they were.
		if( GlobalVar.GameMode != EGameMode.E_GM_GUILD_WAR )
		{
			InGamePause.Instance.timeScale = timeScale;
			InGamePause.Instance.waitForSeconds = waitForSecond;
			InGamePause.Instance.finishedPlayerMotion = finishedPlayerMotion;
		}
		
		if( GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 )
		{
			InGameInitializer.Instance.SetZoomCamera( GlobalVar.zoomSpeed_pvp3vs3 );		
			Finish(); // 신 끄기
			return;
		}
		
		if( GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly )
		{
			InGameInitializer.Instance.SetZoomCamera( GlobalVar.zoomSpeed_pvpfriendly );			
			Finish(); // 신 끄기
			return;
		}
		
		// Once the boss raid stage is cleared this check no longer applies, and the action falls
		// through to the cinematic path below.
		if( GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID &&
			InGamePause.Instance.IsStageClear == false)
		{
			InGameInitializer.Instance.SetZoomCamera( GlobalVar.zoomSpeed_bossraid );
			Finish(); // 신 끄기
			return;
		}
				
		DoSearchCameraTarget();
		// manualOffset restarts from the original value on each entry, so ratios from earlier
		// entries do not compound.
		manualOffset = InGameInitializer.Instance.OriginManualOffset;
		
		if( (zoomType == ZoomType.TRIGGER_ZOOM_ON) || (zoomType == ZoomType.TRIGGER_ZOOM_OFF) )
		{
			InGameData.BossCamera = true;
			// The stored ratio makes later non-trigger zooms scale manualOffset by the same
			// amount.
			InGameData.BossCameraRatio = localRatio;
			
			manualOffset *= localRatio;
			
			if( zoomType == ZoomType.TRIGGER_ZOOM_OFF )
			{
				// ZOOM_OFF clears the flag and restores the unscaled offset, so this scaled value
				// is dropped.
				InGameData.BossCamera = false;
				manualOffset = InGameInitializer.Instance.OriginManualOffset;
			}

			PlayMakerFSM fsm = InGameInitializer.Instance.GetComponent<PlayMakerFSM>();
			if(fsm)
			{
				// These checks are not exclusive, so the last match wins: a state named with both
				// "Battle" and "Result" gets the full offset. If none match, vOffset keeps its
				// previous value.
				if(fsm.ActiveStateName.Contains("Battle"))
				{
					vOffset = manualOffset * 0.75f;
				}
				if(fsm.ActiveStateName.Contains("Result"))
				{
					vOffset = manualOffset;
				}
				if(fsm.ActiveStateName.Contains("Pause"))
				{
					vOffset = manualOffset * 0.75f;
				}
			}
		}
		else
		{
			if( InGameData.BossCamera )
			{
				manualOffset *= InGameData.BossCameraRatio;
			}
			
			//zoomtype에 따라서 돈다.
			switch( zoomType )
			{
			// ZOOM_IN leaves vOffset as it is, which is zero after Reset.
			case ZoomType.ZOOM_IN:
				break;
			case ZoomType.ZOOM_OUT:
				vOffset = manualOffset;
				break;
			case ZoomType.RESULT_ZOOM:
				vOffset = manualOffset * 0.4f;
				break;
			}
			//local ratio가 기본 1f가 아니면. ratio를 곱해줌.
			if( localRatio != 1f )
			{
				vOffset = manualOffset * localRatio;
			}
		}
		
		//local position vector가 0,0,0이 아니면. vector를 더해줌.
		if( Vector3.zero != localPosition )
		{
			vOffset += localPosition;
		}
		
		// The manual path places the camera at manualOffset and ignores vOffset and localPosition.
		if( goManual == true)
		{
			cameraObject.transform.position = targetObject.transform.position + manualOffset;
			Finish();
			return;
		}
		
		// Without a camera, srcPosition and fromFov keep their earlier values.
		if( cameraObject != null )
		{
			srcPosition = cameraObject.transform.position;
			fromFov	 = cameraObject.camera.fov;
		}
		
		dstPosition = targetObject.transform.position + vOffset;
		toFov = targetFov;	
		bChangeFov = false;
		// Differences under 0.1 are ignored, so going from 35 to 35.05 leaves bChangeFov false.
		if( 0.1f <= Mathf.Abs( toFov - fromFov ) )
		{
			bChangeFov = true;
		}
		
		fPrevPlayTime = fPlayTime = time;
	}

	public override void OnUpdate()
	{
		// self weak ref
		if( null == InGameInitializer.Instance ) { return; }
		if( null == InGameInitializer.Instance.PlayerActorInst ) { return; }
		
		// for no stall, delete first frame
		if( !bFirstUpdate ) { return; }
	}

	public override void OnLateUpdate()
	{
		// self weak ref
		if( null == InGameInitializer.Instance ) { return; }
		if( null == InGameInitializer.Instance.PlayerActorInst ) { return; }

		// The first late update only sets the flag, and OnUpdate returns early until it is set.
		if( !bFirstUpdate )
		{
			bFirstUpdate = true;
			return;
		}

		if( cameraObject == null ) { return; }
		if( targetObject == null ) { return; }
	}
	
	void DoSearchCameraTarget()
	{
		// 카메라와 타겟(플레이어) 검색
		if( null == targetObject )
		{
			if( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR )
			{
				// else case 로 작동하면 타겟 검색 오류를 남 별도 처리.
				targetObject = new GameObject();
				targetObject.transform.position = Vector3.zero;
			}
			else
			{
				// This requires an object tagged "Player" to exist.
				targetObject = GameObject.FindGameObjectWithTag("Player");
				moveCtrl = targetObject.GetComponentInChildren<PlayerMoveController>();	
			}
		}
		
		if( null == cameraObject ) 
		{ 
			cameraObject = GameObject.FindGameObjectWithTag("MainCamera"); 
		}
	}
}
