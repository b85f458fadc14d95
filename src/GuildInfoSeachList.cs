/*
 * Searches guilds by name, shows the results in a draggable list and opens a chosen guild's info
 * screen. Once a name passes the length check, a name search is sent and a rank request follows
 * for each result. The list is filled and shown from the rank callback for the last result.
 */
using UnityEngine;

public class GuildInfoSeachList : MonoBehaviour
{
    protected SearchListData m_SearchListData;

	private GameObject		 warningPopUp;
    private UILabel			 inputLabel;
    private UIInput			 uiInput;

    private void Start()
    {
        if (null == m_SearchListData)
        {
            LoadInitializer();
        }
    }

    /// <summary>
    /// The label and the input are both found under the child named InputLabel. The input starts
    /// empty, with the search prompt as its placeholder text.
    /// </summary>
    private void LoadInitializer()
    {
        UICustomDraggablePanel panel = transform.FindChild("MemberList").GetComponent<UICustomDraggablePanel>();
        m_SearchListData = new SearchListData(panel);

        warningPopUp			= transform.FindChild("WarningPop").gameObject;
        inputLabel				= Util.ObjectFunc.GetComponentInGameObject<UILabel>(this.gameObject, "InputLabel");
        uiInput					= Util.ObjectFunc.GetComponentInGameObject<UIInput>(this.gameObject, "InputLabel");
        uiInput.value						= string.Empty;
        uiInput.defaultText					= StringTable.Get( STRING_DEFINE.STRING_SEARCH_GUILD_NAME );
        inputLabel.text						= StringTable.Get( STRING_DEFINE.STRING_SEARCH_GUILD_NAME );
    }

    /// <summary>
    /// 길드 이름으로 검색
    /// </summary>
    public void OnSearchGuildName()
    {
        if (null == m_SearchListData)
        {
            LoadInitializer();
        }

        // A search needs label text and a non-empty input value. A name shorter than
        // MIN_GUILD_NAME or longer than MAX_GUILD_NAME gets a message box instead of a request.
        // Length is measured on the label text.
        if (null != inputLabel.text && inputLabel.text.Length > 0 && !string.IsNullOrEmpty(uiInput.value))
        {
            if(inputLabel.text.Length < GlobalVar.MIN_GUILD_NAME || GlobalVar.MAX_GUILD_NAME < inputLabel.text.Length)
            {
                MessageBox ShowGuildJoin = MessageBox.Show(string.Empty, StringTable.Get(STRING_DEFINE.STRING_GUILD_FAIL_SEARCH_NAME_NOTING), true, () => { });
                return;
            }

            GameClient.MyGuildManager.SearchGuildByName(inputLabel.text, false, (res) =>
            {
				if(null == res)
					return;				

                // An empty result opens the warning popup; a null result does nothing.
                if (res.Count == 0)
                {
                    warningPopUp.SetActive(true);
                }
                else
                {
					for( int i = 0; i < res.Count; ++i )
					{
						// Copied on each pass so every callback writes into its own result. The
						// server rank is stored minus one, the zero-based form that list rows
						// display as Rank + 1.
						int index = i;
						GameClient.MyGuildManager.GetGuildRank( res[index].guildSN, (inRes) =>
						{
							res[index].Rank	= inRes.rank - 1;

							if( index == res.Count - 1 )
							{
								m_SearchListData.SetList(res.ToArray(), true);
								m_SearchListData.Show();
							}
						});
					}
                }
            });
        }
    }

    public void CloseWarnigPopup()
    {
        warningPopUp.SetActive(false);
    }

	void OnViewGuildInfo(MessageArg _arg)
	{
		// The clicked button's parent object name is parsed as the guild number.
		string guildSn = _arg.gameObject.transform.parent.gameObject.name;

		GameClient.Instance.PushStage( UIStats.e_UIGUILDSETTING );
		UITopBar.Instance.IsBackButton(true);
		
		UIGuildSetting guildSetting =  UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
		guildSetting.SetOtherGuildInfoMode(int.Parse(guildSn));
	}
}
