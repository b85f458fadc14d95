using UnityEngine;

/// <summary>
/// Sits on every pooled effect. Popped with StartActive, it returns its effect to the pool it
/// came from (EffectPoolManager / EffectPool_Key) after ActiveTime seconds; PushThisToPool returns
/// it at once. ActiveTime comes from the auto-destroy timers the effect prefab carries, which are
/// removed so a pooled effect is never destroyed.
/// </summary>
public class PushEffectToPool : MonoBehaviour
{
	public float ActiveTime = 0.0f;

	[HideInInspector] public string EffectPool_Key;
	[HideInInspector] public EffectPool_Man EffectPoolManager;

	/// <summary>
	/// The effect's projectile settings, kept so a reused projectile starts as the seed did.
	/// </summary>
	[HideInInspector] public ProjectileProperty Projectile;

	private float activeElapsed;
	private bool isActiveTiming;

	public void Remove_DestoryComponents_N_SetActiveTime()
	{
		foreach (MonsterAutoDestroy autoDestroy in GetComponentsInChildren<MonsterAutoDestroy>())
		{
			if (autoDestroy.lifeTime > ActiveTime)
				ActiveTime = autoDestroy.lifeTime;
			Destroy(autoDestroy);
		}

		Projectile = GetComponent<ProjectileProperty>();
	}

	/// <summary>
	/// Starts the countdown back to the pool; with no ActiveTime the effect stays out until
	/// pushed.
	/// </summary>
	public void StartActive()
	{
		activeElapsed = 0.0f;
		isActiveTiming = 0.0f < ActiveTime;
	}

	void Update()
	{
		if (false == isActiveTiming)
			return;

		activeElapsed += Time.deltaTime;
		if (activeElapsed >= ActiveTime)
			PushThisToPool();
	}

	public void PushThisToPool()
	{
		isActiveTiming = false;

		if (null == EffectPoolManager)
		{
			gameObject.SetActive(false);
			return;
		}

		EffectPool.EffectInfo info = new EffectPool.EffectInfo();
		info.Effect = gameObject;
		info.Component_ForPusingEffect = this;
		EffectPoolManager.PushEffect(EffectPool_Key, info);
	}

	/// <summary>
	/// Clears the hit state of this effect's projectile and gives it the seed's settings again.
	/// </summary>
	public void ResetProjectile(ProjectileProperty seed)
	{
		ProjectileProperty projectile = GetComponent<ProjectileProperty>();
		if (null == projectile)
			return;

		projectile.Reset();
		if (null != seed)
		{
			projectile.Type = seed.Type;
			projectile.Force = seed.Force;
			projectile.RemoveFrame = seed.RemoveFrame;
			projectile.DestroyOnGroundCollision = seed.DestroyOnGroundCollision;
		}
	}
}
