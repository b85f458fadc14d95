using UnityEngine;

/// <summary>
/// A point where the player (re)appears; the actor keeps the last one reached.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
}
