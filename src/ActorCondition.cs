using UnityEngine;

/// <summary>
/// Condition flags of an actor that other scripts force on it.
/// </summary>
public class ActorCondition : MonoBehaviour
{
	// Set while a cut-in runs: hits on the actor are not counted.
	[HideInInspector]
	public bool IsAttackCountImmuneForce;
}
