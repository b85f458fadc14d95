using UnityEngine;

/// <summary>
/// An object of a pool. src/ only holds one in a static slot (StaticHolders.PoolableObjectSlot)
/// and calls none of its members.
/// </summary>
public class PoolableObject : MonoBehaviour
{
}
