/*
 * Builds the list of recommended guilds a player can apply to, shown in a draggable panel. Show
 * calls Init, which copies every value of the guild manager's RecommendGuildList dictionary in
 * enumeration order. It then configures the panel and asks it for one row per guild, with SetData
 * as the row callback. SetData fills the guild's crest, level, name, master, member count and
 * rank. It then picks which join controls to show from three inputs: whether the player already
 * has a guild, whether this guild is in the player's application list, and the IsRequestFull flag
 * set from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static HttpGameServer;
using StaticHolders;
public class RecommendGuildListData
{
    protected List<RecommendGuildInfo> m_GuildList = new List<RecommendGuildInfo>();
    protected UICustomDraggablePanel m_DraggablePanel;
    /// <summary>
    /// Read only inside SetData, so a change to IsRequestFull shows up only when rows are bound
    /// again, e.g. on the next Show.
    /// </summary>
    protected bool m_bIsRequestFull;

    public RecommendGuildListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    private void SetData(UIListItem item, int index)
    {
        if (0 > index)
            return;
        if (index >= m_GuildList.Count)
            return;
        RecommendGuildInfo pListData = m_GuildList[index];

        UIGuildPrefapData pPrefapData = item.Target.GetComponent<UIGuildPrefapData>();
        pPrefapData.Item = item;
        pPrefapData.Init();
        
        pPrefapData.GuildCrest.spriteName = StringLookup.GetString2(93011) + pListData.guildEmblem.ToString();
        pPrefapData.GuildLevel.text = string.Format(StringLookup.GetString2(93024), pListData.guildLv);
        pPrefapData.GuildName.text = pListData.guildName;
        pPrefapData.GuildMasterName.text = pListData.guildMasterName;
        pPrefapData.GuildMemberCount.text = string.Format(StringLookup.GetString2(77711), pListData.guildPerson, pListData.MaxNum_OfMember);
        // A negative Rank shows a looked-up placeholder string; otherwise the zero-based Rank is
        // shown one-based, so Rank 0 reads 1.
        if(0 > pListData.Rank)
        {
            pPrefapData.GuildRank.text = StringLookup.GetString2(19401);
        }
        else
        {
            pPrefapData.GuildRank.text = (pListData.Rank + 1).ToString();
        }
        
        // Ranks 0 to 2 each get their own icon sprite; any other value, negative ones included,
        // disables the icon component.
        switch(pListData.Rank)
        {
        case 0:
            {
                pPrefapData.GuildRankIcon.spriteName = StringLookup.GetString2(93039);
            }
            break;
        case 1:
            {
                pPrefapData.GuildRankIcon.spriteName = StringLookup.GetString2(93046);
            }
            break;
        case 2:
            {
                pPrefapData.GuildRankIcon.spriteName = StringLookup.GetString2(93053);
            }
            break;
        default:
                pPrefapData.GuildRankIcon.enabled = false;
                break;
        }
        
        // The row object is renamed to the guild serial, so the row can be matched back to its
        // guild by name.
        pPrefapData.gameObject.name = pListData.guildSN.ToString();

        // This first setting of the disabled overlay depends only on whether the player already
        // belongs to a guild; the ordinary-join branch below may overwrite it.
        if(GameClient.MyGuildManager.IsJoinGuild())
        {
            pPrefapData.Disable_Button.SetActive(true);
        }
        else
        {
            pPrefapData.Disable_Button.SetActive(false);
        }
        
        // IndexOf below zero means this guild's serial is not in the player's application list, so
        // join controls are offered; otherwise only the button in the else branch is shown.
        if(0 > GameClient.MyGuildManager.MyApplicatedList.IndexOf(pListData.guildSN))
        {
            // When the auto-consent flag equals a looked-up value, the auto-join marker and button
            // replace the ordinary join button.
            if(pListData.guildAutoConsentFlag == StringLookup.GetString2(9997))
            {
                pPrefapData.Auto_Join.SetActive(true);
                pPrefapData.Auto_Join_Button.SetActive(true);
                pPrefapData.Join_Button.SetActive(false);
                pPrefapData.Joinclear_Button.SetActive(false);
            }
            else
            {
                pPrefapData.Auto_Join.SetActive(false);
                pPrefapData.Auto_Join_Button.SetActive(false);
                pPrefapData.Join_Button.SetActive(true);
                pPrefapData.Joinclear_Button.SetActive(false);

                // For ordinary joins, the overlay is shown and the join button's collider turned
                // off when the player is already in a guild or the request-full flag is set, so
                // the button cannot be clicked.
                if(true == GameClient.MyGuildManager.IsJoinGuild() || m_bIsRequestFull)
                {
                    pPrefapData.Disable_Button.SetActive(true);
                    pPrefapData.Join_Button.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    pPrefapData.Disable_Button.SetActive(false);
                    pPrefapData.Join_Button.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
        else
        {
            pPrefapData.Auto_Join.SetActive(false);
            pPrefapData.Auto_Join_Button.SetActive(false);
            pPrefapData.Join_Button.SetActive(false);
            pPrefapData.Joinclear_Button.SetActive(true);
        }
    }

    public void Show()
    {
        Init();
        m_DraggablePanel.TemplatePrefab = GameObject.Find(StringLookup.GetString2(93060));
        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIGuildPrefapData>(m_GuildList.Count, SetData);
    }

    private void Init()
    {
        m_GuildList.Clear();
        // A null or empty source leaves the list empty, so Show sets up zero rows.
        if(null == GameClient.MyGuildManager.RecommendGuildList || 0 == GameClient.MyGuildManager.RecommendGuildList.Count)
        {
            return;
        }

        foreach(KeyValuePair<long, RecommendGuildInfo> infoPair in GameClient.MyGuildManager.RecommendGuildList)
        {
            m_GuildList.Add(infoPair.Value);
        }
    }

    public bool IsRequestFull
    {
        set
        {
            m_bIsRequestFull = value;
        }
        get
        {
            return m_bIsRequestFull;
        }
    }
}
