using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss AI's own state and the members EnemyAIFSM asks for. The state lives in one field
/// (state); curState and currentState, the names other parts write it under, go through
/// SwitchState, which ends the old state (its End, its coroutine stopped by name) and starts the
/// new one (its Begin, its coroutine started by name). StartAI takes the actor's sets and the
/// boss's targets and enters Idle.
/// </summary>
public partial class EnemyAIFSMBoss
{
	private FSMState state = FSMState.None;

	private int curState
	{
		get { return (int)state; }
		set { SwitchState((FSMState)value); }
	}

	private FSMState currentState
	{
		get { return state; }
		set { SwitchState(value); }
	}

	private EnemyActor beq { get { return enemyActor; } }

	private Animation anim;
	private EnemyAISet aiSet;
	private EnemyAIProbSet aiProbSet;
	private EnemyZone EnemySpawnPoints;

	/// <summary>
	/// The boss's possible targets: the player, or every raid member in a boss raid.
	/// </summary>
	private List<Actor> dicActor = new List<Actor>();

	/// <summary>
	/// The points around the boss where raid helpers stand.
	/// </summary>
	public BattlePointManager BattlePointManager = new BattlePointManager();
	private PlayerActor currentTargetActor;
	public PlayerActor CurrentTargetActor { get { return currentTargetActor; } }

	// hit conditions
	private PlayerSkillInfoSData playerSkillInfo;
	private PlayerComboInfoData playerComboInfo;
	private EnemySkillInfoSData allianceSkillInfo;
	private AnimationClip[] animCondition;
	private int animConditionIdx;
	private float beginTimeCondition;
	private bool isConditionAnim;
	private bool isStandUp;

	// parts destruction
	[HideInInspector] public bool isPartsAni = false;
	private PartsDestroyData parts;
	private List<int> destroyedParts = new List<int>();

	// animation slots in use
	private int animationIdx;
	private int chaseAnimationIdx;
	private int wanderAnimationIdx;
	private int MoveTriggerAnimationIdx;
	private int deathAnimationIdx;
	private int deathingAnimIdx;
	private int rotateAnimSetIndex;

	// effect timers of the looping animations (two effect slots each)
	private float[] effElapsed = FloatArrayFactory.CreateFloatArray(2);
	private bool[] effFired = BoolArrayFactory.CreateBoolArray(2);
	private float[] chaseEffElapsed = FloatArrayFactory.CreateFloatArray(2);
	private bool[] chaseEffFired = BoolArrayFactory.CreateBoolArray(2);
	private float[] wanderEffElapsed = FloatArrayFactory.CreateFloatArray(2);
	private bool[] wanderEffFired = BoolArrayFactory.CreateBoolArray(2);
	private float[] MoveTriggerEffElapsed = FloatArrayFactory.CreateFloatArray(2);
	private bool[] MoveTriggerEffFired = BoolArrayFactory.CreateBoolArray(2);

	// body forces
	private bool rigidAwake;
	private float rigidDamping;
	private Vector3 rigidForce;
	private float rigidMass;
	private Vector3 rigidRevision;
	private float rigidYOffset;

	// idle, wander, attack timing
	private float idleAccTime;
	private float wanderingAccTime;
	private float randDuration;
	private Vector3 wanderingFoward;
	private Vector3 wanderingPrevPos;
	private float attackRateAccTime;
	private AttackingState attackingState = AttackingState.LookAt;
	private bool isNonStopLoop;
	private bool bSpawnAniOnce = true;

	// skills
	private int skillDecisionIdx;
	private float[] skillProbs;
	private float[] skillCoolTimeStart;
	private EXPHelper.dgGenericProbCondition[] dgCondArr;

	// move to a destination, pursuit, rotation
	private Transform moveDestination;
	private float moveDuration;
	private Vector3 originPosition;
	private Quaternion originRotation;
	private float startTime;
	private float pursuitRange;
	private float pursuitStartTime;
	private float rotateAngle;

	// death
	private float deathingStartTime;
	private float fDeathaniStartTime;
	private bool isDeathingFade;
	private FadingEnemyRecur fadingRecur;
	private Renderer[] skinned_MeshRenderersSet;
	private string dropItemName;

