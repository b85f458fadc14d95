using UnityEngine;

/// <summary>
/// Effects an enemy is currently showing; ConditionsEffData holds those of its hit condition so
/// they can be removed when the condition ends.
/// </summary>
public class EnemyEffectSet
{
	public class ConditionsEffectData
	{
		public GameObject[] effPlay = new GameObject[1];
	}

	public ConditionsEffectData ConditionsEffData = new ConditionsEffectData();
}
