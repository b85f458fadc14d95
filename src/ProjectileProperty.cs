/*
 * Per-projectile component holding its type, firing state, owner and target, frame counters, hit
 * colliders and a hit-check timeline. Touching ground can cut its life short, and Reset returns it
 * to an unfired, ownerless state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileProperty : MonoBehaviour
{
	public enum ProjectileType
	{
		TYPE_BASE = 0,
		TYPE_PENETRATE = 1,
		TYPE_GUIDED = 2,
	}
	
	public ProjectileType Type;
	[HideInInspector]public bool IsFire = false;
	[HideInInspector]public float fDelayCreateTime = 0;
	[HideInInspector]public float fDelayFireTime = 0;
	[HideInInspector]public int ID;
	[HideInInspector]public int RunningFrame;
	[HideInInspector]public int HitFrame;
	[HideInInspector]public Actor Owner;
	[HideInInspector]public Actor Target;
	[HideInInspector]public Vector3 PrevPosition;
	
	public float Force;
	
	// 지형과 충돌 후 사라지는 총알을 만들기 위해
	public bool DestroyOnGroundCollision { get; set; }
	
	public float RemoveFrame;
	
	[HideInInspector]public SkillInfoData skillData;
	
	[HideInInspector]public SphereCollider[] ProjectileColliders;
	
	// <BeginFrame, Length> - 타격 체크용 프레임 정보
    [HideInInspector]public Dictionary<int, int> TimeLine = new Dictionary<int, int>();

	// 타격 중 체크 플래그
	[HideInInspector]public bool bHit;

	[HideInInspector]public int nHitCount;

	void OnTriggerEnter (Collider other)
	{
		// Ground contact only matters when DestroyOnGroundCollision is set; it then zeroes
		// RemoveFrame rather than destroying the object here.
		if(other.gameObject.tag == GlobalVariables.s_Tag_Ground)
		{
			if(DestroyOnGroundCollision)
			{
				RemoveFrame = 0;
			}
		}
	}
	
	// 투사체 초기화
	public void Reset()
	{		
		// Clears firing, ownership, skill data, the timeline and hit counters. Type, Force, the
		// delays, ID, PrevPosition, RemoveFrame and DestroyOnGroundCollision keep their values.
		IsFire = false;
		Owner = null;
		Target = null;
		skillData = null;
		TimeLine.Clear();
		RunningFrame = 0;
		HitFrame = 0;
		bHit = false;
		nHitCount = 0;
		
		if(ProjectileColliders != null)
		{
			for(int i = 0; i < ProjectileColliders.Length; i++)
			{
				ProjectileColliders[i].enabled = false;                                                  
			}
			// The colliders are disabled before the reference is dropped, so a new array has to be
			// assigned after each reset.
			ProjectileColliders = null;
		}
	}
}
