using System;
using System.Collections.Generic;
using UnityEngine;

namespace NS_PlayerActor
{
	/// <summary>
	/// What one player (the user, a friend or a PvP enemy) carries while in play: the prefab sets
	/// of the weapon in hand, the animation clips taken from them, the weapon mounts, trails and
	/// colliders, the running combo, dash and skill with their timers, the passive skill and the
	/// HUD items it shows.
	/// </summary>
	public class PlayerActorProperty : ActorProperty
	{
		// Effect slots timed by the state machine while running, swinging and turning.
		public enum RunEffectType
		{
			Step = 0,
			MAX_ = 1,
		}

		public enum AttackEffectType
		{
			SwingHelper = 0,
			MAX_ = 1,
		}

		public enum RotationEffectType
		{
			Attack = 0,
			MAX_ = 1,
		}

		// curComboID when no combo runs.
		public enum eComboID
		{
			NONE = -1,
		}

		public string name;

		// components
		public Animation anim;
		public AudioSource AudSource;
		public MovementFree movement;
		public PlayerMoveController moveCtrl;
		public PlayerAISet AISet;

		// prefab sets of the weapon in hand
		public PlayerTotalSet totalSet;
		public PlayerBasicAnimationSet animSet;
		public PlayerComboInfo comboInfo;
		public PlayerComboEffectSet comboEffectSet;
		public PlayerDashInfoData DashInfoData;
		public WeaponPropInfo weaponPropInfo;
		public WeaponPropEffect weaponPropEffect;
		public PlayerSkillInfo skill1Info;
		public PlayerSkillInfo skill2Info;
		public PlayerSkillInfo skill3Info;
		public PlayerSkillInfo skill4Info;
		public SkillEffectInfo skill1EffectInfo;
		public SkillEffectInfo skill2EffectInfo;
		public SkillEffectInfo skill3EffectInfo;
		public SkillEffectInfo skill4EffectInfo;
		public PlayerSkillInfo skillRollInfo;
		public SkillEffectInfo skillRollEffectInfo;
		public PlayerSkillInfo PassiveInfo;
		public SkillEffectInfo PassiveEffectInfo;
		public SkillControlMapper skillControl;
		public List<SkillControlData.SkillControllType> skillControlSeq = new List<SkillControlData.SkillControllType>();
		public Node_BaseData Node = new Node_BaseData();

		// basic animation clips (slots of PlayerBasicAnimationSetData.Type)
		public AnimationClip animIdle;
		public AnimationClip animAttackIdle;
		public AnimationClip animWalk;
		public AnimationClip animRun;
		public AnimationClip animRunLeft;
		public AnimationClip animRunRight;
		public AnimationClip animSwingHelper;
		public AnimationClip animVictory;
		public AnimationClip animVictoryIdle;
		public AnimationClip animDefeat;
		public AnimationClip animDefeatIdle;
		public AnimationClip animDefeatStandUp;
		public AnimationClip animDefeatDeath;
		public AnimationClip animBattleStart;
		public AnimationClip animBattleIdle;
		public AnimationClip animCharacterSelect;
		public AnimationClip animCharacterSpawn;
		public AnimationClip[] animDamage;
		public AnimationClip[] animDamageFire;
		public AnimationClip[] animDamageIce;
		public AnimationClip[] animDamageLightning;
		public AnimationClip[] animExplosion;
		public AnimationClip[] animExplosionFire;
		public AnimationClip[] animExplosionIce;
		public AnimationClip[] animExplosionLightning;
		public AnimationClip[] animKnockBack;
		public AnimationClip[] animKnockDown;
		public AnimationClip[] animStandUp;
		public AnimationClip animDeath;
		public AnimationClip animRevive;
		public AnimationClip animConditionStun;
		public AnimationClip animConditionFear;
		public AnimationClip animStartMotion;

		// effects fired while running and turning
		public GameObject e_runEffect1;
		public float runEffect1Time;
		public GameObject e_rotationEffect;

		// weapons
		public Transform weaponLeft;
		public Transform weaponRight;
		public Animation animWeaponL;
		public Animation animWeaponR;
		public MeleeWeaponTrail weaponTrailEffectLeft;
		public MeleeWeaponTrail2 weaponTrailEffectLeft2;
		public MeleeWeaponTrail3 weaponTrailEffectLeft3;
		public MeleeWeaponTrail weaponTrailEffectRight;
		public MeleeWeaponTrail2 weaponTrailEffectRight2;
		public MeleeWeaponTrail3 weaponTrailEffectRight3;

		// colliders
		public SphereCollider[] colliderL;
		public SphereCollider[] colliderR;
		public SphereCollider[] colliderAddL;
		public SphereCollider[] colliderAddR;
		public SphereCollider[] colliderHolding;
		public SphereCollider colliderPassive;

		// running combo, dash and skill
		public int curComboID = (int)eComboID.NONE;
		public int curDashID = -1;
		public int CurSkillID = -1;
		public int curSkillNumber;
		public int curPassiveSkillID = -1;
		public PlayerSkillInfoSData curSkillInfoData;
		public bool IsUseSkill;
		public bool arriveEnemy;
		public Vector3 RevisionPosition;

		// timers
		public float ComboStartTime;
		public float SkillStartTime;
		public float dashStartTime;
		public float elapsedComboTime;
		public float elapsedSkillTime;
		public float elapsedDashTime;
		public float LastCharTimeScale = 1.0f;
		public float LastCharTimeScaleStartTime;

		// ranges of the automatic play
		public float enemySearchRange;
		public float AttackRangeMax;

		// passive skill and stats
		public SkillData_TorraLor passiveSkilldata;
		public HealDotCalcData healDotInfo;
		public bool Berserk;
		public CombatPowerFullData_TorraLor _combatPowerFullData;

		/// <summary>
		/// Skill data of set _setIndex of a skill: IDs 0 to 3 are the four skill slots, any other
		/// ID (the rolling skill index, or -1 for the evasive skill) is the roll. Null when the
		/// slot has no skill info.
		/// </summary>
		public PlayerSkillInfoSData getCurrentSkillInfo(int _skillID, int _setIndex)
		{
			PlayerSkillInfo info;
			switch (_skillID)
			{
			case 0: info = skill1Info; break;
			case 1: info = skill2Info; break;
			case 2: info = skill3Info; break;
			case 3: info = skill4Info; break;
			default: info = skillRollInfo; break;
			}

			if (null == info)
				return null;

			return info.SkillInfoData[_setIndex];
		}

		/// <summary>
		/// Skill data of set _setIndex of the running skill (CurSkillID).
		/// </summary>
		public PlayerSkillInfoSData getCurrentSkillInfo(int _setIndex)
		{
			return getCurrentSkillInfo(CurSkillID, _setIndex);
		}
	}
}
