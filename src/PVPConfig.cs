using UnityEngine;

/// <summary>
/// PvP settings kept on the GameEnvironment object.
/// </summary>
public class PVPConfig : MonoBehaviour
{
}
