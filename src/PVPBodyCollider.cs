/*
 * Applies player hits to a PVPEnemyActor found on this collider's root, looked up again on every
 * contact. Weapon and COLL_PLAYERMASIC contacts deal passive damage when the attacker is idle.
 * Otherwise they deal a skill hit and a combo hit, each gated by a start time stored on the enemy.
 * Projectiles resolve ProjectileProperty, halve their power with each penetration and throttle
 * penetrating hits by name. COLL_HOLDING passes the filter but has no branch, so it ends without
 * effect.
 */
using System;
using UnityEngine;

public class PVPBodyCollider : ColliderBase
{
	protected override void OnColliderEnter(ColliderBase other)
	{
		bool	bOwnerValid = ((other.TypeID == COLLIDERTYPE.COLL_PLAYERWEAPON) ||
								(other.TypeID == COLLIDERTYPE.COLL_PLAYERMASIC) ||
								(other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON) ||
								(other.TypeID == COLLIDERTYPE.COLL_HOLDING));

		if(false == bOwnerValid) { 
			return; }
		
		if(other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON) {
			this.OnTriggerProjectile(other);
		}
		else
		{
			PVPEnemyActor		owner = this.transform.root.GetComponent<PVPEnemyActor>();
			
			if((other.TypeID == COLLIDERTYPE.COLL_PLAYERWEAPON) ||
				(other.TypeID == COLLIDERTYPE.COLL_PLAYERMASIC)) 
			{
				// The attacker must sit on the root object itself; dead or cinematic attackers are
				// ignored.
				PlayerActor	target = other.transform.root.GetComponent<PlayerActor>();
				
				if(target == null) { 
					return; }
				else if((target.IsDead == true) || (target.IsCinematic == true)) { 
					return;	}
				
				Vector3		pos = ((other.transform.position - this.transform.position));
				pos.Normalize();
				
				SphereCollider	sphereCollider = null;
				CapsuleCollider	capsuleCollider = null;
				BoxCollider		boxCollider = null;
				
				float		radius = 0.0f;
				
				if(null != (sphereCollider = other.GetComponent<SphereCollider>()))	{
					radius = sphereCollider.radius;
				}
				else
				{
					if(null != (capsuleCollider = other.GetComponent<CapsuleCollider>())) {
						radius = capsuleCollider.radius;
					} else {
						if(null != (boxCollider = other.GetComponent<BoxCollider>())) {
							radius = boxCollider.extents.x;
						}
					}
				}
				
				pos *= radius;

				PlayerSkillInfoSData	skillData;
				
				//전투상태가 아닐 때.
				if((target.SkillStartTime == 0.0f) && (target.ComboStartTime == 0.0f)) {
					if(-1 != target.CurPassiveSkillID) {
						skillData = target.CurPassiveSkillInfoData;
						owner.OnDamagedSkill(target, skillData, pos + other.transform.position, 1.0f);
					}
					
					return;
				}

				// A skill lands only when its SkillStartTime is newer than the enemy's
				// HitSkillStartTime; for example, 12.0 against 10.0 lands and records 12.0, so
				// later contacts during that skill are skipped.
				if(((target.SkillStartTime == 0.0f) || (target.SkillStartTime > owner.HitSkillStartTime))) {
					if(-1 != target.MineProperty.CurSkillID) {
						PlayerSkillInfoSData		SkillInfoData = target.MineProperty.getCurrentSkillInfo(target.MineProperty.CurSkillID, target.MineProperty.curSkillNumber);
						
						if(SkillInfoData != null)
						{
							owner.OnDamagedSkill(target, SkillInfoData, pos + transform.position, 1.0f);
							target.OnEnemyHitSkill();
							
							owner.HitSkillStartTime = target.SkillStartTime;
						}
					}
				}
				
				// Same newer-start-time gate for combos. In PVP modes and guild war, a repeated
				// combo ID also returns.
				if((target.ComboStartTime == 0.0f) || (target.ComboStartTime > owner.HitComboStartTime))
				{
					if(-1 != target.CurComboID) {
						if((GlobalVar.IsPVPGameMode() == true) || (GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR))
						{
							if(owner.curEnemyComboID == target.CurComboID) {
								return; }
						
							owner.curEnemyComboID = target.CurComboID;
						}
						
						owner.OnDamagedCombo(target, target.ComboInfo.PlayerComboInfoDatas[target.CurComboID], pos + transform.position);

						owner.HitComboStartTime = target.ComboStartTime;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Validates the projectile, schedules its removal, then applies passive damage and skill
	/// damage scaled by the penetration count.
	/// </summary>
	private void OnTriggerProjectile(ColliderBase other)
	{
		PVPEnemyActor			owner = this.transform.root.GetComponent<PVPEnemyActor>();
		
		PlayerActor		IntrudingActor = null;
		PlayerSkillInfoSData	SkillData = null;
		PlayerSkillInfoSData	skillTemp;
		
		bool	bPenetrate = false;
		
		Vector3	projPos = other.transform.position;
		Vector3		pos = ((other.transform.position - this.transform.position));
		pos.Normalize();
		
			
		SphereCollider	sphereCollider = null;
		CapsuleCollider	capsuleCollider = null;
		BoxCollider		boxCollider = null;
		
		float		radius = 0.0f;
		
		if(null != (sphereCollider = other.GetComponent<SphereCollider>()))	{
			radius = sphereCollider.radius;
		}else if(null != (capsuleCollider = other.GetComponent<CapsuleCollider>())) {
			radius = capsuleCollider.radius;
		}else if(null != (boxCollider = other.GetComponent<BoxCollider>())) {
			radius = boxCollider.extents.x;
		}
		
		pos *= radius;

		ProjectileProperty		Target = null;
		float			attackPowerRate = 1.0f;
		
		if(null != other.transform.parent)
		{
			Target = other.transform.parent.gameObject.GetComponent<ProjectileProperty>();

			// The parent object must still be registered with ProjectileManager, or the contact is
			// ignored.
			if(false == ProjectileManager.Instance.Exists(other.transform.parent.gameObject)) { 
				return; }
			
			Actor	Obj = Target.Owner;
			IntrudingActor = Obj as PlayerActor;
			
			if(Target.Type != ProjectileProperty.ProjectileType.TYPE_PENETRATE)
			{
				// A non-penetrating projectile damages only once, and only its first contact sets
				// bHit.
				if(Target.bHit == true) { 
					return; }
				else {
					Target.bHit = true; }
			}
			else
			{
				bPenetrate = true;
				
				Target.nHitCount++;
				
				// Unlike the enemy body, power is halved on every pass in any mode: 1.0, then 0.5,
				// then 0.25.
				attackPowerRate = Mathf.Pow(0.5f, Target.nHitCount-1);
			}
		}
		
		
		if(null == Target) { 
			return; }
		
		// Removal is scheduled before the attacker is checked, so projectiles without a player
		// owner are still cleaned up.
		InGame.Instance.ReservationsRemoveTarget(other, this, owner.gameObject, Target.RemoveFrame / 30.0f);

		if(null == IntrudingActor) { 
			return; }
		
		bool	bValidHit = false;
		
		// Passive damage is applied before the 0.3 second throttle, so it lands on every contact.
		if(IntrudingActor.CurPassiveSkillID != -1)
		{
			skillTemp = IntrudingActor.CurPassiveSkillInfoData;
			owner.OnDamagedSkill(IntrudingActor, skillTemp, pos + projPos, 1.0f);
		}
		
		if(bPenetrate)
		{
			float	hitTime = owner.GetHitTime_OfEnemyProjectile(other.transform.root.name);
			if((Time.time - hitTime) > 0.3f)
			{
				bValidHit = true;
				
				owner.RecordHitTime_OfEnemyProjectile(other.transform.root.name);
			}
		}else{
			bValidHit = true;
		}
		
		if(true == bValidHit)
		{
			// Prefers the skill data the projectile carries, falling back to step 0 of the
			// shooter's current skill.
			if(Target.skillData is PlayerSkillInfoSData) {
				SkillData = Target.skillData as PlayerSkillInfoSData;
			} else {
				SkillData = IntrudingActor.MineProperty.getCurrentSkillInfo(0);
			}
			
			if(SkillData != null)
			{
				owner.OnDamagedSkill(IntrudingActor, SkillData, pos+transform.position, attackPowerRate);
				IntrudingActor.OnEnemyHitSkill();
			}
		}
	}
	
	protected override void OnColliderExit(ColliderBase other)
	{
	}
}
