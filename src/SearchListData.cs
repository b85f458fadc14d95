/*
 * Holds guild search results and draws them into a UICustomDraggablePanel. SetList fills the list,
 * optionally dropping guilds whose membership is full, and Show hands the count and SetData to the
 * panel, which calls SetData back to fill each row with emblem, level, names, member count and
 * rank. SetList does not redraw, so Show must follow it.
 */
using static GameClient;
using Util;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 기르 검색 목록 데이터.
/// </summary>
public class SearchListData
{
	//#################################################
	//					Fields
	//#################################################

	/// <summary>
	/// 길드목록.
	/// </summary>
	protected List<GuildInfo> m_GuildList = new List<GuildInfo>();
	
	/// <summary>
	/// 드래그 가능 목록 뷰.
	/// </summary>
	protected UICustomDraggablePanel m_DraggablePanel;


    //#################################################
    //					Constructors
    //#################################################

    /// <summary>
    /// 생성자.
    /// </summary>
    public SearchListData(UICustomDraggablePanel draggablePanel)
	{
		m_DraggablePanel = draggablePanel;	
	}
	
	
	
    //#################################################
    //					Methods
    //#################################################
	
	/// <summary>
    /// 검색목록 셋팅.
    /// </summary>
    private void SetData(UIListItem item, int index)
    { 
        // An index outside the list leaves the row unchanged.
        if (0 > index)
        { 
            return;
        }
        
        if (index >= m_GuildList.Count)
        {
            return;
        }

        GuildInfo guildInfo = m_GuildList[index];

        UIGuildSearchPrefapData prefabData = item.Target.GetComponent<UIGuildSearchPrefapData>();
        
        prefabData.Item = item;
        prefabData.Init();

        // The sprite name is the Guild_Symbol_ prefix followed by the emblem number.
        prefabData.GuildCrest.spriteName = "Guild_Symbol_" + guildInfo.guildEmblem.ToString();
        prefabData.GuildLevel.text = string.Format("Lv.{0}", guildInfo.guildLv);
        prefabData.GuildName.text = guildInfo.guildName;
        prefabData.GuildMasterName.text =  guildInfo.guildMasterName;
        prefabData.GuildMemberCount.text = string.Format( "{0}/{1}" , guildInfo.guildPerson ,guildInfo.MaxNum_OfMember );

        // A negative Rank shows a dash; otherwise Rank is shown one higher, so Rank 0 reads 1.
        if (guildInfo.Rank < 0)
        {
            prefabData.GuildRank.text = "-";
        }
        else
        {
            prefabData.GuildRank.text = (guildInfo.Rank + 1).ToString();
        }
        
        // The row object's name is set to the guild serial number.
        prefabData.gameObject.name = guildInfo.guildSN.ToString();
    }

	/// <summary>
	/// 목록 표시.
	/// </summary>
	public void Show()
	{
        m_DraggablePanel.relativePositionOnReset = new UnityEngine.Vector2(0, 0);
        m_DraggablePanel.ResetPosition();
		m_DraggablePanel.Init<UIGuildSearchPrefapData>( m_GuildList.Count , SetData);
	}
	
	/// <summary>
	/// 리스트 셋팅.
	/// </summary>
	public void SetList( GuildInfo[] guildList , bool showMemberFullGuild )
	{
        // A null array returns before Clear, so the previous results stay in place.
        if(guildList == null)
        {
            return;
        }
        
		m_GuildList.Clear();

		for( int i = 0; i < guildList.Length; ++ i )
		{
			// Full guilds are skipped only when showMemberFullGuild is false.
			if( !showMemberFullGuild && guildList[i].IsFullMember() )
			{
				continue;
			}
			m_GuildList.Add( guildList[i] );
		}				
	}
}
