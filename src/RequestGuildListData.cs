/*
 * Shows the guild join requests the player has sent, as rows in a draggable panel. Show does not
 * load data itself: SetList must be called first with a consent info array, and Show then sizes
 * the panel from that copy and binds rows through SetData. DeleteItem removes one guild by serial
 * and immediately calls Show again so the panel reflects the shorter list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static HttpGameServer;
using StaticHolders;
public class RequestGuildListData
{
    protected List<ProtocolGuild_RequestConsentList.GuildConsentInfo> m_GuildList = new List<ProtocolGuild_RequestConsentList.GuildConsentInfo>();
    protected UICustomDraggablePanel m_DraggablePanel;

    public RequestGuildListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    private void SetData(UIListItem item, int index)
    {
        if (0 > index)
            return;
        if (index >= m_GuildList.Count)
            return;

        ProtocolGuild_RequestConsentList.GuildConsentInfo pListData = m_GuildList[index];

        UIRequestGuildPrefapData pPrefapData = item.Target.GetComponent<UIRequestGuildPrefapData>();
        pPrefapData.Item = item;
        pPrefapData.Init();
        
        pPrefapData.GuildCrest.spriteName = StringLookup.GetString2(93011) + pListData.guildEmblem.ToString();
        pPrefapData.GuildLevel.text = string.Format(StringLookup.GetString2(93024), pListData.guildLv);
        pPrefapData.GuildName.text = pListData.guildName;
        pPrefapData.GuildMasterName.text = pListData.guildMasterName;
        
        
        // The row object is renamed to the guild serial, so it can be matched back to its request
        // by name.
        pPrefapData.gameObject.name = pListData.guildSN.ToString();

        // A consent flag equal to a looked-up value shows the first result marker and cancel
        // button; any other value shows the second result and the clear button.
        if(pListData.consentFlag == StringLookup.GetString2(9997))
        {
            pPrefapData.Result1.SetActive(true);
            pPrefapData.BtnCancel.SetActive(true);
            pPrefapData.Result2.SetActive(false);
            pPrefapData.BtnClear.SetActive(false);
        }
        else
        {
            pPrefapData.Result1.SetActive(false);
            pPrefapData.BtnCancel.SetActive(false);
            pPrefapData.Result2.SetActive(true);
            pPrefapData.BtnClear.SetActive(true);
        }
    }

    public void Show()
    {
        m_DraggablePanel.TemplatePrefab = GameObject.Find(StringLookup.GetString2(93083));
        m_DraggablePanel.relativePositionOnReset = new Vector2(0f, 0f);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIRequestGuildPrefapData>(m_GuildList.Count, SetData);
    }

    public void SetList(ProtocolGuild_RequestConsentList.GuildConsentInfo[] guildList)
    {
        m_GuildList.Clear();
        // guildList must not be null, as its Length is read directly; the previous contents are
        // discarded first.
        for(int i=0; i<guildList.Length; i++)
        {
            m_GuildList.Add(guildList[i]);
        }
    }

    public void DeleteItem(long del_usn)
    {
        int idx = -1;
        // Only the first entry whose guildSN matches del_usn is removed; an unknown serial returns
        // without redrawing.
        for(int i=0; i<m_GuildList.Count; i++)
        {
            if(del_usn == m_GuildList[i].guildSN)
            {
                idx = i;
                break;
            }
        }

        if(-1 == idx)
            return;

        m_GuildList.RemoveAt(idx);

        Show();
    }
}
