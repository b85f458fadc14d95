/*
 * Builds the current guild ranking list for a draggable panel from the guild manager's GuildList.
 * Show calls Init to copy only the guilds with a positive Score, then configures the panel and
 * passes it the row count and SetData as the per-row callback. SetData fills a row from the copied
 * guild at that index and colors the player's own guild red. It then hands the row object to
 * SetRank, which toggles rank markers purely by list position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static HttpGameServer;
using StaticHolders;
public class GuildRankListData
{
    protected List<GuildInfo> m_GuildList = new List<GuildInfo>();
    protected UICustomDraggablePanel m_DraggablePanel;

    public GuildRankListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    private void SetData(UIListItem item, int index)
    {
        // Out-of-range indices return early and leave the row as it was.
        if (0 > index)
            return;
        if (index >= m_GuildList.Count)
            return;

        GuildInfo pListData = m_GuildList[index];

        UIGuildRankPrefapData pPrefapData = item.Target.GetComponent<UIGuildRankPrefapData>();
        pPrefapData.Item = item;
        pPrefapData.Init();

        pPrefapData.GuildCrest.spriteName = StringLookup.GetString2(93011) + pListData.guildEmblem.ToString();
        pPrefapData.GuildLevel.text = StringLookup.GetString2(93112) + pListData.guildLv.ToString();
        pPrefapData.GuildName.text = pListData.guildName;
        pPrefapData.GuildWarPoint.text = pListData.Score.ToString();
        pPrefapData.GuildID.text = pListData.guildSN.ToString();
        SetRank(pPrefapData.gameObject, index);

        // Only the row whose guild serial equals the player's guild serial turns red; all others
        // are explicitly reset to white.
        if (GameClient.MyGuildManager.MyGuildInfo.guildSN == pListData.guildSN)
        {
            pPrefapData.Background.color = new Color(1f, 0f, 0f);
        }
        else
        {
            pPrefapData.Background.color = new Color(1f, 1f, 1f);
        }
    }
    private void SetRank(GameObject component, int inIndex)
    {
        // All children of one container are hidden before the marker for this index is switched
        // on.
        for (int i = 0; i < component.transform.FindChild(StringLookup.GetString2(67433)).childCount; ++i)
        {
            component.transform.FindChild(StringLookup.GetString2(67433)).GetChild(i).gameObject.SetActive(false);
        }
        // The first-place suffix is stripped first when the name ends with it, so a row object
        // rebound to another index loses it and one rebound to index 0 carries it only once.
        string rankSuffix = StringLookup.GetString2(93148);
        if (!string.IsNullOrEmpty(rankSuffix) && component.name.EndsWith(rankSuffix))
            component.name = component.name.Substring(0, component.name.Length - rankSuffix.Length);
        if (0 == inIndex)
        {
            component.transform.FindChild(StringLookup.GetString2(93119)).gameObject.SetActive(true);
            component.name = component.name + StringLookup.GetString2(93148);
        }
        else if (1 == inIndex)
        {
            component.transform.FindChild(StringLookup.GetString2(93153)).gameObject.SetActive(true);
        }
        else if (2 == inIndex)
        {
            component.transform.FindChild(StringLookup.GetString2(93182)).gameObject.SetActive(true);
        }
        else
        {
            // Ranks beyond the top three show two children and print the one-based position, e.g.
            // index 3 prints 4.
            component.transform.FindChild(StringLookup.GetString2(93211)).gameObject.SetActive(true);
            component.transform.FindChild(StringLookup.GetString2(93230)).gameObject.SetActive(true);
            component.transform.FindChild(StringLookup.GetString2(93211)).GetComponent<UILabel>().text = (inIndex + 1).ToString();
        }
    }

    public void Show()
    {
        // Init runs before the panel setup so the row count passed below matches the freshly
        // filtered list.
        Init();
        m_DraggablePanel.TemplatePrefab = GameObject.Find(StringLookup.GetString2(93286));
        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIGuildRankPrefapData>(m_GuildList.Count, SetData);
    }

    private void Init()
    {
        m_GuildList.Clear();
        if(null == GameClient.MyGuildManager.GuildList || 0 == GameClient.MyGuildManager.GuildList.Count)
        {
            return;
        }

        for(int i=0; i<GameClient.MyGuildManager.GuildList.Count; ++i)
        {
            // Zero or negative scores are skipped, so such guilds never get a row or a rank.
            if(0 < GameClient.MyGuildManager.GuildList[i].Score)
            {
                m_GuildList.Add(GameClient.MyGuildManager.GuildList[i]);
            }
        }
    }
}
