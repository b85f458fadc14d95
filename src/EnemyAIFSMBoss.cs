/*
 * Implements the state handlers of a boss enemy's state machine: each state has a Begin method
 * that sets up the navigation agent, animation and per-state effect bookkeeping, a Proc method
 * that returns a coroutine object bound to this instance, and an End method that restores agent
 * settings. Public entry points such as MoveDestination, Pursuit and Rotate store their parameters
 * in fields and then call ChangeState, so the Begin and Proc methods read those fields rather than
 * taking arguments. Hit reactions pick a reaction clip and may start a knockback force coroutine,
 * which ConditionEnd stops again by the same name. Death adds kill score, prepares fading and can
 * swap materials for a dissolve.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using StaticHolders;
using UnityEngine;

public partial class EnemyAIFSMBoss : EnemyAIFSM
{
	/// <summary>
	/// Enters the hit-reaction state; does nothing while isPartsAni is set. The agent is halted and
	/// zeroed, then resumed, so it stays active but cannot move or turn on its own during the
	/// reaction.
	/// </summary>
	private void ConditionBegin()
	{
		if (this.isPartsAni)
		{
			return;
		}
		this.navMeshAgent.Stop(true);
		this.navMeshAgent.updateRotation = false;
		this.navMeshAgent.angularSpeed = 0f;
		this.navMeshAgent.velocity = Vector3.zero;
		this.navMeshAgent.speed = 0f;
		this.navMeshAgent.Resume();
		this.isConditionAnim = false;
		this.isStandUp = false;
		// Reset before the three checks below so a missing clip leaves the empty clip array and
		// isConditionAnim false.
		this.animCondition = AnimationClipArraySlot.EmptyAnimationClips;
		this.beginTimeCondition = Time.time;
		// The three info sources are checked in order skill, combo, alliance, and each later match
		// overwrites animCondition, so alliance wins over combo and combo over skill. A source
		// whose matching slot has a null or empty clip array leaves the earlier choice in place.
		if (this.playerSkillInfo != null)
		{
			switch (this.playerSkillInfo.Conditions)
			{
			// Stiff and KnockBack share AnimSetData slot 12, KnockDown uses slot 13 and Stun uses
			// slot 19; other conditions choose no clip.
			case ECondition.Stiff:
			case ECondition.KnockBack:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.KnockDown:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.Stun:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation;
					this.isConditionAnim = true;
				}
				break;
			}
		}
		if (this.playerComboInfo != null)
		{
			switch (this.playerComboInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.KnockDown:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.Stun:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation;
					this.isConditionAnim = true;
				}
				break;
			}
		}
		if (this.allianceSkillInfo != null)
		{
			switch (this.allianceSkillInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[12].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.KnockDown:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[13].animation;
					this.isConditionAnim = true;
				}
				break;
			case ECondition.Stun:
				if (this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation != null && 0 < this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation.Length)
				{
					this.animCondition = this.enemyActor.MineProperty.AnimSet.AnimSetData[19].animation;
					this.isConditionAnim = true;
				}
				break;
			}
		}
		if (this.isConditionAnim)
		{
			this.ChangeAnimRandomArray(0f, this.animCondition, out this.animConditionIdx);
		}
		// Only Stiff and KnockBack apply a push, and only when the info marks ConditionForceExist.
		// If both the skill and the combo qualify, the combo block runs second and overwrites
		// rigidRevision and starts a second pair of coroutines.
		if (this.playerSkillInfo != null && this.playerSkillInfo.ConditionForceExist)
		{
			this.rigidMass = this.enemyActor.MineProperty.Mass;
			switch (this.playerSkillInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
				this.rigidAwake = true;
				this.rigidDamping = 0.9f;
				// The push direction is player to enemy, normalized before y is zeroed, then
				// scaled by ConditionForce.z with ConditionForce.y added upward. Example: enemy at
				// (3,0,4), player at the origin gives (0.6,0,0.8); with z = 10 and y = 2 the
				// result is (6,2,8). When the two heights differ the horizontal part is shorter
				// than z.
				this.rigidRevision = (this.enemyActor.transform.position - this.playerActor.transform.position).normalized;
				this.rigidRevision.y = 0f;
				this.rigidRevision *= this.playerSkillInfo.ConditionForce.z;
				this.rigidRevision += Vector3.up * this.playerSkillInfo.ConditionForce.y;
				this.StartCoroutine(this.ConditionForce(this.rigidRevision, this.playerSkillInfo.ConditionBeginFrame, this.playerSkillInfo.ConditionFreeFrame, this.playerSkillInfo.ConditionEndFrame));
				// Started by name so that ConditionEnd can stop it with StopCoroutine on the same
				// lookup key.
				this.StartCoroutine(StringLookup.GetString2(121827));
				break;
			}
		}
		if (this.playerComboInfo != null && this.playerComboInfo.ConditionForceExist)
		{
			this.rigidMass = this.enemyActor.MineProperty.Mass;
			switch (this.playerComboInfo.Conditions)
			{
			case ECondition.Stiff:
			case ECondition.KnockBack:
				this.rigidAwake = true;
				this.rigidDamping = 0.9f;
				this.rigidRevision = (this.enemyActor.transform.position - this.playerActor.transform.position).normalized;
				this.rigidRevision.y = 0f;
				this.rigidRevision *= this.playerComboInfo.ConditionForce.z;
				this.rigidRevision += Vector3.up * this.playerComboInfo.ConditionForce.y;
				this.StartCoroutine(this.ConditionForce(this.rigidRevision, this.playerComboInfo.ConditionBeginFrame, this.playerComboInfo.ConditionFreeFrame, this.playerComboInfo.ConditionEndFrame));
				this.StartCoroutine(StringLookup.GetString2(121827));
				break;
			}
		}
	}

	public void ChangeTargetActor(PlayerActor targetActor)
	{
	}

	/// <summary>
	/// GetTargetDist runs first and its return value is dropped; the method returns whatever
	/// CurrentTargetActor holds afterwards.
	/// </summary>
	public PlayerActor GetTargetActor()
	{
		this.GetTargetDist();
		return this.CurrentTargetActor;
	}

	/// <summary>
	/// With AggressiveType.None this behaves like the parameterless overload; any other type
	/// delegates target choice to GetTarget.
	/// </summary>
	public PlayerActor GetTargetActor(EnemyAIFSMBoss.AggressiveType aggressiveType)
	{
		PlayerActor target;
		if (aggressiveType == EnemyAIFSMBoss.AggressiveType.None)
		{
			this.GetTargetDist();
			target = this.CurrentTargetActor;
		}
		else
		{
			target = this.GetTarget(aggressiveType);
		}
		return target;
	}

	[DebuggerHidden]
	private IEnumerator ConditionProc()
	{
		EnemyAIFSMBoss.AnimationBlendRoutine routine = new EnemyAIFSMBoss.AnimationBlendRoutine();
		routine.Owner = this;
		return routine;
	}

	/// <summary>
	/// Undoes the rotation lock set in ConditionBegin and stops the named coroutine that
	/// ConditionBegin may have started.
	/// </summary>
	private void ConditionEnd()
	{
		this.navMeshAgent.Stop(true);
		this.navMeshAgent.updateRotation = true;
		this.navMeshAgent.angularSpeed = float.MaxValue;
		this.StopCoroutine(StringLookup.GetString2(121827));
	}

	/// <summary>
	/// Score grows by 100, 200 or 500 for Small, Middle or Large score types and the matching
	/// MonsterTypeScore slot 0, 1 or 2 is counted; any other score type adds nothing.
	/// </summary>
	private void DeathingBegin()
	{
		this.StartCoroutine(this.CoFindDropItem());
		if (this.enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Small)
		{
			InGameData.MonsterKillScore += 100;
			this.playerActor.UpdateScoreGauge();
			InGameData.MonsterTypeScore[0]++;
		}
		else if (this.enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Middle)
		{
			InGameData.MonsterKillScore += 200;
			this.playerActor.UpdateScoreGauge();
			InGameData.MonsterTypeScore[1]++;
		}
		else if (this.enemyActor.MineProperty.AISet.ScoreType == EnemyAISet.AIScoreType.Large)
		{
			InGameData.MonsterKillScore += 500;
			this.playerActor.UpdateScoreGauge();
			InGameData.MonsterTypeScore[2]++;
		}
		// With a ragdoll the fader is taken from the ragdoll object and deathingStartTime is left
		// untouched; otherwise both come from the enemy itself.
		if (null != this.enemyActor.RagdollObj)
		{
			this.fadingRecur = this.enemyActor.RagdollObj.GetComponent<FadingEnemyRecur>();
		}
		else
		{
			this.deathingStartTime = Time.time;
			this.fadingRecur = this.enemyActor.GetComponent<FadingEnemyRecur>();
		}
		if (!InGameData.IgnoreBossMonsterDeadAnimation)
		{
			// Skipped entirely when InGameData.IgnoreBossMonsterDeadAnimation is set, leaving
			// deathAnimationIdx unchanged.
			this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[15].animation, out this.deathAnimationIdx);
		}
		this.fDeathaniStartTime = Time.time;
		this.isDeathingFade = true;
	}

	[DebuggerHidden]
	private IEnumerator DeathingProc()
	{
		EnemyAIFSMBoss.DeathAnimRoutine routine = new EnemyAIFSMBoss.DeathAnimRoutine();
		routine.Owner = this;
		return routine;
	}

	private void DeathingEnd()
	{
	}

	/// <summary>
	/// The renderer array is gathered and the materials replaced only on the first call; later
	/// calls reuse the cached array and just restart the timer and the named coroutine.
	/// </summary>
	private void startDissolve()
	{
		GameObject model = this.enemyActor.GetComponentInChildren<EnemyTotalSet>().Model;
		if (this.skinned_MeshRenderersSet == null)
		{
			this.skinned_MeshRenderersSet = model.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in this.skinned_MeshRenderersSet)
			{
				// Renderers that are neither MeshRenderer nor SkinnedMeshRenderer keep their
				// material.
				if ((renderer as MeshRenderer) == UnityObjectHolder.NullValue && (renderer as SkinnedMeshRenderer) == UnityObjectHolder.NullValue)
				{
					continue;
				}
				// Each kept renderer gets its own instantiated copy of the in-game material,
				// carrying over the renderer's main texture and a white color, assigned through
				// sharedMaterial.
				Texture mainTexture = renderer.material.mainTexture;
				Material material = UnityEngine.Object.Instantiate(AssetBundleManager.Instance.GetInGameMaterial(StringLookup.GetString2(122447))) as Material;
				material.SetTexture(StringLookup.GetString2(2810), mainTexture);
				material.SetColor(StringLookup.GetString2(9888), Color.white);
				renderer.sharedMaterial = material;
			}
		}
		this.startDissolveTime = Time.time;
		this.StartCoroutine(StringLookup.GetString2(122466));
	}

	[DebuggerHidden]
	private IEnumerator runDisslove()
	{
		EnemyAIFSMBoss.DissolveIterator routine = new EnemyAIFSMBoss.DissolveIterator();
		routine.Owner = this;
		return routine;
	}

	/// <summary>
	/// Runs with the run speed and the chase clips from slot 3, resetting both two-slot effect
	/// arrays; the arrays are allocated once and reused on later entries.
	/// </summary>
	private void EscapeBegin()
	{
		this.navMeshAgent.speed = this.enemyActor.MineProperty.AISet.SpeedRun;
		this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[3].animation, out this.chaseAnimationIdx);
		if (this.chaseEffElapsed == null)
		{
			this.chaseEffElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			// float.MaxValue elapsed plus a false fired flag marks each of the two effect slots as
			// not yet triggered for this entry into the state.
			this.chaseEffElapsed[i] = float.MaxValue;
		}
		if (this.chaseEffFired == null)
		{
			this.chaseEffFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.chaseEffFired[j] = false;
		}
	}

	[DebuggerHidden]
	private IEnumerator EscapeProc()
	{
		EnemyAIFSMBoss.ChaseRoutine2 routine = new EnemyAIFSMBoss.ChaseRoutine2();
		routine.Owner = this;
		return routine;
	}

	private void EscapeEnd()
	{
		this.navMeshAgent.Stop(true);
	}

	private void FleeingBegin()
	{
	}

	[DebuggerHidden]
	private IEnumerator FleeingProc()
	{
		EnemyAIFSMBoss.FleeingIterator routine = new EnemyAIFSMBoss.FleeingIterator();
		return routine;
	}

	private void FleeingEnd()
	{
	}

	/// <summary>
	/// Idle lasts a random time between IdleTimeMin and IdleTimeMax, stored in randDuration for the
	/// idle coroutine.
	/// </summary>
	private void IdleBegin()
	{
		this.ChangeIdleAnim();
		this.randDuration = UnityEngine.Random.Range(this.enemyActor.MineProperty.AISet.IdleTimeMin, this.enemyActor.MineProperty.AISet.IdleTimeMax);
		if (this.effElapsed == null)
		{
			this.effElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.effElapsed[i] = float.MaxValue;
		}
		if (this.effFired == null)
		{
			this.effFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.effFired[j] = false;
		}
	}

	[DebuggerHidden]
	private IEnumerator IdleProc()
	{
		EnemyAIFSMBoss.IdleIterator routine = new EnemyAIFSMBoss.IdleIterator();
		routine.Owner = this;
		return routine;
	}

	private void IdleEnd()
	{
	}

	/// <summary>
	/// Keeps a running idle clip: if any clip in slot 0 is already playing, nothing changes and
	/// animationIdx keeps its old value.
	/// </summary>
	private void ChangeIdleAnim()
	{
		for (int i = 0; this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation.Length > i; i++)
		{
			if (this.anim.IsPlaying(this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[i].name))
			{
				return;
			}
		}
		// Builds cumulative weights for N idle clips: the first gets 0.7 and each later one adds
		// 0.3/N. Example with N = 3: 0.7, 0.8, 0.9; a random 0.75 picks index 1, and 0.95 exceeds
		// every weight so the default last index 2 is used.
		float[] weights = FloatArrayFactory.CreateFloatArray(1 + this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation.Length - 1);
		for (int j = 0; weights.Length > j; j++)
		{
			if (j == 0)
			{
				weights[j] = 0.7f;
			}
			else
			{
				weights[j] = 0.3f / this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation.Length;
				weights[j] += weights[j - 1];
			}
		}
		this.animationIdx = weights.Length - 1;
		float value = UnityEngine.Random.value;
		for (int k = 0; weights.Length > k; k++)
		{
			if (weights[k] > value)
			{
				this.animationIdx = k;
				break;
			}
		}
		if (!this.anim.IsPlaying(this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[this.animationIdx].name))
		{
			// A spawn animation set on the spawn point is crossfaded instead of the chosen idle
			// clip.
			if (null != this.EnemySpawnPoints.SpawnAnimation)
			{
				this.anim.CrossFade(this.EnemySpawnPoints.SpawnAnimation.name);
			}
			else
			{
				this.anim.CrossFade(this.enemyActor.MineProperty.AnimSet.AnimSetData[0].animation[this.animationIdx].name);
			}
		}
	}

	/// <summary>
	/// Ignored while dying. The skill id, target transform and duration are stored before
	/// ChangeState so MoveDestinationBegin and its coroutine can read them.
	/// </summary>
	public void MoveDestination(Transform destination, float duration, int skillID)
	{
		if (this.state == EnemyAIFSMBoss.FSMState.Deathing)
		{
			return;
		}
		this.enemyActor.MineProperty.CurSkillID = skillID;
		this.moveDestination = destination;
		this.moveDuration = duration;
		this.ChangeState(EnemyAIFSMBoss.FSMState.MoveDestination);
	}

	private void MoveDestinationBegin()
	{
		this.navMeshAgent.enabled = true;
		this.enemyActor.MineProperty.SkillStartTime = 0f;
		this.enemyActor.MineProperty.ElapsedSkillTime = 0f;
		// The origin pose and start time are recorded for the movement coroutine, and the skill
		// timers are cleared.
		this.originPosition = this.transform.position;
		this.originRotation = this.transform.rotation;
		this.startTime = Time.time;
		// A CurSkillID of -1 means no skill clip is played.
		if (this.enemyActor.MineProperty.CurSkillID != -1)
		{
			this.enemyActor.MineProperty.Anim.Play(this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.enemyActor.MineProperty.CurSkillID].AnimClip.name);
		}
	}

	[DebuggerHidden]
	private IEnumerator MoveDestinationProc()
	{
		EnemyAIFSMBoss.MoveDestinationIterator routine = new EnemyAIFSMBoss.MoveDestinationIterator();
		routine.Owner = this;
		return routine;
	}

	private void MoveDestinationEnd()
	{
	}

	/// <summary>
	/// Besides resetting its own two effect slots, this moves every waypoint of the spawn point
	/// onto the nearest navmesh point within 5 units, searching all areas (mask -1). The waypoint
	/// transforms are changed in place and keep the snapped positions; a waypoint with no navmesh
	/// hit nearby stays where it was.
	/// </summary>
	private void MoveTriggerBegin()
	{
		this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[3].animation, out this.MoveTriggerAnimationIdx);
		if (this.MoveTriggerEffElapsed == null)
		{
			this.MoveTriggerEffElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.MoveTriggerEffElapsed[i] = float.MaxValue;
		}
		if (this.MoveTriggerEffFired == null)
		{
			this.MoveTriggerEffFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.MoveTriggerEffFired[j] = false;
		}
		for (int k = 0; k < this.EnemySpawnPoints.WayPoints.Length; k++)
		{
			WayPointMoveZone wayPoint = this.EnemySpawnPoints.WayPoints[k];
			NavMeshHit hit;
			if (NavMesh.SamplePosition(wayPoint.transform.position, out hit, 5f, -1))
			{
				wayPoint.transform.position = hit.position;
			}
		}
	}

	[DebuggerHidden]
	private IEnumerator MoveTriggerProc()
	{
		EnemyAIFSMBoss.MoveTriggerIterator routine = new EnemyAIFSMBoss.MoveTriggerIterator();
		routine.Owner = this;
		return routine;
	}

	private void MoveTriggerEnd()
	{
	}

	/// <summary>
	/// Uses the same run speed, chase clips and chase effect arrays as the escape state, but
	/// resumes the agent explicitly.
	/// </summary>
	private void PostAttack_AwayBegin()
	{
		this.navMeshAgent.speed = this.enemyActor.MineProperty.AISet.SpeedRun;
		this.navMeshAgent.Resume();
		this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[3].animation, out this.chaseAnimationIdx);
		if (this.chaseEffElapsed == null)
		{
			this.chaseEffElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.chaseEffElapsed[i] = float.MaxValue;
		}
		if (this.chaseEffFired == null)
		{
			this.chaseEffFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.chaseEffFired[j] = false;
		}
	}

	[DebuggerHidden]
	private IEnumerator PostAttack_AwayProc()
	{
		EnemyAIFSMBoss.ApproachPlayerIterator routine = new EnemyAIFSMBoss.ApproachPlayerIterator();
		routine.owner = this;
		return routine;
	}

	private void PostAttack_AwayEnd()
	{
		this.navMeshAgent.Stop(true);
	}

	/// <summary>
	/// The skill index is stored before the state change because PursuitBegin reads it to pick the
	/// pursuit distance.
	/// </summary>
	public void Pursuit(int skillID)
	{
		this.skillDecisionIdx = skillID;
		this.ChangeState(EnemyAIFSMBoss.FSMState.Pursuit);
	}

	private void PursuitBegin()
	{
		this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[3].animation, out this.animationIdx);
		if (this.effElapsed == null)
		{
			this.effElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.effElapsed[i] = float.MaxValue;
		}
		if (this.effFired == null)
		{
			this.effFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.effFired[j] = false;
		}
		// Pursuit distance is at least 5: if both skill ranges are below 5 it is exactly 5,
		// otherwise a random value between the larger of 5 and SkillRangeMin and SkillRangeMax.
		// Example: min 2, max 12 gives Random.Range(5, 12).
		if (this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.skillDecisionIdx].SkillRangeMin < 5f && this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.skillDecisionIdx].SkillRangeMax < 5f)
		{
			this.pursuitRange = 5f;
		}
		else
		{
			float minRange = 5f;
			if (minRange < this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.skillDecisionIdx].SkillRangeMin)
			{
				minRange = this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.skillDecisionIdx].SkillRangeMin;
			}
			this.pursuitRange = UnityEngine.Random.Range(minRange, this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.skillDecisionIdx].SkillRangeMax);
		}
		this.pursuitStartTime = Time.time;
	}

	[DebuggerHidden]
	private IEnumerator PursuitProc()
	{
		EnemyAIFSMBoss.PursuitIterator routine = new EnemyAIFSMBoss.PursuitIterator();
		routine.owner = this;
		return routine;
	}

	private void PursuitEnd()
	{
	}

	/// <summary>
	/// Ignored while dying; otherwise switches to the turning state, whose Begin method measures
	/// the turn.
	/// </summary>
	public void Rotate()
	{
		if (this.state == EnemyAIFSMBoss.FSMState.Deathing)
		{
			return;
		}
		this.ChangeState(EnemyAIFSMBoss.FSMState.Rotate);
	}

	private void RotateBegin()
	{
		if (this.effElapsed == null)
		{
			this.effElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.effElapsed[i] = float.MaxValue;
		}
		if (this.effFired == null)
		{
			this.effFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.effFired[j] = false;
		}
		// rotateAngle is the unsigned angle between facing and the target direction, so the side
		// comes from the target's local x: positive x, the target to the right, uses slot 18,
		// otherwise slot 17.
		Vector3 direction = this.CurrentTargetActor.transform.position - this.transform.position;
		direction.Normalize();
		Vector3 localTarget = this.transform.InverseTransformPoint(this.CurrentTargetActor.transform.position);
		this.rotateAngle = Vector3.Angle(this.transform.forward, direction);
		if (localTarget.x > 0f)
		{
			this.rotateAnimSetIndex = 18;
		}
		else
		{
			this.rotateAnimSetIndex = 17;
		}
		// The clip is only started when the animation set has that slot; the angle and slot index
		// are stored either way.
		if (this.enemyActor.MineProperty.AnimSet.AnimSetData.Length > this.rotateAnimSetIndex)
		{
			this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[this.rotateAnimSetIndex].animation, out this.animationIdx);
		}
	}

	[DebuggerHidden]
	private IEnumerator RotateProc()
	{
		EnemyAIFSMBoss.RotateIterator routine = new EnemyAIFSMBoss.RotateIterator();
		routine.owner = this;
		return routine;
	}

	private void RotateEnd()
	{
	}

	/// <summary>
	/// Spawns one effect at each EffectPosition and hides the DestroyObject with the same index, so
	/// DestroyObject must be at least as long as EffectPosition.
	/// </summary>
	private void ScenarioConditionBegin()
	{
		if (this.anim.IsPlaying(this.anim.name))
		{
			this.anim.Stop(this.anim.name);
		}
		for (int i = 0; i < this.parts.EffectPosition.Length; i++)
		{
			GameObject effect = UnityEngine.Object.Instantiate(this.parts.Effect) as GameObject;
			// Parenting first and zeroing the local position places the effect exactly on the
			// marker; reparenting afterwards keeps that world position while detaching it from the
			// marker.
			effect.transform.parent = this.parts.EffectPosition[i];
			effect.transform.localPosition = Vector3.zero;
			effect.transform.parent = TransformSlot.Value;
			this.parts.DestroyObject[i].SetActive(false);
		}
	}

	[DebuggerHidden]
	private IEnumerator ScenarioCondition()
	{
		EnemyAIFSMBoss.ConditionAnimIterator routine = new EnemyAIFSMBoss.ConditionAnimIterator();
		routine.owner = this;
		return routine;
	}

	private void ScenarioConditionEnd()
	{
	}

	private void SearchBegin()
	{
		if (this.anim.IsPlaying(this.anim.name))
		{
			this.anim.Stop(this.anim.name);
		}
		UnityEngine.Random.Range(0, 2);
	}

	[DebuggerHidden]
	private IEnumerator SearchProc()
	{
		EnemyAIFSMBoss.SearchIterator routine = new EnemyAIFSMBoss.SearchIterator();
		routine.owner = this;
		return routine;
	}

	private void SearchEnd()
	{
	}

	/// <summary>
	/// The agent is frozen as in ConditionBegin and the wander heading is a random horizontal unit
	/// vector taken from a point in the unit sphere with y removed.
	/// </summary>
	private void WanderingBegin()
	{
		this.randDuration = UnityEngine.Random.Range(this.enemyActor.MineProperty.AISet.WanderingTimeMin, this.enemyActor.MineProperty.AISet.WanderingTimeMax);
		this.navMeshAgent.Stop(true);
		this.navMeshAgent.updateRotation = false;
		this.navMeshAgent.angularSpeed = 0f;
		this.navMeshAgent.velocity = Vector3.zero;
		this.navMeshAgent.speed = 0f;
		this.navMeshAgent.Resume();
		this.wanderingFoward = UnityEngine.Random.insideUnitSphere;
		this.wanderingFoward.y = 0f;
		this.wanderingFoward.Normalize();
		// Cleared so the wander coroutine starts with no previous position recorded.
		this.wanderingPrevPos = Vector3.zero;
		this.ChangeAnimRandomArray(0f, this.enemyActor.MineProperty.AnimSet.AnimSetData[2].animation, out this.wanderAnimationIdx);
		if (this.wanderEffElapsed == null)
		{
			this.wanderEffElapsed = FloatArrayFactory.CreateFloatArray(2);
		}
		for (int i = 0; 2 > i; i++)
		{
			this.wanderEffElapsed[i] = float.MaxValue;
		}
		if (this.wanderEffFired == null)
		{
			this.wanderEffFired = BoolArrayFactory.CreateBoolArray(2);
		}
		for (int j = 0; 2 > j; j++)
		{
			this.wanderEffFired[j] = false;
		}
	}

	[DebuggerHidden]
	private IEnumerator WanderingProc()
	{
		EnemyAIFSMBoss.WanderIterator routine = new EnemyAIFSMBoss.WanderIterator();
		routine.owner = this;
		return routine;
	}

	private void WanderingEnd()
	{
		this.navMeshAgent.Stop(true);
		this.navMeshAgent.updateRotation = true;
		this.navMeshAgent.angularSpeed = float.MaxValue;
		// On leaving, the enemy is turned to face the heading chosen at the start of wandering.
		this.enemyActor.transform.forward = this.wanderingFoward;
	}

	/// <summary>
	/// Uses the nearer of the player distance and the target distance and checks it against the
	/// skill's inclusive range. Skills with the Move condition never count as in range.
	/// </summary>
	private bool IsSkillInRange(int objectIdx)
	{
		float distance = this.GetPlayerDist();
		if (this.GetPlayerDist() > this.GetTargetDist())
		{
			distance = this.GetTargetDist();
		}
		if (this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].Conditions == ECondition.Move)
		{
			return false;
		}
		return this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMin <= distance && distance <= this.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillRangeMax;
	}

	/// <summary>
	/// Coroutine that turns the boss about the vertical axis in step with a skill clip. state4 is 0
	/// on the first call, 1 when resuming after a yield, and -1 once finished or disposed.
	/// </summary>
	private sealed class SkillRotationIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal EnemySkillInfoSData skillData;

		internal float frameRate;

		internal float rotateBeginTime;

		internal float rotateEndTime;

		internal Quaternion startRotation;

		internal float rotateAngle2;

		internal float elapsedTime;

		internal float rotateDuration;

		internal int state4;

		internal object current;

		internal EnemyAIFSMBoss owner;

		public SkillRotationIterator()
		{
		}

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		public bool MoveNext()
		{
			uint num = (uint)this.state4;
			this.state4 = -1;
			switch (num)
			{
			case 0U:
				// Reads the skill chosen through skillDecisionIdx; a RotateAngle of 0 ends the
				// coroutine without yielding.
				this.skillData = this.owner.enemyActor.MineProperty.SkillInfoSet.SkillInfoData[this.owner.skillDecisionIdx];
				if (this.skillData.RotateAngle == 0f)
				{
					return false;
				}
				this.frameRate = this.skillData.AnimClip.frameRate;
				// Frame numbers are turned into clip seconds. Example: frames 10 and 40 at 30 fps
				// give 0.333 s and 1.333 s.
				this.rotateBeginTime = this.skillData.RotateBeginFrame / this.frameRate;
				this.rotateEndTime = this.skillData.RotateEndFrame / this.frameRate;
				this.startRotation = this.owner.transform.rotation;
				this.rotateAngle2 = this.skillData.RotateAngle;
				break;
			case 1U:
				break;
			default:
				return false;
			}
			if (this.owner.enemyActor.MineProperty.Anim[this.skillData.AnimClip.name].time >= this.rotateBeginTime)
			{
				if (this.owner.enemyActor.MineProperty.Anim[this.skillData.AnimClip.name].time <= this.rotateEndTime)
				{
					// Rotation is linear in clip time from the rotation captured at the first
					// call. Continuing the example with RotateAngle 180: at 0.833 s the fraction
					// is 0.5/1.0, so the boss has turned 90 degrees.
					this.elapsedTime = this.owner.enemyActor.MineProperty.Anim[this.skillData.AnimClip.name].time - this.rotateBeginTime;
					this.rotateDuration = this.rotateEndTime - this.rotateBeginTime;
					this.owner.transform.rotation = this.startRotation * Quaternion.AngleAxis(this.elapsedTime / this.rotateDuration * this.rotateAngle2, Vector3.up);
				}
			}
			// Once the clip reaches the end time the full angle is applied exactly, so a clip that
			// jumps past the window still ends at the complete turn.
			if (this.rotateEndTime <= this.owner.enemyActor.MineProperty.Anim[this.skillData.AnimClip.name].time)
			{
				this.owner.transform.rotation = this.startRotation * Quaternion.AngleAxis(this.rotateAngle2, Vector3.up);
				return false;
			}
			// Yielding a null object makes Unity resume this on the next frame.
			this.current = ObjectSlot.NullObject;
			this.state4 = 1;
			return true;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.state4 = -1;
		}

		[DebuggerHidden]
		public void Reset()
		{
			// Restarting is not supported; a fresh iterator must be created instead.
			throw new NotSupportedException();
		}
	}

	private sealed partial class SkillEffectIterator : IEnumerator, IDisposable, IEnumerator<object>
	{
		internal bool[] DoneFlags;

		internal bool AllDone;

		internal GameObject SpawnedEffect;

		internal float BeginTime;

		internal GameObject EffectPrefab;

		internal string TransformName;

		internal Transform EffectTransform;

		internal bool FixedPosition;

		internal AudioClip[] SoundClips;

		internal float[] SoundVolumes;

		internal int EffectIndex;

		internal float ElapsedTime;

		internal EnemySkillEffectData skillSetInfoData;

		internal bool AttachedToChild;

		internal Transform[] ChildTransforms;

		internal Transform[] ChildTransformsCopy;

		internal int ChildIndex;

		internal Transform ChildTransform;

		internal bool AttachedToAltChild;

		internal Transform[] AltChildTransforms;

		internal Transform[] AltChildTransformsCopy;

		internal int AltChildIndex;

		internal Transform AltChildTransform;

		internal int SoundIndex;

		internal int State;

		internal object Current;

		internal EnemySkillEffectData effectData;

		internal EnemyAIFSMBoss Owner;

		public SkillEffectIterator()
		{
		}

		/// <summary>
		/// Both Current properties return the same field, so generic and non-generic callers see
		/// the same yielded value.
		/// </summary>
		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.Current;
			}
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.Current;
			}
		}
	}
}