	public FSMState GetCurrentState()
	{
		return state;
	}

	/// <summary>
	/// Leaves the current state and enters next; entering the state already running restarts it
	/// (a chained skill re-enters Attacking).
	/// </summary>
	private void SwitchState(FSMState next)
	{
		switch (state)
		{
			case FSMState.Idle: IdleEnd(); break;
			case FSMState.Wandering: WanderingEnd(); break;
			case FSMState.Chasing: ChasingEnd(); break;
			case FSMState.Fleeing: FleeingEnd(); break;
			case FSMState.Deathing: DeathingEnd(); break;
			case FSMState.Condition: ConditionEnd(); break;
			case FSMState.MoveTrigger: MoveTriggerEnd(); break;
			case FSMState.PostAttack_Away: PostAttack_AwayEnd(); break;
			case FSMState.Escape: EscapeEnd(); break;
			case FSMState.ScenarioCondition: ScenarioConditionEnd(); break;
			case FSMState.Search: SearchEnd(); break;
			case FSMState.MoveDestination: MoveDestinationEnd(); break;
			case FSMState.Pursuit: PursuitEnd(); break;
			case FSMState.Rotate: RotateEnd(); break;
		}
		string running = ProcName(state);
		if (null != running)
			StopCoroutine(running);

		state = next;

		switch (state)
		{
			case FSMState.Idle: IdleBegin(); break;
			case FSMState.Wandering: WanderingBegin(); break;
			case FSMState.Chasing: ChasingBegin(); break;
			case FSMState.Attacking: AttackingBegin(); break;
			case FSMState.Fleeing: FleeingBegin(); break;
			case FSMState.Deathing: DeathingBegin(); break;
			case FSMState.Condition: ConditionBegin(); break;
			case FSMState.MoveTrigger: MoveTriggerBegin(); break;
			case FSMState.PostAttack_Away: PostAttack_AwayBegin(); break;
			case FSMState.Escape: EscapeBegin(); break;
			case FSMState.ScenarioCondition: ScenarioConditionBegin(); break;
			case FSMState.Search: SearchBegin(); break;
			case FSMState.MoveDestination: MoveDestinationBegin(); break;
			case FSMState.Pursuit: PursuitBegin(); break;
			case FSMState.Rotate: RotateBegin(); break;
		}
		string starting = ProcName(state);
		if (null != starting && state == next)
			StartCoroutine(starting);
	}

	/// <summary>
	/// The coroutine that runs each state, by the name it is started and stopped with.
	/// </summary>
	private static string ProcName(FSMState fsmState)
	{
		switch (fsmState)
		{
			case FSMState.Idle: return "IdleProc";
			case FSMState.Wandering: return "WanderingProc";
			case FSMState.Chasing: return "ChasePlayer";
			case FSMState.Attacking: return "SkillAttackRoutine";
			case FSMState.AttackIdle: return "Skill_Routine";
			case FSMState.Fleeing: return "FleeingProc";
			case FSMState.Deathing: return "DeathingProc";
			case FSMState.Condition: return "ConditionProc";
			case FSMState.MoveTrigger: return "MoveTriggerProc";
			case FSMState.PostAttack_Away: return "PostAttack_AwayProc";
			case FSMState.Escape: return "EscapeProc";
			case FSMState.ScenarioCondition: return "ScenarioCondition";
			case FSMState.Search: return "SearchProc";
			case FSMState.MoveDestination: return "MoveDestinationProc";
			case FSMState.Pursuit: return "PursuitProc";
			case FSMState.Rotate: return "RotateProc";
		}
		return null;
	}

	/// <summary>
	/// The boss runs after its target at its run speed; it stops where the chase ends.
	/// </summary>
	private void ChasingBegin()
	{
		navMeshAgent.speed = aiSet.SpeedRun;
		navMeshAgent.Resume();
	}

	private void ChasingEnd()
	{
		navMeshAgent.Stop(true);
	}

	private void AttackingBegin()
	{
		attackRateAccTime = 0f;
		enemyActor.MineProperty.CurSkillID = skillDecisionIdx;
		attackingState = AttackingState.LookAt;
		navMeshAgent.Stop(true);
	}

