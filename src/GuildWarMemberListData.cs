/*
 * Holds guild-war participant records and draws them into a UICustomDraggablePanel. SetList
 * replaces the list with a caller's entries and sorts them by DPS from highest to lowest, but does
 * not redraw. Show passes the row count and SetData to the panel, which calls SetData back per row
 * index to fill level, name, serial, face, weapon icon, attack and defense.
 */
using System.Collections.Generic;

using Util;
using static GameClient;


/// <summary>
/// 길드원 리스트
/// </summary>
internal sealed class GuildWarMemberListData
{
    protected UICustomDraggablePanel m_DraggablePanel;
    protected List<GuildWar.UserInfo_GuildWar> m_GuildMemberList = new List<GuildWar.UserInfo_GuildWar>();

    public GuildWarMemberListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    /// <summary>
    /// UICustomDraggablePanel를 SetData
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void SetData(UIListItem item, int index)
    {
        // An index outside the list is ignored and the row stays as it was.
        if (0 > index)
        {
            return;
        }

        if (index >= m_GuildMemberList.Count)
        {
            return;
        }

        GuildWar.UserInfo_GuildWar memberInfo = m_GuildMemberList[index];

        UIGuildWarMemberPrefabData prefabData = item.Target.GetComponent<UIGuildWarMemberPrefabData>();
        prefabData.Item = item;
        prefabData.Init();
        prefabData.Level.text = "Lv. " + memberInfo.Level.ToString();
        prefabData.Name.text = memberInfo.NickName;
        prefabData.UserID.text = memberInfo.USN.ToString();
        // The invite marker is hidden for every row of this list.
        prefabData.Invite.SetActive(false);
        MyGuildManager.SetFaceIcon(prefabData.Photo, memberInfo.ItemsInfo.Character.Code, memberInfo.ItemsInfo.Helmet.Code);

     
        string iconName = "ico_guildwar_";
        // Each weapon family shares one sprite whatever the blade: the axe, sword and katar forms
        // of Great map to Greatsword, of Dual to Dualswords and of Shield to Oneswordshield; any
        // other weapon type gets no sprite assignment here.
        switch (memberInfo.WeaponType)
        {
            case eWeaponType.GreatAxe:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Greatsword", iconName);
                break;
            case eWeaponType.GreatSword:
            case eWeaponType.GreatKatar:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Greatsword", iconName);
                break;
            case eWeaponType.DualAxe:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Dualswords", iconName);
                break;
            case eWeaponType.DualSword:
            case eWeaponType.DualKatar:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Dualswords", iconName);
                break;
            case eWeaponType.ShieldAxe:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Oneswordshield", iconName);
                break;
            case eWeaponType.ShieldSword:
            case eWeaponType.ShieldKatar:
                prefabData.Icon_Weapon.spriteName = string.Format("{0}Oneswordshield", iconName);
                break;
        }

        prefabData.Attack.text = memberInfo.Attack_Point.ToString();
        prefabData.Defence.text = memberInfo.Defense_Point.ToString();
    }

    /// <summary>
    /// 화면 갱신
    /// </summary>
    public void Show()
    {
        // No template prefab is assigned here, so the panel builds rows from whichever template it
        // already holds.
        m_DraggablePanel.Init<UIGuildWarMemberPrefabData>(m_GuildMemberList.Count, SetData);
        m_DraggablePanel.relativePositionOnReset = new UnityEngine.Vector2(0, 0);
        m_DraggablePanel.ResetPosition();
    }

    //길드원 리스트
    public void SetList(List<GuildWar.UserInfo_GuildWar> guildList)
    {
        // Replaces rather than appends, and the sort runs before any later Show.
        m_GuildMemberList.Clear();
        for (int i = 0; i < guildList.Count; ++i)
        {
            m_GuildMemberList.Add(guildList[i]);
        }
        ListSort();
    }

    /// <summary>
    /// 리스트 정렬
    /// </summary>
    private void ListSort()
    {
        m_GuildMemberList.Sort(
        delegate(GuildWar.UserInfo_GuildWar infoA, GuildWar.UserInfo_GuildWar infoB)
        {
            // Returns -1 when A has the higher DPS, 1 when lower and 0 when equal, so the order is
            // descending: DPS 500, 800, 300 becomes 800, 500, 300. List.Sort is not stable, so
            // members with equal DPS may change relative order.
            int sortResult = -1;
            if (infoA.DPS > infoB.DPS)
            {
                sortResult *= 1;
            }
            else if (infoA.DPS < infoB.DPS)
            {
                sortResult *= -1;
            }
            else
            {
                sortResult = 0;
            }
            return sortResult;
        });
         
    }

}
