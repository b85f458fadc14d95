/*
 * Skill choice, movement, dash, crowd-control, condition, death, revival, passive and idle
 * behaviour for the player state machine, with most states split into a Begin method, a Proc
 * coroutine and an End method. Begin resets per-state effect timers and flags, starts an animation
 * and sets up the NavMeshAgent or rigidbody. Proc yields once per frame until an exit condition is
 * met, and in some states it calls ChangeState itself. End mostly undoes what Begin changed.
 * Shared state includes Property.movement.PreventMoving, the runEff and defeatEff arrays, the
 * condition animation fields, the dash target name and InputDispatcher flags, so Begin must run
 * before its Proc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Util.TypeOperation;
using NS_PlayerActor;

public partial class PlayerStateFSMGeneral : PlayerStateFSM
{
	/// <summary>
	/// Picks a fresh random threshold between the first skill data's minimum and maximum range on
	/// every call, so the same distance can give different answers. Example: with min 2, max 4 and
	/// distance 3, the result is true only when the roll lands above 3. Null skill info or null
	/// first data gives false.
	/// </summary>
	protected bool IsInRange(PlayerSkillInfo skillInfo, float distance)
	{
		if ( null == skillInfo)
			return false;
		
		PlayerSkillInfoSData skillData = skillInfo.SkillInfoData[0];
		
		if ( null == skillData)
			return false;
		
		float skillRange = Random.Range (skillData.SkillRangeMin, skillData.SkillRangeMax);
		
		if (distance < skillRange)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Returns a random range between SkillRangeMin and SkillRangeMax of the first skill data, or 0
	/// when the info or that data is null, so each call can return a different value.
	/// </summary>
	protected float GetRange(PlayerSkillInfo skillInfo)
	{
		if ( null == skillInfo)
			return 0f;
		
		PlayerSkillInfoSData skillData = skillInfo.SkillInfoData[0];
		
		if ( null == skillData)
			return 0f;
		
		return Random.Range (skillData.SkillRangeMin, skillData.SkillRangeMax);
	}
	
	/// <summary>
	/// Builds the usable list from the four skill slots, then narrows it to the skills whose
	/// maximum range exceeds the distance to TargetAgent. If any skill is in range, one is picked
	/// at random and isAttacking becomes true. Otherwise a random usable skill is picked and a
	/// rolled range is stored so the caller can approach to it. Example: three skills usable with
	/// max ranges 2, 5 and 8 at distance 6 leaves only the 8 skill, so it is chosen.
	/// </summary>
	protected void SelectSkill(out bool isAttacking)
	{
		isAttacking = false;
		
		// The list is a reused field, so it must be cleared before each selection or skills from
		// the last call would remain.
		usableSkillList.Clear();
		
		if (null != Property.skill1Info)
		{
			if (IsUsable(Property.skill1Info))
			{
				usableSkillList.Add(Property.skill1Info);
			}
		}
		
		if (null != Property.skill2Info)
		{
			if (IsUsable(Property.skill2Info))
			{
				usableSkillList.Add(Property.skill2Info);
			}
		}
		
		if (null != Property.skill3Info)
		{
			if (IsUsable(Property.skill3Info))
			{
				usableSkillList.Add(Property.skill3Info);
			}
		}
		
		if (null != Property.skill4Info)
		{
			if (IsUsable(Property.skill4Info))
			{
				usableSkillList.Add(Property.skill4Info);
			}
		}
		
		// With no usable skill, selectSkillInfo keeps its previous value and isAttacking stays
		// false.
		if (usableSkillList.Count == 0)
		{
			return;
		}
		
		skillListInRange.Clear();
		
		// TargetAgent is dereferenced without a check, so this point needs a live target.
		Vector3 diff = this.TargetAgent.transform.position - owner.transform.position;
		float dist = diff.magnitude;
		
		for (int i=0; i<usableSkillList.Count; i++)
		{
			if (usableSkillList[i].SkillInfoData[0].SkillRangeMax > dist)
			{
				skillListInRange.Add(usableSkillList[i]);
			}
		}
		
		if (skillListInRange.Count != 0)
		{
			isAttacking = true;
			int randIndex = Random.Range(0, skillListInRange.Count);
			this.selectSkillInfo = skillListInRange[randIndex];
		}
		else
		{
			int randIndex = Random.Range(0, usableSkillList.Count);
			this.selectSkillInfo = usableSkillList[randIndex];
			this.selectSkillRange = GetRange(selectSkillInfo);
		}
	} // end SelectSkill()
	
	
	
	/// <summary>
	/// Resets both run effect slots, so no run effect fires until a real start time is stored, then
	/// starts the NavMeshAgent at walking speed.
	/// </summary>
	protected void InitializeMove()
	{
		if (null == this.runEffElapsed)
			this.runEffElapsed = new float[2];
		// float.MaxValue as the start time makes animElapsed minus start a huge negative number,
		// which fails any elapsed-time threshold check.
		for (int i=0; i<2; i++)
			this.runEffElapsed[i] = float.MaxValue;
		
		if (null == this.runEffFired)
			this.runEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.runEffFired[i] = false;
		
		navMeshAgent.enabled = true;
		
		// Resume is called after enabling in case the agent was left stopped by an earlier Stop
		// call.
		navMeshAgent.Resume();
		
		navMeshAgent.speed = Property.movement.walkingSpeed;
	}
	
	/// <summary>
	/// Clears the movement direction and the run effect slots. The arrays are created lazily here
	/// and in other Begin methods, so any of them can be first to run.
	/// </summary>
	protected virtual void AutoRotateBegin()
	{
		Property.movement.movementDirection = Vector3.zero;
		
		if (null == this.runEffElapsed)
			this.runEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.runEffElapsed[i] = float.MaxValue;
		
		if (null == this.runEffFired)
			this.runEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.runEffFired[i] = false;
	}
	
	/// <summary>
	/// Runs only while one of the side-run animations is playing and ends as soon as neither is
	/// current.
	/// </summary>
	IEnumerator AutoRotateProc()
	{
		while (true)
		{
			if (!Util.UtilAnim.IsSameCurrentAnim(Property.anim, Property.animRunLeft.name)
				&& !Util.UtilAnim.IsSameCurrentAnim(Property.anim, Property.animRunRight.name))
				yield break;
			
			// The movement direction is flattened to the ground plane before use, so vertical
			// input does not tilt the character.
			Vector3 direction = new Vector3(Property.movement.movementDirection.x, 0.0f, Property.movement.movementDirection.z).normalized;
			
			if (null != this.TargetAgent)
			{
				Vector3 desiredDirection = TargetAgent.transform.position - owner.transform.position;
				desiredDirection.y = 0.0f;
				desiredDirection.Normalize();
				
				// The sign of the cross product's y component tells which side of the target
				// direction the movement lies on. The character is then turned 90 degrees one way
				// or the other from the movement direction, and the zero case is treated like the
				// positive one.
				Vector3 cross = Vector3.Cross(desiredDirection, direction);
				
				if (0 < cross.y)
					owner.transform.forward = Quaternion.AngleAxis(-90f, new Vector3(0f, 1f, 0f)) * direction;
				else if (cross.y < 0)
					owner.transform.forward = Quaternion.AngleAxis(90f, new Vector3(0f, 1f, 0f)) * direction;
				else
					owner.transform.forward = Quaternion.AngleAxis(-90f, new Vector3(0f, 1f, 0f)) * direction;
			}
			
			// During side steps, the step effect fires once, when the time since its stored start
			// reaches runEffect1Time. The fired flag keeps it from spawning again every frame.
			if (Property.movement.band == CharacterMovement.eMoveBand.SideStep)
			{
				float elapsedRun = this.animElapsed - this.runEffElapsed[(int)PlayerActorProperty.RunEffectType.Step];
				if ( null != Property.e_runEffect1 && false == this.runEffFired[(int)PlayerActorProperty.RunEffectType.Step] && Property.runEffect1Time <= elapsedRun )
				{
					owner.SkillOrAttachEffect(Property.e_runEffect1, owner.gameObject, false, 0f, true);
					this.runEffFired[(int)PlayerActorProperty.RunEffectType.Step] = true;
				}
			} // end if
			
			yield return 0;
		} // end while
	} // end AutoRotateProc()
	
	private void AutoRotateEnd()
	{
		
	}
	
	
	
	
	
	
	// CloudControlled :시작
	private void CloudControlledBegin()
	{
		Property.movement.PreventMoving = true;
		owner.rigidbody.isKinematic = false;
		
		if (null != m_goCCEffect)
		{
			Destroy (m_goCCEffect);
			m_goCCEffect = null;
		}
		
		if (true == m_bIsEnemySkill)
		{
			if (null != enemySkillInfo.CCEffect)
			{
				m_goCCEffect = (GameObject)Instantiate(enemySkillInfo.CCEffect);
			}
		}
		else
		{
			if (null != playerskillInfo.CCEffect)
			{
				m_goCCEffect = (GameObject)Instantiate (playerskillInfo.CCEffect);
			}
		}
		
		if (m_goCCEffect)
		{
			// Searches the owner's hierarchy for the first transform whose name contains "head".
			// The effect is parented to the owner at that height plus one unit, with horizontal
			// offsets dropped so it sits straight above the owner's origin.
			Transform[] tf = owner.transform.GetComponentsInChildren<Transform>();
			
			foreach(Transform var in tf)
			{
				if (var.name.Contains("head"))
				{
					m_goCCEffect.transform.parent = owner.transform;
					Vector3 tfDiffPos = var.position - owner.transform.position;
					tfDiffPos.x = 0.0f;
					tfDiffPos.z = 0.0f;
					m_goCCEffect.transform.localPosition = tfDiffPos + new Vector3(0.0f, 1f, 0.0f);
					m_goCCEffect.transform.localRotation = Quaternion.identity;
					break;
				}
			} // end foreach
		} // end if
		
		// Type 1 just shows idle. Type 2 runs in a random direction and pushes the rigidbody that
		// way. Any other value does nothing extra.
		switch(m_nCloudControlType)
		{
		case 1:
			IdleBegin();
			break;
		
		case 2:
			bool hasKey = Property.anim.Play(Property.animRun.name);
			
			// Rotating by 30 to 330 degrees about the up axis keeps the new heading at least 30
			// degrees away from the current facing in either direction.
			m_vecFearForward = Quaternion.AngleAxis(Random.Range(30f, 330f), new Vector3(0, 1f, 0)) * owner.transform.forward;
			m_vecFearForward.y = 0.0f;
			m_vecFearForward.Normalize();
			
			owner.transform.forward = m_vecFearForward;
			
			m_fFearMoveSetTime = Time.time;
			// The first direction change is scheduled 0.5 to 1 second from now. Proc compares
			// against this on each frame.
			m_fFearMoveChangeInterval = GetFearChangeDirectionTime();
			rigidAwake = true;
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddForce(m_vecFearForward * 700f, ForceMode.Acceleration);
			break;
		} // end switch
	} // end CloudControlledBegin()
	
	private float GetFearChangeDirectionTime()
	{
		return Random.Range(0.5f, 1f);
	}
	
	IEnumerator CloudControlledProc()
	{
		while (true)
		{
			switch(m_nCloudControlType)
			{
			case 1:
				break;
			
			case 2:
				// Once the interval has passed, type 2 picks a new random heading, zeroes velocity
				// so the old push does not add to the new one, applies an impulse, and rolls the
				// next interval. Example: set at time 10.0 with interval 0.7, the change happens
				// on the first frame after 10.7.
				if (m_fFearMoveSetTime + m_fFearMoveChangeInterval < Time.time)
				{
					m_vecFearForward = Quaternion.AngleAxis(Random.Range(30f, 330f), new Vector3(0, 1f, 0)) * owner.transform.forward;
					m_vecFearForward.y = 0.0f;
					m_vecFearForward.Normalize();
					owner.transform.forward = m_vecFearForward;
					rigidbody.velocity = Vector3.zero;
					rigidbody.AddForce(m_vecFearForward * 700f, ForceMode.Impulse);
					
					m_fFearMoveSetTime = Time.time;
					m_fFearMoveChangeInterval = GetFearChangeDirectionTime();
				}
				break;
			}
			
			yield return 0;
		} // end while
	} // end CloudControlledProc()
	
	/// <summary>
	/// Allows movement again and destroys the crowd-control effect created by Begin. The type
	/// switch has no per-type cleanup.
	/// </summary>
	private void CloudControlledEnd()
	{
		Property.movement.PreventMoving = false;
		
		if (null != m_goCCEffect)
		{
			Destroy (m_goCCEffect);
			m_goCCEffect = null;
		}
		
		switch(m_nCloudControlType)
		{
		case 1:
			break;
		
		case 2:
			break;
		} // end switch
		
	} // end CloudControlledEnd()
	// CloudControlled :끝
	
	
	
	
	// Condition :시작
	private void ConditionBegin()
	{
		if (Property.curComboID != -1)
			this._ResetCombo();
		
		if (Property.CurSkillID != -1)
			this._ResetSkill();
		
		Property.movement.PreventMoving = true;
		owner.rigidbody.isKinematic = false;
		
		isConditionAnim = false;
		animCondition  = null;
		
		beginTimeCondition = Time.time;
		
		PlayerBasicAnimationSetData[] setData = Property.animSet.AnimSetData;
		
		switch(enemySkillInfo.Conditions)
		{
		case ECondition.Stiff:
		case ECondition.KnockBack:
		case ECondition.Stun:
		case ECondition.Fear:
			// The animation is used only when that slot holds a non-empty array. If it does not,
			// isConditionAnim stays false and Proc falls back to idle.
			if (null != setData[22].animation
				&& 0 < setData[22].animation.Length)
			{
				animCondition = setData[22].animation;
				isConditionAnim = true;
			}
			break;
		
		case ECondition.KnockDown:
			if (null != setData[23].animation
				&& 0 < setData[23].animation.Length)
			{
				animCondition = setData[23].animation;
				isConditionAnim = true;
			}
			break;
		}
		
		if (isConditionAnim)
			ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
		
		if (enemySkillInfo.ConditionForceExist)
		{
			rigidMass = 420f;
			
			switch(enemySkillInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
			case ECondition.KnockDown:
			case ECondition.Stun:
			case ECondition.Fear:
				rigidAwake = true;
				rigidDamping = 0.9f;
				// The push points horizontally away from condEnemyPosition, scaled by
				// ConditionForce.z, plus an upward part of ConditionForce.y. Example: owner at
				// (3,0,4), source at the origin, z 10 and y 5 gives (6,5,8).
				rigidRevision = (owner.transform.position - condEnemyPosition).normalized;
				rigidRevision.y = 0f;
				rigidRevision *= enemySkillInfo.ConditionForce.z;
				rigidRevision += Vector3.up * enemySkillInfo.ConditionForce.y;
				
				Coroutine forceTemp = StartCoroutine(ConditionForce(rigidRevision, enemySkillInfo.ConditionBeginFrame, enemySkillInfo.ConditionFreeFrame, enemySkillInfo.ConditionEndFrame));
				// ConditionForceFree is started by name so that ConditionEnd can stop it by the
				// same string.
				Coroutine freeTemp = StartCoroutine("ConditionForceFree");
				break;
			}
		}
	} // end ConditionBegin()
	
	/// <summary>
	/// Keeps replaying random clips from the condition list while the current one plays. If the
	/// tracked clip is no longer playing or the index is out of range, the flag is cleared, and
	/// later frames play idle.
	/// </summary>
	IEnumerator ConditionProc()
	{
		while (true)
		{
			if ( null == condEnemyPosition )
				yield break;
			
			if (isConditionAnim && animCondition != null && animCondition.Length > 0)
			{
				AnimationClip clip = null;
				
				// The index check guards against an index left from an earlier, longer list.
				if (animConditionIdx < animCondition.Length && Property.anim.IsPlaying(animCondition[animConditionIdx].name))
				{
					clip = animCondition[animConditionIdx];
				}
				else
				{
					isConditionAnim = false;
				}
				
				if (null != clip)
				{
					if (IsAnimationEnded(clip))
					{
						ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
					}
				}
			}
			else
			{
				isConditionAnim = false;
				Property.anim.Play(Property.animIdle.name);
			}
			
			yield return 0;
		} // end while
	} // end ConditionProc()
	
	/// <summary>
	/// Only the named ConditionForceFree coroutine is stopped here, and movement is unlocked.
	/// </summary>
	private void ConditionEnd()
	{
		Property.movement.PreventMoving = false;
		StopCoroutine("ConditionForceFree");
	} // end ConditionEnd()
	// Condition :끝
	
	
	
	
	
	
	// Dash :시작
	public bool IsDashing
	{
		get { return isDashing; }
		set { isDashing = value; }
	}
	
	/// <summary>
	/// Sets up a nav-mesh dash. Speed is walking speed times DashSpeed (for example 3 times 4 gives
	/// 12), turning is near instant, and the body is made kinematic and almost massless. The first
	/// target's name is remembered so Proc can end the dash if the target changes.
	/// </summary>
	private void DashBegin()
	{
		ResetDash ();
		
		Property.movement.bApplyDashSpeed = true;
		
		rigidbody.mass = 0.001f;
		navMeshAgent.speed = Property.movement.walkingSpeed * Property.DashInfoData.DashSpeed;
		
		navMeshAgent.angularSpeed = 1000f;
		
		navMeshAgent.enabled = true;
		
		rigidbody.isKinematic = true;
		
		Property.movement.PreventMoving = true;
		
		// Stops any pending DashMoveEnd coroutine left from an earlier dash.
		StopCoroutine("DashMoveEnd");
		
		if(TargetAgent != null)
		{
			strFirstTarget = TargetAgent.name;
		}
		
		lastDistance = 0.0f;
	} // end DashBegin()
	
	/// <summary>
	/// Ends the dash on the first frame the first target is missing, destroyed or replaced, the
	/// agent is judged blocked, or the target is reached. Until then it keeps the agent moving and
	/// updates the dash effect.
	/// </summary>
	IEnumerator DashProc()
	{
		while (true)
		{
			if(strFirstTarget == null)
			{
				DashEnd();
				yield break;
			}
			else if(!TargetAgent)
			{
				DashEnd();
				yield break;
			}
			else if(strFirstTarget != TargetAgent.name)
			{
				DashEnd();
				yield break;
			}
			
			if(IsBlocked())
			{
				DashEnd();
				yield break;
			}
			
			float dist;
			if(IsArrived (0f, navMeshAgent.stoppingDistance, out dist))
			{
				DashEnd ();
				yield break;
			}
			
			float remainDist;
			if (null != navMeshAgent.path)
			{
				remainDist = navMeshAgent.remainingDistance;

				// Near the end of the path, the agent is stopped and resumed at once each frame
				// within 1 unit or inside the stopping distance.
				if (remainDist < 1.0f || remainDist < navMeshAgent.stoppingDistance)
				{
					navMeshAgent.Stop(true);
					navMeshAgent.Resume();
				}
				
			}
			if (null != dashFX)
			{
				DashFXToTarget(rotationDash);
			}
			
			yield return 0;
		} // end while
	} // end DashProc()
	
	/// <summary>
	/// Reverses DashBegin: the body is non-kinematic with a mass of 2000, the agent is disabled,
	/// and movement is unlocked. DashProc calls it directly on every exit.
	/// </summary>
	private void DashEnd()
	{
		isDashing = false;
		Property.movement.bApplyDashSpeed = false;
		ResetDash ();
		
		rigidbody.mass = 2000f;
		rigidbody.isKinematic = false;
		
		navMeshAgent.enabled = false;
		
		Property.movement.PreventMoving = false;
	} // end DashEnd()
	
	/// <summary>
	/// Records the dash ID. ID 0 plays the first clip, stamps the dash start time and starts the
	/// delayed effect coroutine. ID 1 plays the second clip. Any other ID is only recorded.
	/// </summary>
	protected void OnDashSkill(int _nDashID)
	{
		PlayerDashInfoData DashData = Property.DashInfoData;
		
		Property.curDashID = _nDashID;
		
		if( 0 == Property.curDashID ) // We're first dash!
		{
			bool hasKey = Property.anim.Play(DashData.AnimClip01.name);
			
			Property.dashStartTime = Time.time;
			
			Coroutine temp = StartCoroutine(PlayDelayedDashEff());
		}
		else if( 1 == Property.curDashID ) // We're second dash!
		{
			bool hasKey = Property.anim.Play(DashData.AnimClip02.name);
		} // end if
	} // end OnDashSkill()

	//! 이동 불가 체크.
	private bool IsBlocked()
	{
		// Counts as blocked only after the agent's velocity has stayed equal to zero for more than
		// 0.5 seconds. The first zero frame stamps the time, and any movement resets it.
		if(Util.UtilMath.IsEqualVector3(navMeshAgent.velocity, Vector3.zero))
		{
			if(!isBlock)
			{
				isBlock = true;
				blockedTime = Time.time;
			}
		}
		else
		{
			isBlock = false;
		}
		
		if(isBlock)
		{
			if(Time.time - blockedTime > 0.5f)
			{
				// After reporting a block, the agent is stopped and the flag is cleared, so the
				// next zero-velocity frame starts a new 0.5 second window.
				navMeshAgent.Stop(true);
				isBlock = false;
				
				return true;
			}
		}
		
		return false;
	} // end IsBlocked()

	//! 현재 위치에서 Target에 도착했는지 체크.
	private bool IsArrived (float targetRadius, float offset, out float dist)
	{
		bool bRet = false;
		
		// The offset is added to the real distance for the skill-range and EnemyDistance checks,
		// but removed again for the collider check. Example: distance 1.2 with stopping distance
		// 0.5 gives 1.7 for the first two checks, while the collider check compares 1.2 against
		// radius plus 0.1.
		dist = Vector3.Distance(TargetAgent.transform.position, owner.transform.position);
		dist = dist + offset;
		
		// The exact-type comparison means only owners whose runtime type is not PlayerActor
		// itself, including subclasses, use the skill-range test.
		if (typeof(PlayerActor) != owner.GetType())
		{
			if( GetSkillRange(dist) != -1)
				bRet = true;
		}
		
		if (!bRet && dist <= Property.DashInfoData.EnemyDistance)
			bRet = true;
		
		if (!bRet)
		{
			CapsuleCollider Col = owner.MainCollider;
			if( dist - offset <= Col.radius + targetRadius + 0.1f)
				bRet = true;
		}
		
		// Arrival stops the agent and sets arriveEnemy as a side effect, so this is not a pure
		// query.
		if(bRet)
		{
			navMeshAgent.Stop(true);
			Property.arriveEnemy = true;
		}
		
		return bRet;
	} // end IsArrived()

	//! 대쉬 할 수 있는 대쉬 상태 체크.
	protected bool IsDashInfoValid ()
	{
		if( null == Property.DashInfoData)
		{
			return false;
		}
		
		return true;
	} // end IsDashInfoValid()
	// Dash :끝
	
	
	
	
	// Deathing :시작
	private void DeathingBegin()
	{
		if( !(owner is FriendActor) )
			InputDispatcher.Instance.UsingUIID = 10;
		
		_ResetSkill();
		_ResetCombo();
		this.ResetDash();
		this._ResetNextSkill();
		
		Property.movement.PreventMoving = true;
		
		// Stopping all animations first makes the death or defeat clip start from its beginning.
		Property.anim.Stop();
		
		if ((GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR) || (GlobalVar.IsPVPGameMode() || (GlobalVar.GameMode == EGameMode.E_GM_QUEST)))
			Property.anim.Play(Property.animDeath.name);
		else
			Property.anim.Play(Property.animDefeat.name);
		
		if (null == this.defeatEffElapsed)
			this.defeatEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.defeatEffElapsed[i] = float.MaxValue;
		
		if (null == this.defeatEffFired)
			this.defeatEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.defeatEffFired[i] = false;
		
		nResultState = InGameResultSoundGroupData.Type.Defeat;
	} // end DeathingBegin()
	
	/// <summary>
	/// Each frame it sets the rune and shadow objects active only while the owner is not in giant
	/// mode. When the defeat clip ends, it switches to the defeat idle loop and stops.
	/// </summary>
	IEnumerator DeathingProc()
	{
		while (true)
		{
			DisAppearShadow(!owner.IsGiantMode());
			
			if (IsAnimationEnded(Property.animDefeat) == true)
			{
				bool hasKey = Property.anim.Play(Property.animDefeatIdle.name);
				
				yield break;
			}
			
			yield return 0;
		} // end while
	} // end DeathingProc()
	
	private void DisAppearShadow(bool _bActive)
	{
		owner.goRune.SetActive(_bActive);
		owner.ShadowPlane.SetActive(_bActive);
	}

	private void DeathingEnd()
	{
		
	}
	// Deathing :끝
	
	
	
	
	private void DefeatBegin()
	{
		owner.IsStop = true;
		
		bool hasKey = Property.anim.Play(Property.animDefeat.name);
		
		AnimationState state = Property.anim.CrossFadeQueued(Property.animDefeatIdle.name, 0.3f);
		
		if (null == this.defeatEffElapsed)
			this.defeatEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.defeatEffElapsed[i] = float.MaxValue;
		
		if (null == this.defeatEffFired)
			this.defeatEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.defeatEffFired[i] = false;
		
		nResultState = InGameResultSoundGroupData.Type.Defeat;
	}
	
	IEnumerator DefeatProc()
	{
		while (true)
		{
			yield return 0;
		} // end while
	}
	
	/// <summary>
	/// Releases the stop flag that DefeatBegin set.
	/// </summary>
	private void DefeatEnd()
	{
		owner.IsStop = false;
	}
	
	
	
	
	// ForcedMove :시작
	public float ForcedMoveRange
	{
		get;
		set;
	}
	
	private void ForcedMoveBegin()
	{
		if (Property.CurSkillID != -1)
			this._ResetSkill();
		
		if (Property.curComboID != -1)
			this._ResetCombo();
		
		bool hasKey = Property.anim.Play(Property.animRun.name);
		
		if (null == this.runEffElapsed)
			this.runEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.runEffElapsed[i] = float.MaxValue;
		
		if (null == this.runEffFired)
			this.runEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.runEffFired[i] = false;
		
		navMeshAgent.speed = Property.DashInfoData.DashSpeed;
		navMeshAgent.angularSpeed = 360f;
		navMeshAgent.enabled = true;
	}
	
	/// <summary>
	/// Ends when IsArrived succeeds or when the owner's forced-move flag is cleared from outside.
	/// ForcedMoveEnd then disables the agent and clears the flag.
	/// </summary>
	IEnumerator ForcedMoveProc()
	{
		while (true)
		{
			float dist;
			if (IsArrived(0f, navMeshAgent.stoppingDistance, out dist))
				yield break;
			
			if (false == owner.bFocedMoving)
				yield break;
			
			yield return 0;
		} // end while
	} // end ForcedMoveProc()
	
	private void ForcedMoveEnd()
	{
		navMeshAgent.enabled = false;
		owner.bFocedMoving = false;
	}
	// ForcedMove :끝
	
	
	
	
	private void IdleBegin()
	{
		// Cinematic owners keep their current animation and effect state untouched.
		if (owner.IsCinematic == true)
			return;

		Property.anim.CrossFade(Property.animAttackIdle.name, 0.1f);
		
		if (null == this.idleEffElapsed)
			this.idleEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.idleEffElapsed[i] = float.MaxValue;
		
		if (null == this.idleEffFired)
			this.idleEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.idleEffFired[i] = false;
	}
	
	IEnumerator IdleProc()
	{
		while (true)
		{
			// Advances a node chain only when a chain is active and the current node does not
			// block exit. The own character moves on after a touch-up. Others wait for the node
			// delay to count down by frame time. Example: a 0.25 second delay at 60 frames per
			// second runs out after about 15 frames.
			if (0.0f < Property.Node.get_curChain())
			{
				if (0 == Property.Node.get_Anim(Property.Node.get_curChain()).GetBlockExit())
				{
					if (true == owner.bMyCharacter)
					{
						if (true == InputDispatcher.Instance.TouchUpInStateIdle)
						{
							// The touch flag is consumed before advancing, so one touch moves the
							// chain forward by only one step.
							InputDispatcher.Instance.TouchUpInStateIdle = false;
							
							Node_BaseData cNodedata = new Node_BaseData();
							cNodedata = Property.Node.get_Anim(Property.Node.get_curChain());
							cNodedata.MoveNextAnimation(ref Property.Node);
							_ChangeFSMChainSkill();
							yield break;
						}
					}
					else
					{
						if (0.0f < Property.Node.get_delayTime())
						{
							Property.Node.set_delayTime(Property.Node.get_delayTime() - UnityEngine.Time.deltaTime);
							
							if (Property.Node.get_delayTime() <= 0.0f)
							{
								Node_BaseData cNodedata = new Node_BaseData();
								cNodedata = Property.Node.get_Anim(Property.Node.get_curChain());
								cNodedata.MoveNextAnimation(ref Property.Node);
								_ChangeFSMChainSkill();
								yield break;
							}
						}
					}
				}
			}
			
			yield return 0;
		} // end while
	}
	
	private void IdleEnd()
	{
		
	}
	
	
	
	
	/// <summary>
	/// The destination is stored before the null check, so a null argument clears it without
	/// changing state.
	/// </summary>
	public void MoveRelay(Transform destination)
	{
		this.destination = destination;
		
		if (null == destination)
			return;
		
		ChangeState(FSMState.MoveRelay);
	} // end MoveRelay()
	
	/// <summary>
	/// Starts the agent at walking speed and clears any leftover movement input before the relay
	/// move begins.
	/// </summary>
	protected virtual void MoveRelayBegin()
	{
		InitializeMove ();
		Property.movement.movementDirection = Vector3.zero;
	} // end MoveRelayBegin()
	
	IEnumerator MoveRelayProc()
	{
		while (true)
		{
			if (null != destination)
			{
				float dist;
				dist = Vector3.Distance(destination.position, owner.transform.position);
				// Arrival means being within stopping distance plus collider radius plus 0.1.
				// Example: 0.5 plus 0.4 plus 0.1 gives 1.0 unit.
				if (dist <= navMeshAgent.stoppingDistance + owner.MainCollider.radius + 0.1f)
				{
					// The revision position is set 20 percent of the way from the current position
					// toward the nearest spawn point before the state returns to Idle.
					Property.RevisionPosition = Vector3.Lerp(owner.transform.position, GetNearestSpawnPosition(), 0.2f);
					
					navMeshAgent.EnablePath(false);
					
					ChangeState(FSMState.Idle);
					yield break;
				}
			}
			
			yield return 0;
		} // end while
	} // end MoveRelayProc()
	
	protected virtual void MoveRelayEnd()
	{
	}
	
	
	
	
	/// <summary>
	/// Same contract as MoveRelay: a null destination is stored but leaves the state unchanged.
	/// </summary>
	public void MoveTo(Transform destination)
	{
		this.destination = destination;
		
		if (null == destination)
			return;
		
		ChangeState(FSMState.MoveTo);
	} // end MoveTo()
	
	protected virtual void MoveToBegin()
	{
		InitializeMove ();
		Property.movement.movementDirection = Vector3.zero;
	} // end MoveToBegin()
	
	IEnumerator MoveToProc()
	{
		while (true)
		{
			if (null != destination)
			{
				float dist;
				dist = Vector3.Distance(destination.position, owner.transform.position);
				if (dist <= navMeshAgent.stoppingDistance + owner.MainCollider.radius + 0.1f)
				{
					// On arrival, the position is sent to the server and saved as the respawn
					// point before switching to Idle.
					owner.SendCommand(MSG_TYPE.ST_SC_POSITION_SYNC, owner.transform.position);
					
					SetNearestRespawnPosition(owner.transform.position);
					
					navMeshAgent.EnablePath(false);
					
					ChangeState(FSMState.Idle);
					yield break;
				}
			}
			
			yield return 0;
		} // end while
	} // end MoveToProc()
	
	protected virtual void MoveToEnd()
	{
	}
	
	
	
	
	private void PassiveBegin()
	{
		Property.movement.PreventMoving = true;
		
		PlayerActor.bImmortal = true;

		PlayerSkillInfoSData DashData = Property.PassiveInfo.SkillInfoData[0];
		
		Property.anim[DashData.AnimClip.name].speed = 1.0f;
		
		if (Property.anim.IsPlaying (DashData.AnimClip.name) == true)
			Property.anim.Stop (DashData.AnimClip.name);
		
		bool hasKey = Property.anim.Play(DashData.AnimClip.name);
	} // end PassiveBegin()
	
	public IEnumerator PassiveProc()
	{
		while (true)
		{
			// The state lasts exactly as long as the passive clip plays, then returns to Idle.
			if (!Property.anim.IsPlaying(Property.PassiveInfo.SkillInfoData[0].AnimClip.name))
			{
				ChangeState(PlayerStateFSMGeneral.FSMState.Idle);
				yield break;
			}
			
			#region 방향 전환
			if ( null != RotationEnemy )
				desiredDirection = RotationEnemy - owner.transform.position;
			
			if ( Property.curComboID != (int)PlayerActorProperty.eComboID.NONE && null != RotationEnemy )
			{
				Property.anim.Play(Property.animSwingHelper.name);
				
				attackEffElapsed[(int)PlayerActorProperty.AttackEffectType.SwingHelper] = animElapsed;
			}
			
			if (!Property.movement.PreventTurning)
			{
				if ( null != RotationEnemy )
				{
					this.transform.forward = desiredDirection;
				}
			}
			else
			{
				if ( null != RotationEnemy )
				{
					Vector3 cross = Vector3.Cross( new Vector3(desiredDirection.x, 0.0f, desiredDirection.z).normalized, new Vector3(this.transform.forward.x, 0.0f, this.transform.forward.z).normalized);
					
					if (1.0f >= cross.magnitude)
						this.transform.forward = desiredDirection;
				}
			} // end if
			#endregion 방향 전환
			
			
			
			#region 회전 이펙트 생성
			if (null != Property.e_rotationEffect && null != RotationEnemy)
			{
				if (false == rotationEffectFired[(int)PlayerActorProperty.RotationEffectType.Attack])
				{
					if( null != Property.e_rotationEffect )
					{
						Vector3 slipRotation = new Vector3(transform.forward.x, 0f, transform.forward.z);
						
						string strBoneName;
						
						#region 방향 회전
						
						Vector3 cross = Vector3.Cross( new Vector3(desiredDirection.x, 0.0f, desiredDirection.z).normalized, new Vector3(this.transform.forward.x, 0.0f, this.transform.forward.z).normalized);
						
						// The cross product's y sign picks the side. The slip effect is turned 270
						// degrees and placed on the left ankle bone, or turned 90 degrees and
						// placed on the right one.
						if (0 < cross.y)
						{
							slipRotation = Quaternion.AngleAxis(270f, new Vector3(0f, 1f, 0f)) * slipRotation;
							strBoneName = "[MC_CHAR]SKL_L_Ankle";
						}
						else
						{
							slipRotation = Quaternion.AngleAxis(90f, new Vector3(0f, 1f, 0f)) * slipRotation;
							strBoneName = "[MC_CHAR]SKL_R_Ankle";
						}
						
						if (1f < cross.magnitude)
							owner.SkillOrAttachEffect(Property.e_rotationEffect, strBoneName, slipRotation);
						
						#endregion 방향 회전
						
						// The fired flag keeps the rotation effect to a single attempt per state.
						rotationEffectFired[(int)PlayerActorProperty.RotationEffectType.Attack] = true;
					}
				}
				
			}
			#endregion 회전 이펙트 생성
			
			
			
			// 이동제한 이동 불가능.
			if (Property.movement.PreventMoving == true)
			{
				yield break;
			}

			// 노드 순환 로직
			if( Property.Node.get_curChain() > 0.0f )
			{
				//Node data클래스에 맞게 순환
				if( 0 == Property.Node.get_Anim(Property.Node.get_curChain()).GetBlockExit() )
				{
					//만약 나의 캐릭터 이면
					if( owner.bMyCharacter )
					{
						if( true == InputDispatcher.Instance.TouchUpInStateIdle )
						{
							InputDispatcher.Instance.TouchUpInStateIdle = false;
							
							Node_BaseData cNodedata = new Node_BaseData();
							cNodedata = Property.Node.get_Anim(Property.Node.get_curChain());
							cNodedata.MoveNextAnimation(ref Property.Node);
							_ChangeFSMChainSkill();
							yield break;
						}
					}
					else //다른캐릭터
					{
						// 딜레이를 주면서 체크
						if( Property.Node.get_delayTime() > 0.0f )
						{
							Property.Node.set_delayTime( Property.Node.get_delayTime() - UnityEngine.Time.deltaTime );
							
							if( Property.Node.get_delayTime() <= 0.0f ) //만약 0보다 작으면
							{
								Node_BaseData cNodedata = new Node_BaseData();
								cNodedata = Property.Node.get_Anim(Property.Node.get_curChain());
								cNodedata.MoveNextAnimation(ref Property.Node);
								_ChangeFSMChainSkill();
								yield break;
							}
						}
					}
				}
			} // end if
			
			yield return 0;
		} // end while
	} // end PassiveProc()
	
	private void PassiveEnd()
	{
		
	}
	
	
	
	
	// pvCondition :시작
	private void pvConditionBegin()
	{
		if (Property.curComboID != -1)
			this._ResetCombo();
		
		if (Property.CurSkillID != -1)
			this._ResetSkill();
		
		Property.movement.PreventMoving = true;
		
		isConditionAnim = false;
		animCondition  = null;
		
		beginTimeCondition = Time.time;
		
		PlayerBasicAnimationSetData[] setData = Property.animSet.AnimSetData;
		
		switch(playerskillInfo.Conditions)
		{
		case ECondition.Stiff:
		case ECondition.KnockBack:
		case ECondition.Stun:
		case ECondition.Fear:
			if (null != setData[22].animation
				&& 0 < setData[22].animation.Length)
			{
				animCondition = setData[22].animation;
				isConditionAnim = true;
			}
			break;
		
		case ECondition.KnockDown:
			if (null != setData[23].animation
				&& 0 < setData[23].animation.Length)
			{
				animCondition = setData[23].animation;
				isConditionAnim = true;
			}
			break;
		}
		
		if (isConditionAnim)
			ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
		
		if (playerskillInfo.ConditionForceExist)
		{
			rigidMass = 420f;
			
			switch(playerskillInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
			case ECondition.KnockDown:
				rigidAwake = true;
				rigidDamping = 0.9f;
				rigidRevision = (owner.transform.position - condEnemyPosition).normalized;
				rigidRevision.y = 0f;
				rigidRevision *= playerskillInfo.ConditionForce.z;
				rigidRevision += Vector3.up * playerskillInfo.ConditionForce.y;
				
				Coroutine forceTemp = StartCoroutine(ConditionForce(rigidRevision, playerskillInfo.ConditionBeginFrame, playerskillInfo.ConditionFreeFrame, playerskillInfo.ConditionEndFrame));
				Coroutine freeTemp = StartCoroutine("ConditionForceFree");
				break;
			}
		}
	}
	
	/// <summary>
	/// Same clip-cycling loop as ConditionProc, falling back to idle once the condition animation
	/// stops.
	/// </summary>
	IEnumerator pvConditionProc()
	{
		while (true)
		{
			if ( null == condEnemyPosition )
				yield break;
			
			if (isConditionAnim && animCondition != null && animCondition.Length > 0)
			{
				AnimationClip clip = null;
				
				if (animConditionIdx < animCondition.Length && Property.anim.IsPlaying(animCondition[animConditionIdx].name))
				{
					clip = animCondition[animConditionIdx];
				}
				else
				{
					isConditionAnim = false;
				}
				
				if (null != clip)
				{
					if (IsAnimationEnded(clip))
					{
						ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
					}
				}
			}
			else
			{
				isConditionAnim = false;
				Property.anim.Play(Property.animIdle.name);
			}
			
			yield return 0;
		} // end while
	} // end pvConditionProc()
	
	/// <summary>
	/// Unlocks movement and stops the named ConditionForceFree coroutine that pvConditionBegin
	/// started.
	/// </summary>
	private void pvConditionEnd()
	{
		Property.movement.PreventMoving = false;
		StopCoroutine("ConditionForceFree");
	} // end pvConditionEnd()
	// pvCondition :끝
	
	
	
	private void RevivalBegin()
	{
		// Grants immortality for the whole revival and restarts the revive clip from its first
		// frame.
		Property.movement.PreventMoving = false;
		PlayerActor.bImmortal = true;
		
		if (null == this.reviveEffElapsed)
			this.reviveEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.reviveEffElapsed[i] = float.MaxValue;
		
		if (null == this.reviveEffFired)
			this.reviveEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.reviveEffFired[i] = false;
		
		if (Property.anim.IsPlaying(Property.animRevive.name))
			Property.anim.Stop(Property.animRevive.name);
		
		bool hasKey = Property.anim.Play(Property.animRevive.name);
		nResultState = InGameResultSoundGroupData.Type.Revive;
	}
	
	IEnumerator RevivalProc()
	{
		while (true)
		{
			// When the revive clip ends, the input UI ID is set to -2 for non-friend owners.
			// RevivalEnd later sets it to 0 and removes immortality.
			if (IsAnimationEnded(Property.animRevive) == true)
			{
				if( !(owner is FriendActor ) )
					InputDispatcher.Instance.UsingUIID = -2;
				
				yield break;
			}
			
			yield return 0;
		} // end while
	}
	
	private void RevivalEnd()
	{
		if( !(owner is FriendActor ) )
			InputDispatcher.Instance.UsingUIID = 0;
		
		PlayerActor.bImmortal = false;
	}
	
	
	
	
	/// <summary>
	/// Blends into the run clip over 0.1 seconds and resets the run effect slots. RunProc only
	/// idles once per frame.
	/// </summary>
	private void RunBegin()
	{
		Property.anim.CrossFade(Property.animRun.name, 0.1f);
		
		if (null == this.runEffElapsed)
			this.runEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.runEffElapsed[i] = float.MaxValue;
		
		if (null == this.runEffFired)
			this.runEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.runEffFired[i] = false;
	}
	
	IEnumerator RunProc()
	{
		while (true)
		{
			yield return 0;
		} // end while
	}
	
	private void RunEnd()
	{
		
	}
	
	
	
	
	/// <summary>
	/// Skipped for cinematic owners. Otherwise it blends into the start motion and resets its
	/// effect slots.
	/// </summary>
	private void StartMotionBegin()
	{
		if (owner.IsCinematic == true)
			return;

		Property.anim.CrossFade (Property.animStartMotion.name, 0.1f);
		
		if (null == this.startMotionEffElapsed)
			this.startMotionEffElapsed = new float[2];
		for (int i=0; i<2; i++)
			this.startMotionEffElapsed[i] = float.MaxValue;
		
		if (null == this.startMotionEffFired)
			this.startMotionEffFired = new bool[2];
		for (int i=0; i<2; i++)
			this.startMotionEffFired[i] = false;
	}
	
	IEnumerator StartMotionProc()
	{
		while (true)
		{
			yield return 0;
		} // end while
	}
	
	private void StartMotionEnd()
	{
		
	}
	
	
	
	
	/// <summary>
	/// Empty hooks that subclasses override to give the summon state its behaviour.
	/// </summary>
	protected virtual void SummonBegin()
	{
		
	}
	
	protected virtual IEnumerator SummonProc()
	{
		while (true)
		{
			yield return 0;
		} // end while
	}
	
	protected virtual void SummonEnd()
	{
		
	}
	
	
	
	
	/// <summary>
	/// Maps dual, shield and great weapon types to their summon animation names. Any other weapon
	/// type returns an empty string.
	/// </summary>
	protected string GetSummonAnimationName(eWeaponType WeaponType)
	{
		string resultAnimationName = string.Empty;
		
		switch (WeaponType)
		{
		case eWeaponType.DualSword:
		case eWeaponType.DualAxe:
		case eWeaponType.DualKatar:
			resultAnimationName = "SS2_Eff_OneHandsSummon";
			break;
		
		case eWeaponType.ShieldSword:
		case eWeaponType.ShieldAxe:
		case eWeaponType.ShieldKatar:
			resultAnimationName = "SS2_Eff_SwordShieldSummon";
			break;
		
		case eWeaponType.GreatSword:
		case eWeaponType.GreatAxe:
		case eWeaponType.GreatKatar:
			resultAnimationName = "SS2_Eff_TwoHandSummon";
			break;
		}
		
		return resultAnimationName;
	} // end GetSummonAnimationName()
	
} // end PlayerStateFSMGeneral
