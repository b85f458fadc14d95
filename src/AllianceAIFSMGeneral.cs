/*
 * Drives an allied actor through a coroutine state machine. StartAI caches the actor, the agent
 * and the skill tables, then enters MoveTrigger (a waypoint walk) when the zone has waypoints, or
 * Idle when it has none. ChangeState pairs each state's Begin and End methods with a Proc
 * coroutine that it starts and stops by name. Idle, Wandering and MoveTrigger poll the nearest
 * live Player-tagged EnemyActor and switch to Chasing, which picks a skill through EXPHelper using
 * cooldown and range filters and hands off to AttackIdle or Attacking. OnEnemyCondition can
 * interrupt with Condition, where a hand-rolled rigid step in Update, fed by ConditionForce and
 * lifted by RevisionYProc, pushes the actor before it returns to Chasing. DieImmediatly ends in
 * Deathing, which either plays a death clip or switches to a ragdoll and fades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// EnemyAIFSM subclass whose fields hold the per-state timers, effect slots and rigid-step values
/// that the state coroutines share with each other and with Update.
/// </summary>
public class AllianceAIFSMGeneral : EnemyAIFSM
{
	/// <summary>
	/// Seconds DeathingProc waits after a non-ragdoll death clip ends before destroying the actor's
	/// GameObject; the PVP modes skip both the wait and the destroy.
	/// </summary>
	const float kDeathFadingTime = 2.0f;
	
	/// <summary>
	/// States handled by ChangeState; None is the starting value and needs no End work, Deathing
	/// has a Begin and a Proc but no End case, and MAX_ only marks the count.
	/// </summary>
	enum FSMState { None = 0, Idle, Wandering, Chasing, Attacking, AttackIdle, Fleeing, Deathing, Condition,MoveTrigger, MAX_ };
	/// <summary>
	/// Current state; ChangeState reads it to pick which End method and Proc coroutine to stop
	/// before overwriting it.
	/// </summary>
	FSMState				state = FSMState.None;
	
	EnemyActor 				owner;
	Animation 				anim;
	EnemyAISet				aiSet;
	
	/// <summary>
	/// Nearest live Player-tagged EnemyActor, refreshed as a side effect of every
	/// GetClosestEnemyDist call and used for facing, chasing, chaining and push directions.
	/// </summary>
	EnemyActor				currentTargetActor= null;
	/// <summary>
	/// Nearest live Giant-tagged actor found by GetGiantDist; ConditionBegin pushes away from it
	/// for the matching ally pattern.
	/// </summary>
	EnemyActor 				giantActor	= null;
	/// <summary>
	/// Set by GetCloseEnemyBossDist to the last Player-tagged object carrying an EnemyActor, with
	/// BossHiCollider holding the collider of the nearest one that has a collider.
	/// </summary>
	EnemyActor				BossRaidActor = null;
	Collider				BossHiCollider;	
	
	/// <summary>
	/// Spawn position, captured once in StartAI.
	/// </summary>
	Vector3					createdPosition;
	/// <summary>
	/// Random length in seconds of the current Idle or Wandering period, rolled in that state's
	/// Begin method.
	/// </summary>
	float					randDuration;
	bool					isRecogPlayer;
	/// <summary>
	/// Seconds spent in Idle; it starts at -deltaTime so the first IdleProc frame counts as zero.
	/// </summary>
	float					idleAccTime;
	/// <summary>
	/// Horizontal unit direction chosen in WanderingBegin and kept for the whole wander.
	/// </summary>
	Vector3					wanderingFoward;
	Vector3					wanderingPrevPos;
	float					wanderingAccTime;
	Vector3					navPrevForwardDir;
	/// <summary>
	/// Seconds counted toward AISet.AttackDelay across Idle, Wandering, Chasing, AttackIdle and
	/// Condition; AttackingProc resets it to zero on its first frame.
	/// </summary>
	float					attackRateAccTime;
	/// <summary>
	/// Per-skill Time.time of last use; dgCondArr[0] allows a skill once Time.time minus this
	/// reaches its SkillCoolTime.
	/// </summary>
	float[]					skillCoolTimeStart;
	/// <summary>
	/// Per-skill weights passed to EXPHelper.GenericProbRealtime together with dgCondArr.
	/// </summary>
	float[]					skillProbs;
	int						deathingAnimIdx;
	/// <summary>
	/// Time.time when the non-ragdoll death clip started; DeathingProc compares the elapsed time
	/// with the clip length.
	/// </summary>
	float					deathingStartTime;
	/// <summary>
	/// Optional fading helper; DeathingProc calls PrepareForFading on it only when it is not null.
	/// </summary>
	FadingEnemyRecur		fadingRecur;
	float					deathingFadeStartTime;
	
	/// <summary>
	/// Crowd-control kinds stored as int in m_nCloudControlType: Stunn only idles, while Fear makes
	/// the actor run in random directions.
	/// </summary>
	enum CCTYPE { None = 0, Stunn = 1, Fear = 2 ,MAX };
	/// <summary>
	/// Lower value wins: OnEnemyCondition keeps the running Condition when the incoming one maps to
	/// a larger value, so BlowUp (0) cannot be replaced by Stiff (3), but Stiff can be replaced by
	/// BlowUp.
	/// </summary>
	enum ConditionPriority { BlowUp = 0, KnockDown = 1, KnockBack = 2, Stiff = 3 };
	
	/// <summary>
	/// Records the control type and its window; the duration is in seconds and counts from the
	/// Time.time of this call.
	/// </summary>
	public void SetCloudControl(int nType, float fDurationTime)
	{
		m_nCloudControlType = nType;
		m_fCCStartTime = Time.time;
		m_fCCDurationTime = fDurationTime;
	}	
	
	/// <summary>
	/// True while a type other than None is set and its window is still open; for example
	/// SetCloudControl(Fear, 2) at Time.time 10 makes this true until 12.
	/// </summary>
	bool IsCCAfterConditionState()
	{
		if(m_nCloudControlType != (int)CCTYPE.None)
		{
			if(Time.time-m_fCCStartTime < m_fCCDurationTime)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Control window in seconds; SetCloudControl overwrites it, so this initial 5 only holds
	/// before the first call.
	/// </summary>
	float m_fCCDurationTime = 5.0f;
	
	/// <summary>
	/// Destroys any earlier control effect object, then starts the control: Stunn reuses IdleBegin,
	/// while Fear plays a MoveTrigger clip and throws the actor in a random flat direction.
	/// </summary>
	void CloudControlledBegin()
	{
		if(null != m_goCCEffect)
		{
			Destroy(m_goCCEffect);
			m_goCCEffect = null;
		}
		
		switch(m_nCloudControlType)
		{
		case (int)CCTYPE.Stunn:
			IdleBegin();
			break;
		case (int)CCTYPE.Fear:
			ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation, out MoveTriggerAnimationIdx);
			// Random.insideUnitSphere gives any length up to 1, so y is flattened and the vector
			// normalized to make every impulse the same size along the ground.
			m_vecFearForward = Random.insideUnitSphere;
			m_vecFearForward.y = 0.0f;
			m_vecFearForward.Normalize();
			owner.transform.forward = m_vecFearForward;
			m_fFearMoveSetTime = Time.time;
			m_fFearMoveChangeInterval = GetFearChangeDirectionTime();
			// rigidAwake lets Update run the hand-rolled rigid step; the physics velocity is
			// zeroed so the impulse of 700 is not added to an earlier one.
			rigidAwake = true;			
			rigidbody.velocity = Vector3.zero;
			rigidbody.AddForce(m_vecFearForward*700.0f, ForceMode.Impulse);
			break;
		}
	}
	
	/// <summary>
	/// Seconds before a feared actor picks a new direction, drawn uniformly between 0.5 and 1.
	/// </summary>
	float GetFearChangeDirectionTime()
	{
		return Random.Range(0.5f, 1.0f);
	}
	
	/// <summary>
	/// Per-frame control loop: under Fear it keeps facing the run direction and rolls a new
	/// direction and impulse each time the 0.5 to 1 second interval runs out; once
	/// IsCCAfterConditionState turns false it enters Idle and clears the control type.
	/// </summary>
	IEnumerator CloudControlledProc()
	{
		while(true)
		{
			switch(m_nCloudControlType)
			{
			case (int)CCTYPE.Stunn:
				break;
			case (int)CCTYPE.Fear:
				rigidAwake = true;
				owner.transform.forward = m_vecFearForward;
				if(Time.time - m_fFearMoveSetTime > m_fFearMoveChangeInterval)
				{
					m_vecFearForward = Random.insideUnitSphere;
					m_vecFearForward.y = 0.0f;
					m_vecFearForward.Normalize();
					m_fFearMoveSetTime = Time.time;
					m_fFearMoveChangeInterval = GetFearChangeDirectionTime();
					owner.transform.forward = m_vecFearForward;
					rigidbody.velocity = Vector3.zero;
					rigidbody.AddForce(m_vecFearForward*700.0f, ForceMode.Impulse);
				}
				
				break;
			}		
			
			if( !IsCCAfterConditionState() )
			{
				// Idle is entered before the type is reset to None; the 0.5 passed as duration has
				// no effect while the type is None, because IsCCAfterConditionState checks the
				// type first.
				ChangeState(FSMState.Idle);
				SetCloudControl((int)CCTYPE.None, 0.5f);
				yield break;
			}
			else
				yield return 0;
		}
	}
	
	/// <summary>
	/// Removes the control effect object; the per-type switch does no further work for either type.
	/// </summary>
	void CloudControlledEnd()
	{
		if(null != m_goCCEffect)
		{
			Destroy(m_goCCEffect);
			m_goCCEffect = null;
		}
		
		switch(m_nCloudControlType)
		{
		case (int)CCTYPE.Stunn:
			break;
		case (int)CCTYPE.Fear:
			break;
		}
	}
	
	/// <summary>
	/// Caches the owner and its AI set, configures the agent, builds the condition priority table,
	/// the skill cooldown and weight arrays and the two skill filters, then enters the first state;
	/// it must run before any state method, since they all read owner.
	/// </summary>
	public override void StartAI()
	{
		currentTargetActor	= null;
		BossRaidActor		= null;
		owner = GetComponent<EnemyActor>();
		aiSet = owner.MineProperty.AISet;
		
		// Infinite angular speed and acceleration let the agent turn and reach full speed in one
		// step; zero stopping distance makes it go all the way to each destination.
		navMeshAgent.updateRotation = true;
		navMeshAgent.angularSpeed = float.MaxValue;
		navMeshAgent.acceleration = float.MaxValue;
		navMeshAgent.stoppingDistance = 0f;
		// The agent radius comes from the CapsuleCollider on the child carrying EnemyModelInfo, so
		// the model needs both components or this line throws a NullReferenceException.
		navMeshAgent.radius = gameObject.GetComponentInChildren<EnemyModelInfo>().gameObject.GetComponent<CapsuleCollider>().radius;
		
		anim = owner.ModelPref.animation;
		// Stops whatever clip the model was playing before the first state's Begin picks one.
		anim.Stop();
		
		EnemySpawnPoints = owner.enemyZone;
		
		// Priority table used by OnEnemyCondition; Stun and Fear are not in it, so a Stun or Fear
		// hit always replaces the current condition.
		constDictConditionPriority = new Dictionary<ECondition, ConditionPriority>();
		constDictConditionPriority.Add(ECondition.BlowUp, ConditionPriority.BlowUp);
		constDictConditionPriority.Add(ECondition.KnockDown, ConditionPriority.KnockDown);
		constDictConditionPriority.Add(ECondition.KnockBack, ConditionPriority.KnockBack);
		constDictConditionPriority.Add(ECondition.Stiff, ConditionPriority.Stiff);

		// 스킬은 모델에서 추출한 정보를 가지고 있다.
		skillCoolTimeStart = new float[	owner.MineProperty.SkillInfoSet.SkillInfoData.Length	];
		for( int i = 0 ; skillCoolTimeStart.Length > i ; ++i )
		{
			// Starting at minus the cooldown makes every skill ready from the first frame: with a
			// 5 s cooldown at Time.time 0, 0 - (-5) = 5 meets the >= 5 test.
			skillCoolTimeStart[i] = -owner.MineProperty.SkillInfoSet.SkillInfoData[i].SkillCoolTime;
		}
		
		skillProbs = new float[	owner.MineProperty.SkillInfoSet.SkillInfoData.Length	];
		for( int i = 0 ; skillProbs.Length > i ; ++i )
		{
			skillProbs[i] = owner.MineProperty.SkillInfoSet.SkillInfoData[i].SkillRate;
		}
		
		// Per-skill filters passed with skillProbs to EXPHelper.GenericProbRealtime in
		// ChasingProc.
		dgCondArr = new EXPHelper.dgGenericProbCondition[2];
		// Filter 0 rejects skills whose condition is Move, as well as skills still cooling down.
		dgCondArr[0] = delegate(int objectIdx)
		{
			if( ECondition.Move == owner.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].Conditions )
			{
				return false;
			}
			
			return Time.time - skillCoolTimeStart[objectIdx] >= owner.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillCoolTime;
		};
		
		// Filter 1 accepts a skill only when the nearest live target lies within [SkillRangeMin,
		// SkillRangeMax]; calling GetClosestEnemyDist here also refreshes currentTargetActor.
		dgCondArr[1] = delegate(int objectIdx)
		{
			float dist = 0.0f;
			
			dist = GetClosestEnemyDist();
				
			return owner.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMin <= dist &&
					dist <= owner.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMax;
		};

		createdPosition = owner.transform.position;
		
		// With no waypoints the actor starts idle in place; otherwise it first walks the zone's
		// waypoint list.
		if( 0 == EnemySpawnPoints.WayPoints.Length )
		{
			ChangeState(FSMState.Idle);
		}
		else
		{
			ChangeState(FSMState.MoveTrigger);
		}
		
		// isStartAI is set last, after the first state coroutine has already been started.
		isStartAI = true;
	}

	/// <summary>
	/// Replaces playerActor, which the states check for IsDead and IsCinematic, ranged attacks pass
	/// to ProjectileManager, and the ragdoll death uses for its push direction.
	/// </summary>
	public void ChangeTargetActor(PlayerActor _TargetActor){
		playerActor = _TargetActor;	
	}
	public PlayerActor GetTargetActor(){
		return playerActor;	
	}
	
	/// <summary>
	/// Leaves the old state through its End method and a StopCoroutine by Proc name before storing
	/// and entering the new one, so End still sees the old state's fields. StopCoroutine with a
	/// string only stops coroutines started with the same string, so ConditionForce, StepForce and
	/// PlayDelayedSkillEff, which are started from an IEnumerator, keep running across a switch.
	/// Each Proc follows its own ChangeState call with yield break.
	/// </summary>
	void ChangeState(FSMState stateWill)
	{
		switch(state)
		{		
		case FSMState.None :					break;
		case FSMState.Idle :					IdleEnd();					StopCoroutine("IdleProc");				break;
		case FSMState.AttackIdle :				AttackIdleEnd();			StopCoroutine("AttackIdleProc");		break;
		case FSMState.Wandering :				WanderingEnd();				StopCoroutine("WanderingProc");			break;
		case FSMState.Chasing :					ChasingEnd();				StopCoroutine("ChasingProc");			break;
		case FSMState.Attacking :				AttackingEnd();				StopCoroutine("AttackingProc");			break;
		case FSMState.Fleeing :					FleeingEnd();				StopCoroutine("FleeingProc");			break;
		case FSMState.Condition :				ConditionEnd();				StopCoroutine("ConditionProc");			break;
		case FSMState.MoveTrigger:				MoveTriggerEnd();			StopCoroutine("MoveTriggerProc");		break;
		}
		
		state = stateWill;
		
		switch(stateWill)
		{
		case FSMState.Idle :					IdleBegin();				StartCoroutine("IdleProc");				break;
		case FSMState.AttackIdle :				AttackIdleBegin();			StartCoroutine("AttackIdleProc");		break;
		case FSMState.Wandering :				WanderingBegin();			StartCoroutine("WanderingProc");		break;
		case FSMState.Chasing :					ChasingBegin();				StartCoroutine("ChasingProc");			break;
		case FSMState.Attacking :				AttackingBegin();			StartCoroutine("AttackingProc");		break;
		case FSMState.Fleeing :					FleeingBegin();				StartCoroutine("FleeingProc");			break;
		case FSMState.Condition :				ConditionBegin();			StartCoroutine("ConditionProc");		break;
		case FSMState.MoveTrigger:				MoveTriggerBegin();			StartCoroutine("MoveTriggerProc");		break;
		case FSMState.Deathing :				DeathingBegin();			StartCoroutine("DeathingProc");			break;
		}
	}
	
	// Closest Enemy Check
	float GetCloseEnemyBossDist()
	{
		// Returns the distance to the nearest Player-tagged object that has a Collider, storing
		// that collider in BossHiCollider, or returns 10000 when none has one; dead actors are not
		// skipped.
		GameObject[] target = GameObject.FindGameObjectsWithTag("Player");
		float closestDistSqr = 10000;
		float CloseEnemyDist = 0;

		for (int i = 0 ; i < target.Length ; i++)
		{
			if(null != target[i].GetComponent<EnemyActor>())
			{
				BossRaidActor = target[i].GetComponent<EnemyActor>();
			}
			
			Collider hiCol = target[i].GetComponent<Collider>();	
			if(null == hiCol)
			{
				continue;
			}

			CloseEnemyDist = (target[i].transform.position - owner.transform.position).magnitude;
			// 10000 doubles as "nothing found yet": the first candidate always replaces it, and
			// later ones replace it when at least as close, so ties go to the later object in the
			// array.
			if(closestDistSqr == 10000)
			{
				closestDistSqr = CloseEnemyDist;
				BossHiCollider = hiCol;
			}
			else if(closestDistSqr >= CloseEnemyDist)
			{
				closestDistSqr = CloseEnemyDist;
				BossHiCollider = hiCol;
			}
		}

		return closestDistSqr;
	}
	
	// Closest Enemy Check
	float GetClosestEnemyDist()
	{
		// Finds the nearest live Player-tagged EnemyActor, stores it in both currentTargetActor
		// and owner.EnemyTargetActor, and returns its distance. With no such actor it returns
		// 10000 and leaves both targets as they were, so callers see a distance beyond their
		// ranges while still holding the previous target.
		GameObject[] target = GameObject.FindGameObjectsWithTag("Player");
		float closestDistSqr = 10000;
		float CloseEnemyDist = 0;
		
		EnemyActor actor = null;
		for (int i = 0 ; i < target.Length ; i++)
		{
			actor = target[i].GetComponent<EnemyActor>();
			if(null == actor)
			{
				continue;
			}
			if(actor.IsDead)
			{
				continue;
			}				
			
			Vector3 dir = target[i].transform.position - owner.transform.position;			
			CloseEnemyDist = dir.magnitude;
			
			if(closestDistSqr == 10000)
			{
				closestDistSqr = CloseEnemyDist;
				owner.EnemyTargetActor = currentTargetActor = actor;
			}
			else if(closestDistSqr >= CloseEnemyDist)
			{
				closestDistSqr = CloseEnemyDist;
				owner.EnemyTargetActor = currentTargetActor = actor;
			}
		}
		
		return closestDistSqr;
	}

	// Boss Check
	float GetGiantDist()
	{
		// Stores the nearest live Giant-tagged actor in giantActor and returns its distance, or
		// 10000 if there is none. allianceSkillInfo is read before the IsDead check, so after the
		// loop it holds the current skill of the last Giant-tagged EnemyActor in the array, dead
		// or alive.
		float closestDistSqr = 10000;
		GameObject[] target = GameObject.FindGameObjectsWithTag("Giant");
		float CloseEnemyDist = 0;
		
		EnemyActor actor = null;
		for(int i = 0 ; i < target.Length ; i++)
		{
			actor = target[i].GetComponent<EnemyActor>();
			if(null == actor)
			{
				continue;
			}
			allianceSkillInfo = actor.MineProperty.SkillInfoSet.SkillInfoData[actor.MineProperty.CurSkillID];
			if(actor.IsDead)
			{
				continue;
			}

			CloseEnemyDist = (target[i].transform.position - owner.transform.position).magnitude;
			if(closestDistSqr == 10000)
			{
				closestDistSqr = CloseEnemyDist;
				giantActor = actor;
			}
			else if(closestDistSqr >= CloseEnemyDist)
			{
				closestDistSqr = CloseEnemyDist;
				giantActor = actor;
			}
			actor = null;
		}
		
		return closestDistSqr;
	}

	/// <summary>
	/// Looks up the animation set entry for a type, using the enum value as the array index.
	/// </summary>
	EnemyBasicAnimationSetData GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type aType)
	{
		return owner.MineProperty.AnimSet.AnimSetData[(int)aType];
	}

	/// <summary>
	/// Picks one clip of anims by a weighted roll, returns its index through index, and plays it
	/// from the start.
	/// </summary>
	void ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index)
	{
		// Prob
		float prob = 0f;
		// Slot 0 gets firstProb, or an even share when it is 0. Each later slot adds (1 - prob) /
		// (count - 1). With 4 clips the entries are 0.25, 0.5, 0.75 and 1.
		if(firstProb == 0)
		{
			prob = 1f/anims.Length;
		}
		else
		{
			prob = firstProb;
		}
		
		// One slot per clip, since 1 + Length - 1 equals anims.Length.
		float[] probArray = new float[1 + anims.Length - 1];
		
		for(int i = 0 ; probArray.Length > i ; ++i)
		{
			if(0 == i)
			{
				probArray[i] = prob;
			}
			else
			{
				// The division by anims.Length - 1 is never reached with a single clip, because
				// the loop then fills only slot 0.
				probArray[i] = (1f-prob)/(anims.Length - 1);
				probArray[i]+=probArray[i-1];
			}
		}
		
		// probArray index
		int animSetIndex = probArray.Length-1;
		// The first cumulative slot above the roll wins; the default last index catches any roll
		// the sums do not exceed, including a roll of exactly 1.
		float randValue = Random.value;
		for(int i = 0 ; probArray.Length > i ; ++i)
		{
			if(probArray[i] > randValue)
			{
				animSetIndex = i;
				break;
			}
		}
		
		index = animSetIndex;
		
		// Next Anim
		if(anim.IsPlaying(anims[animSetIndex].name))
		{
			anim.Stop(anims[animSetIndex].name);
		}
		
		bool ok = anim.Play(anims[animSetIndex].name);
	}
	
	/// <summary>
	/// Leaves things alone when any idle clip is already playing; otherwise it rolls a new idle
	/// clip, with 70 percent weight on the first one.
	/// </summary>
	void ChangeIdleAnim()
	{
		// check stay ok
		for(int i = 0 ; owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation.Length > i ; ++i)
		{
			if(anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[i].name))
			{
				return;
			}
		}
		
		// Prob
		float[] probArray = new float[1 + owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation.Length - 1];
		
		for(int i = 0 ; probArray.Length > i ; ++i)
		{
			if(0 == i)
			{
				probArray[i] = 0.7f;
			}
			else
			{
				// Each later slot adds 0.3 divided by the full clip count: with 3 clips the sums
				// are 0.7, 0.8 and 0.9, so rolls from 0.9 up fall to the default last index, which
				// gives the last clip 0.2 in total.
				probArray[i] = 0.3f/owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation.Length;
				probArray[i]+=probArray[i-1];
			}
		}
		
		// probArray index
		idleAnimationIdx = probArray.Length-1;
		float randValue = Random.value;
		for(int i = 0 ; probArray.Length > i ; ++i)
		{
			if(probArray[i] > randValue)
			{
				idleAnimationIdx = i;
				break;
			}
		}
		
		// Next Anim
		if(!anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[idleAnimationIdx].name))
		{
			bool ok = anim.Play(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[idleAnimationIdx].name);
		}
	}
	
	/// <summary>
	/// Starts the decided skill: makes it the owner's current skill, restarts its clip, stamps both
	/// the cooldown start and SkillStartTime with Time.time, then rolls whether a follow-up skill
	/// will chain.
	/// </summary>
	void ChangeAttackAnim()
	{
		owner.MineProperty.CurSkillID = skillDecisionIdx;
		anim.Stop(owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);
		bool ok = anim.Play(owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);
		
		skillCoolTimeStart[skillDecisionIdx] = owner.MineProperty.SkillStartTime = Time.time;
		
		
		// 다음 공격이 있는지 체크
		useNextSkill = false;
		
		// Chaining happens when a uniform roll in [0, 1] is at most NextRate, so a NextRate of 0.3
		// chains about 30 percent of the time; AttackingProc acts on useNextSkill.
		float rate = Random.Range(0f, 1f);
		
		if(rate <= owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextRate)
		{
			useNextSkill = true;
		}
	}

	/// <summary>
	/// Index of the skill chosen by Chasing or by a chain; it is set to -1 when Chasing begins,
	/// when a roll fails and after an attack ends.
	/// </summary>
	int skillDecisionIdx;
	/// <summary>
	/// Data of the enemy skill hit being suffered; OnEnemyCondition stores it, ConditionBegin and
	/// ConditionProc read it, and its Conditions value counts as the current condition in the
	/// priority check.
	/// </summary>
	EnemySkillInfoSData enemySkillInfo;
	/// <summary>
	/// Current skill of a Giant-tagged actor, refreshed by GetGiantDist and checked in
	/// ConditionBegin.
	/// </summary>
	EnemySkillInfoSData allianceSkillInfo;
	/// <summary>
	/// Time.time when the current condition clip, or its StandUp follow-up, started.
	/// </summary>
	float					beginTimeCondition			= 0;
	/// <summary>
	/// True when the condition has a KnockBack or KnockDown clip to play; ConditionProc only ends
	/// KnockDown and the default branch on clip length when this is true.
	/// </summary>
	bool					isConditionAnim				= false;
	AnimationClip[]			animCondition				= null;
	int						animConditionIdx;
	/// <summary>
	/// Marks that a KnockDown has moved on to its StandUp clip, so the next clip end leads to
	/// Chasing.
	/// </summary>
	bool					isStandUp					= false;
	int deathAnimationIdx;
	bool bSpawnAniOnce = true;
	
	#region Rigid
	/// <summary>
	/// State of the rigid step in Update: rigidAwake gates it, rigidForce is cleared every Update
	/// so forces must be reapplied each frame, and rigidYOffset is the height above ground that
	/// RevisionYProc adds to the position.
	/// </summary>
	static float	rigidFriction=0, rigidGravity=0;
	float		rigidDamping, rigidMass= 1;
	/// <summary>
	/// Downward acceleration applied on each awake frame, the same for every mass.
	/// </summary>
	const float	kRigidGravity	= -2.98f;
	bool		rigidAwake	= false;
	Vector3		rigidVelocity = Vector3.zero;
	Vector3		rigidForce	= Vector3.zero, rigidGravityForce=Vector3.zero;
	Vector3		rigidRevision	= Vector3.zero;
	float		rigidYOffset	= 0f;
	#endregion
	
	Dictionary<ECondition, ConditionPriority>	constDictConditionPriority;
	
	// =================== Effect ====================
	
	float[]			chaseEffElapsed				= null;
	/// <summary>
	/// Effect slots passed by reference to owner.FireEffSyncAnim, each movement state having two
	/// elapsed timers and two fired flags; each Begin method allocates them once and resets them to
	/// float.MaxValue and false.
	/// </summary>
	bool[]			chaseEffFired				= null;
	/// <summary>
	/// Index of the MoveTrigger clip used for the chase; ChasingProc plays that same clip again
	/// whenever it stops.
	/// </summary>
	int				chaseAnimationIdx;
	
	float[]			idleEffElapsed				= null;
	bool[]			idleEffFired				= null;
	int				idleAnimationIdx;
		
	float[]			MoveTriggerEffElapsed		= null;
	bool[]			MoveTriggerEffFired			= null;
	int				MoveTriggerAnimationIdx;
		
	float[]			wanderEffElapsed			= null;
	bool[]			wanderEffFired				= null;
	int				wanderAnimationIdx;
	
	/// <summary>
	/// Fear run direction, the seconds until it changes, and the Time.time of the last change.
	/// </summary>
	Vector3			m_vecFearForward = Vector3.zero;
	float			m_fFearMoveChangeInterval = 0.0f;
	float			m_fFearMoveSetTime = 0.0f;	
	
	/// <summary>
	/// Effect object for the current control, destroyed at the start and at the end of control.
	/// </summary>
	GameObject		m_goCCEffect = null;
	/// <summary>
	/// CCTYPE value stored as int; None makes IsCCAfterConditionState false whatever the times are.
	/// </summary>
	int				m_nCloudControlType = (int)CCTYPE.None;
	float			m_fCCStartTime = 0f;
	bool			m_bIsEnemySkill;
	
	// =================== Effect ====================	
	IEnumerator PlayDelayedSkillEff(EnemySkillEffectData skillSetInfoData)
	{
		// Fires up to eight effect-and-sound slots of a skill, each one once, when
		// owner.MineProperty.ElapsedSkillTime reaches the slot's begin frame times
		// EnemySkillEffActor.kFrameTime, and ends once all eight have been visited. AttackingProc
		// advances ElapsedSkillTime each frame, which is what moves these slots forward.
		bool[] beginVisited = new bool[8];
		float[] visitTimeLine = new float[8]	{	skillSetInfoData.BeginFrame1 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame2 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame3 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame4 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame5 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame6 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame7 * EnemySkillEffActor.kFrameTime,
													skillSetInfoData.BeginFrame8 * EnemySkillEffActor.kFrameTime	 };
		
		GameObject[] skillEff = new GameObject[8]{	skillSetInfoData.EffDefault1,
													skillSetInfoData.EffDefault2,
													skillSetInfoData.EffDefault3,
													skillSetInfoData.EffDefault4,
													skillSetInfoData.EffDefault5,
													skillSetInfoData.EffDefault6,
													skillSetInfoData.EffDefault7,
													skillSetInfoData.EffDefault8	};
		
		string[] effTransName = new string[8]	{	skillSetInfoData.EffTransName1,
													skillSetInfoData.EffTransName2,
													skillSetInfoData.EffTransName3,
													skillSetInfoData.EffTransName4,
													skillSetInfoData.EffTransName5,
													skillSetInfoData.EffTransName6,
													skillSetInfoData.EffTransName7,
													skillSetInfoData.EffTransName8	 };
		
		Transform[] effTrans = new Transform[8]	{	skillSetInfoData.EffTransDefault1,
													skillSetInfoData.EffTransDefault2,
													skillSetInfoData.EffTransDefault3,
													skillSetInfoData.EffTransDefault4,
													skillSetInfoData.EffTransDefault5,
													skillSetInfoData.EffTransDefault6,
													skillSetInfoData.EffTransDefault7,
													skillSetInfoData.EffTransDefault8	};
		
		bool[] isFixedPosition = new bool[8]	{	skillSetInfoData.FixedPosition1,
													skillSetInfoData.FixedPosition2,
													skillSetInfoData.FixedPosition3,
													skillSetInfoData.FixedPosition4,
													skillSetInfoData.FixedPosition5,
													skillSetInfoData.FixedPosition6,
													skillSetInfoData.FixedPosition7,
													skillSetInfoData.FixedPosition8	 };
	
		AudioClip[][] sndDefault = new AudioClip[8][]	{	skillSetInfoData.SndDefault1,
															skillSetInfoData.SndDefault2,
															skillSetInfoData.SndDefault3,
															skillSetInfoData.SndDefault4,
															skillSetInfoData.SndDefault5,
															skillSetInfoData.SndDefault6,
															skillSetInfoData.SndDefault7,
															skillSetInfoData.SndDefault8	};
	
		float[][] sndDefaultVol = new float[8][]	{	skillSetInfoData.SndDefaultVol1,
														skillSetInfoData.SndDefaultVol2,
														skillSetInfoData.SndDefaultVol3,
														skillSetInfoData.SndDefaultVol4,
														skillSetInfoData.SndDefaultVol5,
														skillSetInfoData.SndDefaultVol6,
														skillSetInfoData.SndDefaultVol7,
														skillSetInfoData.SndDefaultVol8	 };
		
		// fireAll starts true on each pass and is ANDed with every slot's visited flag; a slot
		// with no effect and no sound still counts as visited once its time passes, so the loop
		// ends when the latest begin time is reached.
		bool fireAll = true;
		
		GameObject effectObject = null;
		
		while(true)
		{
			fireAll = true;
			
			for(int i = 0 ; 8 > i ; ++i)
			{
				if(visitTimeLine[i] <= owner.MineProperty.ElapsedSkillTime && !beginVisited[i])
				{
					if(null != skillEff[i])
					{
						effectObject = Instantiate(skillEff[i]) as GameObject;
						// Fixed slots are parented to the first child whose name contains
						// EffTransName, or, when none matches, placed once at effTrans's local
						// offset taken relative to the owner, with effTrans's local rotation added
						// to the owner's.
						if(isFixedPosition[i] )
						{
							bool transFind = false;
							if( null != effTransName[i] )
							{
								Transform[] childs = owner.transform.GetComponentsInChildren<Transform>();
								foreach(Transform child in childs)
								{
									if(child.name.Contains(effTransName[i]))
									{
										// 찾음.
										transFind = true;
										effectObject.transform.parent = child;
										effectObject.transform.localPosition = Vector3.zero;
										break;
									}
								}
							}
							
							if(!transFind)
							{
								effectObject.transform.parent = null;
								effectObject.transform.position = owner.transform.TransformPoint(effTrans[i].localPosition);
								effectObject.transform.rotation = owner.transform.rotation;
								effectObject.transform.Rotate(effTrans[i].localRotation.eulerAngles, Space.Self);
							}
						}
						else
						{
							// Non-fixed slots copy the matching child's world pose and stay
							// unparented; with no match they are parented under effTrans at its
							// pose.
							bool transFind = false;
							if( null != effTransName[i] )
							{
								Transform[] childs = owner.transform.GetComponentsInChildren<Transform>();
								foreach(Transform child in childs)
								{
									if(child.name.Contains(effTransName[i]))
									{
										// 찾음.
										transFind = true;
										effectObject.transform.parent = null;
										effectObject.transform.position = child.position;
										effectObject.transform.rotation = child.rotation;
										break;
									}
								}
							}
							
							if(!transFind)
							{
								effectObject.transform.parent = effTrans[i];
								effectObject.transform.position = effTrans[i].position;
								effectObject.transform.rotation = effTrans[i].rotation;
							}
						}
					}
					
					
					// 사운드 효과.
					if(null != sndDefault[i])
					{
						// The same random index selects both the clip and its volume, so
						// SndDefault and SndDefaultVol must have matching lengths; negative
						// indices are skipped.
						int randomSndIdx = EXPHelper.Probability(sndDefault[i].Length);
						if(-1 < randomSndIdx)
						{
							if(null != sndDefault[i][randomSndIdx])
							{
								// 이펙트 볼륨.
								if(OptionManager.Instance.IsEnableEffectSound)
								{
									owner.MineProperty.AudSource.PlayOneShot(sndDefault[i][randomSndIdx], sndDefaultVol[i][randomSndIdx]);
								}
							}
						}
					}
					beginVisited[i] = true;
				}
				fireAll &= beginVisited[i];
			}
			
			if(fireAll)
			{
				break;
			}
			
			yield return 0;
		}
	}

	#region HELPER
	void OnDrawGizmos()
	{
	}
	#endregion
		
	/// <summary>
	/// Rigid step that runs only while rigidAwake: it adds gravity, integrates velocity over
	/// deltaTime, damps it, moves the agent horizontally and tracks vertical motion in rigidYOffset
	/// instead of raising the transform. At rest it goes to sleep within one frame: with
	/// rigidYOffset 0 and a tiny velocity, the velocity is zeroed, gravity pushes the offset below
	/// 0, the clamp zeroes the vertical part, and the zero check turns rigidAwake off.
	/// </summary>
	void Update()
	{
		if(!rigidAwake)
		{
			return;
		}
		
		if(0.01f > rigidVelocity.magnitude && 0f == rigidYOffset )
		{
			rigidVelocity = Vector3.zero;
		}		
		
		// Gravitation
		rigidGravityForce.x = 0f;
		rigidGravityForce.y = kRigidGravity;
		rigidGravityForce.z = 0f;
		// Gravity is scaled by mass here and divided by mass below, so every mass accelerates by
		// kRigidGravity.
		rigidForce += rigidGravityForce * rigidMass;
		
		// Velocity
		rigidVelocity += (rigidForce / rigidMass) * Time.deltaTime;		
		
		// Damping
		rigidDamping *= Mathf.Pow(rigidDamping, Time.deltaTime);
		// rigidDamping is multiplied by its own power of deltaTime every frame, so the factor
		// applied here keeps shrinking: 0.9 at about 60 frames per second becomes roughly 0.898
		// after the first frame.
		rigidVelocity *= rigidDamping;		
		
		// Move
		NavMeshHit outVec;
		
		float saveVelY = rigidVelocity.y;
		
		// The vertical velocity is added to the offset once per frame without deltaTime, and a
		// negative offset is clamped to ground level with the fall speed dropped.
		rigidYOffset += rigidVelocity.y;
		if(0f > rigidYOffset)
		{
			rigidYOffset = 0f;
			saveVelY = 0f;
		}
		
		// Only horizontal velocity goes to navMeshAgent.Move, which keeps the actor on the mesh;
		// the saved vertical part is put back after the move.
		rigidVelocity.y = 0f;
		
		navMeshAgent.Move(rigidVelocity);
		
		// When the path sample succeeds and the sampled world height is above rigidYOffset, the
		// offset and vertical speed are both reset to zero.
		if( navMeshAgent.SamplePathPosition(-1, 0f, out outVec) )
		{
			if(outVec.position.y > rigidYOffset)
			{
				rigidYOffset = 0f;
				saveVelY = 0f;
			}
		}
		
		rigidVelocity.y = saveVelY;		

		// Rigid rafresh
		rigidForce = Vector3.zero;
		// The zero test is exact, so any leftover velocity keeps the step awake for another frame.
		if( Vector3.zero == rigidVelocity )
		{
			rigidAwake = false;
		}
	}
	
	/// <summary>
	/// Raises the transform by rigidYOffset every frame; the offset is added to the current
	/// position each time rather than set, so a steady 0.1 lifts the actor by 0.1 per frame.
	/// ConditionBegin starts it by name and ConditionEnd stops it by name.
	/// </summary>
	IEnumerator RevisionYProc()
	{
		while(true)
		{
			rigidRevision = Vector3.zero;
			rigidRevision.y = rigidYOffset;
			owner.transform.position = owner.transform.position + rigidRevision;
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Applies a force in three phases measured in frames times EnemySkillEffActor.kFrameTime:
	/// nothing before beginFrame, the force each frame until freeFrame, then the opposite force
	/// without its vertical part until endFrame, after which the force is cleared and the coroutine
	/// ends. Setting rigidAwake on each active frame keeps Update simulating while the push lasts.
	/// </summary>
	IEnumerator ConditionForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		float beginFrameElapsed = beginFrame * EnemySkillEffActor.kFrameTime;
		float freeFrameElapsed = freeFrame * EnemySkillEffActor.kFrameTime;
		float endFrameElapsed = endFrame * EnemySkillEffActor.kFrameTime;	
		
		bool print		= false;
		// Starting at -deltaTime makes the first pass read 0 elapsed.
		float timeElapsed	= -Time.deltaTime;

		while(true)
		{
			timeElapsed += Time.deltaTime;
			if( endFrameElapsed <= timeElapsed )
			{
				// Abort
				rigidForce = Vector3.zero;				
				break;
			}
			
			// Once freeFrame has passed, this branch decides the force every frame, and the push
			// below no longer applies even though print stays true.
			if( freeFrameElapsed <= timeElapsed )
			{
				// End
				rigidAwake = true;
				rigidForce = -force;
				rigidForce.y = 0f;				
			}
			else if(!print && beginFrameElapsed <= timeElapsed)
			{
				// Begin
				print = true;
			}
			
			if(print && freeFrameElapsed > timeElapsed)
			{
				rigidAwake = true;
				rigidForce = force;
			}
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Marks the owner dead before entering Deathing, so the other code sees IsDead while the death
	/// plays.
	/// </summary>
	public override void DieImmediatly()
	{
		owner.IsDead = true;
		ChangeState(FSMState.Deathing);
	}
	/// <summary>
	/// The player attack hooks have empty bodies for this AI; only OnEnemyCondition reacts to hits.
	/// </summary>
	public override void OnAttributeSkill(PlayerSkillInfoSData skillData)
	{		
	}
	public override void OnAttributeCombo(PlayerComboInfoData comboData)
	{		
	}
	public override void OnConditionSkill(PlayerSkillInfoSData skillData)
	{				
	}
	public override void OnConditionCombo(PlayerComboInfoData comboData, bool isCritical)
	{		
	}	
	public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
	{		
	}		
	public override void PushTest(Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame)
	{
	}
	/// <summary>
	/// Enemy skill hit: first rolls crowd control, then enters Condition unless a running condition
	/// outranks the new one.
	/// </summary>
	public override void OnEnemyCondition(EnemySkillInfoSData skillData)
	{
		// k runs from 0 to 9999, so CCProbability is out of 10000 (2500 gives 25 percent) and
		// CCDuration is in milliseconds (1500 becomes 1.5 s); only Stun and Fear set a control.
		int k = Random.Range(0, 10000);		
		{
			if( k < skillData.CCProbability )
			{
				float fDuration = skillData.CCDuration / 1000.0f;
				switch( skillData.Conditions )
				{					
				case ECondition.Stun:
					SetCloudControl((int)CCTYPE.Stunn, fDuration );					
					break;
				case ECondition.Fear:		
					SetCloudControl((int)CCTYPE.Fear, fDuration );						
					break;				
				}
			}
		}		
		
		// Priority only matters while already in Condition; if either condition is missing from
		// the table the check is skipped and the new hit replaces the old one.
		if( FSMState.Condition == state) // already on condition
		{
			ConditionPriority wilValue;
			ConditionPriority curValue;
			
			bool ok = true;
			ok &= constDictConditionPriority.TryGetValue(enemySkillInfo.Conditions, out curValue);
			ok &= constDictConditionPriority.TryGetValue(skillData.Conditions, out wilValue);
			
			if(ok)
			{
				if((int)wilValue > (int)curValue)
				{
					return;
				}
			}
		}
		
		// Re-entering Condition runs ConditionEnd and ConditionBegin again, restarting the clip,
		// the timers and the push for the new hit.
		enemySkillInfo = skillData;
		ChangeState(FSMState.Condition);
	}
	
	/// <summary>
	/// Plays a random combat clip; its index is not kept.
	/// </summary>
	void AttackIdleBegin()
	{
		int index = -1;
		ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Combat].animation, out index);
		
	}
	/// <summary>
	/// Waits between attacks, refreshing the nearest target each frame. It goes to Attacking once
	/// attackRateAccTime passes AttackDelay, back to Chasing when the target is closer than
	/// AttackRangeMin, and to Idle when the player is dead or cinematic, when the target is gone or
	/// dead, or when the target is beyond PlayerMissingRange.
	/// </summary>
	IEnumerator AttackIdleProc()
	{		
		while(true)
		{
			if( InGameInitializer.Instance.PlayerActorInst.IsDead || playerActor.IsCinematic)
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			if( null == currentTargetActor || currentTargetActor.IsDead )
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			attackRateAccTime += Time.deltaTime;
			
			float dist = 0.0f;
			
			dist = GetClosestEnemyDist();
				
			// The attack-delay check comes before the range checks, so once the delay has passed
			// Attacking starts even if the target has moved.
			if( owner.MineProperty.AISet.AttackDelay < attackRateAccTime )
			{
				ChangeState(FSMState.Attacking);
				yield break;
			}
			
			if( owner.MineProperty.AISet.AttackRangeMin > dist )
			{
				ChangeState(FSMState.Chasing);
				yield break;
			}	
			
			if( dist > owner.MineProperty.AISet.PlayerMissingRange )
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			yield return 0;
		}
	}
	
	void AttackIdleEnd()
	{
		
	}
	
	
	// ============================ State ============================ //
	IEnumerator StepForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		// Runs a skill's step push with the agent's own movement and turning switched off, lets
		// ConditionForce handle the timing, then stops the agent and restores instant turning;
		// stopping, zeroing velocity and speed, then calling Resume leaves the agent active so
		// Update's Move can do the moving.
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = false;
		navMeshAgent.angularSpeed = 0f;
		navMeshAgent.velocity = Vector3.zero;
		navMeshAgent.speed = 0f;
		navMeshAgent.Resume();

		// The mass from the AI set and a fresh damping of 0.9 replace whatever an earlier push
		// left in rigidDamping.
		rigidMass = aiSet.Mass;
		rigidDamping = 0.9f;	
		
		yield return StartCoroutine(ConditionForce(force, beginFrame, freeFrame, endFrame));
		
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = true;
		navMeshAgent.angularSpeed = float.MaxValue;
	}
	
	/// <summary>
	/// Prepares the attack: stops the chosen clip, makes it the current skill with its time
	/// counters at zero, and for ranged skills spawns each projectile and registers it with
	/// ProjectileManager; create and fire frames are divided by the clip frame rate, so frame 15 at
	/// 30 fps is 0.5 s.
	/// </summary>
	void AttackingBegin()
	{
		anim.Stop(owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].AnimClip.name);
		
		owner.MineProperty.SkillStartTime = 0f;
		owner.MineProperty.CurSkillID = skillDecisionIdx;
		owner.MineProperty.ElapsedSkillTime = 0f;
		
		EnemySkillInfoSData currentSkillInfoSData = null;
		currentSkillInfoSData = owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID];
		
		if(owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID].ATKType == EAttackType.Range)
		{
			float frameRate = currentSkillInfoSData.AnimClip.frameRate;
			for(int i = 0 ; i < currentSkillInfoSData.ProjectileSets.Length ; ++i)
			{
				float startFrame = (owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID].ProjectileSets[i].ProjectileCreateFrame)/frameRate;
				float endFrame = (owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID].ProjectileSets[i].ProjectileFireFrame)/frameRate;
				
				GameObject temp = Instantiate(currentSkillInfoSData.ProjectileSets[i].Projectile) as GameObject;
				
				ProjectileManager.Instance.Add(owner, playerActor, i, startFrame, endFrame, temp, false );
			}
			
		}
	}
	/// <summary>
	/// On its first frame it starts the skill, its step and its effects; on later frames it either
	/// chains into the next skill or, once the clip length has passed, leaves for Chasing or Idle.
	/// Every frame it then advances ElapsedSkillTime by the scaled delta and enables hit colliders
	/// inside the skill's frame windows.
	/// </summary>
	IEnumerator AttackingProc()
	{	
		bool firstUpdated					= false;
		EnemySkillInfoSData lastSkillInfo	= null;
		EnemySkillEffectData lastSkillEff	= null;
		
		while(true)
		{
			// =============================================== ready to change skill ===============================================
			if(!firstUpdated)
			{
				firstUpdated = true;
				
				attackRateAccTime = 0.0f;
				
				ChangeAttackAnim();
				
				// lastSkillInfo and lastSkillEff are read once, for the skill that
				// ChangeAttackAnim just started.
				lastSkillInfo = owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID];
				lastSkillEff = owner.MineProperty.SkillEffectSet.SkillEffectDatas[owner.MineProperty.CurSkillID];
				
				// step
				if(0f != lastSkillInfo.StepForce.x || 0f != lastSkillInfo.StepForce.z)
				{
					// The step is built in the owner's local axes at this moment, with z forward,
					// x right and y up; a step with only y set is skipped by the test above.
					Vector3 forwardDir	= Vector3.zero;
					forwardDir	+=		owner.transform.forward	* lastSkillInfo.StepForce.z;	// forward
					forwardDir	+=		owner.transform.right	* lastSkillInfo.StepForce.x;	// right
					forwardDir	+=		owner.transform.up		* lastSkillInfo.StepForce.y;	// up
					
					Coroutine stepFoceCoroutine = StartCoroutine(StepForce(	forwardDir,
																			lastSkillInfo.StepBeginFrame,
																			lastSkillInfo.StepFreeFrame,
																			lastSkillInfo.StepEndFrame));
				}
				
				// Effects run in their own coroutine, started from an IEnumerator, so ChangeState
				// does not stop them.
				Coroutine effCoroutine = StartCoroutine(PlayDelayedSkillEff(lastSkillEff));
				
				// A positive FrameTimeShiftTime records when the frame time scale started; zero
				// clears it.
				if(0f < lastSkillInfo.FrameTimeShiftTime)
				{
					owner.MineProperty.LastFrameTimeScaleStartTime = Time.time;
				}
				else
				{
					owner.MineProperty.LastFrameTimeScaleStartTime = 0f;
				}
				
			}
			else
			{
				// Next Enemy Skill ID.
				if(useNextSkill)
				{
					// A chain needs a target, so a missing one is looked up first; if none is
					// found, the clip-length check below can still end the attack.
					if(null == currentTargetActor)
					{
						float dist = GetClosestEnemyDist();
					}
					
					if(null != currentTargetActor)
					{
						// NextStartFrame is divided by 30, which treats frames as 1/30 s whatever
						// the clip's own rate: frame 15 means 0.5 s after SkillStartTime.
						if(Time.time - owner.MineProperty.SkillStartTime > owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID].NextStartFrame/30)
						{
							bool nextDirection = owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextDirection;
							// The next skill id replaces skillDecisionIdx before Attacking is
							// entered again, and NextDirection first turns the actor to face the
							// target.
							skillDecisionIdx = owner.MineProperty.SkillInfoSet.SkillInfoData[skillDecisionIdx].NextID;
							
							if(nextDirection)
							{
								Vector3 dir = currentTargetActor.transform.position - owner.transform.position;
								dir.Normalize();
								
								owner.transform.forward = dir.normalized;
							}
							
							ChangeState(FSMState.Attacking);
							yield break;
						}
					}
				}
				
				// After the full clip length the attack ends; skillDecisionIdx -1 marks that no
				// skill is decided, and the target checks choose Idle or Chasing.
				if( Time.time - owner.MineProperty.SkillStartTime > owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID].AnimClip.length )
				{
					// Change State.
					skillDecisionIdx = -1;
					if( InGameInitializer.Instance.PlayerActorInst.IsDead || playerActor.IsCinematic)
					{
						ChangeState(FSMState.Idle);
						yield break;
					}
					
					if(null == currentTargetActor)
					{
						ChangeState(FSMState.Idle);
						yield break;
					}
					
					if( currentTargetActor.IsDead )
					{
						ChangeState(FSMState.Idle);
						yield break;
					}
					
					ChangeState(FSMState.Chasing);	
					yield break;
				}
			}
			
			
			// ===================================== time shift =====================================
			EnemySkillInfoSData skillInfoData = owner.MineProperty.SkillInfoSet.SkillInfoData[owner.MineProperty.CurSkillID];
			
			// ElapsedSkillTime, which drives PlayDelayedSkillEff, advances at the character time
			// scale; once the owner's CharTimeShiftTime has passed, or when it is not positive,
			// the scale and the clip speed go back to 1.
			float delta = Time.deltaTime * owner.MineProperty.LastCharTimeScale;
			
			float frameRate = skillInfoData.AnimClip.frameRate;
			
			owner.MineProperty.ElapsedSkillTime += delta;
			
			if(0f < owner.SkillInfoData.CharTimeShiftTime)
			{
				if(Time.time - owner.MineProperty.LastCharTimeScaleStartTime > owner.SkillInfoData.CharTimeShiftTime)
				{
					owner.MineProperty.LastCharTimeScale = owner.MineProperty.Anim[owner.SkillInfoData.AnimClip.name].speed = 1f;
				}
			}
			else
			{
				owner.MineProperty.LastCharTimeScale = owner.MineProperty.Anim[skillInfoData.AnimClip.name].speed = 1f;
			}
			// ===================================== time shift =====================================
			
			// calculate attack begin, end time
			float leftAttackBeginTime = skillInfoData.HitFrameLeftBegin/frameRate;
			float leftAttackEndTime = skillInfoData.HitFrameLeftEnd/frameRate;
			
			// -- left
			if(0f < skillInfoData.HitFrameLeftBegin ||
				0f < skillInfoData.HitFrameLeftEnd)
			{
				// Frames divided by frameRate give seconds, which are compared with the clip's
				// current time: frames 10 to 20 at 30 fps open the colliders from about 0.333 s up
				// to, but not including, 0.667 s.
				float leftAttackBeginTimeFrame = skillInfoData.HitFrameLeftBegin/frameRate;
				float leftAttackEndTimeFrame = skillInfoData.HitFrameLeftEnd/frameRate;
				
				if(leftAttackBeginTimeFrame <= owner.MineProperty.Anim[skillInfoData.AnimClip.name].time &&
				   leftAttackEndTimeFrame > owner.MineProperty.Anim[skillInfoData.AnimClip.name].time)
				{				
					// attack frame
					for(int i = 0 ; owner.MineProperty.colliders.Length > i ; ++i)
					{
						// AllowCollNumber is 1-based: {1, 3} enables colliders 0 and 2 and
						// disables all the others.
						bool isTurnn = false;
						foreach(int allowCollidersIndex in skillInfoData.AllowCollNumber)
						{
							if(allowCollidersIndex-1 == i)
							{
								isTurnn = true;
								break;
							}
						}
						owner.MineProperty.colliders[i].enabled = isTurnn;
					}
				}
				else
				{
					foreach(Collider col in owner.MineProperty.colliders)
					{
						col.enabled = false;
					}
				}
			}
			else
			{
				foreach(Collider col in owner.MineProperty.colliders)
				{
					col.enabled = false;
				}
			}
			
			// -- right
			if(0f < skillInfoData.HitFrameRightBegin ||
				0f < skillInfoData.HitFrameRightEnd)
			{
				// The right window is evaluated after the left one and overwrites the collider
				// flags it set, so when both windows are defined the right window's result wins
				// for that frame.
				float RightAttackBeginTimeFrame = skillInfoData.HitFrameRightBegin/frameRate;
				float RightAttackEndTimeFrame = skillInfoData.HitFrameRightEnd/frameRate;
				
				if(RightAttackBeginTimeFrame <= owner.MineProperty.Anim[skillInfoData.AnimClip.name].time &&
				   RightAttackEndTimeFrame > owner.MineProperty.Anim[skillInfoData.AnimClip.name].time)
				{				
					// attack frame
					for(int i = 0 ; owner.MineProperty.colliders.Length > i ; ++i)
					{
						bool isTurnn = false;
						foreach(int allowCollidersIndex in skillInfoData.AllowCollNumber)
						{
							if(allowCollidersIndex-1 == i)
							{
								isTurnn = true;
								break;
							}
						}
						owner.MineProperty.colliders[i].enabled = isTurnn;
					}
				}
				else
				{
					foreach(Collider col in owner.MineProperty.colliders)
					{
						col.enabled = false;
					}
				}
			}
			else if(0f >= skillInfoData.HitFrameLeftBegin &&
				0f >= skillInfoData.HitFrameLeftEnd)
			{
				// With no right window, the colliders are cleared again only when there is no left
				// window either, which leaves the left result in place.
				foreach(Collider col in owner.MineProperty.colliders)
				{
					col.enabled = false;
				}
			}
			
			yield return 0;			
		}
	}
	void AttackingEnd()
	{
		
	}
	
	/// <summary>
	/// Sets run speed and resumes the agent, picks a MoveTrigger clip as the chase animation,
	/// resets the two chase effect slots and clears any skill decision.
	/// </summary>
	void ChasingBegin()
	{
		navMeshAgent.speed = owner.MineProperty.AISet.SpeedRun;
		navMeshAgent.Resume();
		
		ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation, out chaseAnimationIdx);

		if(null == chaseEffElapsed)
		{
			chaseEffElapsed	= new float[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			chaseEffElapsed[i]= float.MaxValue;
		}
		
		if(null == chaseEffFired)
		{
			chaseEffFired	= new bool[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			chaseEffFired[i]= false;
		}
		
		skillDecisionIdx = -1;
	}
	
	/// <summary>
	/// Each frame it backs off when the target is closer than AttackRangeMin. Otherwise it rolls
	/// for a usable skill and, within AttackRangeMax, attacks, or waits in AttackIdle until
	/// AttackDelay passes. It gives up beyond PlayerMissingRange, and in all other cases paths to
	/// the target and faces it.
	/// </summary>
	IEnumerator ChasingProc()
    {
		EnemyBasicAnimationSetData animSetData = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger];
		float[] effStart	 = new float[ 2 ]	{	animSetData.beginFrame[0] * EnemySkillEffActor.kFrameTime,
													animSetData.beginFrame[1] * EnemySkillEffActor.kFrameTime	};
		
		AnimationState animStt = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[chaseAnimationIdx].name];
		
		float	accTimeBlock		= -Time.deltaTime;
		float	directAlter			= 1.0f;
		
		while( true )
		{
			// The chase clip is started again whenever it has stopped, so a non-looping clip keeps
			// repeating.
			if( !anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[chaseAnimationIdx].name) )
			{
				bool ok = anim.Play(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[chaseAnimationIdx].name);
			}
				
			if(null == currentTargetActor)
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
		
			if( currentTargetActor.IsDead || playerActor.IsCinematic)
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			attackRateAccTime += Time.deltaTime;
			
			float dist = 0.0f;
			
			dist = GetClosestEnemyDist();
			
			if(owner.MineProperty.AISet.AttackRangeMin > dist)
			{
				accTimeBlock += Time.deltaTime;
				
				// The back-off direction is the away-from-target vector turned by 22.5 degrees, to
				// one side on even whole seconds since startup and to the other on odd ones;
				// directAlter mirrors it after a point was off the mesh.
				float rightAngle = 22.5f;
				if(((int)Time.realtimeSinceStartup&0x00000001) == 1)
				{
					rightAngle = -22.5f;
				}
				
				Vector3 revDirection = (owner.transform.position - currentTargetActor.transform.position).normalized;
				revDirection.y = 0;
				
				Vector3 posTarget = currentTargetActor.transform.position;
				
				// The retreat distance is the gap to AttackRangeMin plus 0.1: with AttackRangeMin
				// 3 and the target at 2, the point is 1.1 units away.
				float distance = owner.MineProperty.AISet.AttackRangeMin - dist + 0.1f;
				
				Vector3 tempDepart = Quaternion.AngleAxis(rightAngle, Vector3.up) * revDirection * directAlter;
				tempDepart.y = 0;
				
				Vector3 posUnKnow =  (tempDepart * distance) + owner.transform.position;
				
				NavMeshHit outVec;
				// Sampling within 0.1 tests whether the point is on the mesh; a failure flips the
				// side for the next frame, and a position with infinite x is never sent as a
				// destination.
				if( false == NavMesh.SamplePosition(posUnKnow, out outVec, 0.1f, -1) )
				{
					directAlter *= -1.0f;
				}
				
				posTarget = outVec.position;
			
				if( !navMeshAgent.pathPending && posTarget.x != Mathf.Infinity)
				{
					navMeshAgent.destination = posTarget;
				}
				
				owner.FireEffSyncAnim(ref animSetData, ref animStt, ref chaseEffElapsed, ref chaseEffFired, ref effStart);
				
				yield return 0;
				continue;
			}
			else if(EXPHelper.GenericProbRealtime(skillProbs, dgCondArr, out skillDecisionIdx))
			{
				// Only a successful roll leaves a usable skillDecisionIdx; AttackRangeMax is
				// checked here on top of each skill's own range filter.
				if(owner.MineProperty.AISet.AttackRangeMax >= dist)
				{
					if( owner.MineProperty.AISet.AttackDelay < attackRateAccTime )
					{
						ChangeState(FSMState.Attacking);
					}
					else
					{
						ChangeState(FSMState.AttackIdle);
					}
					yield break;
				}
			}
			else
			{
				// A failed roll clears the decision so a stale index is not used later.
				skillDecisionIdx = -1;
			}
			
			if( dist > owner.MineProperty.AISet.PlayerMissingRange )
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			// Nav
			if( !navMeshAgent.pathPending)
			{
				// The destination is only updated when no path is being computed, so a pending
				// request is not replaced every frame.
				navMeshAgent.destination = currentTargetActor.transform.position;
			}
			
			Vector3 direction2 = currentTargetActor.transform.position - owner.transform.position;
			direction2.Normalize();
			
			// The actor faces the target directly each frame instead of waiting for the agent to
			// turn.
			owner.transform.forward = direction2.normalized;
			
			owner.FireEffSyncAnim(ref animSetData, ref animStt, ref chaseEffElapsed, ref chaseEffFired, ref effStart);
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Stops the agent and, when a target exists, turns to face it on the horizontal plane; y is
	/// cleared after normalizing, so the final normalize rescales the flat part.
	/// </summary>
	void ChasingEnd()
	{
		navMeshAgent.Stop(true);
		
		if(null == currentTargetActor)
		{
			return;
		}
		
		Vector3 direction = currentTargetActor.transform.position - owner.transform.position;
		direction.Normalize();
		direction.y = 0;
		owner.transform.forward = direction.normalized;
		
	}
	
	/// <summary>
	/// Freezes the agent and picks the clip for the condition: KnockBack clips for Stiff,
	/// KnockBack, Stun and Fear, and KnockDown clips for KnockDown, when the set has any. It then
	/// starts up to two pushes: one away from the nearest giant when that giant's current skill
	/// clip matches the ally pattern name and has a condition force, and one away from the current
	/// target when the hit's own skill has a condition force.
	/// </summary>
	void ConditionBegin()
	{
		// Same freeze as StepForce: stop, disable rotation, zero speed, then resume, so that only
		// Update's Move displaces the actor.
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = false;
		navMeshAgent.angularSpeed = 0f;
		navMeshAgent.velocity = Vector3.zero;
		navMeshAgent.speed = 0f;
		navMeshAgent.Resume();
		
		isConditionAnim = false;
		isStandUp = false;
		animCondition = null;
		beginTimeCondition = Time.time;
		switch(enemySkillInfo.Conditions)
		{
		case ECondition.Stiff:
		case ECondition.KnockBack:			
		case ECondition.Stun:
		case ECondition.Fear:
			if( null != owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockBack].animation &&
				0 < owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockBack].animation.Length)
			{
				animCondition = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockBack].animation;
				isConditionAnim = true;
			}
			
			break;
		case ECondition.KnockDown:
			if( null != owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation &&
				0 < owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation.Length)
			{
				animCondition = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.KnockDown].animation;
				isConditionAnim = true;
			}
			break;
		}
		
		if(isConditionAnim)
		{		
			ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
		}			
		
		// The first call refreshes allianceSkillInfo; the second supplies giantActor for the push
		// direction.
		GetGiantDist();
		if(allianceSkillInfo != null)
		{
			if(allianceSkillInfo.AnimClip.name.Contains("EnemySkill_Boss_DeathKnight_AllyPattern3_R") &&
				allianceSkillInfo.ConditionForceExist)
			{
				float dist = GetGiantDist();
				
				rigidMass = aiSet.Mass;
				
				switch(allianceSkillInfo.Conditions)
				{
				case ECondition.Stiff:						
					rigidAwake = true;
					rigidDamping = 0.9f;
					// Push vector: the horizontal unit direction away from the giant times
					// ConditionForce.z, plus ConditionForce.y upward; with z 5 and y 2 and the
					// giant straight behind along x, this is (5, 2, 0).
					rigidRevision = (owner.transform.position - giantActor.transform.position).normalized; 
					rigidRevision.y = 0;
					rigidRevision *= allianceSkillInfo.ConditionForce.z;
					rigidRevision += Vector3.up * allianceSkillInfo.ConditionForce.y;
					StartCoroutine(ConditionForce(	rigidRevision,
													allianceSkillInfo.ConditionBeginFrame, 
													allianceSkillInfo.ConditionFreeFrame, 
													allianceSkillInfo.ConditionEndFrame));
					// RevisionYProc is started by name so that ConditionEnd can stop it by name.
					StartCoroutine("RevisionYProc");
					break;
				case ECondition.KnockBack:	
					rigidAwake = true;
					rigidDamping = 0.9f;
					rigidRevision = (owner.transform.position - giantActor.transform.position).normalized; 
					rigidRevision.y = 0;
					rigidRevision *= allianceSkillInfo.ConditionForce.z;
					rigidRevision += Vector3.up * allianceSkillInfo.ConditionForce.y;
					StartCoroutine(ConditionForce(	rigidRevision,
													allianceSkillInfo.ConditionBeginFrame, 
													allianceSkillInfo.ConditionFreeFrame, 
													allianceSkillInfo.ConditionEndFrame));
					StartCoroutine("RevisionYProc");
					break;
				}
			}
		}
		
		// The hit's own force follows the same vector rule, pushing away from currentTargetActor;
		// BlowUp and KnockDown start no push here.
		if(enemySkillInfo.ConditionForceExist)
		{		
			rigidMass = aiSet.Mass;
			
			switch(enemySkillInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:			
			case ECondition.Stun:
			case ECondition.Fear:
				rigidAwake = true;
				rigidDamping = 0.9f;
				rigidRevision = (owner.transform.position - currentTargetActor.transform.position).normalized; 
				rigidRevision.y = 0;
				rigidRevision *= enemySkillInfo.ConditionForce.z;
				rigidRevision += Vector3.up * enemySkillInfo.ConditionForce.y;
				StartCoroutine(ConditionForce(	rigidRevision,
												enemySkillInfo.ConditionBeginFrame, 
												enemySkillInfo.ConditionFreeFrame, 
												enemySkillInfo.ConditionEndFrame));
				StartCoroutine("RevisionYProc");
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs until the condition ends and then goes to Chasing. KnockDown plays its clip, then a
	/// StandUp clip, then leaves; KnockBack, Stun and Fear leave as soon as Update has put the
	/// rigid step to sleep; any other condition leaves after its clip length. In every branch the
	/// set's two begin frames fire owner.PlayEffOneShot once each as the clip time reaches them.
	/// </summary>
	IEnumerator ConditionProc()
	{		
		bool	willBeStop = false;												
		if(0f < enemySkillInfo.ConditionForce.y)
		{															
			willBeStop = true;
		}
		
		bool	airborne			= false;
		bool	bouceBegin			= false;
		bool	bouceSoftly			= false;
		
		float	airBoreInitY		= rigidYOffset;
		
		// for anim event
		bool[]	allVisited			= new bool[2];
		float[]	eachVisit			= new float[2];
		
		// Stiff, KnockBack, Stun and Fear read KnockBack effect data and KnockDown reads
		// KnockDown; any other condition keeps MAX_.
		EnemyBasicAnimationSetData.Type type = EnemyBasicAnimationSetData.Type.MAX_;
		switch(enemySkillInfo.Conditions)
		{
		case ECondition.Stiff:
			type = EnemyBasicAnimationSetData.Type.KnockBack;
			break;
		case ECondition.KnockBack:
		case ECondition.Stun:
		case ECondition.Fear:
			type = EnemyBasicAnimationSetData.Type.KnockBack;
			break;
		case ECondition.KnockDown:
			type = EnemyBasicAnimationSetData.Type.KnockDown;
			break;
		}		
		EnemyBasicAnimationSetData	animSetData = GetCurrentAnimSetData(type);
		// animStt belongs to the clip that ChangeAnimRandomArray picked, so effect times are
		// compared with the clip actually playing.
		AnimationState				animStt		= anim[animSetData.animation[animConditionIdx].name];
		
		for(int i = 0 ; 2 > i ; ++i)
		{	
			allVisited[i] = false;
			eachVisit[i] = animSetData.beginFrame[i] * EnemySkillEffActor.kFrameTime;
		}
		
		while(true)
		{			
			attackRateAccTime+=Time.deltaTime;
			
			switch(enemySkillInfo.Conditions)
			{
			case ECondition.KnockDown:				
				if(isConditionAnim)
				{
					// Clip length measured from beginTimeCondition decides the end: the first time
					// it is reached, a StandUp clip is swapped in with fresh timers and effect
					// slots, and the second time the state is left.
					if( Time.time - beginTimeCondition > animCondition[animConditionIdx].length )
					{															
						if(!isStandUp)
						{
							type = EnemyBasicAnimationSetData.Type.StandUp;
							animCondition = owner.MineProperty.AnimSet.AnimSetData[(int)type].animation;							
							ChangeAnimRandomArray(0f, animCondition, out animConditionIdx);
							
							beginTimeCondition = Time.time;
							
							animSetData = GetCurrentAnimSetData(type);
							animStt		= anim[animSetData.animation[animConditionIdx].name];
							
							for(int i = 0 ; 2 > i ; ++i)
							{	
								allVisited[i] = false;
								eachVisit[i] = animSetData.beginFrame[i] * EnemySkillEffActor.kFrameTime;
							}
							
							isStandUp = true;
						}
						else
						{
							ChangeState(FSMState.Chasing);
							yield break;
						}
					}
				}
				for(int i = 0 ; 2 > i ; ++i)
				{	
					if(!allVisited[i])
					{
						if(eachVisit[i] <= animStt.time)
						{
							owner.PlayEffOneShot(animSetData, i);
							allVisited[i] = true;
						}
					}
				}
				break;
			case ECondition.KnockBack:							
			case ECondition.Stun:
			case ECondition.Fear:
				// With rigidAwake false the push has settled, which also covers hits that never
				// woke the rigid step.
				if(!rigidAwake)
				{
					ChangeState(FSMState.Chasing);
					yield break;
				}
				for(int i = 0 ; 2 > i ; ++i)
				{		
					if(!allVisited[i])
					{
						if(eachVisit[i] <= animStt.time)
						{
							owner.PlayEffOneShot(animSetData, i);
							allVisited[i] = true;
						}
					}
				}
				// This branch yields here and again after the switch, so its loop runs once every
				// two frames.
				yield return 0;
				break;
			default:
				if(isConditionAnim)
				{
					if( Time.time - beginTimeCondition > animCondition[animConditionIdx].length )
					{
						ChangeState(FSMState.Chasing);
						yield break;
					}
				}
				for(int i = 0 ; 2 > i ; ++i)
				{	
					if(!allVisited[i])
					{
						if(eachVisit[i] <= animStt.time)
						{
							owner.PlayEffOneShot(animSetData, i);
							allVisited[i] = true;
						}
					}
				}
				break;			
			}

			yield return 0;
		}
	}
	
	/// <summary>
	/// Restores agent turning and stops the height lift; ConditionForce, started without a name, is
	/// not stopped here.
	/// </summary>
	void ConditionEnd()
	{
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = true;
		navMeshAgent.angularSpeed = float.MaxValue;
		
		StopCoroutine("RevisionYProc");
	}
	
	/// <summary>
	/// With NotRagdoll, plays a random death clip and records its start time; ragdoll deaths are
	/// handled entirely in DeathingProc.
	/// </summary>
	void DeathingBegin()
	{
		if( owner.MineProperty.AISet.NotRagdoll )
		{
			ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation, out deathAnimationIdx);
			deathingStartTime = Time.time;
		}
	}
	/// <summary>
	/// With NotRagdoll it waits for the death clip to finish, then stops there in the three PVP
	/// modes and elsewhere waits kDeathFadingTime and destroys the owner. With a ragdoll object it
	/// removes the model and the children named EnemyHead, activates the ragdoll, pushes every
	/// rigidbody along the player's forward by the set's RegdollForce and starts fading once.
	/// Otherwise it wakes any rigidbodies under the model's parent and calls PrepareForFading,
	/// repeating this every frame.
	/// </summary>
	IEnumerator DeathingProc()
	{
		bool[]							partialVisitArr		= new bool[1];
		float[]							partialTimeLineArr	= new float[1];
		EnemyBasicAnimationSetData		deathAnimSet		= new EnemyBasicAnimationSetData();		
		AnimationState					animStt				= new AnimationState();
		
		if( owner.MineProperty.AISet.NotRagdoll )
		{
			partialVisitArr		= new bool[2];
			partialTimeLineArr	= new float[2];
			deathAnimSet		= GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type.Death);
			animStt				= owner.MineProperty.Anim[deathAnimSet.animation[deathingAnimIdx].name];
		}
		
		while(true)
		{
			if( owner.MineProperty.AISet.NotRagdoll )
			{
				if( Time.time - deathingStartTime > owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Death].animation[deathAnimationIdx].length )
				{
					if(EGameMode.E_GM_PVP_1vs1 == GlobalVar.GameMode ||
						EGameMode.E_GM_PVP_3vs3 == GlobalVar.GameMode ||
						EGameMode.E_GM_PVP_Friendly == GlobalVar.GameMode)
					{
						yield break;
					}
					
					yield return new WaitForSeconds(kDeathFadingTime);									
					Destroy(owner.gameObject);					
					yield break;
				}
			}
			else if( null != owner.RagdollObj)
			{
				Transform[] childs = owner.ModelPref.transform.parent.GetComponentsInChildren<Transform>();
				foreach(Transform child in childs)
				{
					if(child.name.Contains("EnemyHead"))
					{
						Destroy(child.gameObject);
					}
				}
				
				Destroy(owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().Model);
				
				owner.RagdollObj.SetActive(true);
				GameObject effect = owner.RagdollObj;
				
				// The force direction is the player's forward, not the line from the player to
				// this actor.
				Vector3 dirForce = playerActor.transform.TransformDirection(Vector3.forward);
				if (null != effect){
					Rigidbody[] rigibodys = effect.transform.GetComponentsInChildren<Rigidbody>();
					float Force = owner.ModelPref.transform.parent.GetComponent<EnemyTotalSet>().RegdollForce;
					for (int j=0;j<rigibodys.Length;j++){
						rigibodys[j].AddForce(dirForce * Force);
					}
				}
				
				if(fadingRecur != null){
					fadingRecur.PrepareForFading();
				}
				
				deathingFadeStartTime = Time.time;
				yield break;
			}
			else if(null != owner.ModelPref.transform.parent.GetComponentInChildren<Rigidbody>())
			{
				Rigidbody[] rigibodys = owner.ModelPref.transform.parent.GetComponentsInChildren<Rigidbody>();
				foreach (Rigidbody body in rigibodys) 
				{
					body.WakeUp();
				}
				if(fadingRecur != null){
					fadingRecur.PrepareForFading();
				}
				deathingFadeStartTime = Time.time;
			}
			else
			{
				if(fadingRecur != null){
					fadingRecur.PrepareForFading();
				}
				deathingFadeStartTime = Time.time;
			}
			
			yield return 0;
		}
	}
	void DeathingEnd()
	{
		
	}
	
	/// <summary>
	/// The owner's zone, whose WayPoints decide the first state and drive MoveTrigger.
	/// </summary>
	EnemyZone EnemySpawnPoints;
	void FleeingBegin()
	{
		
	}
	IEnumerator FleeingProc()
	{
		yield return 0;
	}
	void FleeingEnd()
	{
		
	}
	
	/// <summary>
	/// Per-skill filters built in StartAI.
	/// </summary>
	EXPHelper.dgGenericProbCondition[]	dgCondArr;
	
	/// <summary>
	/// Set by ChangeAttackAnim's NextRate roll and read by AttackingProc to chain skills.
	/// </summary>
	bool useNextSkill = false;
	
	bool	loadAIComplete		= false;
	
	int		nIgnoreSkillidx;
	
	EnemyTotalSet totalset;
	
	// =================== Effect ===================

	float[]			moreskillCoolTimeStart		= null;
	float[]			moreskillProbs				= null;
	
	// ============================================== //
	
	void IdleBegin()
	{
		// Plays an idle clip, fills missing idle times with 4 and 6 seconds by writing them into
		// the owner's AI set, rolls the idle length between them, and resets the two idle effect
		// slots; Random.Range on floats is inclusive, so with the defaults durations lie in [4,
		// 6].
		ChangeIdleAnim();
		
		if(owner.MineProperty.AISet.IdleTimeMin <= 0)
		{
			owner.MineProperty.AISet.IdleTimeMin = 4.0f;
		}
		
		if(owner.MineProperty.AISet.IdleTimeMax <= 0)
		{
			owner.MineProperty.AISet.IdleTimeMax = 6.0f;
		}
		
		randDuration = Random.Range(owner.MineProperty.AISet.IdleTimeMin, owner.MineProperty.AISet.IdleTimeMax);
		
		if(null == idleEffElapsed)
		{
			idleEffElapsed	= new float[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			idleEffElapsed[i]= float.MaxValue;
		}
		
		if(null == idleEffFired)
		{
			idleEffFired	= new bool[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			idleEffFired[i]= false;
		}
	}
	
	/// <summary>
	/// Each frame it refreshes the nearest target and goes to Chasing when that target is within
	/// PlayerSeachRange and the player is neither dead nor cinematic, or to Wandering once
	/// randDuration has passed.
	/// </summary>
	IEnumerator IdleProc()
    {
		EnemyBasicAnimationSetData animSetData = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle];
		float[] effStart	 = new float[ 2 ]	{	animSetData.beginFrame[0] * EnemySkillEffActor.kFrameTime,
													animSetData.beginFrame[1] * EnemySkillEffActor.kFrameTime	};
		
		AnimationState animStt = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Idle].animation[idleAnimationIdx].name];
		
		idleAccTime = -Time.deltaTime;
		
		float dist = 0.0f;
		
		while( true )
		{
			dist = GetClosestEnemyDist();
			
			attackRateAccTime += Time.deltaTime;
			idleAccTime		+= Time.deltaTime;
			
			// The 10000 returned when no target exists keeps this test false for any search range
			// below that value.
			if(dist <= owner.MineProperty.AISet.PlayerSeachRange)
			{
				if( !playerActor.IsDead && !playerActor.IsCinematic)
				{
					ChangeState(FSMState.Chasing);
					yield break;
				}
			}
			
			if( idleAccTime >= randDuration )
			{
				ChangeState(FSMState.Wandering);
				yield break;
			}
			
			owner.FireEffSyncAnim(ref animSetData, ref animStt, ref idleEffElapsed, ref idleEffFired, ref effStart);
			
			yield return 0;
		}
	}
	
	void IdleEnd()
	{
		
	}
	
	/// <summary>
	/// Plays a MoveTrigger clip, resets its effect slots, and moves each waypoint zone's transform
	/// onto the nearest NavMesh point within 5 units; points farther away than that stay where they
	/// are.
	/// </summary>
	void MoveTriggerBegin()
	{
		ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation, out MoveTriggerAnimationIdx);
		
		if(null == MoveTriggerEffElapsed)
		{
			MoveTriggerEffElapsed	= new float[ 2 ];
		}
		
		for(int i = 0 ; 2 > i ; ++i)
		{
			MoveTriggerEffElapsed[i]= float.MaxValue;
		}
		
		if(null == MoveTriggerEffFired)
		{
			MoveTriggerEffFired	= new bool[ 2 ];
		}
		
		for(int i = 0 ; 2 > i ; ++i)
		{
			MoveTriggerEffFired[i]= false;
		}
		
		for(int i = 0 ; EnemySpawnPoints.WayPoints.Length > i ; ++i)
		{
			WayPointMoveZone target = EnemySpawnPoints.WayPoints[i];
			
			NavMeshHit outVec;
			
			if( NavMesh.SamplePosition(target.transform.position, out outVec, 5.0f, -1) )
			{
				target.transform.position = outVec.position;
			}
		}
	}
	
	/// <summary>
	/// Walks the zone's waypoints in order at SpeedWalk by moving the transform rather than the
	/// agent, capping each step at the remaining distance so it cannot overshoot. A waypoint counts
	/// as reached inside its WayPointsCheckRange, and after the last one the actor goes to
	/// Wandering; a target within search range ends the walk early unless the owner ignores the
	/// player.
	/// </summary>
	IEnumerator MoveTriggerProc()
    {	
		EnemyBasicAnimationSetData animSetData = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger];
		float[] effStart	 = new float[ 2 ]	{	animSetData.beginFrame[0] * EnemySkillEffActor.kFrameTime,
													animSetData.beginFrame[1] * EnemySkillEffActor.kFrameTime	};
		
		AnimationState animStt = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[MoveTriggerAnimationIdx].name];
		
		int wayPointIndex = 0;
		
		float dt = 0.0f;
		float lerpParameter = 3.0f;
		
		Vector3 currentPos = owner.transform.position;
		
		while(true)
		{
			if( !anim.IsPlaying(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[MoveTriggerAnimationIdx].name) )
			{
				bool ok = anim.Play(owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.MoveTrigger].animation[MoveTriggerAnimationIdx].name);
			}
			
			dt += Time.deltaTime;
			
			float t = dt / lerpParameter;
			if(1f <= t )
			{
				t = 1f;
			}
			
			float distanceBetweenTarget = (currentPos - EnemySpawnPoints.WayPoints[wayPointIndex].Waypoint.transform.position).magnitude;
			Vector3 moveDir = (EnemySpawnPoints.WayPoints[wayPointIndex].Waypoint.transform.position - currentPos).normalized;
			// Facing is computed from currentPos, the position where the current leg began, not
			// from the current position.
			owner.transform.forward = moveDir;
			
			owner.transform.position += owner.transform.forward * Mathf.Min(aiSet.SpeedWalk * Time.deltaTime, (EnemySpawnPoints.WayPoints[wayPointIndex].Waypoint.transform.position - owner.transform.position).magnitude);			
			
			float dist = GetClosestEnemyDist();
			
			if(dist <= owner.MineProperty.AISet.PlayerSeachRange)
			{
				if( (!playerActor.IsDead && !playerActor.IsCinematic) && !owner.IsplayerIgnore )
				{
					ChangeState(FSMState.Chasing);
					yield break;
				}
			}
			
			if(EnemySpawnPoints.WayPoints[wayPointIndex].WayPointsCheckRange > (owner.transform.position - EnemySpawnPoints.WayPoints[wayPointIndex].Waypoint.transform.position).magnitude)
			{
				dt = 0f;
				currentPos = owner.transform.position;
				wayPointIndex++;
			}
			
			// wayPointIndex may have just been incremented, so this check must come before the
			// next frame reads WayPoints[wayPointIndex].
			if(wayPointIndex == EnemySpawnPoints.WayPoints.Length)
			{
				ChangeState(FSMState.Wandering);
				yield break;
			}
			
			owner.FireEffSyncAnim(ref animSetData, ref animStt, ref MoveTriggerEffElapsed, ref MoveTriggerEffFired, ref effStart);
			
			yield return 0;
		}
	}
	
	void MoveTriggerEnd()
	{
		
	}
	
	/// <summary>
	/// Rolls the wander length from WanderingTimeMin and WanderingTimeMax, freezes the agent so
	/// that only the Move calls in WanderingProc move it, chooses a random flat direction and a
	/// Wander clip, and resets the wander effect slots.
	/// </summary>
	void WanderingBegin()
	{
		
		// These defaults fill the idle times used by the next IdleBegin; the wander length comes
		// from the wandering times.
		if(owner.MineProperty.AISet.IdleTimeMin <= 0)
		{
			owner.MineProperty.AISet.IdleTimeMin = 4.0f;
		}
		
		if(owner.MineProperty.AISet.IdleTimeMax <= 0)
		{
			owner.MineProperty.AISet.IdleTimeMax = 6.0f;
		}
		
		randDuration = Random.Range(owner.MineProperty.AISet.WanderingTimeMin, owner.MineProperty.AISet.WanderingTimeMax);
		
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = false;
		navMeshAgent.angularSpeed = 0f;
		navMeshAgent.velocity = Vector3.zero;
		navMeshAgent.speed = 0f;
		navMeshAgent.Resume();
		
		wanderingFoward = Random.insideUnitSphere;
		wanderingFoward.y = 0f;
		wanderingFoward.Normalize();
		
		wanderingPrevPos = Vector3.zero;
		
		ChangeAnimRandomArray(0f, owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Wander].animation, out wanderAnimationIdx);
		
		if(null == wanderEffElapsed)
		{
			wanderEffElapsed	= new float[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			wanderEffElapsed[i]= float.MaxValue;
		}
		
		if(null == wanderEffFired)
		{
			wanderEffFired	= new bool[ 2 ];
		}
		for(int i = 0 ; 2 > i ; ++i)
		{
			wanderEffFired[i]= false;
		}
	}
	
	/// <summary>
	/// Walks along wanderingFoward at SpeedWalk through navMeshAgent.Move. It goes to Idle when the
	/// time runs out or when the next position is not exactly on the mesh, and to Chasing when a
	/// target is within search range and the player is neither dead nor cinematic.
	/// </summary>
	IEnumerator WanderingProc()
    {
		EnemyBasicAnimationSetData animSetData = owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Wander];
		float[] effStart	 = new float[ 2 ]	{	animSetData.beginFrame[0] * EnemySkillEffActor.kFrameTime,
													animSetData.beginFrame[1] * EnemySkillEffActor.kFrameTime	};
		
		AnimationState animStt = anim[owner.MineProperty.AnimSet.AnimSetData[(int)EnemyBasicAnimationSetData.Type.Wander].animation[wanderAnimationIdx].name];
	
		wanderingAccTime = -Time.deltaTime;
		
		float dist = 0.0f;
		
		while( true )
		{
			dist = GetClosestEnemyDist();
			
			attackRateAccTime += Time.deltaTime;
			wanderingAccTime		+= Time.deltaTime;
			
			if( wanderingAccTime >= randDuration )
			{
				ChangeState(FSMState.Idle);					
				yield break;
			}
			
			if(dist <= owner.MineProperty.AISet.PlayerSeachRange)
			{
				if( !playerActor.IsDead && !playerActor.IsCinematic)
				{
					ChangeState(FSMState.Chasing);
					yield break;
				}
			}
			
			Vector3 moveValue = wanderingFoward * aiSet.SpeedWalk * Time.deltaTime;
		
			navMeshAgent.Move(moveValue);
		
			NavMeshHit nextOut;		
			// A zero-radius sample with a positive distance means the agent's next position is off
			// the mesh; either that or a failed sample ends the wander.
			if( NavMesh.SamplePosition(navMeshAgent.nextPosition, out nextOut, 0f, -1) )
			{
				if(0f < nextOut.distance)
				{
					ChangeState(FSMState.Idle);
					yield break;
				}
			}
			else
			{
				ChangeState(FSMState.Idle);
				yield break;
			}
			
			owner.transform.forward = wanderingFoward;
			wanderingPrevPos = nextOut.position;
			
			owner.FireEffSyncAnim(ref animSetData, ref animStt, ref wanderEffElapsed, ref wanderEffFired, ref effStart);
			
			yield return 0;
		}
	}
	/// <summary>
	/// Restores agent turning and leaves the actor facing the wander direction.
	/// </summary>
	void WanderingEnd()
	{
		navMeshAgent.Stop(true);
		navMeshAgent.updateRotation = true;
		navMeshAgent.angularSpeed = float.MaxValue;
		
		owner.transform.forward = wanderingFoward;
	}
}
