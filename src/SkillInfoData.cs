/*
 * Plain data for one skill: its identifiers, animation clip, and type, attribute, condition,
 * attack and depth enums. It also holds frame timings for condition force, hit windows, time
 * shifts, camera and character shake, forward steps and zoom, along with crowd-control values,
 * collision numbers and a range. Its only behaviour is the three CreateEffectPool overloads. These
 * register each projectile prefab under its own name with an EffectPool_PerPlayer, keyed by root
 * weapon type, a string prefix, or nothing.
 */
using UnityEngine;

public class SkillInfoData
{
	public ProjectileDataSet[] ProjectileSets;

	public string Name = string.Empty;
	[HideInInspector]	
	public int Number; //엑셀 기입용 넘버	
	[HideInInspector]	
	public int DBID;	
	public int ID;
	public AnimationClip  AnimClip;
	
	public bool PlayerRisk;
	public bool ConditionForceExist;

	public ESkillType  Type;
	public EAttribute  Attributes;
	public ECondition  Conditions;
	public EAttackType ATKType;
	public ESkillDepth SkillDepth;
	
	//! 판정기 연출 : 연결 컨디션
	public Vector3 ConditionForce;
	public float ConditionBeginFrame;
	public float ConditionFreeFrame;
	public float ConditionEndFrame;
	
	public float HitFrameLeftBegin;
	public float HitFrameLeftEnd;
	public float HitFrameRightBegin;
	public float HitFrameRightEnd;
	
	//판정연출 : 타임쉬프트
	public float TimeShiftTime;
	public float CharTimeShiftTime;
	public float FrameTimeShiftTime;
	public float FrameTimeShiftBegin;
	/// <summary>
	/// Each ratio defaults to 1.0 rather than 0, while the time and frame fields above default to
	/// 0.
	/// </summary>
	public float TimeShiftRatio = 1.0f;
	public float CharTimeShiftRatio = 1.0f;
	public float FrameTimeShiftRatio = 1.0f;
	
	//판정연출 : 카메라 스테밍
	public float ShakeCamTime;
	public float ShakeCamForce;
	public float ShakeCamFrameBegin;
	//판정연출 : 캐릭터 스테밍
	public float CharShakeCamTime;
	public float CharShakeCamForce;
	
	//전진 이동관련 속성
	public Vector3 StepForce;
	public float   StepBeginFrame;
	public float   StepFreeFrame;
	public float   StepEndFrame;
	
	//판정연출 줌
	public bool CheckZoom = false;
	public Transform ZoomTarget;
	public float ZoomBeginFrame;
	public float ZoomEndFrame;
	public float ZoomDurationFrame;
	public float ZoomReturnFrame;
	/// <summary>
	/// ZoomRatio also defaults to 1.0 instead of 0.
	/// </summary>
	public float ZoomRatio= 1.0f;
	//CC 연출
	public int CCProbability;
	public int CCDuration;
	public int CCDamage_of_Time;
	public GameObject CCIcon;
	public GameObject CCEffect;
	
	//충돌 영역 목록
	public float AnimSampleRate = 30.0f;
	/// <summary>
	/// These are integer collision numbers for the left and right hit windows, with separate
	/// additional and holding lists.
	/// </summary>
	public int[]   HitLeftCollNumber;
	public int[]   HitRightCollNumber;
	public int[]   HitLeftAddCollNumber;
	public int[]   HitRightAddCollNumber;
	public int[]   HoldingCollNumber;

	public float SkillRate; 
	public float SkillRangeMin;
	public float SkillRangeMax;
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, eRootWeaponType _rootWType)
	{
		if( _effectPool_player == null)
			return;
		
		// ProjectileSets must be non-null. Entries that are null, or that have no Projectile, are
		// skipped. Each prefab is pooled under its own name with no suffix, so two sets sharing a
		// prefab share a name.
		for(int i=0; i<ProjectileSets.Length; i++)
		{
			if( ProjectileSets[i] == null || ProjectileSets[i].Projectile == null)
				continue;

			_effectPool_player.CreateEffectPool(ProjectileSets[i].Projectile.name, _rootWType, ProjectileSets[i].Projectile);
		}
	}
	
	/// <summary>
	/// Unlike the SkillEffectData version, this overload does not return early on a null prefix but
	/// passes it to the pool.
	/// </summary>
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player, string _prefix)
	{
		if( _effectPool_player == null)
			return;
		
		for(int i=0; i<ProjectileSets.Length; i++)
		{
			if( ProjectileSets[i] == null || ProjectileSets[i].Projectile == null)
				continue;

			_effectPool_player.CreateEffectPool(ProjectileSets[i].Projectile.name, _prefix, ProjectileSets[i].Projectile);
		}
	}
	
	public void CreateEffectPool(EffectPool_PerPlayer _effectPool_player)
	{
		if( _effectPool_player == null)
			return;
		
		// Applies the same skip rule, and the pool call carries no extra key.
		for(int i=0; i<ProjectileSets.Length; i++)
		{
			if( ProjectileSets[i] == null || ProjectileSets[i].Projectile == null)
				continue;

			_effectPool_player.CreateEffectPool(ProjectileSets[i].Projectile.name, ProjectileSets[i].Projectile);
		}
	}
}
