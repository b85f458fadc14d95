using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the wave spawn triggers of an area as children ("ZST_Wave1", "ZST_Wave2", ...). When the
/// player enters, the waves start one after another: each wave's triggers start their zones
/// (EnemySpawnTrigger.OnStart) and the next wave waits until every enemy of the current wave's
/// groups is dead.
/// </summary>
public class WaveSpawnTrigger : UserTrigger
{
	[HideInInspector] public int CurrentWave = 0;

	public override void OnEnter()
	{
		if (isUsed)
			return;

		isUsed = true;
		StartCoroutine(CoRunWaves());
	}

	IEnumerator CoRunWaves()
	{
		EnemySpawnTrigger[] triggers = GetComponentsInChildren<EnemySpawnTrigger>();

		List<int> waves = new List<int>();
		foreach (EnemySpawnTrigger trigger in triggers)
		{
			if (!waves.Contains(trigger.WaveNumber))
				waves.Add(trigger.WaveNumber);
		}
		waves.Sort();

		foreach (int wave in waves)
		{
			CurrentWave = wave;

			List<EnemySpawnTrigger> current = new List<EnemySpawnTrigger>();
			foreach (EnemySpawnTrigger trigger in triggers)
			{
				if (trigger.WaveNumber == wave)
				{
					current.Add(trigger);
					trigger.OnStart();
				}
			}

			yield return null;

			while (IsWaveAlive(current))
				yield return null;
		}
	}

	private bool IsWaveAlive(List<EnemySpawnTrigger> wave)
	{
		foreach (EnemySpawnTrigger trigger in wave)
		{
			if (0 < EnemyManager.Instance.GetEnemys(trigger.GroupID).Length)
				return true;
		}
		return false;
	}
}
