using UnityEngine;

/// <summary>
/// The guild list window; GuildSearchTab names its pages of guilds to apply to and requests sent.
/// </summary>
public class UIGuildList : MonoBehaviour
{
	public enum GuildSearchTab
	{
		e_Apply = 0,
		e_Request,
	}
}
