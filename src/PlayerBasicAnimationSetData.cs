using UnityEngine;

/// <summary>
/// One slot of a player's basic animations: the clips to pick from, the frames at which their
/// effects fire and the sounds that go with them. The slot index is a Type value.
/// </summary>
[System.Serializable]
public class PlayerBasicAnimationSetData
{
	public enum Type
	{
		Idle = 0,
		AttackIdle = 1,
		Walk = 2,
		Run = 3,
		Victory = 4,
		VictoryIdle = 5,
		Defeat = 6,
		DefeatIdle = 7,
		DefeatStandUp = 8,
		DefeatDeath = 9,
		BattleStart = 10,
		BattleIdle = 11,
		CharacterSelect = 12,
		CharacterSpawn = 13,
		Damage = 14,
		DamageFire = 15,
		DamageIce = 16,
		DamageLightning = 17,
		Explosion = 18,
		ExplosionFire = 19,
		ExplosionIce = 20,
		ExplosionLightning = 21,
		KnockBack = 22,
		KnockDown = 23,
		StandUp = 24,
		Death = 25,
		Revive = 26,
		Condition_Stun = 27,
		Condition_Fear = 28,
		Start_Motion = 29,
		MAX_ = 30,
	}

	public enum eConstDefines
	{
		MAX_FX_PER_ANIMATION = 2,
	}

	// The sounds of one effect slot; one is picked at random, played at its own volume.
	[System.Serializable]
	public class AudioClipArr
	{
		public AudioClip[] audio;
		public float[] volume;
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
	public AudioClipArr[] audioArr;
}
