using UnityEngine;

/// <summary>
/// The skills of one enemy prefab, indexed by skill id.
/// </summary>
public class EnemySkillInfo : MonoBehaviour
{
	public EnemySkillInfoSData[] SkillInfoData;
}
