using UnityEngine;

/// <summary>
/// The effects and sounds of one enemy skill (eight numbered slots in SkillEffectData).
/// </summary>
[System.Serializable]
public class EnemySkillEffectData : SkillEffectData
{
	public string Name;
	public float DelayTime;
	public bool IsAdhereDropPos;
}
