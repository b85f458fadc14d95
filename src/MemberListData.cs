/*
 * Holds the guild member list and draws it into a shared UICustomDraggablePanel using the template
 * row named by m_prefabName. SetList loads members from a dictionary without drawing; the three
 * Sort methods reorder the list and call Show, which points the panel at the template and has it
 * call SetData back for each row. SetData fills the row, picks the grade icon and decides which
 * buttons appear from the member's grade, the viewer's own grade, and the management and
 * send-point flags set beforehand. DeleteItem and DeleteItemAll edit the list and redraw.
 */
using System.Linq;
using System.Collections.Generic;
using static HttpGameServer;
using static GameClient;
using Util;
using UnityEngine;

public class MemberListData
{
    protected UICustomDraggablePanel m_DraggablePanel;
    protected List<GuildMemberEntity> m_GuildMemberList = new List<GuildMemberEntity>();
    /// <summary>
    /// Read by SetData while rows are drawn, so it must be set before Show.
    /// </summary>
    protected bool m_bIsManagementMode = false;
    /// <summary>
    /// Gates the send-point controls in SetSendBuddyPointBtn; while false both are hidden.
    /// </summary>
    protected bool m_bIsSendPointMode = false;
    //길드원 목록 UI
    private string m_prefabName = "Guild_Member_Information_Line";


    public MemberListData( UICustomDraggablePanel  draggablePanel )
    {
        m_DraggablePanel = draggablePanel;   
    }