	/// <summary>
	/// Counts the attack delay while the AI runs and the boss lives; ChasePlayer attacks once it
	/// passes AISet.AttackDelay, and each attack starts it over.
	/// </summary>
	private void Update()
	{
		if (isStartAI && !enemyActor.IsDead)
			attackRateAccTime += Time.deltaTime;
	}

	public override void StartAI()
	{
		enemyActor = GetComponent<EnemyActor>();
		aiSet = enemyActor.MineProperty.AISet;
		aiProbSet = enemyActor.MineProperty.AIProbSet;
		anim = enemyActor.ModelPref.animation;
		EnemySpawnPoints = enemyActor.enemyZone;

		navMeshAgent.updateRotation = true;
		navMeshAgent.angularSpeed = float.MaxValue;
		navMeshAgent.acceleration = float.MaxValue;
		navMeshAgent.stoppingDistance = 0f;

		dicActor.Clear();
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID && 0 < EnemyManager.Instance.dicPvpList.Count)
		{
			foreach (PlayerActor member in EnemyManager.Instance.dicPvpList.Values)
				dicActor.Add(member);
		}
		else if (null != playerActor)
		{
			dicActor.Add(playerActor);
		}

		EnemySkillInfoSData[] skills = enemyActor.MineProperty.SkillInfoSet.SkillInfoData;
		skillProbs = new float[skills.Length];
		skillCoolTimeStart = new float[skills.Length];
		for (int i = 0; i < skills.Length; ++i)
		{
			skillProbs[i] = skills[i].SkillRate;
			skillCoolTimeStart[i] = -skills[i].SkillCoolTime;
		}

		// A skill can be picked once it has cooled down and its range holds the target.
		dgCondArr = new EXPHelper.dgGenericProbCondition[2];
		dgCondArr[0] = delegate(int objectIdx)
		{
			return Time.time - skillCoolTimeStart[objectIdx] >= enemyActor.MineProperty.SkillInfoSet.SkillInfoData[objectIdx].SkillCoolTime;
		};
		dgCondArr[1] = IsSkillInRange;

		BattlePointManager.Initialize(enemyActor);

