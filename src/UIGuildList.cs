using UnityEngine;

/// <summary>
/// The guild list window; GuildSearchTab names its pages of guilds to apply to and requests sent,
/// which its tabs show.
/// </summary>
public class UIGuildList : MonoBehaviour
{
	public enum GuildSearchTab
	{
		e_Apply = 0,
		e_Request,
	}

	/// <summary>
	/// The tab of guilds to apply to.
	/// </summary>
	public void OnClickApplyTab()
	{
		GetComponent<GuildSearchList>().Reflash(GuildSearchTab.e_Apply);
	}

	/// <summary>
	/// The tab of the requests sent.
	/// </summary>
	public void OnClickRequestTab()
	{
		GetComponent<GuildSearchList>().Reflash(GuildSearchTab.e_Request);
	}
}
