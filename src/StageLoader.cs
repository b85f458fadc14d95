using UnityEngine;

/// <summary>
/// The stage being played. A new one is made on first use after the last stage dropped it
/// (InGamePause sets Instance to null when leaving). At the end of a stage it shuts the monsters
/// down (no more AI, no more respawns) and stops the stage's particle effects.
/// </summary>
public class StageLoader
{
	private static StageLoader instance;
	public static StageLoader Instance
	{
		get
		{
			if (null == instance)
				instance = new StageLoader();
			return instance;
		}
		set { instance = value; }
	}

	public void ShutDownMonster()
	{
		foreach (Object found in Object.FindObjectsOfType(typeof(EnemyZone)))
		{
			EnemyZone zone = found as EnemyZone;
			if (null != zone)
				zone.isEnableRespawn = false;
		}

		foreach (EnemyActor enemy in EnemyManager.Instance.dicEnemyList.Values)
		{
			if (null == enemy)
				continue;

			EnemyAIFSM ai = enemy.GetComponent<EnemyAIFSM>();
			if (null != ai)
			{
				ai.StopAllCoroutines();
				ai.enabled = false;
			}

			NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
			if (null != agent)
				agent.Stop(true);
		}
	}

	public void StopAssetParticle()
	{
		foreach (Object found in Object.FindObjectsOfType(typeof(ParticleSystem)))
		{
			ParticleSystem system = found as ParticleSystem;
			if (null != system)
				system.Stop();
		}
	}
}
