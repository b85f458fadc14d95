using UnityEngine;

/// <summary>
/// The guild information window: the member page (own or another guild's members) and the
/// guild search page, and the guild war info tooltip.
/// </summary>
public class UIGuildInfoViewer : MonoBehaviour
{
	public enum GuildWarTab
	{
		e_MyGuildInfo = 0,
		e_OtherGuildInfo,
	}

	public GameObject MemberTab;
	public GameObject SearchTab;
	public GameObject guildWarInfoWindow;

	private GuildInfoList m_memberList;

	public void Init()
	{
		if (null == m_memberList)
			m_memberList = GetComponentInChildren<GuildInfoList>();
		if (null == MemberTab && null != m_memberList)
			MemberTab = m_memberList.gameObject;
		if (null == SearchTab)
		{
			GuildInfoSeachList search = GetComponentInChildren<GuildInfoSeachList>();
			if (null != search)
				SearchTab = search.gameObject;
		}
	}

	public void UpdateMyGuildInfo(UIGuildSetting.GuildTab tab)
	{
		if (tab == UIGuildSetting.GuildTab.e_Info && null != m_memberList)
			m_memberList.Reflash(GuildWarTab.e_MyGuildInfo);
	}

	public void UpdateOtherGuildInfo(long guildID)
	{
		if (null != m_memberList)
			m_memberList.Reflash(GuildWarTab.e_OtherGuildInfo, guildID);
	}

	public void CloseGuildInfoWindow()
	{
		if (null != guildWarInfoWindow)
			guildWarInfoWindow.SetActive(false);
		UIBackButton.Instance.BackReturnStage();
	}
}
