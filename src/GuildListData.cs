/*
 * Holds the guilds for a draggable list and binds each visible row to one GuildInfo through
 * SetData, which the panel calls by index. Show copies at most the first 20 guilds from
 * MyGuildManager.GuildList. ChangeList replaces the list with a given array and can drop full
 * guilds. Each row's join controls depend on four things: whether the player is in a guild,
 * whether they already applied to that guild, whether it accepts members automatically, and
 * IsRequestFull.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuildListData
{
    protected UICustomDraggablePanel m_DraggablePanel;
    protected List<GuildInfo> m_GuildList = new List<GuildInfo>();
    protected bool m_bIsRequestFull;

    public GuildListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    /// <summary>
    /// Indices outside the list are ignored, so a row requested past the end is left as it is.
    /// </summary>
    void SetData(UIListItem item, int index)
    {
        if (0 > index)
        {
            return;
        }

        if (index >= m_GuildList.Count)
        {
            return;
        }

		GuildInfo guild = m_GuildList[index];
		UIGuildPrefapData data = item.Target.GetComponent<UIGuildPrefapData>();
        data.Item = item;
        data.Init();
		data.GuildCrest.spriteName = "guild_flower_small_" + guild.guildEmblem.ToString();
		data.GuildLevel.text = string.Format( StringTable.Get( STRING_DEFINE.STRING_INGUILD_LV ), guild.guildLv );
        data.GuildName.text = guild.guildName;
		data.GuildMasterName.text = guild.guildMasterName;
		data.GuildMemberCount.text = string.Format( StringTable.Get( STRING_DEFINE.STRING_COMMON_NUMBER, "{0}/{1}" ), guild.guildPerson, guild.MaxNum_OfMember );

		// Rank is zero-based: a negative value shows the no-rank text, and 0 is shown as 1.
		if (guild.Rank < 0 )
		{
			data.GuildRank.text			= StringTable.Get( STRING_DEFINE.STRING_NONE_GUILDRANK );
		}
		else
		{
			data.GuildRank.text			= ( guild.Rank + 1 ).ToString( );
		}
		
		// Only ranks 0 to 2 get a crown, with 0 taking the C sprite. Any other rank, negative ones
		// included, hides the icon.
		switch (guild.Rank)
		{
		case 0:
			data.GuildRankIcon.spriteName = "Title_crown_C";
			break;
			
		case 1:
			data.GuildRankIcon.spriteName = "Title_crown_B";
			break;
			
		case 2:
			data.GuildRankIcon.spriteName = "Title_crown_A";
			break;
			
		default:
			data.GuildRankIcon.enabled = false;
			break;
		}

		// Rows are named after the guild's number.
		data.gameObject.name = guild.guildSN.ToString();
		if (GameClient.MyGuildManager.IsJoinGuild() == true)
		{
			data.Disable_Button.SetActive(true);
		}
		else
        {
            data.Disable_Button.SetActive(false);
        }
        
        // There are three states. A guild already applied to shows only the cancel button. An
        // auto-accept guild shows the auto join button, with its collider off while the player is
        // in a guild. Any other guild shows the normal join button.
        if (GameClient.MyGuildManager.MyApplicatedList.IndexOf(guild.guildSN) < 0)
        {
			if (guild.guildAutoConsentFlag == "1")
            {
                data.Auto_Join.SetActive(true);
                data.Auto_Join_Button.SetActive(true);
                data.Join_Button.SetActive(false);
                data.Joinclear_Button.SetActive(false);

                if (GameClient.MyGuildManager.IsJoinGuild() == true)
                {
                    data.Auto_Join_Button.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    data.Auto_Join_Button.GetComponent<BoxCollider>().enabled = true;
                }
            }
            else
            {
                data.Auto_Join.SetActive(false);
                data.Auto_Join_Button.SetActive(false);
                data.Join_Button.SetActive(true);
                data.Joinclear_Button.SetActive(false);
                
                // This overrides the Disable_Button state set above, turning it on while the
                // player is in a guild or IsRequestFull is set.
                if (GameClient.MyGuildManager.IsJoinGuild() == true || m_bIsRequestFull == true)
                {
                    data.Disable_Button.SetActive(true);
                    data.Join_Button.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    data.Disable_Button.SetActive(false);
                    data.Join_Button.GetComponent<BoxCollider>().enabled = true;
                }
                
            }
        }
        else
        {
            data.Auto_Join.SetActive(false);
            data.Auto_Join_Button.SetActive(false);
            data.Join_Button.SetActive(false);
            data.Joinclear_Button.SetActive(true);
        }
    }

    /// <summary>
    /// Init refills the list from the manager before the panel is reset to the top and rebuilt for
    /// the new count.
    /// </summary>
    public void Show()
    {
        Init();
        m_DraggablePanel.TemplatePrefab = GameObject.Find("GuildListPrefap");
        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIGuildPrefapData>(m_GuildList.Count, SetData);
    }

	private void Init()
	{
		m_GuildList.Clear();

        if (null == GameClient.MyGuildManager.GuildList || 0 == GameClient.MyGuildManager.GuildList.Count)
        {
            return;
        }

		// Example: 35 guilds give a count of 20; 7 guilds give 7.
		int count = (GameClient.MyGuildManager.GuildList.Count <= 20) ? GameClient.MyGuildManager.GuildList.Count : 20;
		for (var i = 0; i < count; ++i)
		{
			m_GuildList.Add(GameClient.MyGuildManager.GuildList[i]);
		}
	}

	/// <summary>
	/// A null array leaves the current list as it is. When showMemberFullGuild is false, guilds
	/// reporting IsFullMember are skipped.
	/// </summary>
	public void ChangeList(GuildInfo[] guildList, bool showMemberFullGuild)
    {
        if (null == guildList)
        {
            return;
        }

        m_GuildList.Clear();
        
        foreach (GuildInfo gInfo in guildList)
        {
            if (showMemberFullGuild == false)
            {
                if(gInfo.IsFullMember() == false)
                {
                    m_GuildList.Add(gInfo);
                }
            }
            else
            {
                m_GuildList.Add(gInfo);
            }
        }

        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIGuildPrefapData>(m_GuildList.Count, SetData);
    }

	/// <summary>
	/// Read only by SetData, when rows are bound.
	/// </summary>
	public bool IsRequestFull
	{
		get { return m_bIsRequestFull; }
		set { m_bIsRequestFull = value; }
	}
}