    //길드원 목록 SetData
    private void SetData(UIListItem item, int index)
    { 
        // Out-of-range indexes leave the row unchanged.
        if( 0 > index )
        { 
            return;
        }
        
        if (index >= m_GuildMemberList.Count)
        {
            return;
        }

        GuildMemberEntity memberInfo = m_GuildMemberList[index];
        UIMemberPrefapData prefabData = item.Target.GetComponent<UIMemberPrefapData>();
        prefabData.Item = item;
        prefabData.Init();

        prefabData.Level.text = "Lv. " + memberInfo.characterLv.ToString();
        prefabData.Name.text = memberInfo.nickName;
        prefabData.UserID.text = memberInfo.usn.ToString();
        prefabData.Point.text = memberInfo.guildContributionPoint.ToString();
        prefabData.Grade.text = memberInfo.guildMemberGrade.ToString();
        MyGuildManager.SetFaceIcon( prefabData.Photo,  memberInfo.characterItemCode,  memberInfo.helmetItemCode );

        //마지막 접속시간 생성
        System.DateTime lastLoginTime = UtilTime.ConvertLocalTime(memberInfo.loginDate);

        // Elapsed time is shown in its largest whole unit: 2 days 3 hours shows message 60 with 2,
        // 4 hours shows message 61 with 4, and under an hour, or a negative difference, shows
        // message 61 with 1.
        System.TimeSpan timeDifference = System.DateTime.UtcNow - lastLoginTime;
        if (timeDifference.Days > 0)
        { 
            prefabData.LoginTime.text = string.Format(StringTable.Get(StringData.STR_GUILD_MESSAGE_60), timeDifference.Days);
        }
        else if (timeDifference.Hours > 0)
        { 
            prefabData.LoginTime.text = string.Format(StringTable.Get(StringData.STR_GUILD_MESSAGE_61), timeDifference.Hours);
        }
        else
        {  //시간이 0이면 1 
            prefabData.LoginTime.text = string.Format(StringTable.Get(StringData.STR_GUILD_MESSAGE_61), "1");
        }

        // All three grade icons are switched off first so exactly one is on afterwards: grade 1
        // the master icon, grade 2 the second icon, any other value the member icon.
        prefabData.Profile_Master.gameObject.SetActive(false);
        prefabData.Profile_Second.gameObject.SetActive(false);
        prefabData.Profile_Member.gameObject.SetActive(false);

        if (memberInfo.guildMemberGrade == 1) //길마
        {
            prefabData.Profile_Master.gameObject.SetActive(true);
        }
        else if (memberInfo.guildMemberGrade == 2) //부길마
        {
            prefabData.Profile_Second.gameObject.SetActive(true);
        }
        else //나머지는 길원
        {
            prefabData.Profile_Member.gameObject.SetActive(true);
        }


        if (m_bIsManagementMode == true)
        {
            //길마면 부길마의 버튼을 활성화 시켜줌( 길원인 경우 꺼져있음 )
            if (prefabData.gameObject.name == "Guild_Member_Info_View(Clone)")
            {
                if (MyGuildManager.MyMemberGrade == Guild.GuildMemberClass.CHAIRMAN)
                {
                    prefabData.Profile_Second.GetComponent<BoxCollider>().enabled = true;
                    prefabData.Profile_Member.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

        // Each button block runs only if the template row has that child, so one SetData serves
        // every template. Enter_Btn is hidden when the viewer is a plain MEMBER or the target is
        // grade 1 or 2.
        if (prefabData.gameObject.transform.FindChild("Enter_Btn") != null)
        {
            if (MyGuildManager.MyMemberGrade == Guild.GuildMemberClass.MEMBER ||
                memberInfo.guildMemberGrade == 2 ||
                memberInfo.guildMemberGrade == 1)
            {
                prefabData.gameObject.transform.FindChild("Enter_Btn").gameObject.SetActive(false);
            }
            else
            {
                prefabData.gameObject.transform.FindChild("Enter_Btn").gameObject.SetActive(true);
            }
        }

        if (prefabData.gameObject.transform.FindChild("Choice_Btn") != null)
        {
            // Choice_Btn is shown for every member except grade 1.
            if (memberInfo.guildMemberGrade == 1)
            {
                prefabData.gameObject.transform.FindChild("Choice_Btn").gameObject.SetActive(false);
            }
            else
            {
                prefabData.gameObject.transform.FindChild("Choice_Btn").gameObject.SetActive(true);
            }
        }
        
        if (prefabData.gameObject.transform.FindChild("SendBuddyPoint_Btn") != null)
        {
            // Send-point controls are set only when both the button and its disabled counterpart
            // exist.
            if (prefabData.gameObject.transform.FindChild("SendBuddyPoint_Disable_Btn") != null)
            {
                SetSendBuddyPointBtn(prefabData.gameObject, memberInfo.usn);
            }
        }
    }

    public void SetSendBuddyPointBtn(GameObject memberPrefab, long toUSN)
    {
        GameObject activeBtn = memberPrefab.transform.FindChild("SendBuddyPoint_Btn").gameObject;
        GameObject activeImg = memberPrefab.transform.FindChild("SendBuddyPoint_Disable_Btn").gameObject;

        // With friendship sending switched off, both controls are hidden and nothing else is
        // checked.
        if (GameClient.Contents_On_Off_Data.Contents_On_Off_FriendShipSend == false)
        {
            activeBtn.SetActive(false);
            activeImg.SetActive(false);
            return;
        }

        // Also hidden when send mode is off or the row is the viewer's own serial number.
        if (m_bIsSendPointMode == false ||
            toUSN == DummyDataManager.Instance.GameUser.m_GameUsn)
        {
            activeBtn.SetActive(false);
            activeImg.SetActive(false);
            return;
        }

        // toUSN must be a key of MyGuildInfo.Members, since the dictionary indexer throws for an
        // absent key; the expiry date is converted like the login dates.
        long exDate = GameClient.MyGuildManager.MyGuildInfo.Members[toUSN].guildFriendShipExpiredDate;
        System.DateTime lastLoginTime = UtilTime.ConvertLocalTime(exDate);
        // timeDifference is the time left until expiry; once expiry is past the active button
        // shows, otherwise the disabled image shows with that time left.
        System.TimeSpan timeDifference = lastLoginTime - System.DateTime.UtcNow;

        //만료 시간이 없는 상태 상대방에게 보낼 수 있음
        if (System.DateTime.UtcNow > lastLoginTime)
        {
            activeBtn.SetActive(true);
            activeImg.SetActive(false);
        }
        else
        {
            activeBtn.SetActive(false);
            activeImg.SetActive(true);

            UILabel remainText = activeImg.transform.FindChild("Remaining Time").GetComponent<UILabel>();

            // A day or more left always reads 23 hours, less than a day reads the whole hours, and
            // under an hour reads the minutes with the STR_COMMON_TIME label, so 45 minutes left
            // shows 45.
            if (timeDifference.Days > 0)
            {
                remainText.text = string.Format("({0}{1})", 23, StringTable.Get(StringData.STR_COMMON_TIME_HOUR));
            }
            else if (timeDifference.Hours > 0)
            {
                remainText.text = string.Format("({0}{1})", timeDifference.Hours, StringTable.Get(StringData.STR_COMMON_TIME_HOUR));
            }
            else
            {
                remainText.text = string.Format("({0}{1})", timeDifference.Minutes, StringTable.Get(StringData.STR_COMMON_TIME));
            }
        }    
    }

    public void Show()
    {
        m_DraggablePanel.TemplatePrefab = GameObject.Find(m_prefabName);
        m_DraggablePanel.relativePositionOnReset = new UnityEngine.Vector2(0, 0);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIMemberPrefapData>(m_GuildMemberList.Count, SetData);
    }

    //길드원 리스트
    public void SetList( Dictionary<long, GuildMemberEntity> memberList )
    {
        m_GuildMemberList.Clear();

        // Order follows the dictionary's enumeration; nothing is sorted or redrawn here, so a Sort
        // method or Show must follow.
        List<KeyValuePair<long, GuildMemberEntity>> memberListSorting = memberList.ToList();
        for (int i = 0; i < memberListSorting.Count; ++i)
        {
            m_GuildMemberList.Add(memberListSorting[i].Value);
        }
    }
    

    public void SetManagementMode(bool isChangeGrade)
    {
        m_bIsManagementMode = isChangeGrade;
    }

    public void SetSendBuddyPointMode(bool isSendPoint)
    {
        m_bIsSendPointMode = isSendPoint;
    }

    public void SetPrefap(string name)
    {
        m_prefabName = name;
    }

    public void Sort_Contribute()
    {
        // The comparer returns -1 when A's value is larger, so the order is descending:
        // contributions 10, 40, 25 become 40, 25, 10; equal values may swap, since List.Sort is
        // not stable.
        m_GuildMemberList.Sort(
        delegate(GuildMemberEntity infoA, GuildMemberEntity infoB)
        {
            int sortResult = -1;
            if (infoA.guildContributionPoint > infoB.guildContributionPoint)
            {
                sortResult *= 1;
            }
            else if (infoA.guildContributionPoint == infoB.guildContributionPoint)
            {
                sortResult = 0;
            }
            else if (infoA.guildContributionPoint < infoB.guildContributionPoint)
            {
                sortResult *= -1;
            }
            return sortResult;
        });
        Show();
    }

    public void Sort_Login()
    {
        // Same descending rule on loginDate, so the larger value comes first.
        m_GuildMemberList.Sort(
        delegate(GuildMemberEntity infoA, GuildMemberEntity infoB)
        {
            int sortResult = -1;
            if (infoA.loginDate > infoB.loginDate)
            {
                sortResult *= 1;
            }
            else if (infoA.loginDate == infoB.loginDate)
            {
                sortResult = 0;
            }
            else if (infoA.loginDate < infoB.loginDate)
            {
                sortResult *= -1;
            }
            return sortResult;
        });
        Show();
    }

    public void Sort_Level()
    {
        // Same descending rule on character level.
        m_GuildMemberList.Sort(
        delegate(GuildMemberEntity infoA, GuildMemberEntity infoB)
        {
            int sortResult = -1;
            if (infoA.characterLv > infoB.characterLv)
            {
                sortResult *= 1;
            }
            else if (infoA.characterLv == infoB.characterLv)
            {
                sortResult = 0;
            }
            else if (infoA.characterLv < infoB.characterLv)
            {
                sortResult *= -1;
            }
            return sortResult;
        });
        Show();
    }
    


    //길드원 리스트 아이템 삭제
    public void DeleteItem( long del_usn )
    {
        int removeArrayIndex = -1;
        // Removes only the first row with that usn; when none matches, the panel is not redrawn.
        for( int i = 0; i < m_GuildMemberList.Count; ++ i )
        {
            if( del_usn == m_GuildMemberList[ i ].usn )
            {
                removeArrayIndex = i;
                break;
            }
        }
        if( -1 == removeArrayIndex )
        {
            return;
        }
        m_GuildMemberList.RemoveAt( removeArrayIndex );
        Show();
    }

    //길드원 리스트 아이템 전체 삭제
    public void DeleteItemAll()
    {
        m_GuildMemberList.Clear();
        Show();
    }

    //길드원 찾기
    public GuildMemberEntity FindItem( long _usn )
    {
        // Returns the first member with this usn, or null when none is in the list.
        for( int i = 0; i < m_GuildMemberList.Count; ++ i )
        {
            if( _usn == m_GuildMemberList[ i ].usn )
            {
                return m_GuildMemberList[ i ];
            }
        }
        return null;
    }
}
