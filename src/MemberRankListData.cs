/*
 * Builds the ranking of the player's own guild members for a draggable panel. Init copies every
 * member out of the guild's Members dictionary without filtering and sorts them by guild war
 * points, highest first. Show then configures the panel and asks it for one row per member. The
 * panel calls SetData back per row, which fills level, name, id, face icon and war points, colors
 * the local player's row red and passes the row to SetRank. A member's displayed rank is therefore
 * its position after sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static HttpGameServer;
using StaticHolders;
public class MemberRankListData
{
    protected List<GuildMemberEntity> m_GuildMemberList = new List<GuildMemberEntity>();
    protected UICustomDraggablePanel m_DraggablePanel;

    public MemberRankListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    private void SetData(UIListItem item, int index)
    {
        // Indices outside the member list return without touching the row.
        if (0 > index)
            return;
        if (index >= m_GuildMemberList.Count)
            return;
        GuildMemberEntity pListData = m_GuildMemberList[index];

        UIMemberRankPrefapData pPrefapData = item.Target.GetComponent<UIMemberRankPrefapData>();
        pPrefapData.Item = item;
        pPrefapData.Init();

        pPrefapData.MemberLevel.text = StringLookup.GetString2(93112) + pListData.characterLv.ToString();
        pPrefapData.MemberName.text = pListData.nickName;
        pPrefapData.MemberID.text = pListData.usn.ToString();        
        GameClient.MyGuildManager.SetFaceIcon(pPrefapData.MemberPhoto, pListData.characterItemCode, pListData.helmetItemCode);
        // Only a positive war point total is printed as a number with its companion object shown;
        // zero or less shows a looked-up placeholder string and hides that object.
        if (0 < pListData.guildWarPoint)
        {
            pPrefapData.MemberWarPoint.text = pListData.guildWarPoint.ToString();
            pPrefapData.MemberWarPoint_text.SetActive(true);
        }
        else
        {
            pPrefapData.MemberWarPoint.text = StringLookup.GetString2(19401);
            pPrefapData.MemberWarPoint_text.SetActive(false);
        }
        SetRank(pPrefapData.gameObject, index);

        // The local player's row is found by comparing the member's usn with the user's m_GameUsn.
        if (DummyDataManager.Instance.GameUser.m_GameUsn == pListData.usn)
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
        // Every child of one container is hidden first, so only the markers chosen for this index
        // remain visible.
        for (int i = 0; i < component.transform.FindChild(StringLookup.GetString2(67433)).childCount; ++i)
        {
            component.transform.FindChild(StringLookup.GetString2(67433)).GetChild(i).gameObject.SetActive(false);
        }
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
            // Members below third place show two children and a label with the one-based position,
            // e.g. index 5 shows 6.
            component.transform.FindChild(StringLookup.GetString2(93211)).gameObject.SetActive(true);
            component.transform.FindChild(StringLookup.GetString2(93230)).gameObject.SetActive(true);
            component.transform.FindChild(StringLookup.GetString2(93211)).GetComponent<UILabel>().text = (inIndex + 1).ToString();
        }
    }

    public void Show()
    {
        Init();
        m_DraggablePanel.TemplatePrefab = GameObject.Find(StringLookup.GetString2(93259));
        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIMemberRankPrefapData>(m_GuildMemberList.Count, SetData);
    }

    private void Init()
    {
        m_GuildMemberList.Clear();
        
        Dictionary<long, GuildMemberEntity> pGuildMemberMap = GameClient.MyGuildManager.MyGuildInfo.Members;

        // Members come out in the dictionary's enumeration order, which the sort below replaces.
        foreach (KeyValuePair<long, GuildMemberEntity> memberPair in pGuildMemberMap)
        {
            m_GuildMemberList.Add(memberPair.Value);
        }

        // Sorting must follow the copy, since SetRank derives each rank from list position alone.
        ListSort();
    }
    private void ListSort()
    {
        // List.Sort is not stable, so members with equal war points may come out in any relative
        // order.
        m_GuildMemberList.Sort(CompareWarPoint);
    }
    private static int CompareWarPoint(GuildMemberEntity infoA, GuildMemberEntity infoB)
    {
        // Starting from -1, a larger war point for infoA keeps -1 so it sorts first, a smaller one
        // flips it to 1, and equal points give 0; e.g. 120 against 80 returns -1, putting the
        // 120-point member above and giving a descending order.
        int result = -1;

        if(infoA.guildWarPoint > infoB.guildWarPoint)
        {
            result *= 1;
        }
        else if(infoA.guildWarPoint < infoB.guildWarPoint)
        {
            result *= -1;
        }
        else
        {
            result = 0;
        }

        return result;
    }
}
