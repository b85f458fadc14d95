// Stand-in for the PathologicalGames pool plug-in (not the plug-in): Spawn reuses or instantiates, Despawn deactivates; see README.md.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";

		private readonly List<Transform> spawned = new List<Transform>();
		private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		private readonly List<Transform> despawned = new List<Transform>();

		private void Awake()
		{
			if (poolName == "")
			{
				poolName = gameObject.name;
			}
			PoolManager.Pools[poolName] = this;
		}

		private void OnDestroy()
		{
			SpawnPool pool;
			if (PoolManager.Pools.TryGetValue(poolName, out pool) && pool == this)
			{
				PoolManager.Pools.Remove(poolName);
			}
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			for (int i = 0; i < despawned.Count; i++)
			{
				if (despawned[i] != null && prefabOf[despawned[i]] == prefab)
				{
					inst = despawned[i];
					despawned.RemoveAt(i);
					break;
				}
			}
			if (inst == null)
			{
				inst = (Transform)Instantiate(prefab, pos, rot);
				inst.name = prefab.name + (prefabOf.Count + 1).ToString("000");
				inst.parent = transform;
				prefabOf[inst] = prefab;
			}
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			spawned.Add(inst);
			return inst;
		}

		/// <summary>
		/// Nothing here despawns the instance when its particles end, unlike PoolManager's particle
		/// Spawn, which despawns it itself once the particles have died.
		/// </summary>
		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
				return;
			}
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return spawned.Contains(instance);
		}
	}
}
