/*
 * Runs one monster in battle. It sets the monster's stats from level, raid and boss tables, and
 * takes hits from player skills, combos, dashes and other monsters. It also drives death, rewards,
 * HUD numbers and gauges, hit effects, sounds and hit tinting. Awake creates MineProperty, and
 * every stat, skill and animation lookup below reads it. The stat setters write each value into
 * both MineProperty and totalSet.AISet, then call SetMyStatData to copy them into the wrapped
 * fields that the Basic_* getters return. The three player damage handlers run in the same order:
 * wake the AI, roll for no damage, start the collision-window timer, compute damage and critical,
 * show HUD text, subtract HP, fire quest and HP triggers, refresh gauges. They then either kill
 * the actor or tint it and apply hit conditions, and finally play the hit effect and let the AI
 * pick a reaction.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public partial class EnemyActor : Actor
{
	public static EnemyActor Instance;

	/// <summary>
	/// The same object as Actor.Property, cast once in Awake. Stats, skill sets, animation sets,
	/// HUD references and AI settings are all read through it, so nothing here may run before
	/// Awake.
	/// </summary>
	internal NS_EnemyActor.EnemyActorProperty MineProperty;//{get; private set;}

	/// <summary>
	/// The AI state machine. The damage handlers call StartAI, DieImmediatly and the counter-attack
	/// actions on it. When IsGeneralAI is true it is cast to EnemyAIFSMGeneral to read the current
	/// state.
	/// </summary>
	internal EnemyAIFSM AIFSM;//{get; private set;}
	/// <summary>
	/// Used only by PartsDamaged and IsDestroyPart to forward part destruction to the boss state
	/// machine.
	/// </summary>
	private EnemyAIFSMBoss BossFSM;

	[HideInInspector]
	public bool IsplayerIgnore = false;

	#region ENEMY_Property

	[HideInInspector]
	public EnemyActor EnemyTargetActor;

	#endregion ENEMY_Property

	#region ENEMY_Field

	// ---------------------------------------------------------------------------
	// Skill Field
	[HideInInspector] public int curPlayerSkillID = -1;

    /// <summary>
    /// Together with curPlayerSkillID and curPlayerComboID, this holds the player attack currently
    /// in contact. WaitCollisionTime puts all three back to -1, 0 and -1 once the longest hit
    /// window of the last attack has passed.
    /// </summary>
    [HideInInspector] public int curPlayerNextSkillID = 0;
    [HideInInspector] public int curPlayerComboID = -1;
    [HideInInspector] public bool IsHolding = false;
    [HideInInspector] public float LastPlayerSkillTime = 0;

	/// <summary>
	/// Read-only pass-through, so the skill start time has a single home in MineProperty.
	/// </summary>
	public float SkillStartTime { get { return MineProperty.SkillStartTime; } }

	[HideInInspector] public float LastEnemySkillTime = 0;

	/// <summary>
	/// Entry of the skill the monster is using now, picked by MineProperty.CurSkillID. An index
	/// outside SkillInfoData throws.
	/// </summary>
	public EnemySkillInfoSData SkillInfoData
	{
		get { return MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID]; }
	}

	/// <summary>
	/// Stored in MineProperty rather than on this component, so code holding only the property
	/// object sees the same value.
	/// </summary>
	[HideInInspector] public float HitSkillStartTime
	{
		get { return MineProperty.HitSkillStartTime; }
		set { MineProperty.HitSkillStartTime = value; }
	}

	/// <summary>
	/// OnPlayerHit, OnAllianceHit and OnTargetEnemyHit write this through MineProperty when a skill
	/// starts a time shift, stamping it with Time.time.
	/// </summary>
	[HideInInspector] public float LastCharTimeScaleStartTime
	{
		get { return MineProperty.LastCharTimeScaleStartTime; }
		set { MineProperty.LastCharTimeScaleStartTime = value; }
	}

	// ---------------------------------------------------------------------------
	// Property Field

    [HideInInspector] public Vector3 OffsetHold = Vector3.zero;

	[HideInInspector] public int GroupID = 0;
	[HideInInspector] public GameObject RagdollObj;

	/// <summary>
	/// The spawn zone that owns this monster. Every death path calls OnDeath on it, and boss deaths
	/// clear RespawnPermit, so it must be assigned before the monster can die.
	/// </summary>
	[HideInInspector] public EnemyZone enemyZone;

	[HideInInspector] public eWeaponType eEnemyWeaponType = eWeaponType.MAX_;

	[HideInInspector] public Vector3 MovePos = Vector3.zero;

	/// <summary>
	/// Together with IsBossRaidAI, selects the boss gauge lookup in Start, the boss gauge fill
	/// updates on each hit, and the stage-clear step on death.
	/// </summary>
	[HideInInspector] public bool IsBossAI;
	[HideInInspector] public GameObject BossHP;
	/// <summary>
	/// Found in Start only for boss or boss-raid AI. The hit handlers write its fillAmount as the
	/// HP ratio, except in daily adventure mode.
	/// </summary>
	[HideInInspector] private UISprite BossGauge;
	[HideInInspector] private UILabel bossName;
	[HideInInspector] private UISprite BossGaugeFrameHero;
	[HideInInspector] private UISprite BossGaugeFrameRare;
	[HideInInspector] private UISprite BossGaugeFrameNormal;

	[HideInInspector] public float DamagePowerValue = 1.0f; // 보스 공격력 비율 계산 변수

	#endregion ENEMY_Field

	#region AISET

	/// <summary>
	/// Base monster row used by Set_Monster_Stat, RareBossStat and SetSkillDamage. When it is null,
	/// stats come straight from totalSet.AISet, and the other two methods return at once.
	/// </summary>
	[HideInInspector] protected MonsterData_TorraLor monsterData;
	/// <summary>
	/// Raid stat row. SetBossRaidMonsterStat changes nothing while this is null.
	/// </summary>
	[HideInInspector] protected BossRaidMonsterData_TorraLor bossRiadMonsterData;

	[HideInInspector] public int CurrentWeaponClass;

	/// <summary>
	/// Set to true by a hit that brings CallDamageCount to AISet.CallEnemyDamageCount. Nothing in
	/// this class sets it back to false.
	/// </summary>
	[HideInInspector] public bool bHitting;
	/// <summary>
	/// Set to true once the HP percent falls to or below AISet.CallEnemyDamageHpPercent. A
	/// threshold of 0 turns the check off.
	/// </summary>
	[HideInInspector] public bool bCallEnemyDamage;
	/// <summary>
	/// Counts every hit taken from a player, including hits whose damage is ignored. Hits avoided
	/// by the no-damage roll are not counted.
	/// </summary>
	[HideInInspector] public int CallDamageCount = 0;

	/// <summary>
	/// Integer HP percent after the latest player hit, truncated. For example, 37 of 120 HP gives
	/// 30.83, stored as 30.
	/// </summary>
	[HideInInspector] public int nCurrentHpPercent;

	private bool[] bAddonEvent;

	#endregion AISET

	/// <summary>
	/// Set by SetDamagedAnimation when a critical hit's reaction animation is skipped. It stops the
	/// next condition step from applying a knockback or similar, then is cleared at the end of that
	/// non-fatal branch.
	/// </summary>
	bool bCriIgnoreCondition = false;

	/// <summary>
	/// Only when this is true does CheckTutorialBossDead send its quest event.
	/// </summary>
	[HideInInspector] public bool isTutorial;

	[HideInInspector] public int nTutorailState;

	public enum eTUTORIAL_STATE
	{
		/// <summary>
		/// Tutorial stage markers. E_TS_CNT follows the three real states and serves as their
		/// count.
		/// </summary>
		E_TS_SKILLCANCEL,
		E_TS_SKILLROLLING,
		E_TS_BOSSDEAD,
		E_TS_CNT
	}

	/// <summary>
	/// Compared directly with the ratio HP / OriginHP, so 0.3 fires the quest event at 30% HP.
	/// While it is 0 the quest check is skipped and CoStartQuestTimer stops.
	/// </summary>
	[HideInInspector] public float nInvincibleHpPercent;
	/// <summary>
	/// Seconds of quest timer after which CheckHpQuestEvent fires even if HP is still above the
	/// threshold.
	/// </summary>
	[HideInInspector] public float fInvincibleTimeQuestOnly;

	/// <summary>
	/// Receives the "CheckHpAIAction" and "BossDeadCount : n" events. Both senders do nothing when
	/// this is null.
	/// </summary>
	public PlayMakerFSM QuestTriggerFsm;

	GameObject goHud;

	/// <summary>
	/// Stat setup writes back into AISet, so AISet and MineProperty keep matching values. HPBar
	/// positions the HUD text, and Model is the mesh root that hit tinting recolours.
	/// </summary>
	protected EnemyTotalSet totalSet;
	public EnemyTotalSet TotalSet { get { return totalSet; } }

	[HideInInspector] public int m_nWaveNum;
	[HideInInspector] public float m_fRadius;

	/// <summary>
	/// Hit and attack effects are taken from this pool by prefab name. When PopEffect returns null,
	/// the play methods return without placing anything.
	/// </summary>
	public EffectPool_PerPlayer EnemyEffectPool = new EffectPool_PerPlayer();

	/// <summary>
	/// Both AI-type checks read MineProperty.AISet, so they need the AI set to be assigned before
	/// any hit arrives.
	/// </summary>
	private bool IsBossRaidAI { get { return MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid; } }

	private bool IsGeneralAI { get { return MineProperty.AISet.AIFSMType == EnemyAISet.AIType.General; } }

	// ---------------------------------------------------------------------------

	public void ChangeTargetActor(PlayerActor _TargetActor)
	{
		// Looks up EnemyAIFSMGeneral on every call. A missing component leaves a null reference,
		// so the call throws.
		this.gameObject.GetComponent<EnemyAIFSMGeneral>().ChangeTargetActor(_TargetActor);
	}

	public PlayerActor GetTargetActor()
	{
		return this.gameObject.GetComponent<EnemyAIFSMGeneral>().GetTargetActor();
	}

	public void ChangeBossTargetActor(PlayerActor _TargetActor)
	{
		this.gameObject.GetComponent<EnemyAIFSMBoss>().ChangeTargetActor(_TargetActor);
	}

	public PlayerActor GetBossTargetActor()
	{
		// Returns null until the boss AI has started, so callers can treat a sleeping boss as
		// having no target.
		if (!this.gameObject.GetComponent<EnemyAIFSMBoss>().isStartAI)
			return null;

		return this.gameObject.GetComponent<EnemyAIFSMBoss>().GetTargetActor();
	}

	public PlayerActor GetAllianceTartgetActor()
	{
		// Same lookup for monsters driven by the ally AI component instead of the enemy one.
		return this.gameObject.GetComponent<AllianceAIFSMGeneral>().GetTargetActor();
	}

	// ---------------------------------------------------------------------------

	protected override void Awake()
	{
		// A fresh property object for every actor, so stats are never shared between monsters
		// built from one prefab.
		this.Property = new NS_EnemyActor.EnemyActorProperty();
		this.MineProperty = this.Property as NS_EnemyActor.EnemyActorProperty;

		// Fills the wrapped stat fields from the property's starting values, so the Basic_*
		// getters return something before any table stats are applied.
		SetMyStatData(MineProperty);
	}

	private void _SetIgnoreRagdoll()
	{
		// Moves the model root, and every child that has a Collider, to the ragdoll layer.
		// Children without colliders keep their layer.
		ModelPref.layer = (int)SHARED_LAYER_MASK.RAGDOLL;

		var TransArr = ModelPref.GetComponentsInChildren<Transform>();

		foreach (var chObj in TransArr)
		{
			var _collider = chObj.GetComponent<Collider>();
			if (null != _collider)
			{
				_collider.gameObject.layer = (int)SHARED_LAYER_MASK.RAGDOLL;
			}
		}

		// Physics.IgnoreLayerCollision is global: from here on, no object on the ENEMY layer
		// collides with any object on the RAGDOLL layer, not just this monster.
		Physics.IgnoreLayerCollision((int)SHARED_LAYER_MASK.ENEMY, (int)SHARED_LAYER_MASK.RAGDOLL);
	}

	// Use this for initialization
	private void Start()
	{
		// Runs first so that rootNode and pelvis exist before anything samples animation against
		// them.
		Initialize();

		// Each FindChild returns null when its node is missing, and the next member access then
		// throws. The UI hierarchy must contain this exact path.
		this.goHud =
			GameObject.Find(CommonString._UIRoot).transform.FindChild("Panel_InGame").transform.FindChild("Huds").
				gameObject;
		// A boss shows its HP on the in-game UI's boss gauge.
		if (IsBossAI || IsBossRaidAI)
			BossGauge = GameObject.Find(CommonString._UIRoot).transform.FindChild("Panel_InGame").FindChild("Root_BossGuage").FindChild("Window_BossGuage").FindChild("Transform_BossGauge").GetComponent<UISprite>();

		// 몬스터 생성 시에 메모리 풀 딕셔너리 클리어(몬스터 전멸 시에 배틀 종료하고 씬 전환되는 게 아니라서...)
		EnemyProjectileHitTime_Dic.Clear();
	}

	/// <summary>
	/// Raid version of stat setup. Each chained assignment truncates the raid table's value to an
	/// int and stores it in AISet and MineProperty at once; Mass stays a float.
	/// </summary>
	public void SetBossRaidMonsterStat()
	{
		if (bossRiadMonsterData != null)
		{
			OriginHP = HP = totalSet.AISet.HP = (int) bossRiadMonsterData.Hp;
			totalSet.AISet.Mass = MineProperty.Mass = bossRiadMonsterData.Mass;
			totalSet.AISet.Defence = MineProperty.Defense = (int) bossRiadMonsterData.Defence;
			totalSet.AISet.AttackDamageMin = MineProperty.Attack_Min = (int) bossRiadMonsterData.AttackMin;
			totalSet.AISet.AttackDamageMax = MineProperty.Attack_Max = (int) bossRiadMonsterData.AttackMax;
			totalSet.AISet.Attack_Fire = MineProperty.Attack_Fire = (int) bossRiadMonsterData.Attack_Fire;
			totalSet.AISet.Attack_Ice = MineProperty.Attack_Ice = (int) bossRiadMonsterData.Attack_Ice;
			totalSet.AISet.Attack_Lightning = MineProperty.Attack_Lightning = (int) bossRiadMonsterData.Attack_Lightning;
			totalSet.AISet.Defence_Fire = MineProperty.Defence_Fire = (int) bossRiadMonsterData.Defence_Fire;
			totalSet.AISet.Defence_Ice = MineProperty.Defence_Ice = (int) bossRiadMonsterData.Defence_Ice;
			totalSet.AISet.Defence_Lightning = MineProperty.Defence_Lightning = (int) bossRiadMonsterData.Defence_Lightning;
			totalSet.AISet.rwdGold = MineProperty.rwdGold = (int) bossRiadMonsterData.RwdGold;
			totalSet.AISet.rwdExp = MineProperty.rwdExp = (int) bossRiadMonsterData.RwdExp;

			// Without this call, the Basic_* getters and AttackDamage_Min/Max would keep returning
			// the old values.
			SetMyStatData(MineProperty);
		}
	}

	public void Set_Monster_Stat(int nMobLevel, bool bUse_Ai_Aet)
	{
		// Picks one of three sources. With no base row or no row for this level, stats are copied
		// from AISet as preset. When bUse_Ai_Aet is false, every stat is recomputed from the
		// tables. Otherwise each preset nonzero AISet value is kept and only the zero fields are
		// computed.
		var mobStat = DataManager.Instance.GetMobStatsData_Level(nMobLevel);

		if (monsterData == null || mobStat == null)
		{
			OriginHP = HP = totalSet.AISet.HP;
			MineProperty.Mass = totalSet.AISet.Mass;
			MineProperty.Defense = totalSet.AISet.Defence;
			MineProperty.Attack_Min = totalSet.AISet.AttackDamageMin;
			MineProperty.Attack_Max = totalSet.AISet.AttackDamageMax;
			MineProperty.Attack_Fire = totalSet.AISet.Attack_Fire;
			MineProperty.Attack_Ice = totalSet.AISet.Attack_Ice;
			MineProperty.Attack_Lightning = totalSet.AISet.Attack_Lightning; ;
			MineProperty.Defence_Fire = totalSet.AISet.Defence_Fire;
			MineProperty.Defence_Ice = totalSet.AISet.Defence_Ice;
			MineProperty.Defence_Lightning = totalSet.AISet.Defence_Lightning;
			MineProperty.rwdGold = totalSet.AISet.rwdGold;
			MineProperty.rwdExp = totalSet.AISet.rwdExp;
		}
		else if (bUse_Ai_Aet == false)
		{
			// Base value times the per-level multiplier, truncated to int. For example, Hp 500 ×
			// nHP 1.5 gives 750, set as both OriginHP and current HP. Mass is a float and is not
			// truncated.
			OriginHP = HP = totalSet.AISet.HP = (int) ( monsterData.Hp * mobStat.nHP );
			MineProperty.Mass = totalSet.AISet.Mass = monsterData.Mass * mobStat.nMass;
			MineProperty.Defense = totalSet.AISet.Defence = (int) ( monsterData.Defence * mobStat.nDefence );
			MineProperty.Attack_Min = totalSet.AISet.AttackDamageMin = (int) ( monsterData.AttackMin * mobStat.nATK_Min );
			MineProperty.Attack_Max = totalSet.AISet.AttackDamageMax = (int) ( monsterData.AttackMax * mobStat.nATK_Max );
			MineProperty.Attack_Fire = totalSet.AISet.Attack_Fire =
				(int) ( monsterData.Attack_Fire * mobStat.nAttack_Fire );
			MineProperty.Attack_Ice = totalSet.AISet.Attack_Ice = (int) ( monsterData.Attack_Ice * mobStat.nAttack_Ice );
			MineProperty.Attack_Lightning = totalSet.AISet.Attack_Lightning =
				(int) ( monsterData.Attack_Lightning * mobStat.nAttack_Lightning );
			MineProperty.Defence_Fire = totalSet.AISet.Defence_Fire =
				(int) ( monsterData.Defence_Fire * mobStat.nDefence_Fire );
			MineProperty.Defence_Ice = totalSet.AISet.Defence_Ice = (int) ( monsterData.Defence_Ice * mobStat.nDefence_Ice );
			MineProperty.Defence_Lightning = totalSet.AISet.Defence_Lightning =
				(int) ( monsterData.Defence_Lightning * mobStat.nDefence_Lightning );
			MineProperty.rwdGold = totalSet.AISet.rwdGold = (int) ( monsterData.RwdGold * mobStat.nRwdGold );
			MineProperty.rwdExp = totalSet.AISet.rwdExp = (int) ( monsterData.RwdExp * mobStat.nRwdExp );
		}
		else
		{
			// HP 처리
			if (totalSet.AISet.HP != 0)
			{
				// A nonzero preset wins. A field that is computed is also written back into AISet,
				// so on a later call in this mode the field is no longer zero and keeps the stored
				// value.
				OriginHP = HP = totalSet.AISet.HP;
			}
			else
			{
				OriginHP = HP = totalSet.AISet.HP = (int) ( monsterData.Hp * mobStat.nHP );
			}

			// Mass 처리
			if (totalSet.AISet.Mass != 0)
			{
				MineProperty.Mass = totalSet.AISet.Mass;
			}
			else
			{
				MineProperty.Mass = totalSet.AISet.Mass = monsterData.Mass * mobStat.nMass;
			}

			// Defence 처리
			if (totalSet.AISet.Defence != 0)
			{
				MineProperty.Defense = totalSet.AISet.Defence;
			}
			else
			{
				MineProperty.Defense = totalSet.AISet.Defence = (int) ( monsterData.Defence * mobStat.nDefence );
			}

			// AttackDamageMin
			if (totalSet.AISet.AttackDamageMin != 0)
			{
				MineProperty.Attack_Min = totalSet.AISet.AttackDamageMin;
			}
			else
			{
				MineProperty.Attack_Min = totalSet.AISet.AttackDamageMin = (int) ( monsterData.AttackMin * mobStat.nATK_Min );
			}

			// AttackDamageMax
			if (totalSet.AISet.AttackDamageMax != 0)
			{
				MineProperty.Attack_Max = totalSet.AISet.AttackDamageMax;
			}
			else
			{
				MineProperty.Attack_Max = totalSet.AISet.AttackDamageMax = (int) ( monsterData.AttackMax * mobStat.nATK_Max );
			}

			// Attack_Fire
			if (totalSet.AISet.Attack_Fire != 0)
			{
				MineProperty.Attack_Fire = totalSet.AISet.Attack_Fire;
			}
			else
			{
				MineProperty.Attack_Fire = totalSet.AISet.Attack_Fire =
					(int) ( monsterData.Attack_Fire * mobStat.nAttack_Fire );
			}

			// Attack_Ice
			if (totalSet.AISet.Attack_Ice != 0)
			{
				MineProperty.Attack_Ice = totalSet.AISet.Attack_Ice;
			}
			else
			{
				MineProperty.Attack_Ice = totalSet.AISet.Attack_Ice = (int) ( monsterData.Attack_Ice * mobStat.nAttack_Ice );
			}

			// Attack_Lightning
			if (totalSet.AISet.Attack_Lightning != 0)
			{
				MineProperty.Attack_Lightning = totalSet.AISet.Attack_Lightning;
			}
			else
			{
				MineProperty.Attack_Lightning = totalSet.AISet.Attack_Lightning =
					(int) ( monsterData.Attack_Lightning * mobStat.nAttack_Lightning );
			}

			// Defence_Fire
			if (totalSet.AISet.Defence_Fire != 0)
			{
				MineProperty.Defence_Fire = totalSet.AISet.Defence_Fire;
			}
			else
			{
				MineProperty.Defence_Fire = totalSet.AISet.Defence_Fire =
					(int) ( monsterData.Defence_Fire * mobStat.nDefence_Fire );
			}

			// Defence_Ice
			if (totalSet.AISet.Defence_Ice != 0)
			{
				MineProperty.Defence_Ice = totalSet.AISet.Defence_Ice;
			}
			else
			{
				MineProperty.Defence_Ice = totalSet.AISet.Defence_Ice =
					(int) ( monsterData.Defence_Ice * mobStat.nDefence_Ice );
			}

			// Defence_Lightning
			if (totalSet.AISet.Defence_Lightning != 0)
			{
				MineProperty.Defence_Lightning = totalSet.AISet.Defence_Lightning;
			}
			else
			{
				MineProperty.Defence_Lightning = totalSet.AISet.Defence_Lightning =
					(int) ( monsterData.Defence_Lightning * mobStat.nDefence_Lightning );
			}

			// rwdGold
			if (totalSet.AISet.rwdGold != 0)
			{
				MineProperty.rwdGold = totalSet.AISet.rwdGold;
			}
			else
			{
				MineProperty.rwdGold = totalSet.AISet.rwdGold = (int) ( monsterData.RwdGold * mobStat.nRwdGold );
			}

			// rwdExp
			if (totalSet.AISet.rwdExp != 0)
			{
				MineProperty.rwdExp = totalSet.AISet.rwdExp;
			}
			else
			{
				MineProperty.rwdExp = totalSet.AISet.rwdExp = (int) ( monsterData.RwdExp * mobStat.nRwdExp );
			}
		}

		// Applied after the base stats so the hero and rare multipliers scale the level-adjusted
		// values.
		RareBossStat();

		// Daily adventure zeroes both rewards after scaling, so killing the monster adds 0 gold
		// and 0 EXP.
		if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
		{
			totalSet.AISet.rwdGold = MineProperty.rwdGold = 0;
			totalSet.AISet.rwdExp = MineProperty.rwdExp = 0;
		}

		// Skill damage comes from the base row's SkillValue in every mode except boss raid.
		if (GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID)
			SetSkillDamage();

		// Comes last so the wrapped copies include rare-boss scaling and any reward zeroing.
		SetMyStatData(MineProperty);
	}

	public void RareBossStat()
	{
		// Only story mode with a base row scales boss stats. This method does not refresh the
		// wrapped copies itself, so a caller other than Set_Monster_Stat must call SetMyStatData
		// afterwards.
		if (GlobalVar.GameMode != EGameMode.E_GM_STORY)
			return;
		if (monsterData == null)
			return;

		if (InGameData.currentBossType == GlobalVar.BossTypeHero)
		{
			// Scales the current HP, not OriginHP, and sets both to the result. Set_Monster_Stat
			// calls this right after the two are made equal. For example, 1000 × HeroHPRate 2.5
			// gives 2500. Attacks scale by HeroAttackRate, and defences stay as they are.
			OriginHP = HP = totalSet.AISet.HP = (int) ( HP * monsterData.HeroHPRate );
			totalSet.AISet.AttackDamageMin =
				MineProperty.Attack_Min = (int) ( MineProperty.Attack_Min * monsterData.HeroAttackRate );
			totalSet.AISet.AttackDamageMax =
				MineProperty.Attack_Max = (int) ( MineProperty.Attack_Max * monsterData.HeroAttackRate );
			totalSet.AISet.Attack_Fire =
				MineProperty.Attack_Fire = (int) ( MineProperty.Attack_Fire * monsterData.HeroAttackRate );
			totalSet.AISet.Attack_Ice = MineProperty.Attack_Ice = (int) ( MineProperty.Attack_Ice * monsterData.HeroAttackRate );
			totalSet.AISet.Attack_Lightning =
				MineProperty.Attack_Lightning = (int) ( MineProperty.Attack_Lightning * monsterData.HeroAttackRate );
		}
		else if (InGameData.currentBossType == GlobalVar.BossTypeRare)
		{
			// Same scaling with the rare-boss rates. A boss type that is neither hero nor rare is
			// left unchanged.
			OriginHP = HP = totalSet.AISet.HP = (int) ( HP * monsterData.RareHPRate );
			totalSet.AISet.AttackDamageMin =
				MineProperty.Attack_Min = (int) ( MineProperty.Attack_Min * monsterData.RareAttackRate );
			totalSet.AISet.AttackDamageMax =
				MineProperty.Attack_Max = (int) ( MineProperty.Attack_Max * monsterData.RareAttackRate );
			totalSet.AISet.Attack_Fire =
				MineProperty.Attack_Fire = (int) ( MineProperty.Attack_Fire * monsterData.RareAttackRate );
			totalSet.AISet.Attack_Ice = MineProperty.Attack_Ice = (int) ( MineProperty.Attack_Ice * monsterData.RareAttackRate );
			totalSet.AISet.Attack_Lightning =
				MineProperty.Attack_Lightning = (int) ( MineProperty.Attack_Lightning * monsterData.RareAttackRate );
		}
	}

	private void OnDestroy()
	{
		// Removes the HUD handler from the general AI's destroy event, so the event no longer
		// calls into this destroyed actor. Other AI types are skipped.
		EnemyAIFSMGeneral EnemyAIFSM = AIFSM as EnemyAIFSMGeneral;
		if (null != EnemyAIFSM)
		{
			EnemyAIFSM.OnEmenyDestroy -= PushActiveUIHuds;
		}
	}

	IEnumerator CoFindPlayer()
	{
		Vector3 tt = Vector3.zero;
		float t = 0.0f;

		// 몹이 생성되고 일정 시간 후에 나의 AI를 동작 시킴
		yield return null;

		// Polls once per frame until the AI starts, whether this loop starts it or something else
		// does, such as a damage handler calling StartAI.
		while (false == AIFSM.isStartAI)
		{
			t =
				(InGameInitializer.Instance.PlayerActorInst.transform.position - this.transform.position)
					.sqrMagnitude;

			// Starts the AI when the player is closer than 3 units. For example, a squared
			// distance of 6.25 gives 2.5, which starts it; 9 or more does not.
			if (3 > Mathf.Sqrt(t))
			{
				if (false == AIFSM.isStartAI)
				{
					AIFSM.StartAI();
				}

				break;
			}
			yield return null;
		}
	}

	public void SetZoneMonsterLevel()
	{
		// Level 0 stays when the mode is not daily adventure or the level entry is null. My_Level
		// then reports 1.
		int nMobLevel = 0;

		if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
		{
			int tableIndex = InGameData.GetIndexDailyTable(InGameData.m_eDailyAdventure,
														   (int) InGameData.m_eDailyAdventureDifficulty);
			int dungeonCode = DataManager.Instance.dailyAdventure_LookUp[tableIndex].DungeonCode;
			// Level rows are keyed by dungeon code × 100 plus zone number. For example, dungeon
			// 12, zone 3 gives key 1203.
			if (DataManager.Instance.dailyAdventureLevel_LookUp[dungeonCode * 100 + InGameData.m_iDailyAdventureZone] != null)
				nMobLevel =
					DataManager.Instance.dailyAdventureLevel_LookUp[dungeonCode * 100 + InGameData.m_iDailyAdventureZone].
						MonsterLevel;

			// Stored in shared game data, where My_Level reads it for every monster, not just this
			// one.
			InGameData.nCurrentMobLevel = nMobLevel;

			// Passes false, so every stat is recomputed from the tables and preset AISet values
			// are ignored.
			Set_Monster_Stat(nMobLevel, false);
		}
	}

	public void EnemyMoreSkillSet()
	{
		// Prefab components from the set data for the player's weapon type, one per skill slot 1
		// to 4. When a slot has one, its name is used to load the prefab instead of building a
		// path from the skill table.
		PlayerSkillInfo[] skillInfoComFile = new PlayerSkillInfo[4];
		SkillEffectInfo[] skillEffectInfoComFile = new SkillEffectInfo[4];

		skillInfoComFile[0] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill1Info;
		skillEffectInfoComFile[0] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill1Effect;

		skillInfoComFile[1] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill2Info;
		skillEffectInfoComFile[1] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill2Effect;

		skillInfoComFile[2] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill3Info;
		skillEffectInfoComFile[2] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill3Effect;

		skillInfoComFile[3] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill4Info;
		skillEffectInfoComFile[3] = MineProperty.totalSet.SetDatas[(int) InGameData.WeaponType].Skill4Effect;

		WeaponData_TorraLor Wdata = DataManager.Instance.GetWeaponData_Code(InGameData.CharItemInfo.Weapon.Code);
		// Writes the shared character item data. Every reader of InGameData.CharItemInfo sees
		// class 0 from here on, and the roll skill's SkillInfoData below is indexed by this value.
		InGameData.CharItemInfo.Weapon.Class = 0;

		string Path = ResourcePathFinder.Instance.GetSkillPath(InGameData.CharItemInfo.Character.Code, Wdata.Type);

		// Slot 0 is the roll skill and slots 1 to 4 are the weapon's skills, in the same order as
		// the component arrays above, offset by one.
		int[] BugDatas =
		{
			GlobalVar.RollingSkillIndex, Wdata.Skill1, Wdata.Skill2, Wdata.Skill3, Wdata.Skill4
		};

		int[] SkillInfo = BugDatas;

		for (int i = 0; i < SkillInfo.Length; i++)
		{
			SkillData_TorraLor SkillData = null;
			GameObject SkillInfoCompo = null;
			GameObject SkillEffectInfoCompo = null;
			string Subfix = string.Empty;
			string path = string.Empty;
			string path2 = string.Empty;



			// Suffix by weapon family. Weapon types outside these three groups get no suffix.
			if (Wdata.Type == eWeaponType.Sword || Wdata.Type == eWeaponType.GreatSword ||
				Wdata.Type == eWeaponType.ShieldSword)
			{
				Subfix = "_SW";
			}
			else if (Wdata.Type == eWeaponType.DualAxe || Wdata.Type == eWeaponType.GreatAxe ||
					 Wdata.Type == eWeaponType.ShieldAxe)
			{
				Subfix = "_AX";
			}
			else if (Wdata.Type == eWeaponType.DualKatar || Wdata.Type == eWeaponType.GreatKatar ||
					 Wdata.Type == eWeaponType.ShieldKatar)
			{
				Subfix = "_KT";
			}

			// The roll skill is loaded from the skill table with no suffix, as a main prefab plus
			// an "_Eff" effect prefab. If either load returns null, the GetComponent calls below
			// throw.
			if (i == 0)
			{
				Subfix = "";//기존 구르기는 다른 테이블에 있어서 다르게 처리해주었다... 알면서 왜그랬을까...
				SkillData = DataManager.Instance.GetSkillDataBy_SID(GlobalVar.RollingSkillIndex);
				path = Path + SkillData.PrefabName + Subfix + ".prefab";
				path2 = Path + SkillData.PrefabName + Subfix + "_Eff.prefab";
				SkillInfoCompo = Resources.Load(path) as GameObject;
				SkillEffectInfoCompo = Resources.Load(path2) as GameObject;

				MineProperty.skillRollInfo = SkillInfoCompo.transform.GetComponent<PlayerSkillInfo>();
				// Stamps the roll entry at the current weapon class index with the roll skill
				// index as both ID and DBID.
				MineProperty.skillRollInfo.SkillInfoData[InGameData.CharItemInfo.Weapon.Class].ID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollInfo.SkillInfoData[InGameData.CharItemInfo.Weapon.Class].DBID = GlobalVar.RollingSkillIndex;
				MineProperty.skillRollEffectInfo = SkillEffectInfoCompo.transform.GetComponent<SkillEffectInfo>();
			}
			else
			{
				// The set-data prefab wins. Otherwise a nonzero table ID is loaded by prefab name.
				// A slot with neither is skipped, and its skill field keeps whatever it held
				// before.
				if (null != skillInfoComFile[i - 1])
				{
					path = Path + skillInfoComFile[i - 1].name;
					path2 = Path + skillEffectInfoComFile[i- 1].name;
					SkillInfoCompo = Resources.Load(path) as GameObject;
					SkillEffectInfoCompo = Resources.Load(path2) as GameObject;
				}
				else if (0 != SkillInfo[i])
				{
					SkillData = DataManager.Instance.GetSkillDataBy_SID(SkillInfo[i]);

					// A skill with this sub type is loaded without the weapon suffix.
					if ("Sex_Back" == SkillData.Use_SubType)
						Subfix = "";

					path = Path + SkillData.PrefabName + Subfix + ".prefab";
					path2 = Path + SkillData.PrefabName + Subfix + "_Eff.prefab";
					SkillInfoCompo = Resources.Load(path) as GameObject;
					SkillEffectInfoCompo = Resources.Load(path2) as GameObject;
				}
				else
				{
					continue;
				}

				// Each slot fills its own skillNInfo. Every entry in its SkillInfoData gets ID =
				// slot number and DBID = the table skill ID, so hits can later be traced back to
				// the table row.
				if (1 == i)
				{
					MineProperty.skill1Info = SkillInfoCompo.transform.GetComponent<PlayerSkillInfo>();
					foreach (PlayerSkillInfoSData curSkillInfo in MineProperty.skill1Info.SkillInfoData)
					{
						curSkillInfo.ID = i;
						curSkillInfo.DBID = SkillInfo[i];
					}
					MineProperty.skill1EffectInfo = SkillEffectInfoCompo.transform.GetComponent<SkillEffectInfo>();

					// A slot with at most one info entry resets the shared weapon class to 0.
					if (1 >= MineProperty.skill1Info.SkillInfoData.Length)
						InGameData.CharItemInfo.Weapon.Class = 0;
				}
				else if (2 == i)
				{
					MineProperty.skill2Info = SkillInfoCompo.transform.GetComponent<PlayerSkillInfo>();
					foreach (PlayerSkillInfoSData curSkillInfo in MineProperty.skill2Info.SkillInfoData)
					{
						curSkillInfo.ID = i;
						curSkillInfo.DBID = SkillInfo[i];
					}
					MineProperty.skill2EffectInfo = SkillEffectInfoCompo.transform.GetComponent<SkillEffectInfo>();

					if (1 >= MineProperty.skill2Info.SkillInfoData.Length)
						InGameData.CharItemInfo.Weapon.Class = 0;
				}
				else if (3 == i)
				{
					MineProperty.skill3Info = SkillInfoCompo.transform.GetComponent<PlayerSkillInfo>();
					foreach (PlayerSkillInfoSData curSkillInfo in MineProperty.skill3Info.SkillInfoData)
					{
						curSkillInfo.ID = i;
						curSkillInfo.DBID = SkillInfo[i];
					}
					MineProperty.skill3EffectInfo = SkillEffectInfoCompo.transform.GetComponent<SkillEffectInfo>();

					if (1 >= MineProperty.skill3Info.SkillInfoData.Length)
						InGameData.CharItemInfo.Weapon.Class = 0;
				}
				else if (4 == i)
				{
					MineProperty.skill4Info = SkillInfoCompo.transform.GetComponent<PlayerSkillInfo>();
					foreach (PlayerSkillInfoSData curSkillInfo in MineProperty.skill4Info.SkillInfoData)
					{
						curSkillInfo.ID = i;
						curSkillInfo.DBID = SkillInfo[i];
					}
					MineProperty.skill4EffectInfo = SkillEffectInfoCompo.transform.GetComponent<SkillEffectInfo>();

					if (1 >= MineProperty.skill4Info.SkillInfoData.Length)
						InGameData.CharItemInfo.Weapon.Class = 0;
				}
			}
		}
	}

	/// <summary>
	/// Damage is truncated to an int before it is subtracted. For example, 123.9 takes 123 HP. HP
	/// may drop below zero here; callers clamp it afterwards.
	/// </summary>
	private void ApplyFinalDamage(Actor enemy, float finalDamage)
	{
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			PlayerActor Actor = enemy as PlayerActor;
			if (null != Actor)
			{
				// In boss raid, each player's share is reported under their USN before HP changes.
				// Damage from a non-player attacker is not reported.
				GameClient.BossRaidManager.SetDamageInfo(Actor.USN, (int)finalDamage);
			}
		}

		HP -= (int)finalDamage;
	}

	public void StartAIforPVP()
	{
		// Sets the flag directly without calling StartAI.
		AIFSM.isStartAI = true;
	}

	// ---------------------------------------------------------------------------
	// SkinnedMeshRenderer를 활용한 코드

	public virtual void Initialize()
	{
		// GetComponentsInChildren includes this object's own Transform, so the root can also be
		// chosen below.
		Component[] components = GetComponentsInChildren(typeof(Transform));

		// Look up potentially needed nodes
		if (rootNode == null)
			rootNode = transform;

		if (pelvis == null)
		{
			// Takes the first transform named "pelvis", in any letter case. Later matches are
			// ignored by the inner null check.
			foreach (Transform t in components)
			{
				if (pelvis == null)
				{
					if (t.name.ToLower() == "pelvis") //Mecanim Humanoid Model Foamat 체크 기준
					{
						pelvis = t;
					}
				}
			}
			if (pelvis == null)
			{
				// Fallback: a transform that has a SkinnedMeshRenderer and at least one child
				// transform. The count includes the object itself, so more than one means it has
				// children. Later matches overwrite earlier ones, so the last one found wins.
				foreach (Transform t in components)
				{
					if (t.GetComponent(typeof(SkinnedMeshRenderer)) == null)
						continue;

					Component[] ChildComps = t.GetComponentsInChildren(typeof(Transform));

					if (ChildComps.Length > 1)
						//회전을 하기 위해서는 이들의 정보도 param 정보에 참조되어야 한다.				
						pelvis = t;
				}
			}
		}
	}

	/// <summary>
	/// Samples a clip at its first and last frame to measure how far the pelvis moves and turns in
	/// the ground plane. The state must already be in animInfoTable, added with AddAnimInfoToTable,
	/// because its entry is read before it is written.
	/// </summary>
	public void SetupNewAnimInfo(AnimationState aState)
	{

		AnimInfo aInfo = animInfoTable[aState];

		bool oldAStateEnabled = aState.enabled;
		WrapMode oldAStateWrapMode = aState.wrapMode;

		// Full weight and enabled make Sample pose the model from this clip alone. Clamp makes
		// normalized time 1 evaluate the last frame rather than wrapping back to the first.
		aState.weight = 1.0f;
		aState.enabled = true;

		aState.wrapMode = WrapMode.Clamp;

		// calculate the rotation from start to end for this clip
		aState.normalizedTime = 0.0f;
		
		MineProperty.Anim.Sample();

		aInfo.startPosition = GetProjectedPosition(pelvis);
		// Previous equals start, so the first frame after setup measures zero change.
		aInfo.previousPosition = GetProjectedPosition(pelvis);
		aInfo.startAxis = GetProjectedAxis(pelvis, pelvisRightAxis);
		aInfo.previousAxis = GetProjectedAxis(pelvis, pelvisRightAxis);

		aState.normalizedTime = 1.0f;
		MineProperty.Anim.Sample();
		aInfo.endPosition = GetProjectedPosition(pelvis);
		aInfo.endAxis = GetProjectedAxis(pelvis, pelvisRightAxis);

		// Rotation between the flattened start and end right axes, meaning the turn about the
		// vertical axis over the whole clip.
		aInfo.totalRotation = Quaternion.FromToRotation(aInfo.startAxis, aInfo.endAxis);

		// restore the time and weight.
		aState.normalizedTime = 0.0f;
		// Time and weight end at 0 whatever they held before. Only enabled and the wrap mode are
		// put back to their old values.
		aState.weight = 0.0f;
		aState.enabled = oldAStateEnabled;
		aState.wrapMode = oldAStateWrapMode;

		// Sampling again makes the model's pose reflect the restored state settings, not the last
		// frame sampled above.
		MineProperty.Anim.Sample();

		// Stores the updated start and end data back into the table under the same state.
		animInfoTable[aState] = aInfo;

	}

	public void AddAnimInfoToTable(AnimationState aState)
	{

		// Records only the current time and weight. The positions and axes stay at their defaults
		// until SetupNewAnimInfo fills them.
		AnimInfo newInfo = new AnimInfo();

		newInfo.currentNormalizedTime = aState.normalizedTime;
		newInfo.currentWeight = aState.weight;

		animInfoTable.Add(aState, newInfo);
	}

	Vector3 GetProjectedPosition(Transform t)
	{

		// Position in the root's local space with height dropped. For example, local (0.2, 1.1,
		// 0.5) becomes (0.2, 0, 0.5).
		Vector3 localPos = rootNode.InverseTransformPoint(t.position);

		localPos.y = 0f;

		return localPos;
	}

	Vector3 GetProjectedAxis(Transform t, Vector3 axis)
	{
		// Converts the bone's local axis to world space, then into root space, and drops height,
		// so only horizontal facing remains.
		Vector3 globalProjectedAxis = t.TransformDirection(axis);

		Vector3 localProjectedAxis = rootNode.InverseTransformDirection(globalProjectedAxis);

		localProjectedAxis.y = 0f;

		return localProjectedAxis;
	}

	private void LateUpdate()
	{
		if (null == InGameInitializer.Instance)
			return;
		if (null == InGameInitializer.Instance.PlayerActorInst)
			return;
	}

	public void PlayEffOneShotWithPos(EnemyBasicAnimationSetData animSetData, int effectIdx, Vector3 position)
	{
		// Sound plays only when the set has clips and sound is enabled. The set's own audio source
		// at effectIdx is used if present, otherwise the actor's AudSource. audioSource must have
		// an entry at effectIdx.
		if (animSetData.audioArr != null)
		{
			if (0 < animSetData.audioArr.Length)
			{
				if (IsEnableSound())
				{
					if (null != animSetData.audioSource[effectIdx])
					{
						GameClient.Instance.PlaySoundOneShotToEnemyAudioData(animSetData.audioSource[effectIdx], animSetData.audioArr, effectIdx);
					}
					else
					{
						GameClient.Instance.PlaySoundOneShotToEnemyAudioData(MineProperty.AudSource, animSetData.audioArr, effectIdx);
					}
				}
			}
		}

		if (animSetData.effect != null && 0 < animSetData.effect.Length)
		{
			if (null != animSetData.effect[effectIdx])
			{
				GameObject effObj = null;

				// The effect is taken from the per-actor pool by prefab name. Nothing is placed
				// when the pool has none.
				effObj = EnemyEffectPool.PopEffect(animSetData.effect[effectIdx].name);
				if (null == effObj)
					return;

				if (null != animSetData.effectTransform[effectIdx])
				{
					// A fixed effect is parented to the anchor at its origin and follows it. A
					// loose effect is unparented and placed at the anchor's current world
					// position.
					if (animSetData.effectFixed[effectIdx])
					{
						effObj.transform.parent = animSetData.effectTransform[effectIdx].transform;
						effObj.transform.localPosition = Vector3.zero;
					}
					else
					{
						effObj.transform.parent = null;
						effObj.transform.position = animSetData.effectTransform[effectIdx].transform.position;
					}

					// The anchor's local forward is turned into a world direction by this actor's
					// transform and then applied as localRotation, so for a parented effect it is
					// read relative to the anchor.
					effObj.transform.localRotation =
					Quaternion.LookRotation(
						transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward));
					effObj.transform.localScale = animSetData.effect[effectIdx].transform.localScale;

					// 몬스터 충돌 영역에서 베기/몸통박치기 타입 이펙트 발생 시 몬스터 크기에 맞춰 이펙트 위치에 랜덤성 부여
					SphereCollider sc = null;
					CapsuleCollider cc = null;
					BoxCollider bc = null;
					float colliderRange = 0f;

					// Jitter size comes from the anchor's first collider found: sphere radius,
					// then capsule radius, then box size.x. With none, the range stays 0 and no
					// offset is added.
					if (null !=
						( sc = animSetData.effectTransform[effectIdx].GetComponent(typeof(SphereCollider)) as SphereCollider ))
					{
						colliderRange = sc.radius;
					}
					else if (null !=
							 ( cc = animSetData.effectTransform[effectIdx].GetComponent(typeof(CapsuleCollider)) as CapsuleCollider ))
					{
						colliderRange = cc.radius;
					}
					else if (null !=
							 ( bc = animSetData.effectTransform[effectIdx].GetComponent(typeof(BoxCollider)) as BoxCollider ))
					{
						colliderRange = bc.size.x;
					}

					// Each axis gets its own random offset. For example, radius 0.5 moves x, y and
					// z each by a value in [-0.5, 0.5]. The offset is applied to localPosition, so
					// it is in the anchor's space for a fixed effect.
					Vector3 range = effObj.transform.localPosition;
					range.x += UnityEngine.Random.Range(-colliderRange, colliderRange);
					range.y += UnityEngine.Random.Range(-colliderRange, colliderRange);
					range.z += UnityEngine.Random.Range(-colliderRange, colliderRange);
					effObj.transform.localPosition = range;
				}
				else
				{
					// Without an anchor, the effect appears at the given hit point with the
					// prefab's own rotation and scale.
					effObj.transform.position = position;
					effObj.transform.localRotation = animSetData.effect[effectIdx].transform.localRotation;
					effObj.transform.localScale = animSetData.effect[effectIdx].transform.localScale;
				}
			}
		}
	}

	public void PlayEffOneShot(EnemyBasicAnimationSetData animSetData, int effectIdx)
	{
		if (animSetData.audioArr != null)
		{
			if (0 < animSetData.audioArr.Length)
			{
				if (IsEnableSound())
				{
					if (null != animSetData.audioSource[effectIdx])
					{
						GameClient.Instance.PlaySoundOneShotToEnemyAudioData(animSetData.audioSource[effectIdx], animSetData.audioArr, effectIdx);
					}
					else
					{
						GameClient.Instance.PlaySoundOneShotToEnemyAudioData(MineProperty.AudSource, animSetData.audioArr, effectIdx);
					}
				}
			}
		}

		if (animSetData.effect != null && 0 < animSetData.effect.Length)
		{
			if (null != animSetData.effect[effectIdx])
			{
				GameObject effObj = null;
				// A fixed effect is placed at the anchor's offset in this actor's space, facing
				// the actor, then unparented and turned by the anchor's local rotation. It stays
				// in the world where it was spawned.
				if (animSetData.effectFixed[effectIdx])
				{
					effObj = EnemyEffectPool.PopEffect(animSetData.effect[effectIdx].name);
					if (null == effObj)
						return;
					effObj.transform.localPosition =
						transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
					effObj.transform.localRotation = transform.rotation;
					effObj.transform.parent = null;
					effObj.transform.Rotate(
						animSetData.effectTransform[effectIdx].localRotation.eulerAngles,
						Space.Self);
				}
				else
				{
					effObj = EnemyEffectPool.PopEffect(animSetData.effect[effectIdx].name);
					if (null == effObj)
						return;
					// A non-fixed effect is first given a world pose, then parented to the anchor
					// and reset to the prefab's local pose, so it moves with the anchor. When no
					// anchor exists it stays where the pool left it.
					if (null != animSetData.effectTransform[effectIdx])
					{
						effObj.transform.localPosition =
							transform.TransformPoint(animSetData.effectTransform[effectIdx].localPosition);
						effObj.transform.localRotation =
							Quaternion.LookRotation(
								transform.TransformDirection(animSetData.effectTransform[effectIdx].localRotation * Vector3.forward));
						effObj.transform.parent = animSetData.effectTransform[effectIdx].transform;
						effObj.transform.localPosition = animSetData.effect[effectIdx].transform.localPosition;
						effObj.transform.localRotation = animSetData.effect[effectIdx].transform.localRotation;
					}
				}
			}
		}
	}

	public void FireEffSyncAnim(ref EnemyBasicAnimationSetData animSetData, ref AnimationState animState,
									   ref float[] elapsed, ref bool[] fired, ref float[] beginTime)
	{
		// Time within the current loop. For example, time 2.3 on a 1.0-second clip gives 0.3.
		float time = (animState.time % animState.length);

		// Handles exactly two effect slots, so elapsed, fired and beginTime each need at least two
		// entries.
		for (int i = 0; i < 2; i++)
		{
			if (!fired[i])
			{
				// A stale counter that ran past the clip length is resynced to the loop time minus
				// this frame's step, so the increment below brings it back to the current time.
				if (animState.length < elapsed[i])
					elapsed[i] = time - Time.deltaTime * animState.speed;

				// Fires once per loop as soon as the loop time passes the start time. For example,
				// with beginTime 0.4 the effect fires on the first frame past 0.4.
				if (time > beginTime[i])
				{
					PlayEffOneShot(animSetData, i);

					fired[i] = true;
				}
			}

			elapsed[i] += Time.deltaTime * animState.speed;

			// Once elapsed exceeds one clip length, the slot is re-armed so the next loop fires
			// again.
			if (animState.length < elapsed[i])
				fired[i] = false;
		}
	}

	IEnumerator CrtHitChangeShading(ColliderBase _collider, float _duration, float _beginframe = 0.0f)
	{
		SkinnedMeshRenderer[] renderr;
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			// In boss raid, a hit on a body collider tints only that collider's parts. The part
			// list is kept in skinned_MeshRenderersSet so the restore below finds the same
			// renderers. Renderer.materials returns this renderer's own material instances, so
			// shared materials are not changed.
			var body_collider = _collider as EnemyBodyCollider;
			if (null != body_collider)
				skinned_MeshRenderersSet = body_collider.parts;

			renderr = skinned_MeshRenderersSet;
			foreach (SkinnedMeshRenderer skinnedmeshlender in renderr)
			{
				Material[] materials = skinnedmeshlender.materials;
				foreach (Material mat in materials)
				{
					if (mat.HasProperty("_TranslucentColor"))
					{
						mat.SetColor("_TranslucentColor", new Color(0.5882353f, 0.5882353f, 0.5882353f, 0.5f));
					}
				}
			}
		}
		else
		{
			// Outside boss raid, the whole model gets the hit tint through the shared helper.
			SetColor_ToSkinnedMShader(totalSet.Model, new Color(0.5882353f, 0.5882353f, 0.5882353f, 0.5f));
		}

		// Frame counts become seconds at 0.033333335 per frame. For example, 6 frames become about
		// 0.2 seconds.
		float delay = _beginframe * 0.033333335f;
		float duration = _duration * 0.033333335f;
		bool isBegin = false;
		// Starting one frame negative means the first pass through the loop measures zero time.
		float elapsedTime = -Time.deltaTime;

		while (true)
		{
			elapsedTime += Time.deltaTime;
			// Death cuts the tint short and sets the colour back to opaque black (0, 0, 0, 1) at
			// once.
			if (IsDead)
			{
				if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
				{
					renderr = skinned_MeshRenderersSet;
					foreach (SkinnedMeshRenderer skinnedmeshlender in renderr)
					{
						Material[] materials = skinnedmeshlender.materials;
						foreach (Material mat in materials)
						{
							if (mat.HasProperty("_TranslucentColor"))
							{
								mat.SetColor("_TranslucentColor", new Color(0.0f, 0.0f, 0.0f, 1.0f));
							}
						}
					}
				}
				else
				{
					SetColor_ToSkinnedMShader(totalSet.Model, new Color(0.0f, 0.0f, 0.0f, 1.0f));
				}

				break;
			}

			// The tint is applied at once. A begin frame only adds time before the restore, so the
			// colour returns after delay plus duration. Each hit runs its own coroutine, and
			// whichever finishes first restores the colour.
			if (false == isBegin)
			{
				if (delay > elapsedTime)
				{
					yield return 0;
					continue;
				}
				else
				{
					isBegin = true;
					elapsedTime -= delay;
				}
			}
			if (duration <= elapsedTime)
			{
				if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
				{
					renderr = skinned_MeshRenderersSet;
					foreach (SkinnedMeshRenderer skinnedmeshlender in renderr)
					{
						Material[] materials = skinnedmeshlender.materials;
						foreach (Material mat in materials)
						{
							if (mat.HasProperty("_TranslucentColor"))
							{
								mat.SetColor("_TranslucentColor", new Color(0.0f, 0.0f, 0.0f, 1.0f));
							}
						}
					}
				}
				else
				{
					SetColor_ToSkinnedMShader(totalSet.Model, new Color(0.0f, 0.0f, 0.0f, 1.0f));
				}

				break;
			}
			else
			{
				yield return 0;
			}
		}
	}

	IEnumerator WaitCollisionTime(float _delayTime)
	{
		bool isBegin = false;
		// Starts one frame negative so the wait is counted from the next frame. For example, 0.2
		// seconds at 60 frames per second is about 12 frames.
		float elapsedTime = -Time.deltaTime;

		while (true)
		{
			elapsedTime += Time.deltaTime;

			if (false == isBegin)
			{
				if (_delayTime > elapsedTime)
				{
					yield return 0;
					continue;
				}
			}

			if (_delayTime <= elapsedTime)
			{
				// Clears the attack ids only after the window, so the same swing is not taken as a
				// new contact while it still overlaps. Overlapping waits each clear the ids when
				// they finish.
				curPlayerSkillID = -1;
                curPlayerNextSkillID = 0;
                curPlayerComboID = -1;
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}

	//HUD 상태를 그냥 Pooling을 시켜버린다 hud내부에서 활성화 코드 작성할 필요 없이 해버린다
	private void PushAllActiveUI()
	{
		// All three HUD references go back to the pool at once, for a monster removed without a
		// normal death.
		ActiveUIPool.Instance.PushActiveUI(MineProperty.gaugeBarRef);
		ActiveUIPool.Instance.PushActiveUI(MineProperty.damageTextRef);
		ActiveUIPool.Instance.PushActiveUI(MineProperty.criticalTextRef);
	}

	private void PushActiveUIGauge()
	{
		ActiveUIPool.Instance.PushActiveUI(MineProperty.gaugeBarRef);
	}

	private void PushActiveUIHuds()
	{
		// Subscribed to the general AI's destroy event elsewhere and removed again in OnDestroy.
		// It returns only the text HUDs, not the gauge.
		ActiveUIPool.Instance.PushActiveUI(MineProperty.damageTextRef);
		ActiveUIPool.Instance.PushActiveUI(MineProperty.criticalTextRef);
	}

	public void OnStateClear()
	{
		// The IsDead guard makes a second call do nothing, so rewards and zone death are never
		// granted twice.
		if (IsDead)
			return;

		IsDead = true;

		//Remove Path Object
		PathObjectManager.Instance.RemovePathObject(this.gameObject);

		if (null != AIFSM)
		{
			AIFSM.DieImmediatly();
		}

		EnemyManager.Instance.DeleteEnemyActor(name);

		// A zone whose isEnemy is false ends here: the monster is unregistered, but there is no
		// kill credit, reward, OnDeath call or dead listener.
		if (false == enemyZone.isEnemy)
			return;

		PushAllActiveUI();

		InGameInitializer.Instance.PlayerActorInst.KillCount++;

		InGameInitializer.Instance.PlayerActorInst.UpdateGoldLabel(MineProperty.rwdGold);
		InGameInitializer.Instance.PlayerActorInst.UpdateEXP(MineProperty.rwdExp);

		EnemyDeadListener deadListener = GetComponentInChildren<EnemyDeadListener>();

		// The zone is marked free before OnDeath, so OnDeath sees the slot as released.
		enemyZone.isUsed = false;
		enemyZone.OnDeath();

		if (deadListener != null)
		{
			deadListener.OnEnemyDead();
			return;
		}
	}

	public void CheckHpQuestEvent(PlayerActor _playerActor)
	{
		// The quest timer starts on the first check and only once; a later call does not start a
		// second timer.
		if (false == bOnceTimer)
			StartCoroutine(CoStartQuestTimer());

		// Fires when the timer reaches the time limit or the HP ratio reaches the threshold. For
		// example, threshold 0.3 with 290 of 1000 HP gives 0.29, which fires. The float casts keep
		// the ratio from being truncated to 0.
		if (fInvincibleTimeQuestOnly <= fElapsedInvincibleTime || (float)HP / (float)OriginHP <= nInvincibleHpPercent)
		{
			// Each player triggers the event once, through bOnceInvincible_Monster. Clearing both
			// thresholds afterwards stops the timer and makes every later hit skip this check.
			if (null != QuestTriggerFsm && false == _playerActor.bOnceInvincible_Monster)
			{
				QuestTriggerFsm.SendEvent("CheckHpAIAction");
				_playerActor.bOnceInvincible_Monster = true;
				nInvincibleHpPercent = 0.0f;
				fInvincibleTimeQuestOnly = 0.0f;
				fElapsedInvincibleTime = 0.0f;
			}
		}
	}

	private bool bOnceTimer = false;
	private float fElapsedInvincibleTime = 0f;

	IEnumerator CoStartQuestTimer()
	{
		// Sets the once-flag before looping, so CheckHpQuestEvent will not start another timer
		// even after this one ends.
		bOnceTimer = true;

		while (true)
		{
			// Time builds up only while an HP threshold is set. Clearing the threshold, as
			// CheckHpQuestEvent does, ends the coroutine on its next frame.
			if (0.0f >= nInvincibleHpPercent)
			{
				yield break;
			}
			else
			{
				fElapsedInvincibleTime += Time.deltaTime;
				yield return 0;
			}
		}
	}



	/// <summary>
	/// True for a hit taken while the general AI is attacking with a Cast-type skill. Such a hit
	/// has its damage multiplied by EnemyManager.multipleDamage.
	/// </summary>
	public bool IsCounterAttacked { get; set; }

	/// <summary>
	/// 공격받았거나 죽을 때 호출 - OnGeneralActorHit() 공용
	/// 플레이버 ActiveSkill공격받은 결과(주체가 player일경우)
	/// </summary>
	/// <param name="skillData">PlayerSkillInfoSData</param>
	/// <param name="position"></param>
	/// <param name="rateSkill"></param>
	public virtual void OnDamagedSkill(ColliderBase collider, PlayerActor playerActor, PlayerSkillInfoSData skillData, Vector3 position, float rateSkill = 1f)
	{
		if (IsDead)
			return;

		if (null == skillData)
		{
			return;
		}

		// The first hit wakes a sleeping monster, even one the proximity check has not started
		// yet.
		if (false == AIFSM.isStartAI)
		{
			AIFSM.StartAI();
		}

		if (null != MineProperty.AIProbSet)
		{
			if (0 < MineProperty.AIProbSet.NoDamagePercent)
			{
				// Range(0, 101) returns a whole number from 0 to 100 inclusive. With
				// NoDamagePercent 30, rolls 0 to 30 (31 of 101) skip the hit entirely: no damage,
				// no timer, no hit counters, only the AI's counter action.
				int randomValue = UnityEngine.Random.Range(0, 101);
				if (MineProperty.AIProbSet.NoDamagePercent >= randomValue)
				{
					AIFSM.Action_NoDamageCounterAttack();
					return;
				}
			}
		}

		// Uses the longer of the left and right hit windows, converted from frames. For example,
		// left 3→9 (6 frames) and right 4→12 (8 frames) give 8 × 0.0333 ≈ 0.267 seconds. Either
		// branch overwrites the unscaled first value.
		float delay = ( skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin );
		if (delay < ( skillData.HitFrameRightEnd - skillData.HitFrameRightBegin ))
		{
			delay = ( skillData.HitFrameRightEnd - skillData.HitFrameRightBegin ) * 0.033333335f;
		}
		else
		{
			delay = ( skillData.HitFrameLeftEnd - skillData.HitFrameLeftBegin ) * 0.033333335f;
		}

		// Clears the current player attack ids once this window has passed.
		StartCoroutine(WaitCollisionTime(delay));

		IsCounterAttacked = false;

		// Only general AI can be counter-hit, and only while its state is Attacking with a current
		// skill whose attribute is Cast.
		if (IsGeneralAI)
		{
			EnemyAIFSMGeneral enemyAIFSMGeneral = (EnemyAIFSMGeneral)AIFSM;
			if (EnemyAIFSMGeneral.FSMState.Attacking == enemyAIFSMGeneral.GetCurrentState())
			{
				if (MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID].Attributes == EAttribute.Cast)
				{
					IsCounterAttacked = true;
				}
			}
		}

		float finalDamage = 0f;

		int iPlayerActorSkillDBID = skillData.DBID;
		SkillData_TorraLor SkillData;

		// A leveled player deals the table parameter for their skill level, times rateSkill,
		// through the combat formula. At level 0 or below, damage starts at 0, so Max picks the
		// random 1 to 9 for any non-negative defence. For example, Defense 30 gives Max(-10, 5) =
		// 5.
		if (0 < playerActor.My_Level)
		{
			SkillData = DataManager.Instance.GetSkillDataBy_SID(iPlayerActorSkillDBID);
			finalDamage = CombatFormula.GetTotalSkillDamege(playerActor, SkillData.Get_S_Param1(playerActor.My_Skill_Level) * rateSkill, this);
		}
		else
		{
			finalDamage = Mathf.Max(finalDamage - (MineProperty.Defense / 3.0f), UnityEngine.Random.Range(0, 9) + 1);
		}
		bool isCriticalDamage = false;

		// When IgnoreDamage is true, the critical roll, HUD text and HP loss are skipped. HP
		// steal, triggers, hit counters and effects below still run with the computed damage.
		if (false == skillData.IgnoreDamage)
		{
			// The critical check may raise finalDamage through the ref parameter and returns
			// whether the hit was critical.
			if (CombatFormula.Do_CriticalDamage(playerActor, ref finalDamage))
			{
				if (playerActor.bCriticalPassive)
				{
					playerActor.PassiveInvokeCriticalRate();
				}

				if (false == IsDead)
				{
					// In this handler a hit reaction animation plays only on a critical hit,
					// chosen at random by SetDamagedAnimation.
					SetDamagedAnimation();
					if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
					{
						// 크리티컬 Hud 애니메이션 Scale->Position
						ShowActiveUICritical(finalDamage);
					}
				}

				isCriticalDamage = true;
			}
			else
			{
				if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
				{
					if (false == IsDead)
					{
						// 일반 공격 Hud 애니메이션 Position
						ShowActiveUIDamage(finalDamage);
					}
				}
			}

			// Recorded before the counter multiplier, so parts take the plain damage. For example,
			// 100 damage with multiplier 1.5 puts 100 into PartsHP while HP loses 150.
			PartsHP = finalDamage;

			// counter attack시 추가 데미지 적용
			if (IsCounterAttacked)
			{
				finalDamage *= EnemyManager.Instance.multipleDamage;
			}

			ApplyFinalDamage(playerActor, finalDamage);

			if (0 < HP && 0.0f < nInvincibleHpPercent)
			{
				CheckHpQuestEvent(playerActor);
			}
		}

		// HP steal uses the final damage, counter multiplier included.
		int iHpSteal = CombatFormula.Do_HpSteal(playerActor, finalDamage);
		if (0 < iHpSteal)
		{
			playerActor.ShowHeaingText(iHpSteal);
			playerActor.UpdateHPGauge();
		}

		if (this.HPCheckTriggerFsm != null)
		{
			// HP is not yet clamped here, so an overkill can pass a negative ratio. For example,
			// -50 of 1000 HP gives -0.05.
			float hpRatio = ( float ) HP / ( float ) OriginHP;

			CheckHPTrigger checkHpFsm = ( CheckHPTrigger ) this.HPCheckTriggerFsm;

			checkHpFsm.CheckHP(hpRatio);
		}

		nCurrentHpPercent = (int) ( (float) HP / (float) OriginHP * 100 );
		if (MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
		{
			// Raid bosses pass the new percent to the add-on event hook.
			_OnAddonEvent(nCurrentHpPercent);
		}

		// A threshold of 0 turns this off. Otherwise the flag is set on every hit at or below it.
		if (0 != MineProperty.AISet.CallEnemyDamageHpPercent && nCurrentHpPercent <= MineProperty.AISet.CallEnemyDamageHpPercent)
			bCallEnemyDamage = true;

		++CallDamageCount;
		// After the increment the count is at least 1, so a configured count of 0 never matches
		// here either.
		if (MineProperty.AISet.CallEnemyDamageCount == CallDamageCount)
			bHitting = true;

		// Battle totals and score update only while the pause UI exists.
		if (null != InGamePause.Instance)
		{
			InGameData.Hit += ( int ) finalDamage;
			++InGameData.HitCount;
			InGamePause.Instance.lbHit.text = InGameData.Hit.ToString();
			InGamePause.Instance.lbHitCount.text = InGameData.HitCount.ToString();

			playerActor.UpdateScoreGauge();
		}

		// Clamped only after the percent and triggers above, so the gauges below never show
		// negative HP.
		if (0 >= HP)
			HP = 0;

		if (IsGeneralAI)
		{
			// General monsters show a pooled overhead gauge; the value passed is the HP ratio 0 to
			// 1.
			UpdateHPGaugeBar((float)HP / (float)OriginHP);
		}

		if (IsBossAI || IsBossRaidAI)
		{
			if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE)
			{
				BossGauge.fillAmount = (float)HP / (float)OriginHP;
			}
		}

        if (0 >= HP)
        {
            // The IsDead check makes sure a hit landing after death never grants rewards twice.
            if (!IsDead)
            {
                EnemyManager.Instance.WakeUp(this);

                // The tutorial event is sent before IsDead is set.
                CheckTutorialBossDead();

                IsDead = true;

                EnemyAIFSMGeneral enemyAIFSMGeneral = AIFSM as EnemyAIFSMGeneral;
                if(null != enemyAIFSMGeneral)
                {
                    enemyAIFSMGeneral.DestroyAfterImageEffectModel();
                }

                //Remove Path Object
                PathObjectManager.Instance.RemovePathObject(this.gameObject);

                // Resets the attacking player's agent as soon as this monster dies.
                playerActor.ResetAgent();

                if (IsGeneralAI)
                {
                    PushActiveUIGauge();
                }

                AIFSM.DieImmediatly();

                InGameInitializer.Instance.PlayerActorInst.KillCount++;

                playerActor.UpdateGoldLabel(MineProperty.rwdGold);
                playerActor.UpdateEXP(MineProperty.rwdExp);

                EnemyManager.Instance.DeleteEnemyActor(name);

                // A boss killed in daily adventure only hides its gauge. Anywhere else, its zone
                // stops respawning and the stage is cleared.
                if (IsBossAI || MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
                {
                    if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
                        HideBossGauge();
                    else
                    {
                        enemyZone.RespawnPermit = false;
                        EnemyManager.Instance.OnStageClear();
                    }
                }

                EnemyDeadListener deadListener = GetComponentInChildren<EnemyDeadListener>();

                // OnDeath runs before any dead listener. When a listener exists the method returns
                // after it, so no hit effect plays. Without one, the hit effect still plays, but
                // the AI reaction below is skipped because HP is 0.
                enemyZone.OnDeath();

                if (deadListener != null)
                {
                    deadListener.OnEnemyDead();
                    return;
                }
            }
        }
        else
        {
            // A non-fatal hit tints the monster for fEnemyShaderDurationFrame frames.
            StartCoroutine(CrtHitChangeShading(collider, fEnemyShaderDurationFrame));

            if (this.MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
            {
                // While a raid boss plays a part animation, the method returns here, skipping
                // conditions, the hit effect and the counter reactions.
                if (GetComponentInChildren<EnemyAIFSMBoss>().isPartsAni)
                {
                    return;
                }
            }

            if (ECondition.NoCondition != skillData.Conditions)
            {
                bool bIgnore = false;

                // The general ignore roll applies to every condition. The roll for the condition's
                // own type follows, and either success cancels it. For example, 20% general and
                // 30% knockback give two independent chances.
                if (0 < MineProperty.AISet.conditionIgnorePercent)
                {
                    int randomValue = UnityEngine.Random.Range(0, 101);

                    if (MineProperty.AISet.conditionIgnorePercent >= randomValue)
                    {
                        bIgnore = true;
                    }
                }

                // MonsterData_MeltadexSv에서 HitImmuneData가 ECondition에 따라 값이 적용됨
                if (ECondition.KnockBack == skillData.Conditions || ECondition.Stiff == skillData.Conditions)
                {
                    if (0 < MineProperty.AISet.knockBackIgnorePercent)
                    {
                        int randomValue = UnityEngine.Random.Range(0, 101);

                        if (MineProperty.AISet.knockBackIgnorePercent >= randomValue)
                        {
                            bIgnore = true;
                        }
                    }
                }

                else if (ECondition.KnockDown == skillData.Conditions)
                {
                    if (0 < MineProperty.AISet.knockDownIgnorePercent)
                    {
                        int randomValue = UnityEngine.Random.Range(0, 101);

                        if (MineProperty.AISet.knockDownIgnorePercent >= randomValue)
                        {
                            bIgnore = true;
                        }
                    }
                }

                else if (ECondition.BlowUp == skillData.Conditions)
                {
                    if (0 < MineProperty.AISet.blowUpIgnorePercent)
                    {
                        int randomValue = UnityEngine.Random.Range(0, 101);

                        if (MineProperty.AISet.blowUpIgnorePercent >= randomValue)
                        {
                            bIgnore = true;
                        }
                    }
                }

                // A critical hit whose reaction animation was skipped also cancels the condition.
                if (false == bIgnore && false == bCriIgnoreCondition)
                {
                    AIFSM.OnConditionSkill(skillData);
                }
            }

            // Cleared after one use, so the next hit is judged fresh.
            bCriIgnoreCondition = false;
        }

        bool isRangeHit = false;
        if (EAttackType.Range == skillData.ATKType)
        {
            isRangeHit = true;
        }

        int isCritical = 0;
        if (true == isCriticalDamage)
        {
            isCritical = 1;
        }

        // Hit effect slots: 4 is plain melee and 5 to 7 are Fire, Ice and Lightning melee; 8 is
        // plain ranged and 9 to 11 are the elemental ranged versions. Abilities not listed keep 4
        // or 8.
        int hitEffNo = 4;
        if (false == isRangeHit)
        {
            switch (playerActor.WeaponAbilityProperty)
            {
                case eWeaponAbility.Fire: hitEffNo = 5; break;
                case eWeaponAbility.Ice: hitEffNo = 6; break;
                case eWeaponAbility.Lightning: hitEffNo = 7; break;
            }
        }
        else
        {
            hitEffNo = 8;
            switch (playerActor.WeaponAbilityProperty)
            {
                case eWeaponAbility.Fire: hitEffNo = 9; break;
                case eWeaponAbility.Ice: hitEffNo = 10; break;
                case eWeaponAbility.Lightning: hitEffNo = 11; break;
            }
        }
        // The critical flag picks slot 1 of the effect set instead of slot 0, giving a different
        // sound and effect for critical hits.
        PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[hitEffNo], isCritical, position);

        float hpRest;
        // A surviving monster tries the HP-based counter first, then escape, then the plain damage
        // counter. HP is passed as a percent from 0 to 100.
        if (0 < HP)
        {
            hpRest = (float)HP / (float)OriginHP;
            hpRest *= 100;

            if (!AIFSM.Action_HPCounterAttack(hpRest))
            {
                if (!AIFSM.Action_Escape(hpRest))
                {
                    AIFSM.Action_DamageCounterAttack();
                }
            }
        }
    }

    public virtual void OnDamagedCombo(ColliderBase collider, PlayerActor playerActor, PlayerComboInfoData comboData, Vector3 position)
	{
		if (IsDead)
			return;

		// Unlike the skill and dash handlers, this one checks AIFSM for null before starting it.
		if (null != AIFSM && false == AIFSM.isStartAI)
		{
			AIFSM.StartAI();
		}

		if (null != MineProperty.AIProbSet)
		{
			if (0 < MineProperty.AIProbSet.NoDamagePercent)
			{
				int randomValue = UnityEngine.Random.Range(0, 101);
				if (MineProperty.AIProbSet.NoDamagePercent >= randomValue)
				{
					AIFSM.Action_NoDamageCounterAttack();
					return;
				}
			}
		}

		float delay = ( comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin );
		if (delay < ( comboData.HitFrameRightEnd - comboData.HitFrameRightBegin ))
		{
			delay = ( comboData.HitFrameRightEnd - comboData.HitFrameRightBegin ) * 0.033333335f;
		}
		else
		{
			delay = ( comboData.HitFrameLeftEnd - comboData.HitFrameLeftBegin ) * 0.033333335f;
		}

		StartCoroutine(WaitCollisionTime(delay));

		float finalDamage = 0f;

		if (0 < playerActor.My_Level)
		{
			// Combo damage uses the combo formula, with no skill table lookup or rate. The level 0
			// fallback gives a random 1 to 9, as in the skill handler.
			finalDamage = CombatFormula.GetTotalComboDamege(playerActor, this);
		}
		else
		{
			finalDamage = Mathf.Max(finalDamage - ( MineProperty.Defense / 3.0f ), UnityEngine.Random.Range(0, 9) + 1);
		}

		if (playerActor.bBerserkPassive)
		{
			// Berserk adds a share of the damage. For example, 200 damage with PassiveBerserkATK
			// 0.2 gives 240.
			finalDamage += finalDamage * ( playerActor.PassiveBerserkATK );
		}

		bool isCriticalDamage = false;

		if (CombatFormula.Do_CriticalDamage(playerActor, ref finalDamage))
		{
			if (playerActor.bCriticalPassive)
			{
				playerActor.PassiveInvokeCriticalRate();
			}

			if (false == IsDead)
			{
				// A critical combo hit plays a reaction only on a general monster that is not
				// attacking and whose current skill is not Cast. Other AI types get no reaction
				// animation here.
				if (IsGeneralAI)
				{
					EnemyAIFSMGeneral enemyAIFSMGeneral = (EnemyAIFSMGeneral)AIFSM;
					if (enemyAIFSMGeneral.GetCurrentState() != EnemyAIFSMGeneral.FSMState.Attacking)
					{
						if (MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID].Attributes != EAttribute.Cast)
						{
							SetDamagedAnimation();
						}
					}
				}

				if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
				{
					// 크리티컬 Hud 애니메이션 Scale->Position
					ShowActiveUICritical(finalDamage);
				}
			}
			isCriticalDamage = true;
		}
		else
		{
			if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
			{
				if (false == IsDead)
				{
					// 일반 공격 Hud 애니메이션 Position
					ShowActiveUIDamage(finalDamage);
				}
			}
		}

		// Combo hits have no counter multiplier, so parts and HP lose the same amount.
		PartsHP = finalDamage;

		ApplyFinalDamage(playerActor, finalDamage);

		if (0 < HP && 0.0f < nInvincibleHpPercent)
		{
			CheckHpQuestEvent(playerActor);
		}

		int iHpSteal = CombatFormula.Do_HpSteal(playerActor, finalDamage);
		if (0 < iHpSteal)
		{
			playerActor.ShowHeaingText(iHpSteal);
			playerActor.UpdateHPGauge();
		}

		if (this.HPCheckTriggerFsm != null)
		{
			float hpRatio = ( float ) HP / ( float ) OriginHP;

			CheckHPTrigger checkHpFsm = ( CheckHPTrigger ) this.HPCheckTriggerFsm;

			checkHpFsm.CheckHP(hpRatio);
		}

		nCurrentHpPercent = (int) ( (float) HP / (float) OriginHP * 100 );
		if (MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
		{
			_OnAddonEvent(nCurrentHpPercent);
		}

		if (0 != MineProperty.AISet.CallEnemyDamageHpPercent && nCurrentHpPercent <= MineProperty.AISet.CallEnemyDamageHpPercent)
			bCallEnemyDamage = true;

		++CallDamageCount;
		// Unlike the skill handler, a count of 0 is excluded explicitly; the result is the same.
		if (0 != MineProperty.AISet.CallEnemyDamageCount && MineProperty.AISet.CallEnemyDamageCount == CallDamageCount)
			bHitting = true;

		if (null != InGamePause.Instance)
		{
			InGameData.Hit += ( int ) finalDamage;
			++InGameData.HitCount;
			InGamePause.Instance.lbHit.text = InGameData.Hit.ToString();
			InGamePause.Instance.lbHitCount.text = InGameData.HitCount.ToString();

			playerActor.UpdateScoreGauge();
		}

		if (0 >= HP)
			HP = 0;

		if (IsGeneralAI)
		{
			UpdateHPGaugeBar((float)HP / (float)OriginHP);
		}

		if (IsBossAI || IsBossRaidAI)
		{
			if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE)
			{
				BossGauge.fillAmount = (float)HP / (float)OriginHP;
			}
		}

		// Vampire heals from the final damage after the gauges update, on lethal hits too.
		if (playerActor.bVampirePassive)
		{
			playerActor.ActiveSkill_Vampire(finalDamage);
		}

		if (0 >= HP)
		{
			if (false == IsDead)
			{
				EnemyManager.Instance.WakeUp(this);

				IsDead = true;

				// Remove Path Object
				PathObjectManager.Instance.RemovePathObject(this.gameObject);

				playerActor.ResetAgent();

				CheckTutorialBossDead();

				if (IsGeneralAI)
				{
					PushActiveUIGauge();
				}

				AIFSM.DieImmediatly();

				InGameInitializer.Instance.PlayerActorInst.KillCount++;

				playerActor.UpdateGoldLabel(MineProperty.rwdGold);
				playerActor.UpdateEXP(MineProperty.rwdExp);

				EnemyManager.Instance.DeleteEnemyActor(name);

				if (IsBossAI || MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
				{
					if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
						HideBossGauge();
					else
					{
						enemyZone.RespawnPermit = false;
						EnemyManager.Instance.OnStageClear();
					}
				}

				EnemyDeadListener deadListener = GetComponentInChildren<EnemyDeadListener>();

				enemyZone.OnDeath();

				if (deadListener != null)
				{
					deadListener.OnEnemyDead();
					return;
				}

			}
		}
		else
		{
			StartCoroutine(CrtHitChangeShading(collider, fEnemyShaderDurationFrame));

			if (this.MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
			{
				if (GetComponentInChildren<EnemyAIFSMBoss>().isPartsAni)
				{
					return;
				}
			}

			if (ECondition.NoCondition != comboData.Conditions)
			{
				bool bIgnore = false;


				// MonsterData_MeltadexSv에서 HitImmuneData가 ECondition에 따라 값이 적용됨
				if (ECondition.KnockBack == comboData.Conditions || ECondition.Stiff == comboData.Conditions)
				{
					if (0 < MineProperty.AISet.knockBackIgnorePercent)
					{
						int randomValue = UnityEngine.Random.Range(0, 101);

						if (MineProperty.AISet.knockBackIgnorePercent >= randomValue)
						{
							bIgnore = true;
						}
					}
				}
				else if (ECondition.KnockDown == comboData.Conditions)
				{
					if (0 < MineProperty.AISet.knockDownIgnorePercent)
					{
						int randomValue = UnityEngine.Random.Range(0, 101);

						if (MineProperty.AISet.knockDownIgnorePercent >= randomValue)
						{
							bIgnore = true;
						}
					}
				}
				else if (ECondition.BlowUp == comboData.Conditions)
				{
					if (0 < MineProperty.AISet.blowUpIgnorePercent)
					{
						int randomValue = UnityEngine.Random.Range(0, 101);

						if (MineProperty.AISet.blowUpIgnorePercent >= randomValue)
						{
							bIgnore = true;
						}
					}
				}
				// Boss monsters never take combo conditions.
				if (false == IsBossAI && false == bIgnore && false == bCriIgnoreCondition)
				{
					AIFSM.OnConditionCombo(comboData, isCriticalDamage);
				}
			}

			bCriIgnoreCondition = false;
		}

		int isCritical = 0;
		if (true == isCriticalDamage)
		{
			isCritical = 1;
		}

		int hitEffNo = 4;
		// Combo hits always use melee effect slots 4 to 7.
		switch (playerActor.WeaponAbilityProperty)
		{
			case eWeaponAbility.Fire: hitEffNo = 5; break;
			case eWeaponAbility.Ice: hitEffNo = 6; break;
			case eWeaponAbility.Lightning: hitEffNo = 7; break;
		}

		PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[hitEffNo], isCritical, position);

		float hpRest;
		if (0 < HP)
		{
			hpRest = ( float ) HP / ( float ) OriginHP;
			hpRest *= 100f;

			if (!AIFSM.Action_HPCounterAttack(hpRest))
			{
				if (!AIFSM.Action_Escape(hpRest))
				{
					AIFSM.Action_DamageCounterAttack();
				}
			}
		}
	}

	public void OnDamagedDashAttack(ColliderBase collider, PlayerActor playerActor, PlayerDashInfoData dashData, Vector3 position)
	{
		if (IsDead)
			return;

		if (false == AIFSM.isStartAI)
		{
			AIFSM.StartAI();
		}

		//0~100 랜덤수생성, 값비교해 무시여부 판단
		if (null != MineProperty.AIProbSet)
		{
			if (0 < MineProperty.AIProbSet.NoDamagePercent)
			{
				int randomValue = UnityEngine.Random.Range(0, 101);
				if (MineProperty.AIProbSet.NoDamagePercent >= randomValue)
				{
					AIFSM.Action_NoDamageCounterAttack();
					return;
				}
			}
		}

		// Dash hits use the same window rule as the other handlers: the longer of the left and
		// right hit frames, converted to seconds.
		float delay = ( dashData.HitFrameLeftEnd - dashData.HitFrameLeftBegin );
		if (delay < ( dashData.HitFrameRightEnd - dashData.HitFrameRightBegin ))
		{
			delay = ( dashData.HitFrameRightEnd - dashData.HitFrameRightBegin ) * 0.033333335f;
		}
		else
		{
			delay = ( dashData.HitFrameLeftEnd - dashData.HitFrameLeftBegin ) * 0.033333335f;
		}

		StartCoroutine(WaitCollisionTime(delay));

		float finalDamage = 0f;
		bool isCriticalDamage = false;

		//대쉬 공격 받을시 
		if (0 < playerActor.My_Level)
		{
			// Dash damage uses the combo formula.
			finalDamage = CombatFormula.GetTotalComboDamege(playerActor, this);
		}
		else
		{
			finalDamage = Mathf.Max(finalDamage - ( MineProperty.Defense / 3.0f ), UnityEngine.Random.Range(0, 9) + 1);
		}

		if (playerActor.bBerserkPassive)
		{
			finalDamage += finalDamage * ( playerActor.PassiveBerserkATK );
		}

		if (CombatFormula.Do_CriticalDamage(playerActor, ref finalDamage))	//대쉬 공격으로 크리티컬 될 확률이 있는지
		{
			if (playerActor.bCriticalPassive)
			{
				playerActor.PassiveInvokeCriticalRate();
			}

			if (false == IsDead)
			{
				SetDamagedAnimation();
				if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
				{
					// 크리티컬 Hud 애니메이션 Scale->Position
					ShowActiveUICritical(finalDamage);
				}
			}

			isCriticalDamage = true;
		}
		else
		{
			if (MineProperty.AISet.AIFSMType != EnemyAISet.AIType.BossRaid)
			{
				if (false == IsDead)
				{
					// 일반 공격 Hud 애니메이션 Position
					ShowActiveUIDamage(finalDamage);
				}
			}
		}

		// Here HP steal is worked out before the damage is applied, unlike the skill and combo
		// handlers.
		int iHpSteal = CombatFormula.Do_HpSteal(playerActor, finalDamage);
		if (0 < iHpSteal)
		{
			playerActor.ShowHeaingText(iHpSteal);
			playerActor.UpdateHPGauge();
		}

		PartsHP = finalDamage;

		ApplyFinalDamage(playerActor, finalDamage);

		if (0 < HP && 0.0f < nInvincibleHpPercent)
		{
			CheckHpQuestEvent(playerActor);
		}

		nCurrentHpPercent = (int) ( (float) HP / (float) OriginHP * 100 );
		if (MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
		{
			_OnAddonEvent(nCurrentHpPercent);
		}

		if (0 != MineProperty.AISet.CallEnemyDamageHpPercent && nCurrentHpPercent <= MineProperty.AISet.CallEnemyDamageHpPercent)
			bCallEnemyDamage = true;

		++CallDamageCount;
		if (0 != MineProperty.AISet.CallEnemyDamageCount && MineProperty.AISet.CallEnemyDamageCount == CallDamageCount)
			bHitting = true;

		if (null != InGamePause.Instance)
		{
			InGameData.Hit += ( int ) finalDamage;
			++InGameData.HitCount;
			InGamePause.Instance.lbHit.text = InGameData.Hit.ToString();
			InGamePause.Instance.lbHitCount.text = InGameData.HitCount.ToString();

			playerActor.UpdateScoreGauge();
		}

		if (0 >= HP)
			HP = 0;

		if (IsGeneralAI)
		{
			UpdateHPGaugeBar((float)HP / (float)OriginHP);
		}

		if ((IsBossAI || IsBossRaidAI))
		{
			if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE)
			{
				BossGauge.fillAmount = (float)HP / (float)OriginHP;
			}
		}

		if (0 >= HP)
		{
			if (false == IsDead)
			{
				EnemyManager.Instance.WakeUp(this);

				IsDead = true;

				// Remove Path Object
				PathObjectManager.Instance.RemovePathObject(this.gameObject);

				playerActor.ResetAgent();

				CheckTutorialBossDead();

				if (IsGeneralAI)
				{
					PushActiveUIGauge();
				}

				AIFSM.DieImmediatly();

				InGameInitializer.Instance.PlayerActorInst.KillCount++;

				playerActor.UpdateGoldLabel(MineProperty.rwdGold);
				playerActor.UpdateEXP(MineProperty.rwdExp);

				EnemyManager.Instance.DeleteEnemyActor(name);

				if (IsBossAI || IsBossRaidAI)
				{
					if (GlobalVar.GameMode == EGameMode.E_GM_DAILY_ADVENTURE)
						HideBossGauge();
					else
					{
						enemyZone.RespawnPermit = false;
						EnemyManager.Instance.OnStageClear();
					}
				}

				EnemyDeadListener deadListener = GetComponentInChildren<EnemyDeadListener>();

				enemyZone.OnDeath();

				if (deadListener != null)
				{
					deadListener.OnEnemyDead();
					return;
				}

			}
		}
		else
		{
			StartCoroutine(CrtHitChangeShading(collider, fEnemyShaderDurationFrame));

			if (this.MineProperty.AISet.AIFSMType == EnemyAISet.AIType.BossRaid)
			{
				if (GetComponentInChildren<EnemyAIFSMBoss>().isPartsAni)
				{
					return;
				}
			}

			// Dash hits carry no condition, so only the critical-skip flag is reset.
			bCriIgnoreCondition = false;
		}

		if (playerActor.HitDashStartTime != playerActor.DashStartTime)
		{
			playerActor.HitDashStartTime = playerActor.DashStartTime;
		}

		int isCritical = 0;
		if (true == isCriticalDamage)
		{
			isCritical = 1;
		}

		int hitEffNo = 4;
		switch (playerActor.WeaponAbilityProperty)
		{
			case eWeaponAbility.Fire: hitEffNo = 5; break;
			case eWeaponAbility.Ice: hitEffNo = 6; break;
			case eWeaponAbility.Lightning: hitEffNo = 7; break;
		}

		PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[hitEffNo], isCritical, position);

		float hpRest;
		if (0 < HP)
		{
			hpRest = ( float ) HP / ( float ) OriginHP;
			hpRest *= 100f;

			if (!AIFSM.Action_HPCounterAttack(hpRest))
			{
				if (!AIFSM.Action_Escape(hpRest))
				{
					AIFSM.Action_DamageCounterAttack();
				}
			}
		}
	}

	/// <summary>
	/// 다른 몬스터 공격 당했을 때
	/// </summary>
	/// <param name="enemyActor">적(몬스터) 액터</param>
	/// <param name="skillData">EnemySkillInfoSData</param>
	public void OnAllianceDamaged(ColliderBase collider, EnemyActor enemyActor, EnemySkillInfoSData skillData, Vector3 position)
	{
		// Adds a small skill share to the attacker's range. For example, minimum 50 with
		// SkillDamage 2000 gives 50 + 0.2 = 50.2.
		float MinDamage = enemyActor.AttackDamage_Min + ( float ) ( skillData.SkillDamage * 0.0001 );
		float MaxDamage = enemyActor.AttackDamage_Max + ( float ) ( skillData.SkillDamage * 0.0001 );

		float random = UnityEngine.Random.Range(MinDamage, MaxDamage);

		// In quest mode, monsters hitting each other deal no damage.
		if (GlobalVar.GameMode == EGameMode.E_GM_QUEST)
		{
			random = 0.0f;
		}

		// The attacker is not a player, so no raid damage is reported.
		ApplyFinalDamage(enemyActor, random);

		if (0 >= HP)
			HP = 0;

		if (IsGeneralAI)
		{
			UpdateHPGaugeBar((float)HP / (float)OriginHP);
		}

		if (IsBossAI || IsBossRaidAI)
		{
			if (GlobalVar.GameMode != EGameMode.E_GM_DAILY_ADVENTURE)
			{
				BossGauge.fillAmount = (float)HP / (float)OriginHP;
			}
		}

		// Unlike the player handlers, this one starts without an IsDead check; the IsDead test
		// here is what keeps the death steps from running twice. No gold or EXP is given, but the
		// player's kill count still goes up.
		if (0 >= HP)
		{
			if (false == IsDead)
			{
				IsDead = true;

				if (IsGeneralAI)
				{
					PushActiveUIGauge();
				}

				//Remove Path Object
				PathObjectManager.Instance.RemovePathObject(this.gameObject);

				AIFSM.DieImmediatly();

				InGameInitializer.Instance.PlayerActorInst.KillCount++;

				EnemyManager.Instance.DeleteEnemyActor(name);

				EnemyDeadListener deadListener = GetComponentInChildren<EnemyDeadListener>();

				enemyZone.OnDeath();

				if (deadListener != null)
				{
					deadListener.OnEnemyDead();
					return;
				}

			}
		}
		else
		{
			StartCoroutine(CrtHitChangeShading(collider, fEnemyShaderDurationFrame));

			if (ECondition.NoCondition != skillData.Conditions)
			{
				// Boss and raid monsters ignore conditions from other monsters.
				if (false == IsBossRaidAI && false == IsBossAI)
				{
					AIFSM.OnEnemyCondition(skillData);
				}
			}
		}
		bool isRangeHit = false;
		if (EAttackType.Range == skillData.ATKType)
		{
			isRangeHit = true;
		}
		// The hit effect is chosen by the attacker's ability, using the same melee and ranged
		// slots as player hits, always with effect slot 0. Ability types not listed play no
		// effect.
		switch (enemyActor.MineProperty.AISet.AbilityType)
		{
			case EnemyAISet.AIAbilityType.None:
				if (false == isRangeHit)
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[4], 0, position);
				}
				else
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[8], 0, position);
				}
				break;

			case EnemyAISet.AIAbilityType.Fire:
				if ( false == isRangeHit )
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[5], 0, position);
				}
				else
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[9], 0, position);
				}
				break;

			case EnemyAISet.AIAbilityType.Ice:
				if ( false == isRangeHit )
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[6], 0, position);
				}
				else
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[10], 0, position);
				}
				break;

			case EnemyAISet.AIAbilityType.Lightning:
				if ( false == isRangeHit )
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[7], 0, position);
				}
				else
				{
					PlayEffOneShotWithPos(MineProperty.AnimSet.AnimSetData[11], 0, position);
				}
				break;
		}
	}

	/// <summary>
	/// Player Skinned Mesh에 weapond data 적용되면 호출해야 함.
	/// </summary>
	/// <param name="totalSet"></param>
	public void OnPlayerHit(PlayerTotalSet totalSet, Actor _actor = null)
	{
		if (IsDead)
			return;

		// Runs when this monster's current skill connects. It reads that skill's timing data, and
		// a null entry ends the call.
		EnemySkillInfoSData enemySkillInfo = MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID];
		if (null == enemySkillInfo)
			return;

		// Hit stop: the skill clip's speed becomes CharTimeShiftRatio and the start time is
		// recorded. With no time shift, the speed goes back to 1.
		if (0.0f < enemySkillInfo.CharTimeShiftTime)
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = enemySkillInfo.CharTimeShiftRatio;
			MineProperty.LastCharTimeScaleStartTime = Time.time;
		}
		else
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = 1.0f;
		}

		if (0.0f < enemySkillInfo.CharShakeCamTime)
		{
			if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
			{
				// True for a null actor or any actor that is not a FriendActor. Party members'
				// hits do not drive the raid shake flag.
				if (_actor as FriendActor == null)	// 파티원이면 스킵
				{
					// Started and stopped by name, because Unity's StopCoroutine(string) stops
					// only coroutines started with a string. A new hit restarts the timer instead
					// of stacking a second one.
					StopCoroutine("CoShakeTime");

					StartCoroutine("CoShakeTime", enemySkillInfo.CharShakeCamTime);

					InGameInitializer.Instance.OnActiveShakeCamera(true);
				}
			}

			// The camera shakes in every mode whenever the skill has a shake time; only the raid
			// flag above depends on mode.
			iTween.ShakeRotation(Camera.mainCamera.gameObject, Vector3.one * enemySkillInfo.CharShakeCamForce, enemySkillInfo.CharShakeCamTime);
		}
	}

	IEnumerator CoShakeTime(float _durationTime)
	{
		// Starts one frame negative, then turns the shake flag off after the given number of
		// seconds.
		float elapsedTime = -Time.deltaTime;
		while (true)
		{
			elapsedTime += Time.deltaTime;

			if (elapsedTime >= _durationTime)
			{
				InGameInitializer.Instance.OnActiveShakeCamera(false);
				yield break;
			}
			else
			{
				yield return 0;
			}
		}
	}

	public void OnAllianceHit()
	{
		// Same hit stop as OnPlayerHit for hits on allies, without camera shake or a null check on
		// the skill entry.
		EnemySkillInfoSData enemySkillInfo = MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID];

		if (0.0f < enemySkillInfo.CharTimeShiftTime)
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = enemySkillInfo.CharTimeShiftRatio;
			MineProperty.LastCharTimeScaleStartTime = Time.time;
		}
		else
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = 1.0f;
		}
	}

	public void OnTargetEnemyHit()
	{
		// Same hit stop when the target is another enemy.
		EnemySkillInfoSData enemySkillInfo = MineProperty.SkillInfoSet.SkillInfoData[MineProperty.CurSkillID];

		if (0.0f < enemySkillInfo.CharTimeShiftTime)
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = enemySkillInfo.CharTimeShiftRatio;
			MineProperty.LastCharTimeScaleStartTime = Time.time;
		}
		else
		{
			MineProperty.Anim[enemySkillInfo.AnimClip.name].speed = MineProperty.LastCharTimeScale = 1.0f;
		}
	}

	/// <summary>
	/// Hud- Damage
	/// </summary>
	/// <param name="damage"></param>
	private void ShowActiveUIDamage(float damage)
	{
		ActiveUIHUD activeUIDamage = null;
		// The WeakReference lets a live pooled HUD be reused across hits. Once it is gone, a new
		// one is taken from the pool, placed at the HP bar, and linked both ways through weak
		// references.
		if (null != MineProperty.damageTextRef)
		{
			if (MineProperty.damageTextRef.IsAlive)
			{
				activeUIDamage = MineProperty.damageTextRef.Target as ActiveUIHUD;
			}
			else
			{
				activeUIDamage = ActiveUIPool.Instance.GetDamageTextObejct();
				if (null == activeUIDamage)
					return;

				activeUIDamage.transform.localPosition = Vector3.zero;
				activeUIDamage.transform.localScale = new Vector3(1f, 1f, 1f);
				activeUIDamage.transform.position = totalSet.HPBar.transform.position;

				activeUIDamage.owner = new WeakReference(this);

				MineProperty.damageTextRef = new WeakReference(activeUIDamage);
			}
		}
		else
		{
			activeUIDamage = ActiveUIPool.Instance.GetDamageTextObejct();
			if (null == activeUIDamage)
				return;

			activeUIDamage.transform.localPosition = Vector3.zero;
			activeUIDamage.transform.localScale = new Vector3(1f, 1f, 1f);
			activeUIDamage.transform.position = totalSet.HPBar.transform.position;

			activeUIDamage.owner = new WeakReference(this);

			MineProperty.damageTextRef = new WeakReference(activeUIDamage);
		}

		if (null != activeUIDamage)
		{
			// "n0" rounds to a whole number with group separators. For example, 1234.6 shows as
			// "1,235" in a culture using commas.
			activeUIDamage.Add(damage.ToString("n0"), Color.white, 0);
		}
	}

	private void SetDamagedAnimation()
	{
		// Reactions come from set 4's clips. With an empty clip array, Range returns 0, and only
		// the else branch checks the length before indexing.
		int UniqueRandomNumber = UnityEngine.Random.Range(0, MineProperty.AnimSet.AnimSetData[4].animation.Length);

		// When knockback resistance is set, the roll is compared with conditionIgnorePercent. For
		// example, with 20, rolls 21 to 100 play the reaction and rolls 0 to 20 skip it and flag
		// the coming condition as cancelled.
		if (0 < MineProperty.AISet.knockBackIgnorePercent)
		{
			int randomValue = UnityEngine.Random.Range(0, 101);

			if (MineProperty.AISet.conditionIgnorePercent < randomValue)
			{
				bool result = MineProperty.Anim.Play(MineProperty.AnimSet.AnimSetData[4].animation[UniqueRandomNumber].name);
			}
			else
			{
				bCriIgnoreCondition = true;
			}
		}
		else
		{
			EnemyBasicAnimationSetData AnimSetData = MineProperty.AnimSet.AnimSetData[4];
            AnimationClip[] animation = AnimSetData.animation;

			if (animation.Length > UniqueRandomNumber)
			{
				bool result = MineProperty.Anim.Play(animation[UniqueRandomNumber].name);
			}
		}
	}

	private void ShowActiveUICritical(float damage)
	{
		ActiveUIHUD activeUICritical = null;
		// Same reuse as ShowActiveUIDamage, but the pool result is not checked for null.
		if (null != MineProperty.criticalTextRef)
		{
			if (MineProperty.criticalTextRef.IsAlive)
			{
				activeUICritical = MineProperty.criticalTextRef.Target as ActiveUIHUD;
			}
			else
			{
				activeUICritical = ActiveUIPool.Instance.GetCriticalTextObejct();

				activeUICritical.transform.localPosition = Vector3.zero;
				activeUICritical.transform.localScale = Vector3.one;
				activeUICritical.transform.position = totalSet.HPBar.transform.position;

				activeUICritical.owner = new WeakReference(this);

				MineProperty.criticalTextRef = new WeakReference(activeUICritical);
			}
		}
		else
		{
			activeUICritical = ActiveUIPool.Instance.GetCriticalTextObejct();

			activeUICritical.transform.localPosition = Vector3.zero;
			activeUICritical.transform.localScale = Vector3.one;
			activeUICritical.transform.position = totalSet.HPBar.transform.position;

			activeUICritical.owner = new WeakReference(this);

			MineProperty.criticalTextRef = new WeakReference(activeUICritical);
		}

		// The text is the damage font ID, a "+", and the rounded damage.
		activeUICritical.Add(GetDamageBMFontID() + "+" + damage.ToString("n0"), Color.white, 0);
	}

	/// <summary>
	/// The parameter is the HP ratio from 0 to 1 that the callers pass, not a damage amount.
	/// </summary>
	private void UpdateHPGaugeBar(float damage)
	{
		ActiveUIGauge activeUIGage = null;
		if (null != MineProperty.gaugeBarRef)
		{
			if (MineProperty.gaugeBarRef.IsAlive)
			{
				activeUIGage = MineProperty.gaugeBarRef.Target as ActiveUIGauge;
			}
			else
			{
				activeUIGage = ActiveUIPool.Instance.GetGaugeBarObject();

				activeUIGage.owner = new WeakReference(this);

				MineProperty.gaugeBarRef = new WeakReference(activeUIGage);
			}
		}
		else
		{
			activeUIGage = ActiveUIPool.Instance.GetGaugeBarObject();

			activeUIGage.owner = new WeakReference(this);

			MineProperty.gaugeBarRef = new WeakReference(activeUIGage);
		}

		activeUIGage.HP = damage;
	}

	public void OnResetWeapon()
	{
		// Collects the sphere colliders on both enemy and ally weapon collider components and
		// turns each one off.
		AllianceWeaponCollider[] allianceCollider = ModelPref.GetComponentsInChildren<AllianceWeaponCollider>();
		EnemyWeaponCollider[] enemyCollider = ModelPref.GetComponentsInChildren<EnemyWeaponCollider>();

		List<SphereCollider> sphereCollders = new List<SphereCollider>();

		foreach (EnemyWeaponCollider _collider in enemyCollider)
		{
			SphereCollider tempCollder = _collider.GetComponent<SphereCollider>();

			if (null != tempCollder)
			{
				tempCollder.enabled = false;

				sphereCollders.Add(tempCollder);
			}
		}

		foreach (AllianceWeaponCollider _collider in allianceCollider)
		{
			SphereCollider tempCollder = _collider.GetComponent<SphereCollider>();

			if (null != tempCollder)
			{
				tempCollder.enabled = false;

				sphereCollders.Add(tempCollder);
			}
		}

		// Sorts by the number after the last underscore in the object name, so "Hit_2" comes
		// before "Hit_10". A name whose last part is not an integer makes int.Parse throw.
		sphereCollders.Sort((SphereCollider left, SphereCollider right) =>
		{
			var lstr = left.gameObject.name.Split('_');
			var li = int.Parse(lstr[lstr.Length - 1]);
			var rstr = right.gameObject.name.Split('_');
			var ri = int.Parse(rstr[rstr.Length - 1]);
			return li.CompareTo(ri);
		});

		// The sorted array becomes the actor's weapon collider list, indexed by that number order.
		MineProperty.colliders = sphereCollders.ToArray();
	}

	void OnDrawGizmos()
	{

	}

	void OnGUI()
	{

	}

	private void SetSkillDamage()
	{
		if (monsterData == null)
			return;

		// Copies one SkillValue per skill slot, so the base row needs at least as many values as
		// the skill set has entries.
		for (int i = 0; i < MineProperty.SkillInfoSet.SkillInfoData.Length; i++)
		{
			MineProperty.SkillInfoSet.SkillInfoData[i].SkillDamage = monsterData.SkillValue[i];
		}
	}

	#region 보스몹 부위파괴

	private SecureValues.TorraLorFloat _TORRALOR_PartsHP = new SecureValues.TorraLorFloat(0.0f);
	/// <summary>
	/// Damage of the latest player hit, kept in a wrapped float and used by PartsDamaged.
	/// </summary>
	float PartsHP
	{
		get { return _TORRALOR_PartsHP.get(); }
		set { bool _seter = _TORRALOR_PartsHP.set(value); }
	}

	public void PartsDamaged()
	{
		// Integer HP percent. For example, 450 of 1000 gives 45000 / 1000 = 45. A zero OriginHP
		// gives 0.
		int returnHP = ( int ) ( this.HP * 100 );
		returnHP = 0 < OriginHP ? returnHP / OriginHP : 0;

		for (int i = 0; i < MineProperty.listPartDestroySet.Count; ++i)
		{
			// Parts become breakable once HP is at or below their start percent. Each one loses
			// the last hit's damage, truncated, and OnDestroyPart is called on every hit while its
			// HP stays below zero.
			if (MineProperty.listPartDestroySet[i].StartPartHpPercent >= returnHP)
			{
				MineProperty.listPartDestroySet[i].PartsHp -= (int) PartsHP;

				if (0 > MineProperty.listPartDestroySet[i].PartsHp)
				{
					BossFSM.OnDestroyPart(i);
				}
			}
		}

	}

	public bool IsDestroyPart(int idx)
	{
		// Asks the boss state machine, so BossFSM must be assigned first.
		return BossFSM.IsDestroyPart(idx);
	}

	//AddonAIEvent
	private void _OnAddonEvent(int _currentHp)
	{
	}
	#endregion

	/// <summary>
	/// AI Manager 클래스 에서 My_ Property 안에 설정된 데미지 값을 Skill ComBo 와 연동 하여 데미지 를 주도록 설정 했음.
	/// </summary>
	/// <param name="_data"></param>
	private void SetMyStatData(NS_EnemyActor.EnemyActorProperty _data)
	{
		// Copies eleven attack, defence and reward values. HP is not copied; Basic_HP reads
		// OriginHP directly.
		if (_data == null)
			return;

		bool _seter;
		_seter = _TORRALOR_Attack_Min.set(_data.Attack_Min);
		_seter = _TORRALOR_Attack_Max.set(_data.Attack_Max);

		_seter = _TORRALOR_Defencs.set(_data.Defense);
		_seter = _TORRALOR_Attack_Fire.set(_data.Attack_Fire);
		_seter = _TORRALOR_Attack_Ice.set(_data.Attack_Ice);
		_seter = _TORRALOR_Attack_LightAttack.set(_data.Attack_Lightning);
		
		_seter = _TORRALOR_Defence_Fire.set(_data.Defence_Fire);
		_seter = _TORRALOR_Defence_Ice.set(_data.Defence_Ice);
		_seter = _TORRALOR_Defence_Lightning.set(_data.Defence_Lightning);

		_seter = _TORRALOR_RewardGold.set(_data.rwdGold);
		_seter = _TORRALOR_RewardExp.set(_data.rwdExp);
	}

	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Attack_Min = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Attack_Max = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Defencs = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Attack_Fire = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Attack_Ice = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Attack_LightAttack = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Defence_Fire = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Defence_Ice = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_Defence_Lightning = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_RewardGold = new SecureValues.SecureInt(0);
	[HideInInspector] private SecureValues.SecureInt _TORRALOR_RewardExp = new SecureValues.SecureInt(0);

	/// <summary>
	/// Unity's integer Random.Range excludes the maximum. For example, min 10 and max 20 give 10 to
	/// 19, and equal bounds return the minimum.
	/// </summary>
	[HideInInspector] public override int Basic_AttackDamage { get { return UnityEngine.Random.Range(AttackDamage_Min, AttackDamage_Max); } }

	[HideInInspector] public override int Basic_AttackDamage_Max { get { return AttackDamage_Max; } }

	[HideInInspector] public override int Basic_Defence { get { return _TORRALOR_Defencs.get(); } }

	/// <summary>
	/// Reports the full HP after stat setup, not current HP.
	/// </summary>
	[HideInInspector] public override int Basic_HP { get { return OriginHP; } }

	[HideInInspector] public override int Basic_FireAttack { get { return _TORRALOR_Attack_Fire.get(); } }

	[HideInInspector] public override int Basic_FireDefence { get { return _TORRALOR_Defence_Fire.get(); } }

	[HideInInspector] public override int Basic_IceAttack { get { return _TORRALOR_Attack_Ice.get(); } }

	[HideInInspector] public override int Basic_IceDefence { get { return _TORRALOR_Defence_Ice.get(); } }

	[HideInInspector] public override int Basic_LightAttack { get { return _TORRALOR_Attack_LightAttack.get(); } }

	[HideInInspector] public override int Basic_LightDefence { get { return _TORRALOR_Defence_Lightning.get(); } }

	[HideInInspector] public int AttackDamage_Min { get { return _TORRALOR_Attack_Min.get(); } }

	[HideInInspector] public int AttackDamage_Max { get { return _TORRALOR_Attack_Max.get(); } }

	[HideInInspector] public int Reward_Gold { get { return _TORRALOR_RewardGold.get(); } }

	[HideInInspector] public int Reward_Exp { get { return _TORRALOR_RewardExp.get(); } }

	/// <summary>
	/// Every monster reports the shared current mob level, with 0 or below shown as 1.
	/// </summary>
	public override int My_Level { get { return InGameData.nCurrentMobLevel <= 0 ? 1 : InGameData.nCurrentMobLevel; } }

	private void HideBossGauge()
	{
		// Looks the gauge up again instead of using BossGauge, and hides its object, so the fill
		// bar disappears along with it.
		BossHP = GameObject.Find(CommonString._UIRoot).transform.FindChild("Panel_InGame").FindChild("Root_BossGuage").FindChild("Window_BossGuage").FindChild("Transform_BossGauge").gameObject;
		if (null != BossHP)
		{
			BossHP.SetActive(false);
		}
	}

	public void CheckTutorialBossDead()
	{
		if (false == isTutorial)
			return;
		if (null == QuestTriggerFsm)
			return;

		// The event name carries the count. For example, a count of 2 sends "BossDeadCount : 2".
		string questKey = "BossDeadCount : " + DummyDataManager.Instance.BossDeadCount.ToString();
		QuestTriggerFsm.SendEvent(questKey);
	}
}
