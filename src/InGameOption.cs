using UnityEngine;

/// <summary>
/// The option panel of the in-game pause menu (InGamePause.inGameOption).
/// </summary>
public class InGameOption : MonoBehaviour
{
}
