using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies the projectiles of ranged skills. Add registers a projectile object for its owner's
/// current skill; Update (called once a frame by InGameInitializer) shows it at its create time,
/// fires it at its fire time, moves it forward (turning toward the target between the rotate
/// frames), turns its hit colliders on inside their hit frames and removes it after RemoveFrame
/// frames. The body colliders only accept projectiles that Exists still reports.
/// </summary>
public class ProjectileManager
{
	private static ProjectileManager instance;
	public static ProjectileManager Instance
	{
		get
		{
			if (null == instance)
				instance = new ProjectileManager();
			return instance;
		}
	}

	private class Flight
	{
		public GameObject obj;
		public ProjectileProperty property;
		public ProjectileDataSet dataSet;
		public float elapsed;
		public bool created;
	}

	private List<Flight> flights = new List<Flight>();

	/// <summary>
	/// projectileIndex is the index in the owner's current skill's ProjectileSets; createTime and
	/// fireTime are seconds from now. The last argument is false at every caller and changes
	/// nothing.
	/// </summary>
	public void Add(Actor owner, Actor target, int projectileIndex, float createTime, float fireTime, GameObject projectile, bool unused)
	{
		if (null == projectile || null == owner)
			return;

		ProjectileProperty property = projectile.GetComponent<ProjectileProperty>();
		if (null == property)
			property = projectile.AddComponent<ProjectileProperty>();

		Remove(projectile);

		property.Reset();
		property.Owner = owner;
		property.Target = target;
		property.ID = projectileIndex;
		property.fDelayCreateTime = createTime;
		property.fDelayFireTime = fireTime;
		property.skillData = GetSkillData(owner);
		property.ProjectileColliders = projectile.GetComponentsInChildren<SphereCollider>();
		for (int i = 0; i < property.ProjectileColliders.Length; i++)
			property.ProjectileColliders[i].enabled = false;

		Flight flight = new Flight();
		flight.obj = projectile;
		flight.property = property;
		if (null != property.skillData && null != property.skillData.ProjectileSets &&
			0 <= projectileIndex && projectileIndex < property.skillData.ProjectileSets.Length)
		{
			flight.dataSet = property.skillData.ProjectileSets[projectileIndex];
		}

		projectile.SetActive(false);
		flights.Add(flight);
	}

	public bool Exists(GameObject projectile)
	{
		for (int i = 0; i < flights.Count; i++)
		{
			if (flights[i].obj == projectile)
				return true;
		}
		return false;
	}

	public void Update()
	{
		for (int i = flights.Count - 1; i >= 0; i--)
		{
			Flight flight = flights[i];
			if (null == flight.obj || null == flight.property.Owner)
			{
				if (null != flight.obj)
					flight.obj.SetActive(false);
				flights.RemoveAt(i);
				continue;
			}

			if (false == Step(flight))
			{
				flight.property.Reset();
				flight.obj.SetActive(false);
				flights.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Advances one projectile by one frame; false once it is spent.
	/// </summary>
	private bool Step(Flight flight)
	{
		ProjectileProperty property = flight.property;
		flight.elapsed += Time.deltaTime;

		if (false == flight.created)
		{
			if (flight.elapsed < property.fDelayCreateTime)
				return true;

			flight.created = true;
			Transform from = (null != flight.dataSet && null != flight.dataSet.ProjectileTransform) ? flight.dataSet.ProjectileTransform : property.Owner.transform;
			flight.obj.transform.position = from.position;
			flight.obj.transform.rotation = property.Owner.transform.rotation;
			property.PrevPosition = from.position;
			flight.obj.SetActive(true);
		}

		if (false == property.IsFire)
		{
			if (flight.elapsed < property.fDelayFireTime)
				return true;

			property.IsFire = true;
			property.RunningFrame = 0;
		}

		property.RunningFrame++;

		if (null != property.Target && null != flight.dataSet &&
			flight.dataSet.ProjectileRotateStartFrame <= property.RunningFrame &&
			property.RunningFrame <= flight.dataSet.ProjectileRotateEndFrame)
		{
			Vector3 toTarget = property.Target.transform.position - flight.obj.transform.position;
			toTarget.y = 0f;
			if (Vector3.zero != toTarget)
				flight.obj.transform.rotation = Quaternion.LookRotation(toTarget.normalized);
		}

		property.PrevPosition = flight.obj.transform.position;
		flight.obj.transform.position += flight.obj.transform.forward * property.Force * Time.deltaTime;

		UpdateColliders(flight);

		if (0 < property.RemoveFrame && property.RunningFrame >= property.RemoveFrame)
			return false;

		return true;
	}

	/// <summary>
	/// With hit frame sets, a listed collider is on only inside its set's frames; without, every
	/// collider is on while the projectile flies.
	/// </summary>
	private void UpdateColliders(Flight flight)
	{
		SphereCollider[] colliders = flight.property.ProjectileColliders;
		if (null == colliders)
			return;

		HitFrameSet[] sets = (null != flight.dataSet) ? flight.dataSet.ProjectilehitFrameColliderSet : null;
		if (null == sets || 0 == sets.Length)
		{
			for (int i = 0; i < colliders.Length; i++)
				colliders[i].enabled = true;
			return;
		}

		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = false;

		int frame = flight.property.RunningFrame;
		foreach (HitFrameSet set in sets)
		{
			if (null == set || null == set.ProjectileCollnumber)
				continue;
			if (frame < set.ProjectileHitStartFrame || set.ProjectileHitEndFrame < frame)
				continue;

			foreach (int idx in set.ProjectileCollnumber)
			{
				if (0 <= idx && idx < colliders.Length)
					colliders[idx].enabled = true;
			}
		}
	}

	private void Remove(GameObject projectile)
	{
		for (int i = flights.Count - 1; i >= 0; i--)
		{
			if (flights[i].obj == projectile)
				flights.RemoveAt(i);
		}
	}

	/// <summary>
	/// The skill the owner is playing: an enemy's current skill, or a player's current skill step.
	/// </summary>
	private SkillInfoData GetSkillData(Actor owner)
	{
		EnemyActor enemy = owner as EnemyActor;
		if (null != enemy)
		{
			if (null == enemy.MineProperty || null == enemy.MineProperty.SkillInfoSet)
				return null;
			EnemySkillInfoSData[] skills = enemy.MineProperty.SkillInfoSet.SkillInfoData;
			int id = enemy.MineProperty.CurSkillID;
			return (null != skills && 0 <= id && id < skills.Length) ? skills[id] : null;
		}

		PlayerActor player = owner as PlayerActor;
		if (null != player && null != player.MineProperty)
		{
			return player.MineProperty.getCurrentSkillInfo(player.MineProperty.CurSkillID, player.MineProperty.curSkillNumber);
		}

		return null;
	}
}
