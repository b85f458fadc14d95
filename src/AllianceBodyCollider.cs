/*
 * Reacts when an alliance body touches an enemy weapon, MASIC or projectile collider, and passes
 * the hit as damage to the EnemyActor found on Model's grandparent. Weapon and MASIC hits are
 * applied once per enemy skill use by comparing the attacker's SkillStartTime with
 * LastEnemySkillTime. Projectile hits go through ProcProjectile, where non-penetrating projectiles
 * are flagged as having hit and penetrating ones may hit again only after more than 30 running
 * frames.
 */
using UnityEngine;

public class AllianceBodyCollider : ColliderBase
{
	private bool isDurationDamage;

	protected override void OnColliderEnter(ColliderBase other)
	{
		if (other.TypeID != COLLIDERTYPE.COLL_ENEMYWEAPON && other.TypeID != COLLIDERTYPE.COLL_ENEMYMASIC &&
			other.TypeID != COLLIDERTYPE.COLL_ENEMYPROJECTILEWEAPON)
		{
			return;
		}

		if (null == this.Model)
		{
			return;
		}

		if ((null == this.Model.transform.parent) || (null == this.Model.transform.parent.parent))
		{
			return;
		}

		// The actor that takes the damage is expected on Model's grandparent.
		EnemyActor allianceActor = this.Model.transform.parent.parent.GetComponent<EnemyActor>();

		if (other.TypeID == COLLIDERTYPE.COLL_ENEMYPROJECTILEWEAPON)
		{
			ProcProjectile(other, allianceActor);
		}
		else
		{
			// Weapon and MASIC colliders may sit deep in the attacker's hierarchy, so the owning
			// EnemyActor is searched upward from the collider.
			EnemyActor enemyActor = FindEnemyActor(other.transform);
			if (null == enemyActor)
			{
				return;
			}

			// A SkillStartTime of zero counts as no skill in progress, so contact without an
			// active attack does no damage.
			if (0.0 == enemyActor.SkillStartTime)
			{
				return;
			}

			// The mark is stored on the attacker, so the first alliance body reached by a given
			// skill use consumes it and later contacts from that same use are ignored.
			if (enemyActor.SkillStartTime != enemyActor.LastEnemySkillTime)
			{
				enemyActor.OnAllianceHit();
				allianceActor.OnAllianceDamaged(this, enemyActor, enemyActor.SkillInfoData,
					other.transform.position);

				//적의 공격에 대하여 처리가 완료되었음을 알리도록 한다.
				enemyActor.LastEnemySkillTime = enemyActor.SkillStartTime;

			}

		}

	}

	protected override void OnColliderExit(ColliderBase other)
	{
		
	}

	/// <summary>
	/// Walks from trans up through its parents and returns the first EnemyActor found, or null once
	/// it passes the root without one.
	/// </summary>
	private EnemyActor FindEnemyActor(Transform trans)
	{
		EnemyActor enemyActor = null;
		Transform parentTrans = trans;
		while (null != parentTrans)
		{
			enemyActor = parentTrans.GetComponent<EnemyActor>();
			if (null != enemyActor)
			{
				break;
			}
			parentTrans = parentTrans.parent;
		}

		return enemyActor;
	}

	private void ProcProjectile(ColliderBase other, EnemyActor allianceActor)
	{
		if (other == null || allianceActor == null)
			return;

		// The projectile collider is a child of the projectile object, which is the object
		// registered with ProjectileManager and carrying ProjectileProperty.
		if(other.transform.parent != null)
		{
			if (!ProjectileManager.Instance.Exists(other.transform.parent.gameObject))
				return;

			bool bPenetrate = false;
			ProjectileProperty property = other.transform.parent.gameObject.GetComponent<ProjectileProperty>();
			if (property == null)
				return;

			EnemyActor enemyActor = property.Owner as EnemyActor;
			if (enemyActor == null)
				return;

			Vector3 pos = other.transform.position;

			EnemySkillInfoSData skilldata = property.skillData as EnemySkillInfoSData;
			if (skilldata == null)
				return;


			// Non-penetrating projectiles are flagged as having hit; penetrating ones keep flying
			// and are throttled below instead.
			if (property.Type != ProjectileProperty.ProjectileType.TYPE_PENETRATE)
				property.bHit = true;
			else
				bPenetrate = true;

			bool bapply = false; 
			if (bPenetrate)
			{
				// Example: with HitFrame 10, a penetrating projectile damages again only once
				// RunningFrame reaches 41, and that frame then becomes the new HitFrame.
				int n = property.HitFrame;
				if (property.RunningFrame - n > 30)
				{
					bapply = true;
					property.HitFrame = property.RunningFrame;
				}
				
			}
			else
				bapply = true;

			if(bapply)
			{
				enemyActor.OnAllianceHit();

				allianceActor.OnAllianceDamaged(this, enemyActor, skilldata, pos);
			}
		}
	}
}
