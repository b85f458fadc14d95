using Util;
using static GameClient;
using UnityEngine;

/// <summary>
/// 길드 순위 에서 쓰는 리스트 클래스.
/// </summary>
public class GuildRankList : MonoBehaviour  
{
    //길드원 별 순위
    protected MemberRankListData m_MemberRankListData;
    //길드 순위
    protected GuildRankListData m_GuildRankListData;
    //지난번 순위
    protected GuildLastRankListData m_GuildLastRankListData;
    


    //#################################################
    //					Methods
    //#################################################
    void Start()
    { 
        // Always builds the lists and opens the member contribution tab on start.
        LoadInitializer();
    }

    /// <summary>
    /// 초기 설정 하는 부분.
    /// </summary>
    private void LoadInitializer()
    {
        // All three ranking lists share the Management_List panel, and each redraws it in its own
        // callback.
        UICustomDraggablePanel DraggablePanel = transform.FindChild("Management_List").GetComponent<UICustomDraggablePanel>();

        m_MemberRankListData = new MemberRankListData( DraggablePanel );
        m_GuildRankListData = new GuildRankListData( DraggablePanel );
        m_GuildLastRankListData = new GuildLastRankListData(DraggablePanel);
        //기본은 회원 순위로 시작
        Reflash(UIGuildWar_Search.GuildWarTab.e_Contribut);
    }

    /// <summary>
    /// 갱신
    /// </summary>
    /// <param name="mode"></param>
    public void Show(UIGuildWar_Search.GuildWarTab mode)
    {
        // Each tab sends a request and draws only when its reply arrives. Unknown tabs do nothing.
        switch (mode)
        {
            case UIGuildWar_Search.GuildWarTab.e_Contribut:
                {
                    UpdateMemberRank();
                }
                break;
            case UIGuildWar_Search.GuildWarTab.e_Rank:
                {
                    UpdateGuildRank();
                }
                break;
            case UIGuildWar_Search.GuildWarTab.e_LastSeasonRank:
                {
                    UpdateGuildRastRank();
                }
                break;
        }
    }

    /// <summary>
    /// 화면 데이처 갱신
    /// </summary>
    /// <param name="mode"></param>
    public void Reflash(UIGuildWar_Search.GuildWarTab mode)
    {
        // Needs Start to have run first, because the list-data objects are created only in
        // LoadInitializer.
        Show(mode);
    }

    /// <summary>
    /// 길드원 별 순위 갱신
    /// </summary>
    private void UpdateMemberRank()
    {
        MyGuildManager.RequestMyMemberList(OnReceiveMyMemberRank);
    }

    /// <summary>
    /// 길드 순위 갱신
    /// </summary>
    private void UpdateGuildRank()
    {
        MyGuildManager.RequestRankList(OnReceiveGuildRank);
    }

    /// <summary>
    /// 지난주 길드 순위 갱신
    /// </summary>
    private void UpdateGuildRastRank()
    {
        MyGuildManager.RequestLastSeasonRankList(OnReceiveGuildLastSeasonRank);
    }

    /// <summary>
    /// 길드원 별 순위 표시
    /// </summary>
    /// <param name="res"></param>
    private void OnReceiveMyMemberRank(int res)
    {
        // Only result 1 redraws, and any other result leaves the panel as it was. The same rule
        // holds for the two callbacks below.
        if (res == 1 )
        {
            m_MemberRankListData.Show();
        }
    }

    /// <summary>
    /// 길드 별 순위 표시
    /// </summary>
    /// <param name="res"></param>
    private void OnReceiveGuildRank(int res)
    {
        if (res == 1 )
        {
            m_GuildRankListData.Show();
        }
    }

    /// <summary>
    /// 지난주 길드 순위 표시
    /// </summary>
    /// <param name="res"></param>
    private void OnReceiveGuildLastSeasonRank(int res)
    {
        if (res == 1)
        {
            m_GuildLastRankListData.Show();
        }
    }

    
}
