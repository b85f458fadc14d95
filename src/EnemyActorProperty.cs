using UnityEngine;
using System;
using System.Collections.Generic;

namespace NS_EnemyActor
{
	/// <summary>
	/// What one enemy carries while in play: its prefab sets, the running skill and its timers,
	/// the stats set from the tables, and the HUD items it shows.
	/// </summary>
	public class EnemyActorProperty : ActorProperty
	{
		public Animation Anim;
		public AudioSource AudSource;

		public EnemyBasicAnimationSet AnimSet;
		public EnemyAISet AISet;
		public EnemyAIProbSet AIProbSet;
		public EnemySkillInfo SkillInfoSet;
		public EnemySkillEffectSet SkillEffectSet;

		public EnemyTotalSet.ElementKind EnemyElementState;
		public EnemyEffectSet EffectSet = new EnemyEffectSet();

		// Player-style weapon skills (EnemyActor.EnemyMoreSkillSet): the player set and the
		// rolling and four weapon skills loaded for it.
		public PlayerTotalSet totalSet;
		public PlayerSkillInfo skillRollInfo;
		public SkillEffectInfo skillRollEffectInfo;
		public PlayerSkillInfo skill1Info;
		public SkillEffectInfo skill1EffectInfo;
		public PlayerSkillInfo skill2Info;
		public SkillEffectInfo skill2EffectInfo;
		public PlayerSkillInfo skill3Info;
		public SkillEffectInfo skill3EffectInfo;
		public PlayerSkillInfo skill4Info;
		public SkillEffectInfo skill4EffectInfo;

		// running skill
		public int CurSkillID;
		public float SkillStartTime;
		public float ElapsedSkillTime;
		public float HitSkillStartTime;
		public float LastCharTimeScale = 1.0f;
		public float LastCharTimeScaleStartTime;
		public float LastFrameTimeScaleStartTime;
		public float LastCamShakeStartTime;

		public SphereCollider[] colliders;

		// stats
		public float Mass;
		public int Defense;
		public int Attack_Min;
		public int Attack_Max;
		public int Attack_Fire;
		public int Attack_Ice;
		public int Attack_Lightning;
		public int Defence_Fire;
		public int Defence_Ice;
		public int Defence_Lightning;
		public int rwdGold;
		public int rwdExp;
		public int DamageCountValue;

		public GameObject DropItem;
		public List<PartsDestroyData> listPartDestroySet = new List<PartsDestroyData>();

		// HP gauge taken from the ActiveUI pool (the damage and critical texts are ActorProperty's)
		public WeakReference gaugeBarRef;
	}
}