		isStartAI = true;
		ChangeState(FSMState.Idle);
	}

	public override void DieImmediatly()
	{
		enemyActor.IsDead = true;
		ChangeState(FSMState.Deathing);
	}

	public override void OnAttributeSkill(PlayerSkillInfoSData skillData)
	{
	}

	public override void OnAttributeCombo(PlayerComboInfoData comboData)
	{
	}

	public override void OnConditionSkill(PlayerSkillInfoSData skillData)
	{
		playerSkillInfo = skillData;
		playerComboInfo = null;
		allianceSkillInfo = null;
		ChangeState(FSMState.Condition);
	}

	public override void OnConditionCombo(PlayerComboInfoData comboData, bool isCritical)
	{
		playerSkillInfo = null;
		playerComboInfo = comboData;
		allianceSkillInfo = null;
		ChangeState(FSMState.Condition);
	}

	/// <summary>
	/// A dash does not move the boss.
	/// </summary>
	public override void OnConditionDash(PlayerDashInfoData dashData, bool isCritical)
	{
	}

	public override void OnEnemyCondition(EnemySkillInfoSData skillData)
	{
		playerSkillInfo = null;
		playerComboInfo = null;
		allianceSkillInfo = skillData;
		ChangeState(FSMState.Condition);
	}

	public override void PushTest(Vector3 _vDirection, float fBeginFrame, float fFreeFrame, float EndFrame)
	{
		StartCoroutine(ConditionForce(_vDirection, fBeginFrame, fFreeFrame, EndFrame));
	}

	/// <summary>
	/// The part's HP ran out: the part breaks once, playing its effects and animation.
	/// </summary>
	public void OnDestroyPart(int idx)
	{
		if (destroyedParts.Contains(idx))
			return;
		if (0 > idx || idx >= enemyActor.MineProperty.listPartDestroySet.Count)
			return;

		destroyedParts.Add(idx);
		parts = enemyActor.MineProperty.listPartDestroySet[idx];
		ChangeState(FSMState.ScenarioCondition);
	}

	public bool IsDestroyPart(int idx)
	{
		return destroyedParts.Contains(idx);
	}

	private float GetPlayerDist()
	{
		if (null == playerActor)
			playerActor = InGameInitializer.Instance.PlayerActorInst;

		return (playerActor.transform.position - enemyActor.transform.position).magnitude;
	}

	/// <summary>
	/// Picks the nearest live target as CurrentTargetActor and returns its distance
	/// (Mathf.Infinity with none).
	/// </summary>
	private float GetTargetDist()
	{
		float nearest = Mathf.Infinity;
		currentTargetActor = null;
		foreach (Actor actor in dicActor)
		{
			PlayerActor target = actor as PlayerActor;
			if (null == target || target.IsDead)
				continue;

			float dist = (target.transform.position - enemyActor.transform.position).magnitude;
			if (dist < nearest)
			{
				nearest = dist;
				currentTargetActor = target;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The distance of the nearest target within the search range, or Mathf.Infinity.
	/// </summary>
	private float GetSearchUserDistance()
	{
		float dist = GetTargetDist();
		return dist <= aiSet.PlayerSeachRange ? dist : Mathf.Infinity;
	}

	/// <summary>
	/// The live target that best fits the aggressive type (highest attack, lowest HP, ...).
	/// </summary>
	private PlayerActor GetTarget(AggressiveType aggressiveType)
	{
		PlayerActor best = null;
		float bestScore = float.MinValue;
		foreach (Actor actor in dicActor)
		{
			PlayerActor target = actor as PlayerActor;
			if (null == target || target.IsDead)
				continue;

			float hpRatio = 0 < target.OriginHP ? (float)target.HP / target.OriginHP : 0f;
			float score;
			switch (aggressiveType)
			{
				case AggressiveType.AttackHigh: score = target.Basic_AttackDamage; break;
				case AggressiveType.AttackLow: score = -target.Basic_AttackDamage; break;
				case AggressiveType.DefenseHigh: score = target.Basic_Defence; break;
				case AggressiveType.DefenseLow: score = -target.Basic_Defence; break;
				case AggressiveType.LevelHigh: score = target.My_Level; break;
				case AggressiveType.HPFull: score = (1f <= hpRatio) ? 1f : 0f; break;
				case AggressiveType.HPHigh: score = hpRatio; break;
				case AggressiveType.HPLow: score = -hpRatio; break;
				default: score = -(target.transform.position - enemyActor.transform.position).magnitude; break;
			}

			if (null == best || score > bestScore)
			{
				best = target;
				bestScore = score;
			}
		}

		if (null != best)
			currentTargetActor = best;
		return best;
	}

	private EnemyBasicAnimationSetData GetCurrentAnimSetData(EnemyBasicAnimationSetData.Type aType)
	{
		return enemyActor.MineProperty.AnimSet.AnimSetData[(int)aType];
	}

	/// <summary>
	/// Picks one of the clips (the first with firstProb, the rest sharing the remainder; 0 means
	/// all equal), cross-fades to it and returns its name.
	/// </summary>
	private string ChangeAnimRandomArray(float firstProb, AnimationClip[] anims, out int index)
	{
		index = 0;
		if (null == anims || 0 == anims.Length)
			return string.Empty;

		float first = (0.0f == firstProb) ? 1.0f / anims.Length : firstProb;
		float rest = (1 < anims.Length) ? (1.0f - first) / (anims.Length - 1) : 0.0f;

		float roll = UnityEngine.Random.value;
		float threshold = first;
		index = anims.Length - 1;
		for (int i = 0; i < anims.Length; i++)
		{
			if (roll < threshold)
			{
				index = i;
				break;
			}
			threshold += rest;
		}

		if (null == anims[index])
			return string.Empty;

		anim.CrossFade(anims[index].name);
		return anims[index].name;
	}

	/// <summary>
	/// +1 when targetDir lies to the right of fwd around up, -1 to the left, 0 in line.
	/// </summary>
	private int AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		float dir = Vector3.Dot(Vector3.Cross(fwd, targetDir), up);
		if (dir > 0f)
			return 1;
		if (dir < 0f)
			return -1;
		return 0;
	}

	/// <summary>
	/// Turns the boss toward its target on the ground plane.
	/// </summary>
	private void LookTargetForAttacking()
	{
		GetTargetDist();
		Actor target = (null != currentTargetActor) ? (Actor)currentTargetActor : playerActor;
		if (null == target)
			return;

		Vector3 toTarget = target.transform.position - enemyActor.transform.position;
		toTarget.y = 0f;
		if (Vector3.zero != toTarget)
			enemyActor.transform.forward = toTarget.normalized;
	}

	/// <summary>
	/// Starts the current skill: its clip, its timers, its effects and, when it turns, its
	/// rotation.
	/// </summary>
	private void ChangeAttackAnim()
	{
		int skillID = enemyActor.MineProperty.CurSkillID;
		EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillID];

		skillCoolTimeStart[skillID] = Time.time;
		enemyActor.MineProperty.SkillStartTime = Time.time;
		enemyActor.MineProperty.ElapsedSkillTime = 0f;

		if (null != skill.AnimClip)
		{
			anim.Stop();
			anim.Play(skill.AnimClip.name);
		}

		if (skillID < enemyActor.MineProperty.SkillEffectSet.SkillEffectDatas.Length)
		{
			SkillEffectIterator effects = new SkillEffectIterator();
			effects.Owner = this;
			effects.effectData = enemyActor.MineProperty.SkillEffectSet.SkillEffectDatas[skillID];
			StartCoroutine(effects);
		}

		if (skill.isRotation)
		{
			SkillRotationIterator rotation = new SkillRotationIterator();
			rotation.owner = this;
			StartCoroutine(rotation);
		}
	}

	/// <summary>
	/// While a Move-condition skill plays, its weapon colliders are on inside the skill's hit
	/// frames and off outside them.
	/// </summary>
	private void MoveVibration()
	{
		int skillID = enemyActor.MineProperty.CurSkillID;
		if (0 > skillID || null == enemyActor.MineProperty.colliders)
			return;

		EnemySkillInfoSData skill = enemyActor.MineProperty.SkillInfoSet.SkillInfoData[skillID];
		if (null == skill.AnimClip)
			return;

		AnimationState clipState = anim[skill.AnimClip.name];
		float frameRate = skill.AnimClip.frameRate;
		float time = (null != clipState && 0f < clipState.length) ? clipState.time % clipState.length : 0f;
		bool inHitFrames = skill.HitFrameLeftBegin / frameRate <= time && time <= skill.HitFrameLeftEnd / frameRate;

		for (int i = 0; i < enemyActor.MineProperty.colliders.Length; i++)
		{
			bool allowed = null == skill.AllowCollNumber || 0 == skill.AllowCollNumber.Length || 0 <= Array.IndexOf(skill.AllowCollNumber, i);
			enemyActor.MineProperty.colliders[i].enabled = allowed && inHitFrames;
		}
	}

	/// <summary>
	/// Lets the body be pushed by force between the free frame and the end frame (30 per second).
	/// </summary>
	private IEnumerator ConditionForce(Vector3 force, float beginFrame, float freeFrame, float endFrame)
	{
		float freeTime = freeFrame / 30f;
		float endTime = endFrame / 30f;

		yield return new WaitForSeconds(freeTime);

		rigidAwake = true;
		rigidForce = force;
		rigidDamping = 0.7f;
		if (0f == force.y)
			rigidYOffset = 0f;

		yield return new WaitForSeconds(endTime - freeTime);

		rigidAwake = false;
		rigidForce = Vector3.zero;
	}

	/// <summary>
	/// Chooses the drop of the dead boss (PickDropItem) and drops it after the AI set's drop time.
	/// </summary>
	private IEnumerator CoFindDropItem()
	{
		dropItemName = null;
		yield return StartCoroutine(PickDropItem());

		if (string.IsNullOrEmpty(dropItemName))
			yield break;

		if (0f < aiSet.dropTime)
			yield return new WaitForSeconds(aiSet.dropTime);

		yield return StartCoroutine(DropGoods(enemyActor.transform));
	}
}
