using UnityEngine;

/// <summary>
/// One slot of an enemy's basic animations: the clips to pick from, the frames at which their
/// effects fire and the sounds that go with them. The slot index is a Type value.
/// </summary>
[System.Serializable]
public class EnemyBasicAnimationSetData
{
	/// <summary>
	/// Slot indexes. Some slots have two names (Idle/IDLE, Wander/MoveNormalKey/Move,
	/// MoveTrigger/MoveFastKey/Run, Damage/DamageNormal) because the AI parts name them differently.
	/// </summary>
	public enum Type
	{
		Idle = 0,
		IDLE = 0,
		Combat = 1,
		Wander = 2,
		MoveNormalKey = 2,
		Move = 2,
		MoveTrigger = 3,
		MoveFastKey = 3,
		Run = 3,
		AttackApproach = 4,
		Damage = 11,
		DamageNormal = 11,
		KnockBack = 12,
		KnockDown = 13,
		StandUp = 14,
		Death = 15,
		Condition_Stun = 19,
		MAX_ = 30,
	}

	public enum eConstDefines
	{
		MAX_FX_PER_ANIMATION = 2,
	}

	public enum EffectType
	{
		Effect1 = 0,
		Effect2 = 1,
		MAX_ = 2,
	}

	public AnimationClip[] animation;

	/// <summary>
	/// Frame (30 per second) at which each effect slot fires.
	/// </summary>
	public float[] beginFrame = new float[(int)eConstDefines.MAX_FX_PER_ANIMATION];

	// Per effect slot: the effect prefab, where it appears (or stays fixed), and its sounds.
	public GameObject[] effect = new GameObject[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public Transform[] effectTransform = new Transform[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public bool[] effectFixed = new bool[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public AudioSource[] audioSource = new AudioSource[(int)eConstDefines.MAX_FX_PER_ANIMATION];
	public EnemyAudioData[] audioArr;
}
