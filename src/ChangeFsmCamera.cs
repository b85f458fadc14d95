using UnityEngine;

using HutongGames.PlayMaker;

/// <summary>
/// A one-shot action that selects a zoom camera by name, may start the rare-boss tutorial, and
/// finishes within OnEnter.
/// </summary>
[ActionCategory("Raven Camera")]
public class ChangeFsmCamera : FsmStateAction
{
	public enum FsmAutoCamera		// 최종 카메라 타입
	{
		ZOOM_IN = 0,		// 보스 앞모습 
		ZOOM_OUT,			// 보스 뒷모습
		BOSS_ZOOM,			// 보스 주변 zoom In, Appear로 이동
		BOSS_APPEAR,		// 보스 특정 위치 zoom In, combat로 이동
		BOSS_COMBAT,		// 보스전용 뷰모습
	}
	
	public FsmAutoCamera fsmAutoCamera = FsmAutoCamera.ZOOM_OUT;
	
	public override void Reset()
	{
	}
	
	public override void OnEnter()
	{
		InGameInitializer.Instance.SetZoomCamera( FsmAutoCameraToString( fsmAutoCamera ) );
		
		// 희귀 몬스터 출현 시 튜토리얼
		RareBossTutorialCheck();
		
		base.Finish();
	}
	
	public override void OnUpdate()
	{}
	
	public override void OnExit()
	{}
	
	/// <summary>
	/// The names must match those SetZoomCamera accepts. Unknown values fall back to
	/// "FSM_ZOOM_OUT".
	/// </summary>
	string FsmAutoCameraToString( FsmAutoCamera fsmAutoCamera )
	{
		switch( fsmAutoCamera )
		{
			case FsmAutoCamera.ZOOM_IN:		return "FSM_ZOOM_IN";
			case FsmAutoCamera.ZOOM_OUT:	return "FSM_ZOOM_OUT";
			case FsmAutoCamera.BOSS_ZOOM:	return "FSM_BOSS_ZOOM";
			case FsmAutoCamera.BOSS_APPEAR:	return "FSM_BOSS_APPEAR";
			case FsmAutoCamera.BOSS_COMBAT:	return "FSM_BOSS_COMBAT";
			default: return "FSM_ZOOM_OUT";
		}
	}
	
	// 희귀 몬스터 출현 시 튜토리얼
	void RareBossTutorialCheck()
	{
		// The tutorial starts only for BOSS_COMBAT, when it isn't completed, the boss type is
		// above normal, and "InGameSceneRoot" exists.
		if( fsmAutoCamera == FsmAutoCamera.BOSS_COMBAT )
		{
			// 잔해 보스전 진입 시 튜토리얼을 이미 했는지
			if( !TutorialManager.Instance.IsCompleteTutorial(200013) )
			{
				// 보스 타입으로 희귀 몬스터를 구별한다
				if( InGameData.currentBossType > GlobalVar.BossTypeNormal )
				{
					GameObject pRoot = GameObject.Find( "InGameSceneRoot" );
					if( null != pRoot )
					{
						// 게임 정지
						GlobalVar.isRareBossTutorialPlaying	= true;
						
						// UI를 보여주자
						UIManager.Instance.RareBossTutorial.Show(true);
						
						// UI위치
						UIManager.Instance.RareBossTutorial.obj.GetComponent<UIAnchor>().uiCamera
							= pRoot.transform.FindChild("InGameGUI").GetComponent<Camera>();
						
						// 컨트롤이 되게 InGameSceneRoot에 달자
						UIManager.Instance.RareBossTutorial.obj.transform.parent = pRoot.transform;
						// After reparenting, the local transform is reset so the tutorial sits at
						// the root's origin with unit scale.
						UIManager.Instance.RareBossTutorial.obj.transform.localPosition = Vector3.zero;
						UIManager.Instance.RareBossTutorial.obj.transform.localScale = Vector3.one;	//global scale 1
						
						// time
						// Time.deltaTime 이 0이 되어 버리면 Destroy가 실행되지 못하므로 0.00001로 강제
						Time.timeScale = 0.00001f;
					}
				}
			}
		}
	}
}
