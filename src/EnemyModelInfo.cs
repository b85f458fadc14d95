using UnityEngine;

/// <summary>
/// Sits on an enemy's (or pet's) model and points back at the root object that carries the actor.
/// </summary>
public class EnemyModelInfo : MonoBehaviour
{
	public Transform RootObject;
}
