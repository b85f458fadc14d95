/*
 * Drives the guild-management list, where the applicant tab and the member and delegate tabs all
 * draw into one UICustomDraggablePanel found under Management_List. Start or Reflash creates the
 * two list-data objects on first use; Show then either redraws applicants or sets MemberListData's
 * row template and mode and requests the member list from MyGuildManager. Members are drawn only
 * from that request's callback, after loading and sorting by contribution. Because the panel is
 * shared, whichever list calls Show last is the one on screen.
 */
using Util;
using static GameClient;
using UnityEngine;



/// <summary>
/// 길드 관리에서 쓰는 리스트 클래스.
/// </summary>
public class GuildManagementList : MonoBehaviour
{
    //길드신청자 리스트
    protected ApplyMemberListData m_ApplyMemberListData;
    protected MemberListData m_MemberListData;


    //#################################################
    //					Methods
    //#################################################

    void Start()
    {
        // Both fields are created together in LoadInitializer, so either being set means Reflash
        // already initialized them.
        if (m_ApplyMemberListData == null && m_MemberListData == null)
        {
            LoadInitializer();
        }
    }

    /// <summary>
    /// 초기 설정 하는 부분.
    /// </summary>
    private void LoadInitializer()
    {
        UICustomDraggablePanel DraggablePanel = transform.FindChild("Management_List").GetComponent<UICustomDraggablePanel>();
        
        m_ApplyMemberListData = new ApplyMemberListData(DraggablePanel);
        m_MemberListData = new MemberListData(DraggablePanel);
    }

    
    /// <summary>
    /// 갱신
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="update"></param>
    public void Show(UIGuildManagement.ManagementTab mode, bool update)
    {
        switch (mode)
        {
            case UIGuildManagement.ManagementTab.e_Apply:
                {
                    // true asks for a fresh applicant list and draws in the callback whatever its
                    // result code; false redraws from the applicants MyGuildManager already holds.
                    if (update == true)
                    {
                        UpdateApplicantsList();
                    }
                    else
                    {
                        m_ApplyMemberListData.Show();
                    }
                }
                break;
            case UIGuildManagement.ManagementTab.e_Member:
                // Template name and mode must be set before the request, because
                // MemberListData.SetData reads them when the callback draws rows.
                m_MemberListData.SetPrefap("Guild_Member_Info_View");
                m_MemberListData.SetManagementMode(true);
                UpdateMemberList();
                break;
            case UIGuildManagement.ManagementTab.e_Delegate:
                m_MemberListData.SetPrefap("Choice_Master_View");
                m_MemberListData.SetManagementMode(false);
                UpdateMemberList();
                break;
        }
    }

    /// <summary>
    /// 화면 데이처 갱신
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="update"></param>
    public void Reflash(UIGuildManagement.ManagementTab mode, bool update = true)
    {
        // Lets Reflash be used before Unity calls Start.
        if (m_ApplyMemberListData == null && m_MemberListData == null)
        {
            LoadInitializer();
        }
        Show(mode, update);
    }


    //길드 가입 신청자 갱신
    private void UpdateApplicantsList()
    {
        MyGuildManager.UpdateApplicantList( ( int res ) =>
        {
            m_ApplyMemberListData.Show();
        });
    }

    //길드원 리스트 갱신
    private void UpdateMemberList()
    {
        MyGuildManager.RequestMyMemberList(OnReceiveMyMemberList);
    }
    
    //공헌도 내림차순으로 정렬
    public void ArrangeContribute()
    {
        m_MemberListData.Sort_Contribute();
    }

    //접근시간 내림차순으로 정렬
    public void ArrangeAccessTime()
    {
        m_MemberListData.Sort_Login();
    }

    //레벨 내림차순으로 정렬
    public void ArrangeLevel()
    {
        m_MemberListData.Sort_Level();
    }

    /// <summary>
    /// 멤버 리스트에서 삭제 
    /// </summary>
    /// <param name="memberUSN"></param>
    public void DeleteItem(string memberUSN )
    {
        long SrcUSN = 0;
        // The parse result is not checked: an unparsable string leaves SrcUSN at 0, so only a
        // member whose usn is 0 would be removed.
        bool res = long.TryParse(memberUSN, out SrcUSN);
        m_MemberListData.DeleteItem(SrcUSN);
    }

    /// <summary>
    /// 리스트 아이템 모두 삭제
    /// </summary>
    public void DeleteItemAll()
    { 
        m_MemberListData.DeleteItemAll();
        // Runs after the member list is cleared, so the shared panel ends up showing the applicant
        // list as its Show reloads it.
        m_ApplyMemberListData.DeleteItemAll();
    }


    /// <summary>
    ///  길드원 조회
    /// </summary>
    /// <param name="res"></param>
    private void OnReceiveMyMemberList(int res)
    {
        // Only result code 1 updates the list; SetList does not redraw, so ArrangeContribute's
        // sort and Show are what put members on screen.
        if (res == 1)
        { 
            m_MemberListData.SetList(MyGuildManager.MyGuildInfo.Members);
            ArrangeContribute();
        }
    }
}
