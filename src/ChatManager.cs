using UnityEngine;

/// <summary>
/// The chat window's component; the game keeps one in a static slot.
/// </summary>
public class ChatManager : MonoBehaviour
{
}
