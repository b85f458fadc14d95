/*
 * Coroutines that run an enemy's per-frame behaviour for hit conditions, death, dissolve,
 * retreating to a navmesh point, and the overlimit cancel visuals. Each is an iterator that yields
 * once per frame until its exit test passes, then hands control back through EndCondition,
 * ChangeState, startDissolve or DestroyOwner. They read and write shared class fields such as
 * eCondition, deathingStartTime, isDeathingFade, deathingFadeStartTime, startDissolveTime and
 * afterImageEffectModel, so those must be set before the matching coroutine is started.
 * ProcessDead runs a setup branch on its first frame and then switches to a fading branch through
 * isDeathingFade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class EnemyAIFSMGeneral : EnemyAIFSM
{
	private IEnumerator ProcessCondition()
	{
		float rigidYOffset = this.rigidYOffset;
		
		bool[] isPlaySoundArr = new bool[2] { false, false };
		float[] playTimeArr = new float[2] { 0f, 0f };
		
		// MAX_ stays as the type when eCondition has no mapped animation set; in that case, or
		// when no set or clip is found, the coroutine ends at once without calling EndCondition.
		EnemyBasicAnimationSetData.Type dataType = EnemyBasicAnimationSetData.Type.MAX_;
		
		// 애니메이션 설정.
		switch( eCondition )
		{
		// Stiff shares the KnockBack animation set here, but the loop below sends it to
		// ProcessDefaultCondition rather than ProcessKnockBack.
		case ECondition.Stiff:
		case ECondition.KnockBack:
		case ECondition.Stun:
		case ECondition.Fear:
			dataType = EnemyBasicAnimationSetData.Type.KnockBack;
			break;
			
		case ECondition.KnockDown:
			dataType = EnemyBasicAnimationSetData.Type.KnockDown;
			break;
			
		default: break;
		}
		
		EnemyBasicAnimationSetData animSetData = GetAnimSetData( dataType );
		if( animSetData != null )
		{
			AnimationClip clip = GetAnimationInAnimSet( dataType, animSetData, animConditionIdx );
			if( clip != null )
			{
				AnimationState state = anim[ clip.name ];
				for( int i=0; i<(int)EnemyBasicAnimationSetData.EffectType.MAX_; ++i )
				{
					isPlaySoundArr[i] = false;
					// Begin frames are counted at 30 frames per second, so beginFrame 15 becomes a
					// play time of 0.5 seconds; the sound flags are cleared so each effect can
					// fire once.
					playTimeArr[i] = animSetData.beginFrame[i] * ( 1f / 30f );
				}
				
				// The handler chosen by eCondition sets isFinish; until it does, the loop yields
				// one frame per pass.
				while( true )
				{
					bool isFinish = false;
					
					switch( eCondition )
					{
					case ECondition.KnockDown:
						ProcessKnockDown( playTimeArr, isPlaySoundArr, ref isFinish );
						break;
						
					case ECondition.KnockBack:
					case ECondition.Stun:
					case ECondition.Fear:
						ProcessKnockBack( animSetData, state, playTimeArr, isPlaySoundArr, ref isFinish );
						break;
						
					default:
						ProcessDefaultCondition( animSetData, state, playTimeArr, isPlaySoundArr, ref isFinish );
						break;
					}
					
					if( isFinish )
					{
						EndCondition();
						yield break;
					}
					else
					{
						// A hit taken while in a counter-attacked condition replays the condition
						// animation: during the Beginning stun step it also pushes the enemy with
						// force 2, otherwise it moves the step to StunIdle, and then
						// ClearAttackInfo is called.
						if( counterAttackedCondition )
						{
							if( playerSkillInfo != null || playerComboInfo != null || allianceSkillInfo != null )
							{
								PlayConditionAnim();
								
								if( counterAttackedStunStep == CounterAttackedStunStep.Beginning )
									ApplyConditionForce( 2f );
								else
									counterAttackedStunStep = CounterAttackedStunStep.StunIdle;
								
								ClearAttackInfo();
							}
						}
						yield return 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The slow-motion coroutine runs on GameClient rather than on this enemy, so the time-scale
	/// reset is not lost if this object is destroyed or disabled while slowed.
	/// </summary>
	private IEnumerator ShowOverlimitUseEffect()
	{
		ShowCancelEffect();
		StartCoroutine( ShowAfterImageClone() );
		GameClient.Instance.StartCoroutine( ShowSlowMotionTimeScale() );
		if( null != PlayDelayedSkillEffCorPtr )
			StopCoroutine( PlayDelayedSkillEffCorPtr );
		yield return 0;
	}
	
	/// <summary>
	/// Builds a glowing copy of the actor's model with its weapon objects removed, and fades its
	/// _DissolveAmt from 1 toward 0 over afterImageDisappearTime before destroying it. Nothing
	/// happens if the object has no Actor.
	/// </summary>
	private IEnumerator ShowAfterImageClone()
	{
		Actor m_Actor = this.gameObject.GetComponent< Actor >();
		if( m_Actor != null )
		{
			float fStartTime = Time.time;
			float fDurationTime = EnemyManager.Instance.afterImageDisappearTime;
			
			Material material = AssetBundleManager.Instance.GetInGameMaterial( "a_cmn_char_base_glow" );
			
			// A previous after-image still alive is destroyed first, so at most one clone is held
			// in afterImageEffectModel.
			if( null != afterImageEffectModel)
			{
				Object.Destroy(afterImageEffectModel);
				afterImageEffectModel = null;
			}
			
			// 복사모델 생성.
			afterImageEffectModel = m_Actor.GetClonedModel();
			GameObject gunObj = null;
			
			// Finds a child with the given name into gunObj, then detaches it before destroying
			// it; Destroy is deferred to the end of the frame, and detaching keeps its renderers
			// out of the GetComponentsInChildren call below.
			System.Action<GameObject, string> RemoveChildActorActionAbove = (root, name) => {
				Util.ObjectFunc.FindInChildren( root, (obj) => 
				                               {
					if( obj.name == name )
						return true;
					return false;
				}, ref gunObj );
				
				if( gunObj != null )
				{
					gunObj.transform.parent = null;
					Object.Destroy( gunObj );
					gunObj = null;
				}
			};
			
			RemoveChildActorActionAbove( afterImageEffectModel, "Substance_weapon01" );
			RemoveChildActorActionAbove( afterImageEffectModel, "Substance_weapon02" );
			
			Renderer[] rendererArr = afterImageEffectModel.GetComponentsInChildren<Renderer>();
			for( int i = 0; i < rendererArr.Length; ++i )
			{
				Renderer renderer = rendererArr[i];
				renderer.material = material;
			}
			
			while( true )
			{
				if( (Time.time - fStartTime) > fDurationTime ) break;
				// Example: with a 0.5 second duration, 0.2 seconds in gives (0.5 - 0.2) / 0.5 =
				// 0.6.
				float fDissolveValue = ( fDurationTime - ( Time.time - fStartTime ) ) / fDurationTime;
				
				for( int i = 0; i < rendererArr.Length; ++i )
				{
					Renderer renderer = rendererArr[i];
					if( null == renderer ) continue;
					renderer.material.SetFloat("_DissolveAmt", fDissolveValue);
				}
				
				yield return null;
			}
			Object.Destroy( afterImageEffectModel );
		}
	}
	
	/// <summary>
	/// Slows global time for slowMotionDuration, then sets the scale to 1 rather than to its
	/// earlier value.
	/// </summary>
	private IEnumerator ShowSlowMotionTimeScale()
	{
		// 시간 느리게 하기.
		Time.timeScale = EnemyManager.Instance.slowMotionScale;
		// WaitForSeconds counts scaled time, so with a scale of 0.2 and a duration of 0.3 the real
		// wait is about 1.5 seconds.
		yield return new WaitForSeconds( EnemyManager.Instance.slowMotionDuration );
		// 시간 돌리기.
		Time.timeScale = 1.0f;
	}
	
	private IEnumerator ProcessDead()
	{
		// An enemy with no death animation skips the sequence: bosses dissolve and others are
		// destroyed at once.
		if( enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation.Length <= 0 )
		{
			if( enemyActor.IsBossAI )
				startDissolve();
			else DestroyOwner();
			yield break;
		}
		
		CapsuleCollider modelCollider = enemyActor.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().Model.GetComponent<CapsuleCollider>();
		if( null != modelCollider )
			modelCollider.enabled = false;
		
		bool[] isPlaySoundArr = new bool[(int)EnemyBasicAnimationSetData.EffectType.MAX_];
		float[] playTimeArr = new float[(int)EnemyBasicAnimationSetData.EffectType.MAX_];
		EnemyBasicAnimationSetData animSetData = new EnemyBasicAnimationSetData();
		AnimationState state = new AnimationState();
		
		// Only the non-ragdoll path loads the real death animation set and the state of the clip
		// at deathingAnimIdx.
		if( enemyActor.MineProperty.AISet.NotRagdoll )
		{
			isPlaySoundArr = new bool[2];
			playTimeArr = new float[2];
			animSetData = GetCurrentAnimSetData( EnemyBasicAnimationSetData.Type.Death );
			state = enemyActor.MineProperty.Anim[animSetData.animation[deathingAnimIdx].name];
		}
		
		float changeValue = 0;
		int index = 0;
		bool isDrop = false;
		
		while( true )
		{
			if ( enemyActor.MineProperty.AISet.NotRagdoll )
			{
				// Non-ragdoll death waits for the death clip to finish; in the PvP modes the
				// coroutine then ends without destroying, otherwise it waits kDeathFadingTime more
				// and breaks out to the dissolve or destroy at the end.
				if (Time.time - deathingStartTime > enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx].length)
				{
					if (GlobalVar.GameMode == EGameMode.E_GM_PVP_1vs1 || GlobalVar.GameMode == EGameMode.E_GM_PVP_3vs3 || GlobalVar.GameMode == EGameMode.E_GM_PVP_Friendly)
						yield break;
					else
						yield return new WaitForSeconds( kDeathFadingTime );
					
					break;
				}
			}
			else if ( isDeathingFade )
			{
				// With a ragdoll, deltaTime is summed until kDeathFadingTime; bosses of the Boss
				// AI type also hide their HP bar before the dissolve or destroy.
				if ( enemyActor.RagdollObj != null )
				{
					changeValue += Time.deltaTime;
					if ( changeValue >= kDeathFadingTime )
					{
						if ( enemyActor.RagdollObj != null )
						{
							if (enemyActor.MineProperty.AISet.AIFSMType == EnemyAISet.AIType.Boss) enemyActor.BossHP.SetActive(false);
							if( enemyActor.IsBossAI || GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE )
								startDissolve();
							else DestroyOwner();
						}
						else if( enemyActor.IsBossAI )
							startDissolve();
						else DestroyOwner();
						
						yield break;
					}
				}
				else if ( isDeathingFade )
				{
					// Without a ragdoll, alpha is 1 minus the exponential ease-in of the elapsed
					// fraction, so at half of kDeathFadingTime the curve is given 0.5.
					changeValue = Time.time - deathingFadeStartTime;
					if ( changeValue > kDeathFadingTime )
					{
						if( enemyActor.IsBossAI || GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE )
							startDissolve();
						else DestroyOwner();
						
						yield break;
					}
					else
					{
						float tmp = ( changeValue / kDeathFadingTime );
						float val = ( 1.0f - Easing.Exponential.easeIn( tmp ) );
						fadingRecur.Alpha = val;
					}
				}
				else if ( Time.time - deathingStartTime > enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathingAnimIdx].length )
				{
					fadingRecur.PrepareForFading();	
					isDeathingFade = true;
					deathingFadeStartTime = Time.time;
				}
				
				// Continue skips the shared yield at the end of the loop, so only one frame passes
				// per pass.
				yield return 0;
				continue;
			}
			else
			{
				// First frame of a ragdoll death: pieces whose names contain "Substance" and the
				// live model are destroyed, the ragdoll is shown, and its sound and PlayMaker
				// "to_RegdollDeath" event are fired. This branch starts no item drop.
				if ( enemyActor.RagdollObj != null )
				{
					if ( !isDrop )
					{
						Transform[] ts = enemyActor.ModelPref.transform.parent.GetComponentsInChildren<Transform>();
						
						foreach( Transform t in ts )
						{
							if ( t.name.Contains("Substance") )
								Object.Destroy( t.gameObject );
						}
						
						Object.Destroy( enemyActor.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().Model );
						
						enemyActor.RagdollObj.SetActive( true );
						
						RegdollRandomSound ragdollRandomSound = (RegdollRandomSound)enemyActor.RagdollObj.GetComponent<RegdollRandomSound>();
						if( (bool)ragdollRandomSound )
							ragdollRandomSound.OutputRagdollRandomSound();
						
						GameObject obj = enemyActor.RagdollObj;
						PlayMakerFSM ragdollFSM = enemyActor.RagdollObj.GetComponent<PlayMakerFSM>();
						if( (bool)ragdollFSM )
							ragdollFSM.SendEvent( "to_RegdollDeath" );

						isDrop = true;
					}
					
					isDeathingFade = true;
					deathingFadeStartTime = Time.time;
				}
				else if ( enemyActor.ModelPref.transform.parent.GetComponentInChildren<Rigidbody>() != null )
				{
					if ( !isDrop )
					{
						if (GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1 && GlobalVar.GameMode != EGameMode.E_GM_PVP_3vs3 && GlobalVar.GameMode != EGameMode.E_GM_PVP_Friendly)
							StartCoroutine( CoDropItem(enemyActor.MineProperty.AISet.dropTime, this.transform) );
						isDrop = true;
					}
					
					Rigidbody[] rbs = enemyActor.ModelPref.transform.parent.GetComponentsInChildren<Rigidbody>();
					for (int i = 0; i < rbs.Length; ++i)
						 rbs[i].WakeUp();
					
					isDeathingFade = true;
					deathingFadeStartTime = Time.time;
				}
				else
				{
					// Plain models drop their item, fire any death effect whose start time has
					// been reached, and prepare the fade.
					if ( !isDrop )
					{
						if (GlobalVar.GameMode != EGameMode.E_GM_PVP_1vs1 && GlobalVar.GameMode != EGameMode.E_GM_PVP_3vs3 && GlobalVar.GameMode != EGameMode.E_GM_PVP_Friendly)
							StartCoroutine( CoDropItem(enemyActor.MineProperty.AISet.dropTime, this.transform) );
						
						isDrop = true;
					}
					
					for( int i=0; i<(int)EnemyBasicAnimationSetData.EffectType.MAX_; ++i )
					{
						// 못뽑은 상태.
						if( isPlaySoundArr[i] == false )
						{
							if( state.time >= playTimeArr[i])
							{
								enemyActor.PlayEffOneShot( animSetData, i );
								isPlaySoundArr[i] = true;
							}
						}
					}
					
					fadingRecur.PrepareForFading();	
					isDeathingFade = true;
					deathingFadeStartTime = Time.time;
				}
				
				index++;
			}
			
			yield return 0;
		}
		
		// Reached only through the break in the non-ragdoll branch, after the extra fading wait.
		if( enemyActor.IsBossAI || GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE )
			startDissolve();
		else DestroyOwner();
	}
	
	/// <summary>
	/// Raises _AmountCtrl from 0 toward 1 on each mesh or skinned renderer; with
	/// changeDissolvetTime 2, half a second in writes 0.25. sharedMaterial is used, so every object
	/// using that material sees the change.
	/// </summary>
	private IEnumerator ProcessDissolve()
	{
		while( Time.time - startDissolveTime < changeDissolvetTime )
		{
			float elapsedTime = Time.time - startDissolveTime;
			Renderer[] renderers = skinned_MeshRenderersSet;
			for( int i = 0; i < renderers.Length; ++i )
			{
				Renderer renderer = renderers[i];
				if( (renderer as MeshRenderer) == null && (renderer as SkinnedMeshRenderer) == null ) continue;
				renderer.sharedMaterial.SetFloat( "_AmountCtrl", elapsedTime / changeDissolvetTime );
			}
			
			yield return 0;
		}
		
		DestroyOwner();
	}
	
	// Process functions.
	private IEnumerator ProcessChasing()
	{
		// Run effect times are begin frames converted at 30 frames per second, as in
		// ProcessCondition.
		EnemyBasicAnimationSetData runAnimSetData = enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Run];
		float[] playTimeArr = new float[2] { runAnimSetData.beginFrame[0] * ( 1f / 30f ), runAnimSetData.beginFrame[1] * ( 1f / 30f ) };
		AnimationState runState = anim[runAnimSetData.animation[chaseAnimationIdx].name];
		
		EnemySkillInfoSData skillSData = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[enemyActor.MineProperty.CurSkillID];
		
		// 현재 적을 쫓아갈 목표.
		Vector3 newActorVec = Vector3.zero;
		Vector3 newPoint = Vector3.zero;
		float fEscapeDist = 0.0f;
		
		// The target is the player when isFightPriorirtyPlayer is set, otherwise
		// currentTargetActor, falling back to the player.
		if( aiSet.isFightPriorirtyPlayer )
		{
			// The vector points from the target to this enemy, so the destination lies away from
			// the target.
			newActorVec = (enemyActor.transform.position - playerActor.transform.position).normalized;
			newPoint = playerActor.transform.position;
		}
		else if( null != currentTargetActor )
		{
			newActorVec = Vector3.Normalize(enemyActor.transform.position - currentTargetActor.transform.position);
			newPoint = currentTargetActor.transform.position;
		}
		else
		{
			newActorVec = Vector3.Normalize(enemyActor.transform.position - playerActor.transform.position);
			newPoint = playerActor.transform.position;
		}

		// y is cleared after normalizing, so a height difference shortens the step; enemy at the
		// origin, target at (3,0,4), escape distance 5 gives (-3,0,-4).
		newActorVec.y = 0f;
		fEscapeDist = this.aiProbSet.EscapeDistance;
		Vector3 normalizeVec = newActorVec;
		normalizeVec.y = 0f;
		
		Vector3 vPos = (normalizeVec * fEscapeDist) + enemyActor.transform.position;
		
		NavMeshHit hit;
		// The point is snapped to the navmesh within 5 units; if none is found, Chasing is entered
		// again.
		if(!NavMesh.SamplePosition( vPos, out hit, 5f, -1))
		{
			ChangeState( FSMState.Chasing );
			yield break;
		}
		
		newPoint = hit.position;
		
		// 목적지로 이동한다.
		if( !navMeshAgent.pathPending )
		{
			if(newPoint.x != System.Single.PositiveInfinity)
				navMeshAgent.destination = newPoint;
		}
		
		float fWatingTime = 0.0f;
		bool bSetEscapeAnim = false;
		
		// process.
		while( true )
		{
			// Within 0.5 units of the destination, an idle animation is picked once, the enemy
			// faces the player, and after 0.5 seconds of accumulated waiting Chasing is entered
			// again.
			if( (enemyActor.transform.position - navMeshAgent.destination).magnitude <= 0.5f )
			{
				if( bSetEscapeAnim == false )
				{
					bSetEscapeAnim = true;
					int escapeAnimIdx = -1;
					string escapeAnimName = ChangeAnimRandomArray( 0.0f, enemyActor.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation, out escapeAnimIdx, true );
				}
				
				Vector3 v = playerActor.transform.position - enemyActor.transform.position;
				v.Normalize();
				
				// 내가 쫓고 있는 방향 바라보기.
				v.y = 0f;
				enemyActor.transform.forward = v.normalized;
				
				fWatingTime += Time.deltaTime;
				if( fWatingTime >= 0.5f )
				{
					ChangeState( FSMState.Chasing );
					yield break;
				}
			}
			else
			{
				navMeshAgent.Resume();
			}
			
			// 움직임에 관한 진동 처리 부분.
			for( int i=0; i<enemyActor.MineProperty.SkillInfoSet.SkillInfoData.Length; ++i )
			{
				if( ECondition.Move == enemyActor.MineProperty.SkillInfoSet.SkillInfoData[i].Conditions )	MoveVibration();
			}
			
			// 플레이어가 죽는 경우 및 컷씬 발생시 대기 상태로 변경.
			if( playerActor.IsDead || InGameInitializer.Instance.PlayerActorInst.IsCinematic )
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			else enemyActor.FireEffSyncAnim(ref runAnimSetData, ref runState, ref chaseEffElapsed, ref chaseEffFired, ref playTimeArr);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Waits one frame and ends without changing state.
	/// </summary>
	private IEnumerator ProcessFleeing()
	{
		yield return 0;
	}
}
