/*
 * Handles hits on an enemy's body collider. On enter it filters the other collider by type, builds
 * a contact offset, and passes it to a per-type handler that damages the owning EnemyActor. The
 * owner is found in the parent hierarchy on the first accepted hit and cached. Handlers skip
 * repeat hits by comparing start times and skill or combo IDs kept on both the player and the
 * owner, so one swing or skill lands once per enemy. Projectile hits are handled before the owner
 * null and dead checks, so the projectile's hit state updates even when no damage follows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBodyCollider : ColliderBase
{
	public SkinnedMeshRenderer[]	parts;
	
	/// <summary>
	/// Set on the first accepted hit by FindEnemyActor; while it is null, every non-projectile hit
	/// returns without effect.
	/// </summary>
	private EnemyActor				owner = null;
	
	/// <summary>
	/// For optimized actor projectile searching
	/// </summary>
	private List<GameObject>		Projectiles = new List<GameObject>();
	/// <summary>
	/// Last penetrating projectile that touched this collider; CoRemoveProjectiles reads it to drop
	/// that object from Projectiles.
	/// </summary>
	private GameObject				_otherGameObject = null;

	protected override void OnColliderEnter(ColliderBase other)//콜라이더가 타겟에 닿았을때 처리
	{
		// 발사체에 관계된 타입의 경우를 제외하고 owner가 유효하지 않은 경우는 처리하지 않는다.
		bool	bOwnerValid = ((other.TypeID == COLLIDERTYPE.COLL_PLAYERWEAPON) ||
							   (other.TypeID == COLLIDERTYPE.COLL_PLAYERMASIC) ||
							   (other.TypeID == COLLIDERTYPE.COLL_ALLIANCEWEAPON) ||
							   (other.TypeID == COLLIDERTYPE.COLL_ALLIANCEMASIC) ||
							   (other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON) ||
							   (other.TypeID == COLLIDERTYPE.COLL_HOLDING) ||
							   (other.TypeID == COLLIDERTYPE.COLL_DASH) ||
							   (other.TypeID == COLLIDERTYPE.COLL_PUSH));
		
		// Colliders of any other type end processing here.
		if(false == bOwnerValid) { 
			return; }

		// Hits are ignored while Model has no parent transform.
		if(Model.transform.parent == null) { 
			return; }
		
		if(null == owner) { 
			owner = FindEnemyActor(transform); }
		
		// Contact offset: the unit direction from this collider toward the other, later scaled by
		// the other's radius. For example, the other 2 units away on x with a sphere radius of 0.5
		// gives (0.5, 0, 0). Handlers add it to a position to place the hit point.
		Vector3	pos = ((other.transform.position - this.transform.position));
		pos.Normalize();
		
		SphereCollider	sphereCollider = null;
		CapsuleCollider	capsuleCollider = null;
		BoxCollider		boxCollider = null;
		
		// A box uses extents.x as its radius; any other collider shape leaves the radius at 0, so
		// the offset collapses to zero.
		float		radius = 0.0f;
		
		if(null != (sphereCollider = other.GetComponent<SphereCollider>()))
		{
			radius = sphereCollider.radius;
		}
		else
		{
			if(null != (capsuleCollider = other.GetComponent<CapsuleCollider>()))
			{
				radius = capsuleCollider.radius;
			}
			else
			{
				if(null != (boxCollider = other.GetComponent<BoxCollider>()))
				{
					radius = boxCollider.extents.x;
				}
			}
		}
		
		pos *= radius;

		// Projectiles go first because their handler must mark and release the projectile even
		// when the owner is missing or dead.
		if(other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON)
		{
			this.OnTriggerEnterProjectile(other, pos);
		}
		else if(owner == null)
		{
			return;
		}
		else if(owner.IsDead == true)
		{
			return;
		}
		else
		{
			switch(other.TypeID)
			{
			case COLLIDERTYPE.COLL_PLAYERWEAPON:
				OnTriggerEnterPlayer(other, pos);
				break;
			case COLLIDERTYPE.COLL_PLAYERMASIC:
				OnTriggerEnterPlayer(other, pos);
				break;
			case COLLIDERTYPE.COLL_ALLIANCEWEAPON:
			case COLLIDERTYPE.COLL_ALLIANCEMASIC:
				OnTriggerEnterAlliance(other, pos);
				break;
			case COLLIDERTYPE.COLL_HOLDING:
				OnTriggerEnterHolding(other, pos);
				break;
			case COLLIDERTYPE.COLL_DASH:
				OnTriggerEnterDash(other, pos);
				break;
			case COLLIDERTYPE.COLL_PUSH:
				OnTriggerEnterPush(other, pos);
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Finds the PlayerActor under the attacker's root and applies three hit modes in order:
	/// passive, combo, skill. The combo and skill blocks can both run in one call, and they share
	/// owner.LastPlayerSkillTime.
	/// </summary>
	private void OnTriggerEnterPlayer(ColliderBase other, Vector3 _pos)//적몸통콜라이더의 충돌 처리
	{
		PlayerActor		target = other.transform.root.GetComponentInChildren<PlayerActor>();
		
		if(null == target) { 
			return; }

		// With no skill and no combo running, only the passive skill can damage, and the method
		// returns whether or not a passive is set.
		if(0.0f == target.SkillStartTime) {//쓰여진 스킬이 없을때
			if(0.0f == target.ComboStartTime) {	//콤보가 없을때
				if(-1 != target.CurPassiveSkillID) {
					PlayerSkillInfoSData	skillData = target.CurPassiveSkillInfoData;
					owner.OnDamagedSkill(this, target, skillData, _pos + other.transform.position, 1.0f);
					
					if(this.TypeAddition == COLLADDITION.PARTS) { 
						owner.PartsDamaged(); }
				}
				return;
			}
		}

		if(0.0f != target.ComboStartTime) 
		{//쓰여진 콤보에 대한 히트 방식
			// A combo hits unless the player's HitComboStartTime equals both the current combo
			// start and the owner's LastPlayerSkillTime. For example, a combo start of 5.0 with
			// both stored values at 5.0 skips the block.
			if((target.ComboStartTime != target.HitComboStartTime) ||
			   (owner.LastPlayerSkillTime != target.HitComboStartTime)) 
			{
				if(this.TypeAddition == COLLADDITION.PARTS) { 
					owner.PartsDamaged(); }
				
				if(-1 != target.CurComboID) 
				{
					// The same combo ID as the last damage returns from the whole method, so the
					// skill block below is skipped too.
					if(owner.curPlayerComboID == target.CurComboID) {
						return; }
					
					owner.curPlayerComboID = target.CurComboID;
					owner.OnDamagedCombo(this, target, target.ComboInfo.PlayerComboInfoDatas[target.CurComboID], _pos + transform.position);
					target.OnEnemyHit();
				}
				
				// Recorded even when CurComboID is -1, which blocks further combo passes for this
				// start time.
				owner.LastPlayerSkillTime = target.ComboStartTime;
			}
		}
		
		if(0.0f != target.SkillStartTime) {//쓰여진 스킬에 대한 히트 방식
			if((target.SkillStartTime != target.HitSkillStartTime) ||
			   (owner.LastPlayerSkillTime != target.HitSkillStartTime)) {
				
				if(this.TypeAddition == COLLADDITION.PARTS) { 
					owner.PartsDamaged(); }
				
				if(-1 != target.MineProperty.CurSkillID) {
					if(owner.curPlayerSkillID == target.MineProperty.CurSkillID) {
						// The same skill at the same step number as the last hit returns; a new
						// step of the same skill still lands.
						if(owner.curPlayerNextSkillID == target.MineProperty.curSkillNumber) { 
							return; }
					}
					
					// The rolling skill deals no damage here, and this return happens before
					// LastPlayerSkillTime is updated.
					if(target.MineProperty.CurSkillID == GlobalVar.RollingSkillIndex) { 
						return;	}
					
					PlayerSkillInfoSData	skillData = target.MineProperty.getCurrentSkillInfo(target.MineProperty.CurSkillID, target.MineProperty.curSkillNumber);
					owner.curPlayerSkillID = target.MineProperty.CurSkillID;
					owner.curPlayerNextSkillID = target.MineProperty.curSkillNumber;
					owner.OnDamagedSkill(this, target, skillData, _pos + transform.position, 1.0f);
					target.OnEnemyHitSkill();
				}
				
				owner.LastPlayerSkillTime = target.SkillStartTime;
			}
		}
	}

	/// <summary>
	/// Resolves ProjectileProperty on the projectile's parent, updates its hit bookkeeping,
	/// schedules its removal, then damages the owner with the shooting player's current skill.
	/// </summary>
	private void OnTriggerEnterProjectile(ColliderBase other, Vector3 _pos)//발사체 처리
	{
		Vector3 vProjPosition	= other.transform.position;
		ProjectileProperty		Target = other.transform.parent.gameObject.GetComponent<ProjectileProperty>();
		PlayerActor				InGameOwner = null;
		
		if(null == Target) { 
			return; }
		if(null == Target.Owner) { 
			return; }
		// Exact type match: an owner whose type is derived from PlayerActor leaves InGameOwner
		// null, so the hit deals no damage.
		if(Target.Owner.GetType() == typeof(PlayerActor)) {
			InGameOwner = (PlayerActor)Target.Owner; }

		bool	bPenetrate = false;
		float bPower = 1.0f;
		// A non-penetrating projectile is marked hit once. A penetrating one counts passes;
		// outside boss raid the count resets to 1, keeping full power. In boss raid the power is
		// 1.0, then 0.5, then 0.25.
		if(Target.Type != ProjectileProperty.ProjectileType.TYPE_PENETRATE) {
			this.Projectiles.Remove(other.gameObject);
			Target.bHit = true;
		} else {
			bPenetrate = true;
			Target.nHitCount++;
			if(GlobalVar.GameMode != EGameMode.E_GM_BOSSRAID) {
				Target.nHitCount = 1;
			}
			bPower = Mathf.Pow(0.5f, Target.nHitCount-1);
			
			this._otherGameObject = other.gameObject;
		}
		
		if(null != this.owner) {
			// RemoveFrame is turned into seconds at 30 per second; for example, 15 frames gives a
			// delay of 0.5 seconds.
			InGame.Instance.ReservationsRemoveTarget(other, this, this.owner.gameObject, Target.RemoveFrame / 30.0f); }
		
		if((null == InGameOwner) ||  (this.owner == null) || (owner.IsDead == true)) 
		{
			return;
		}
		
		bool	bValidHit = false;
		
		if(bPenetrate) {
			// Penetrating projectiles are keyed by their root object's name, and contacts with the
			// same name within 0.3 seconds are ignored.
			float	hitTime = this.owner.GetHitTime_OfEnemyProjectile(other.transform.root.name);
			
			if((Time.time - hitTime) > 0.3f) {
				bValidHit = true;
				
				this.owner.RecordHitTime_OfEnemyProjectile(other.transform.root.name);
			}
		} else {
			bValidHit = true;
		}
		
		if(false == bValidHit) {
			return;
		}
		
		// Passive damage is added only after the projectile hit has passed the throttle.
		if(InGameOwner.CurPassiveSkillID != -1) {
			PlayerSkillInfoSData	skillTemp = InGameOwner.CurPassiveSkillInfoData;
			this.owner.OnDamagedSkill(this, InGameOwner, skillTemp, _pos + vProjPosition, 1.0f);
		}
		
		if(this.TypeAddition == COLLADDITION.PARTS) { 
			owner.PartsDamaged(); }
		
		// Main damage uses the player's current skill scaled by bPower; both hit timestamps are
		// then set to the current time.
		this.owner.OnDamagedSkill(this, InGameOwner, InGameOwner.CurSkillInfoData, _pos + transform.position, bPower);
		InGameOwner.OnEnemyHitSkill();
		InGameOwner.HitSkillStartTime = this.owner.HitSkillStartTime = Time.time;
	}
	
	/// <summary>
	/// Drops the last penetrating projectile from Projectiles; it does nothing before any
	/// penetrating hit has been seen.
	/// </summary>
	private void CoRemoveProjectiles()
	{
		if(this._otherGameObject == null) { 
			return; }
		
		if(this.Projectiles.Contains(this._otherGameObject)) {
			this.Projectiles.Remove(this._otherGameObject);
		}
	}
	
	/// <summary>
	/// Uses the owner's EnemyTargetActor, not the colliding object, as the attacker. A
	/// SkillStartTime of 0 means nothing happens, and damage lands once for each distinct start
	/// time.
	/// </summary>
	private void OnTriggerEnterAlliance(ColliderBase other, Vector3 _pos)//동맹자 처리 
	{
		EnemyActor	target = owner.EnemyTargetActor;
		
		if(null == target) { 
			return; }
		
		if(0.0f == target.SkillStartTime) { 
			return; }
		
		if(target.SkillStartTime != owner.LastPlayerSkillTime) {
			target.OnTargetEnemyHit();
			
			this.owner.OnAllianceDamaged(this, target, target.SkillInfoData, _pos + transform.position);
			
			if(this.TypeAddition == COLLADDITION.PARTS) { 
				owner.PartsDamaged(); }

			owner.LastPlayerSkillTime = target.SkillStartTime;
		}
	}
	
	/// <summary>
	/// The first holding contact sets IsHolding and stores the enemy's offset from the holder;
	/// later contacts keep that offset while IsHolding stays true.
	/// </summary>
	private void OnTriggerEnterHolding(ColliderBase other, Vector3 _pos)//잡기기술 타입 
	{
		if(false == owner.IsHolding) {
			owner.IsHolding = true;
			owner.OffsetHold = owner.transform.position - other.transform.position;
		}
	}
	
	/// <summary>
	/// Prefers the global PlayerActorInst and falls back to the collider's root. There is no repeat
	/// check, so every enter deals passive damage.
	/// </summary>
	private void OnTriggerEnterPush(ColliderBase other, Vector3 _pos)//발로차기 타입 
	{
		PlayerActor	target = InGameInitializer.Instance.PlayerActorInst;
		if(null == target)
		{
			target = other.transform.root.GetComponentInChildren<PlayerActor>();
		}
		
		PlayerSkillInfoSData	skillData = target.CurPassiveSkillInfoData;
		owner.OnDamagedSkill(this, target, skillData, _pos + other.transform.position, 1.0f);
	}
	
	/// <summary>
	/// Only dash ID 2 deals damage, and only once for each DashStartTime.
	/// </summary>
	private void OnTriggerEnterDash(ColliderBase other, Vector3 _pos)//대쉬 타입 
	{
		PlayerActor	target = other.transform.root.GetComponentInChildren<PlayerActor>();
		
		if(null == target) { 
			return; }
		
		if(target.DashStartTime != owner.LastPlayerSkillTime) {
			
			if(target.MineProperty.curDashID == 2) {
				target.OnEnemyHitSkill();
				
				PlayerDashInfoData	dashData = target.CurDashInfoData;
				owner.OnDamagedDashAttack(this, target, dashData, _pos + other.transform.position);
				
				if(this.TypeAddition == COLLADDITION.PARTS) { 
					owner.PartsDamaged(); }
				
				owner.LastPlayerSkillTime = target.DashStartTime;
			}
		}
	}
	
	/// <summary>
	/// When a projectile leaves this collider, it is removed from Projectiles.
	/// </summary>
	protected override void OnColliderExit(ColliderBase other)//콜라이더의 충돌이 끝났을때 처리
	{
		if(other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON){
			this.Projectiles.Remove(other.gameObject);
		}
	}
	
	private ModelInfo FindModelInfo(Transform trans)
	{
		return Util.ObjectFunc.GetComponentInParentGameObject<ModelInfo>(trans.gameObject);
	}
	
	private EnemyActor FindEnemyActor(Transform trans)
	{
		return Util.ObjectFunc.GetComponentInParentGameObject<EnemyActor>(trans.gameObject);
	}
}
