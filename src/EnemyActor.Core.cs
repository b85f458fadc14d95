using UnityEngine;

/// <summary>
/// The parts of EnemyActor that the spawners and the AIs call: InitProperty links the actor to
/// its prefab's sets and sets its stats, and the call-group, attack-readiness and target values
/// the general AI reads.
/// </summary>
public partial class EnemyActor
{
	/// <summary>
	/// How an enemy calls the rest of its group: when its HP falls to a percentage, or after a
	/// number of hits.
	/// </summary>
	public enum ENEMY_GROUP_TYPE
	{
		NONE,
		HPPERCENT_CALL_GROUP,
		DAMAGECOUNT_CALL_GROUP,
	}

	/// <summary>
	/// Seconds per authored animation frame (30 frames per second).
	/// </summary>
	public const float TimerInterval = 1.0f / 30.0f;

	[HideInInspector] public ENEMY_GROUP_TYPE GroupType = ENEMY_GROUP_TYPE.NONE;
	[HideInInspector] public bool IsCall = false;
	[HideInInspector] public bool CallTrigger = false;

	[HideInInspector] public bool IsAttack = false;
	[HideInInspector] public bool bIsAttacking = false;

	/// <summary>
	/// Where area skills are aimed (the AI sets the target's transform).
	/// </summary>
	[HideInInspector] public Transform TargetPosition;

	private bool isPropertyInitialized = false;

	public bool isBoss { get { return IsBossAI; } }

	/// <summary>
	/// HP in whole percent of the original HP (0 when there is none).
	/// </summary>
	public int HpPercent
	{
		get { return 0 < OriginHP ? (int)((float)HP / (float)OriginHP * 100.0f) : 0; }
	}

	/// <summary>
	/// The layer of the model (or of the actor when it has none).
	/// </summary>
	public int ActorLayerKind
	{
		get { return null != ModelPref ? ModelPref.layer : gameObject.layer; }
	}

	/// <summary>
	/// Takes the prefab's sets into MineProperty (animations, AI, probabilities, skills and their
	/// effects, sound, element), sets the stats for the current mob level, builds the weapon
	/// colliders and finds the AI. Runs once; later calls change nothing.
	/// </summary>
	public void InitProperty()
	{
		if (isPropertyInitialized)
			return;

		if (null == ModelPref || null == ModelPref.transform.parent)
			return;

		totalSet = ModelPref.transform.parent.GetComponent<EnemyTotalSet>();
		if (null == totalSet)
			return;

		isPropertyInitialized = true;

		MineProperty.Anim = ModelPref.animation;
		MineProperty.AnimSet = totalSet.AnimationSet;
		MineProperty.AISet = totalSet.AISet;
		MineProperty.AIProbSet = totalSet.GetComponentInChildren<EnemyAIProbSet>();
		MineProperty.SkillInfoSet = totalSet.GetComponentInChildren<EnemySkillInfo>();
		MineProperty.SkillEffectSet = totalSet.GetComponentInChildren<EnemySkillEffectSet>();
		MineProperty.AudSource = GetComponentInChildren<AudioSource>();
		MineProperty.EnemyElementState = totalSet.Element;
		MineProperty.Mass = totalSet.AISet.Mass;

		// "Goblin(Clone)" is looked up as "Goblin".
		string enemyModelFile = totalSet.name.Split('(')[0];
		if (GlobalVar.GameMode == EGameMode.E_GM_STORY)
		{
			monsterData = DataManager.Instance.GetStageMonsterData(enemyModelFile);
		}

		// Level 0 is read as level 1 for the stat table.
		int mobLevel = InGameData.nCurrentMobLevel;
		if (0 == mobLevel)
		{
			mobLevel = 1;
		}
		Set_Monster_Stat(mobLevel, true);

		// The raid's boss: its HP is the raid's (the damage shares and the report read it).
		if (MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
		{
			SetBossRaidMonsterStat();
			GameClient.BossRaidManager.BossHP = OriginHP;
		}

		if (0 < MineProperty.AISet.CallEnemyDamageHpPercent)
			GroupType = ENEMY_GROUP_TYPE.HPPERCENT_CALL_GROUP;
		else if (0 < MineProperty.AISet.CallEnemyDamageCount)
			GroupType = ENEMY_GROUP_TYPE.DAMAGECOUNT_CALL_GROUP;
		else
			GroupType = ENEMY_GROUP_TYPE.NONE;

		OnResetWeapon();

		AIFSM = GetComponent<EnemyAIFSM>();
		BossFSM = GetComponent<EnemyAIFSMBoss>();
		IsDead = false;
	}

	/// <summary>
	/// True when the attack delay since the last attack has passed and the target stands within
	/// the reach of one of this enemy's skills (a skill with no maximum range reaches anywhere).
	/// </summary>
	public bool EnemySkillable(Actor target)
	{
		if (null == target || target.IsDead)
			return false;

		if (null == MineProperty.SkillInfoSet || null == MineProperty.SkillInfoSet.SkillInfoData)
			return false;

		if (Time.time - LastEnemySkillTime < MineProperty.AISet.AttackDelay)
			return false;

		float distance = (target.transform.position - transform.position).magnitude;
		foreach (EnemySkillInfoSData skill in MineProperty.SkillInfoSet.SkillInfoData)
		{
			if (null == skill)
				continue;

			if (distance < skill.SkillRangeMin)
				continue;

			if (0.0f < skill.SkillRangeMax && distance > skill.SkillRangeMax)
				continue;

			return true;
		}

		return false;
	}

	/// <summary>
	/// An attack is starting: the attack delay counts from now.
	/// </summary>
	public void SkillCoolTimeDecision()
	{
		LastEnemySkillTime = Time.time;
	}
}
