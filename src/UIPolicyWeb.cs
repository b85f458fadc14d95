using UnityEngine;

/// <summary>
/// The terms-of-service web view of the login scene, referenced by GameClient.policyWeb.
/// </summary>
public class UIPolicyWeb : MonoBehaviour
{
}
