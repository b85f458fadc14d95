using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The actors in the scene: each actor adds its object when it wakes.
/// </summary>
public class EntityManager
{
	private static EntityManager instance;

	public static EntityManager Instance
	{
		get
		{
			if (instance == null)
				instance = new EntityManager();
			return instance;
		}
	}

	private List<GameObject> entities = new List<GameObject>();

	/// <summary>
	/// Adds the object once; objects destroyed since (a scene change) are dropped first.
	/// </summary>
	public void Add(GameObject entity)
	{
		entities.RemoveAll(e => e == null);
		if (!entities.Contains(entity))
			entities.Add(entity);
	}
}
