using UnityEngine;

/// <summary>
/// The item-received window's component; the game keeps one in a static slot.
/// </summary>
public class ReceiveItem : MonoBehaviour
{
}
