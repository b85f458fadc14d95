/*
 * Keeps a local list of the guild's pending applicants and draws it into a shared
 * UICustomDraggablePanel. Show refills the list from MyGuildManager.Applicants through Init, then
 * gives the panel the row count and SetData, which the panel calls back once per row index to fill
 * level, name, serial, face and last-login text.
 */
using System.Collections.Generic;

using Util;
using static GameClient;


/// <summary>
/// 가입 신청자 리스트 정보.
/// </summary>
public class ApplyMemberListData
{
    protected UICustomDraggablePanel m_DraggablePanel;
    //길드신청자 리스트
    protected List<GuildApplicant> m_ApplyMemberList = new List<GuildApplicant>();
    protected bool m_bIsMyGuildMode = true;


    /// <summary>
    /// 생성자.
    /// </summary>
    public ApplyMemberListData(UICustomDraggablePanel draggablePanel)
    {
        m_DraggablePanel = draggablePanel;
    }

    //신청자 리스트 SetData
    private void SetData(UIListItem item, int index)
    {
        // Guards the panel's callback: an index outside the list leaves that row untouched.
        if (0 > index)
        {
            return;
        }

        if (index >= m_ApplyMemberList.Count)
        {
            return;
        }

        GuildApplicant memberInfo = m_ApplyMemberList[index];
        UIApplyMemberPrefabData prefabData = item.Target.GetComponent<UIApplyMemberPrefabData>();

        prefabData.Item = item;
        prefabData.Init();

        prefabData.Level.text = "Lv. " + memberInfo.level.ToString();
        prefabData.Name.text = memberInfo.Name;
        prefabData.UserID.text = memberInfo.UserSN.ToString();
        MyGuildManager.SetFaceIcon(prefabData.Photo, memberInfo.characterCode, memberInfo.helmetItemCode);

        //마지막 접속시간 생성
        System.DateTime lastLoginTime = UtilTime.ConvertLocalTime(memberInfo.loginDate);
        // Elapsed time since last login is shown in its largest whole unit: 30 hours gives Days 1
        // and message 60 with 1, 5 hours gives message 61 with 5, and anything under an hour,
        // including a negative difference, falls to the last branch and shows 1.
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

    }

    //신청자 리스트 Show
    public void Show()
    {
        Init();
        // GameObject.Find only returns active objects, so the template row must be active in the
        // scene when Show runs.
        m_DraggablePanel.TemplatePrefab = UnityEngine.GameObject.Find("Guild_Applicants_Information_Line"); ;
        m_DraggablePanel.relativePositionOnReset = new UnityEngine.Vector2(0, 0);
        m_DraggablePanel.ResetPosition();
        m_DraggablePanel.Init<UIApplyMemberPrefabData>(m_ApplyMemberList.Count, SetData);
    }

    private void Init()
    {
        // Cleared first so no stale entries remain; with no guild or no applicant collection the
        // list stays empty and the panel is built with zero rows.
        m_ApplyMemberList.Clear();
        if (MyGuildManager.MyGuildInfo == null ||
            MyGuildManager.Applicants == null)
        {
            return;
        }

        foreach (KeyValuePair<long, GuildApplicant> member in MyGuildManager.Applicants)
        {
            m_ApplyMemberList.Add(member.Value);
        }
    }

    //신청자 리스트 아이템 삭제
    public void DeleteItem(long del_usn)
    {
        // Looks for the first applicant with this serial; if none matches, nothing is removed or
        // redrawn.
        int removeArrayIndex = -1;
        for (int i = 0; i < m_ApplyMemberList.Count; ++i)
        {
            if (del_usn == m_ApplyMemberList[i].UserSN)
            {
                removeArrayIndex = i;
                break;
            }
        }
        if (-1 == removeArrayIndex)
        {
            return;
        }

        m_ApplyMemberList.RemoveAt(removeArrayIndex);
        // Show reloads from MyGuildManager.Applicants through Init, so the rows drawn afterwards
        // follow that collection rather than this removal alone; DeleteItemAll behaves the same
        // way.
        Show();
    }

    //신청자 리스트 아이템 전체 삭제
    public void DeleteItemAll()
    {
        m_ApplyMemberList.Clear();
        Show();
    }


}
