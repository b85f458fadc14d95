/*
 * Lets player weapon, COLL_PLAYERMASIC and player projectile colliders damage an ItemActor. It
 * uses the passive, combo and skill repeat checks that the enemy body uses. Skill damage always
 * reads step 0 of the skill info, and the player's CurNextSkillID gets its own separate hit.
 * Projectile skill hits are gated by matching timestamps, not by a time window.
 */
using System;
using UnityEngine;

public class ItemCollider : ColliderBase
{
	/// <summary>
	/// Taken from exactly three parents above this collider on the first accepted hit, then reused.
	/// </summary>
	private ItemActor		owner = null;
	
	protected override void OnColliderEnter(ColliderBase other)
	{
		if((other.TypeID != COLLIDERTYPE.COLL_PLAYERWEAPON) &&
			(other.TypeID != COLLIDERTYPE.COLL_PLAYERMASIC) && (other.TypeID != COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON)) { 
			return; }
		
		PlayerActor				Player = null;
		
		if(null == this.owner) { 
			this.owner = this.transform.parent.parent.parent.GetComponent<ItemActor>(); }
		
		if(null == this.owner) { 
			return; }

		if(this.owner.IsDead == true) { 
			return; }
		
		// Same contact offset as the enemy body: the direction toward the attacker times its
		// sphere or capsule radius, or the box extents.x, or zero for any other shape.
		Vector3	pos = ((other.transform.position - this.transform.position));
		pos.Normalize();
	
		SphereCollider	sphereCollider = null;
		CapsuleCollider	capsuleCollider = null;
		BoxCollider		boxCollider = null;
		
		float		radius = 0.0f;
		
		if(null != (sphereCollider = other.GetComponent<SphereCollider>())) {
			radius = sphereCollider.radius;
		} else {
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

		if(other.TypeID == COLLIDERTYPE.COLL_PLAYERPROJECTILEWEAPON)
		{
			this.OnTriggerEnterProjectile(other, pos);
		}
		else if((other.TypeID == COLLIDERTYPE.COLL_PLAYERWEAPON) ||
				(other.TypeID == COLLIDERTYPE.COLL_PLAYERMASIC))
		{
			// Player is still null at this point, so it is looked up from the attacker's root on
			// every contact.
			if(null == Player)
			{
				Player = other.transform.root.GetComponentInChildren<PlayerActor>();
			}
				
			if(null == Player) { 
				return; }
			
			// When the player is idle, only passive damage applies, and the method returns either
			// way.
			if(0.0f == Player.SkillStartTime) {
				if(0.0f == Player.ComboStartTime) {
					if(-1 != Player.CurPassiveSkillID) {
						skillData = Player.CurPassiveSkillInfoData;
						owner.OnDamagedSkill(this, Player, skillData, pos + other.transform.position, 1.0f);
					}
					
					return;
				}
			}
			
			if(0.0f != Player.ComboStartTime) {
				if((Player.ComboStartTime != Player.HitComboStartTime) ||
				   (owner.LastPlayerSkillTime != Player.HitComboStartTime)) {
					if(-1 != Player.CurComboID) {
						// A repeated combo ID returns from the whole method, which also skips the
						// skill checks.
						if(this.owner.curPlayerComboID == Player.CurComboID) {
							return; }
						
						this.owner.curPlayerComboID = Player.CurComboID;
						
						this.owner.OnDamagedCombo(this, Player, Player.ComboInfo.PlayerComboInfoDatas[Player.CurComboID], pos + transform.position);
						Player.OnEnemyHit();
					}
					
					this.owner.LastPlayerSkillTime = Player.ComboStartTime;
				}
			}

			if(0.0f != Player.SkillStartTime) {
				if((Player.SkillStartTime != Player.HitSkillStartTime) ||
				   (owner.LastPlayerSkillTime != Player.HitSkillStartTime)) {
					if(-1 != Player.MineProperty.CurSkillID) {
						// A repeated skill ID returns regardless of step, so later steps of one
						// skill don't hit the item again.
						if(this.owner.curPlayerSkillID == Player.MineProperty.CurSkillID) {
							return; }
						
						// Always step 0 of the current skill's info.
						skillData = Player.MineProperty.getCurrentSkillInfo(0);
						
						this.owner.curPlayerSkillID = Player.MineProperty.CurSkillID;
	
						owner.OnDamagedSkill(this, Player, skillData, pos + transform.position, 1.0f);
						Player.OnEnemyHitSkill();
					}
					
					// The next skill is checked separately against curPlayerNextSkillID and
					// damages with CurSkillInfoData.
					if(-1 != Player.CurNextSkillID) {
						if(this.owner.curPlayerNextSkillID == Player.CurNextSkillID) {
							return; }
						
						this.owner.curPlayerNextSkillID = Player.CurNextSkillID;
						
						owner.OnDamagedSkill(this, Player, Player.CurSkillInfoData, pos + transform.position, 1.0f);
						Player.OnEnemyHitSkill();
					}
					
					this.owner.LastPlayerSkillTime = Player.SkillStartTime;
				}
			}
		}
	}
	
	/// <summary>
	/// Applies passive damage, then one skill hit for each distinct HitSkillStartTime stamp on the
	/// shooting player.
	/// </summary>
	private void OnTriggerEnterProjectile(ColliderBase other, Vector3 _pos)
	{
		ProjectileProperty		Target = other.transform.parent.gameObject.GetComponent<ProjectileProperty>();
		PlayerActor	InGameOwner = (PlayerActor)Target.Owner;
		
		// Penetrating projectiles are not marked as hit, so they keep flying.
		if(Target.Type != ProjectileProperty.ProjectileType.TYPE_PENETRATE) {
			Target.bHit = true;
		}
		if(null == InGameOwner) { 
			return; }
		
		if(null == this.owner) { 
			return; }

		if(this.owner.IsDead == true) { 
			return; }
		
		if(InGameOwner.CurPassiveSkillID != -1)
		{
			PlayerSkillInfoSData	skillTemp = InGameOwner.CurPassiveSkillInfoData;
			this.owner.OnDamagedSkill(this, InGameOwner, skillTemp, _pos + other.transform.position, 1.0f);
		}
		
		// After a hit, both stamps are set to the same current time. Further projectile skill hits
		// are then blocked until the player's HitSkillStartTime changes.
		if(this.owner.LastPlayerSkillTime != InGameOwner.HitSkillStartTime) {
			if(-1 != InGameOwner.MineProperty.CurSkillID) {
				if(this.owner.curPlayerSkillID == InGameOwner.MineProperty.CurSkillID) {
					return; }
				
				PlayerSkillInfoSData	skillTemp = InGameOwner.MineProperty.getCurrentSkillInfo(0);
				
				this.owner.curPlayerSkillID = InGameOwner.MineProperty.CurSkillID;
				this.owner.OnDamagedSkill(this, InGameOwner, skillTemp, _pos + transform.position, 1.0f);
				InGameOwner.OnEnemyHitSkill();
			}

			this.owner.LastPlayerSkillTime = Time.time;
			InGameOwner.HitSkillStartTime = this.owner.LastPlayerSkillTime;
		}
	}
	
	protected override void OnColliderExit(ColliderBase other)
	{
	}
	
	private ItemActor FindItemActor(Transform trans)
	{
		return Util.ObjectFunc.GetComponentInParentGameObject<ItemActor>(trans.gameObject);
	}
}
