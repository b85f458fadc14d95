/*
 * Marks a friend spawn point: FriendSpawnTrigger reads its position and rotation, and OnDeath only
 * increments a private death counter.
 */
using UnityEngine;

public class FriendZone : MonoBehaviour {
	private GameObject MovePoint;
	private int nDeathCount = 0;
	private int nCreateCount = 0;
	private FriendActor friendActor;

	public int index;

	[HideInInspector]
	public bool isDead = false;
	[HideInInspector]
	public string enemyName;
	[HideInInspector]
	public AudioSource SpawnAudio;			/// 적 스폰 SFX
	private GameObject goSpawnEffect;

	void Start () {

	}

	public void OnDeath()
	{
		nDeathCount++;
	}
}
