using UnityEngine;

/// <summary>
/// The skill effects of one enemy prefab, indexed by skill id like EnemySkillInfo.
/// </summary>
public class EnemySkillEffectSet : MonoBehaviour
{
	public EnemySkillEffectData[] SkillEffectDatas;
}
