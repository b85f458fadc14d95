using UnityEngine;

/// <summary>
/// The window for inviting platform friends to the game.
/// </summary>
public class UIFacebookFriendInviteList : MonoBehaviour
{
}
