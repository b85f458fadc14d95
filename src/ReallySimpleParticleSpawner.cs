/*
 * Spawns the prefab from the pool named by poolName at this object's position and rotation, once
 * right away and again every spawnInterval seconds.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;

public class ReallySimpleParticleSpawner : MonoBehaviour {
    public string poolName;
    public ParticleSystem prefab;
    public float spawnInterval = 1.0f;

    void Start ()	{
	    StartCoroutine (ParticleSpawner());
	}

    IEnumerator ParticleSpawner()
    {
        // The loop never ends on its own and stops only when the coroutine is stopped or the
        // object is deactivated or destroyed.
        while (true) {
            var temp = PoolManager.Pools[poolName].Spawn( prefab, transform.position, transform.rotation );
            yield return new WaitForSeconds( spawnInterval );
        }
    }
}
