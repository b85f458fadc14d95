/*
 * Holds the enums that name camera, status-effect, condition and FSM states, and the per-frame
 * coroutine bodies for the Victory, Revival, Start_Motion, Walk, Run and Summon motion states.
 * Each motion coroutine first fetches its animation set, effect sync times and AnimationState
 * through GetAnimSetData, then drives timed effects through FireEffSyncAnim using that state's own
 * elapsed and fired fields. Revival and Start_Motion hand off to AutoMove or Idle once their clip
 * stops, depending on InGameData.AutoPlay. Victory and Walk never exit on their own, and Run stops
 * as soon as a skill or combo id is set.
 */
using System.Collections.Generic;

using System.Collections;
using UnityEngine;

//GeneralData
public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	#region CAM SISTEM
	
	public enum CAMState
	{
		ZOOM_OUT	= 0,
		ZOOM_IN,
		
		/// <summary>
		/// MAX_ takes the next value after the real entries, so it equals their count, 2.
		/// </summary>
		MAX_,
	}
		
	#endregion
	
	
	/// <summary>
	/// 상태 이상 타입 관련
	/// </summary>

	private enum CCTYPE // 전투 캐릭터 상태 이상
	{
		None = 0,			// NONE
		Stunn,			// 기절
		Fear,			// 공포
		
		MAX,
	}
	
	/// <summary>
	/// 상태이상 우선순위
	/// 공중타격 > 넉다운 > 넉백 > 경직
	/// </summary>
	public enum ConditionPriority :  int
	{
		/// <summary>
		/// Values rise in declaration order, so a lower number means a higher priority: BlowUp (0)
		/// ranks above Stiff (3).
		/// </summary>
		BlowUp = 0,		// 공중타격, 
		KnockDown,		// 넉다운
		KnockBack,		// 넉백
		Stiff,			// 경직

	}	
	
	
	/// <summary>
	/// Values are positional from 0, so inserting an entry shifts the number of every later state
	/// and moves MAX_.
	/// </summary>
	public enum FSMState : int
	{
		None 			= 0,
		
		Idle,
		Walk,
		Run,
		Dash,			// dash
		
		AutoMove,
		AutoRotate,		// Auto 상태에서 회전
		AttackIdle,		
		
		Attacking,
		Condition,		
		CloudControlled,
		Deathing,
		Revival,		
		Passive,
		PvCondition,
		Summon,
		Ready,//입장준비
		ForcedMove,		//강제이동
		Cinematic,
		Victory,
		Defeat,
		MoveTo,
		MoveRelay,
		StartMotion,
		Passive_End,	// 패시브 종료
		
		MAX_,
	}	
	
	
	public struct ArmorSetPair
	{
		public int _id ;
		public int _count ;
	}	
	
	
	
	IEnumerator Victory()
	{
		PlayerBasicAnimationSetData setData;
		AnimationState animState;		
		float[] effSyncTime;	
		
		GetAnimSetData( PlayerBasicAnimationSetData.Type.Victory, Property.animVictory.name, out setData,out effSyncTime, out  animState );	
		
		// Called once before the loop; inside the loop only the first two effects are fired again,
		// and only when the victory sound plays.
		FireEffSyncAnim( ref setData, ref animState, ref victoryEffElapsed, ref victoryEffFired, ref effSyncTime );
			
		bool isPlaySoundWithAnim = false;
		if (owner.IsEnableSound())
		{
			// 길드전 상황에서 길드원인 경우에는 isPlaySoundWithAnim을 true로 변경시킨다.
			if (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR)
			{
				// In guild war only active members play the sound; the user-player branch below is
				// not reached in that mode.
				if (true == active_guildmember)	// 이 길드전에서 활약한 사람만이 승리음을 플레이한다.
				{
					isPlaySoundWithAnim = true;
				}
			}
			else if (owner.IsUserPlayer)
			{
			isPlaySoundWithAnim = true;
			}
		}
		
		if(isPlaySoundWithAnim)
		{
			StartCoroutine( StartResult_Sound( animState ) );
		}
		
		while (true)
		{
			if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
			{
				// 보스레이드일 경우 카메라의 정면을 바라봄.
				Vector3 tDir = InGameInitializer.Instance.MainCamera.transform.forward;
				tDir.y = 0.0f;
				// Y is zeroed so the character stays upright, and the negated camera forward turns
				// it to face the camera.
				owner.transform.forward = - tDir;
			}

			if (isPlaySoundWithAnim)
			{
				// Reads indexes 0 and 1, so effSyncTime and victoryEffFired need at least two
				// entries.
				for(int i = 0; i < 2; ++i)	
				{
					if(!victoryEffFired[i])
					{
						if(animState.time >= effSyncTime[i])	
						{
							owner.PlayEffOneShot( setData, i );
							victoryEffFired[i] = true;
						}
					}
						
				}
			}
			
			yield return null;
		}
	}
	
	
	IEnumerator Revival()
	{
		PlayerBasicAnimationSetData setData;
		AnimationState animState;	
		float[] effSyncTime;
		
		GetAnimSetData( PlayerBasicAnimationSetData.Type.Revive, Property.animRevive.name, out setData, out effSyncTime, out  animState );
		
		FireEffSyncAnim( ref setData, ref animState, ref reviveEffElapsed, ref reviveEffFired, ref effSyncTime );
		
		bool isPlaySoundWithAnim = false;
		
		// Both checks must pass: sound is enabled and the owner is the user player.
		if (owner.IsEnableSound())
			if(owner.IsUserPlayer)
		{
			isPlaySoundWithAnim = true;
		}
		
		if(isPlaySoundWithAnim)
		{
			StartCoroutine( StartResult_Sound( animState ) );
		}
		
		bool isChanged = false;
		while(!isChanged)
		{
			if(!Property.anim.IsPlaying(Property.animRevive.name))
			{
				isChanged = true;
				if (InGameData.AutoPlay)
				    ChangeState( FSMState.AutoMove );
				else
					ChangeState( FSMState.Idle );
			}
			yield return 0;					
		}
	}
	
	IEnumerator Start_Motion()
	{
		PlayerBasicAnimationSetData setData;
		AnimationState animState;	
		float[] effSyncTime;
		
		GetAnimSetData( PlayerBasicAnimationSetData.Type.Start_Motion, Property.animStartMotion.name, out setData,out effSyncTime, out  animState );
		
		while (InGameData.bInGameEnter) {
			
			// Leaving on a cinematic makes no state change, so the cinematic flow decides the next
			// state.
			if (owner.IsCinematic)
				break;
				if(!Property.anim.IsPlaying(Property.animStartMotion.name))
			{
					if (InGameData.AutoPlay && InGameData.bInGameEnter)
					    ChangeState( FSMState.AutoMove );
					else
						ChangeState( FSMState.Idle );
			    break;
			}

			// Effects are skipped while the start clip has no AnimationState.
			if (animState != null)
			{
				FireEffSyncAnim( ref setData, ref animState, ref startMotionEffElapsed, ref startMotionEffFired, ref effSyncTime );
			}			
			
			yield return null;		
		}
	}
	
	IEnumerator Walk()
	{
		PlayerBasicAnimationSetData setData;
		AnimationState animState;		
		float[] effSyncTime;	
		
		GetAnimSetData( PlayerBasicAnimationSetData.Type.Walk, Property.animWalk.name, out setData,out effSyncTime, out  animState );
		
		if(null == TargetAgent)
		{
			FindTarget();
		}
		
		while (true)
		{
			// Speed is 2×revSpeed−0.5, clamped to [0.5, animWalkSpeed]; revSpeed 0.5 gives 0.5,
			// and revSpeed 1.0 gives 1.5 unless animWalkSpeed is lower.
			animState.speed = Mathf.Clamp(0.5f+(revSpeed-0.5f)/0.5f, 0.5f, animWalkSpeed); // 서버에서 돈다고 생각했던, 지속시간으로 하려면 이 값 다 지워야함.		
			
			
			FireEffSyncAnim( ref setData, ref animState, ref walkEffElapsed, ref walkEffFired, ref effSyncTime );
			
			yield return 0;
		}
	}
	
	
	IEnumerator Run()
	{
		PlayerBasicAnimationSetData setData;
		AnimationState animState;		
		float[] effSyncTime;	
		
		GetAnimSetData( PlayerBasicAnimationSetData.Type.Run, Property.animRun.name, out setData,out effSyncTime, out  animState );
		
		if(null == TargetAgent)
		{
			FindTarget();
		}
		
		// Exits with no state change as soon as CurSkillID or curComboID differs from -1.
		while(Property.CurSkillID == -1 && Property.curComboID == -1 )
		{			
			// Uses the same formula and animWalkSpeed cap as Walk.
			animState.speed = Mathf.Clamp(0.5f+(revSpeed-0.5f)/0.5f, 0.5f, animWalkSpeed); // 서버에서 돈다고 생각했던, 지속시간으로 하려면 이 값 다 지워야함.		
		
		
		FireEffSyncAnim( ref setData, ref animState, ref runEffElapsed, ref runEffFired, ref effSyncTime );
			
		    yield return 0;
		}
	}
	
	IEnumerator Summon()
	{
		// Ends on its first step, so the Summon state runs no per-frame work.
		yield break;				
	}
}
