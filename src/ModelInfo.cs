using UnityEngine;

/// <summary>
/// Marks the root of an actor's visible model, so the actor finds its model among its children.
/// </summary>
public class ModelInfo : MonoBehaviour
{
}
