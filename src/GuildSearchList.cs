/*
 * Drives the guild search panel. It builds three list helpers over one scroll panel, then switches
 * between an apply view (recommended or ranked guilds plus a name search box) and a request view
 * (the player's pending join requests plus a count label). Each refresh asks
 * GameClient.MyGuildManager or HttpGameServer for data and redraws a list only inside the success
 * callback, when the result equals GuildResultSuccess. guildListMode records which guild list is
 * on screen, so join results and request-full changes redraw that same list. LoadInitializer must
 * run before Show, because Show and every callback use the fields it resolves.
 */
using UnityEngine;

public class GuildSearchList : MonoBehaviour
{
    /// <summary>
    /// Starts as e_Recommend, the first enum value, so UpdateRequestFullMsg redraws the recommend
    /// list until GuildArrange selects Rank, and again once the apply tab is shown.
    /// </summary>
    GuildSearchList.GuildListMode guildListMode;

    /// <summary>
    /// All three helpers receive the same UICustomDraggablePanel in LoadInitializer.
    /// </summary>
    protected RecommendGuildListData m_RecommendGuildListData;
    protected RequestGuildListData   m_RequestGuildListData;
    protected GuildListData          m_GuildListData;

    bool m_bIsSearchReverse = false;

    GameObject requestLabel;
    GameObject requestFullMsg;

    GameObject searchTap;
    UILabel    createGuildCost;
    UILabel inputLabel;
    UIInput uiInput;

    /// <summary>
    /// Result code that every callback here treats as success; other values skip the list redraw.
    /// </summary>
    const int GuildResultSuccess = 1;

    enum GuildListMode
    {
        e_Recommend,
        e_Rank,
    }

    void Start()
    {
        // The hierarchy must be resolved first, since Show immediately uses searchTap and
        // requestLabel.
        LoadInitializer();
        Show(UIGuildList.GuildSearchTab.e_Apply);
    }

    //하이라키 정리
    void LoadInitializer()
    {
        // Every path in this method is relative to this object. FindChild returns null for a
        // missing child, so the following GetComponent or gameObject access would throw.
        var sutoPanel = transform
            .FindChild("Contents_SearchGuild/sub_pannel/ListpannelScrollview")
            .GetComponent<UICustomDraggablePanel>();

        m_RecommendGuildListData = new RecommendGuildListData(sutoPanel);
        m_RequestGuildListData   = new RequestGuildListData(sutoPanel);
        m_GuildListData          = new GuildListData(sutoPanel);

        searchTap = transform.FindChild("Contents_SearchGuild/SearchTap").gameObject;

        createGuildCost = transform.FindChild("Contents_SearchGuild/CreateBtn/Cost").GetComponent<UILabel>();
        // Price of store item 7003600, formatted with group separators and no decimals: 150000
        // becomes "150,000" and 0 becomes "0".
        createGuildCost.text = string.Format("{0:#,##0}", DataManager.Instance.GetStoreItemData(7003600).Price);

        requestLabel = transform.FindChild("Contents_RequestGuild/RequestLabel").gameObject;
        requestFullMsg = transform.FindChild("Contents_RequestGuild/RequestFullMsg").gameObject;
        // Stays hidden until SetRequestFullMsg or UpdateRequestFullMsg finds the request limit
        // reached.
        requestFullMsg.SetActive(false);
        
        var fullMsg = requestFullMsg.transform.FindChild("Msg").GetComponent<UILabel>();
        fullMsg.text = StringTable.Get("30366");
  
        inputLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "Contents_SearchGuild/SearchTap/InputLabel");

        uiInput = Util.ObjectFunc.GetComponentInGameObject<UIInput>(gameObject, "Contents_SearchGuild/SearchTap");
        // Clears any leftover search text and puts the same placeholder on both the input's
        // default text and its label.
        uiInput.value = string.Empty;
        uiInput.defaultText = StringTable.Get("30345");
        inputLabel.text = StringTable.Get("30345");
    }

    /// <summary>
    /// e_Apply resets to the recommend list and shows the search bar. e_Request hides the search
    /// bar and the full message, and leaves guildListMode unchanged. Both branches only start a
    /// request, so a list appears when its callback succeeds.
    /// </summary>
    public void Show(UIGuildList.GuildSearchTab mode)
    {
        switch(mode)
        {
            case UIGuildList.GuildSearchTab.e_Apply:
                guildListMode = GuildListMode.e_Recommend;
                UpdateRecommendGuildList();
                searchTap.SetActive(true);
                requestLabel.SetActive(false);
                break;

            case UIGuildList.GuildSearchTab.e_Request:
                UpdateRequestGuildList();
                searchTap.SetActive(false);
                requestLabel.SetActive(true);
                requestFullMsg.SetActive(false);
                break;
        }
    }

    public void Reflash(UIGuildList.GuildSearchTab mode)
    {
        // A null helper means LoadInitializer has not run yet, so it runs here before Show needs
        // its fields.
        if(m_RecommendGuildListData == null)
            LoadInitializer();

        Show(mode);
    }

    void UpdateRecommendGuildList()
    {
        GameClient.MyGuildManager.RequestRecommendGuildList((res) =>
            {
                if(res == GuildResultSuccess)
                {
                    // SetRequestFullMsg runs first so both IsRequestFull flags are set before the
                    // list draws.
                    SetRequestFullMsg();
                    m_RecommendGuildListData.Show();
                }
            });
    }

    void UpdateRequestGuildList()
    {
        HttpGameServer.RequestCurrentRequestConsentList((res) =>
            {
                // A null response or a failure code sends OnClick to Effect_Screen and shows a
                // popup, leaving the previous list in place.
                if(null != res && res.resultCode == GuildResultSuccess)
                {                
                    // For example, 3 entries give "3/5 " followed by the text for table key 30256.
                    SetRequestLabel(res.consentList.Length);

                    m_RequestGuildListData.SetList(res.consentList);
                    m_RequestGuildListData.Show();
                }
                else
                {
                    GameObject uiButtonBlock = gameObject.transform.FindChild("Effect_Screen").gameObject;
                    // DontRequireReceiver keeps SendMessage from reporting an error when nothing
                    // on Effect_Screen handles OnClick.
                    uiButtonBlock.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

                    MessageBox msgBox = MessageBox.Show("", StringTable.Get("30344"), true, () => { }, MessageBox.PopupDepth.RefPrefab);
                }
            });
    }

    void UpdateGuildRankList()
    {
        GameClient.MyGuildManager.RequestRankList((inRes) =>
            {
                if (inRes == GuildResultSuccess)
                    m_GuildListData.Show();
            });
    }

    /// <summary>
    /// Same request as UpdateRequestGuildList, but only the count label is refreshed. It is used
    /// after a row was removed locally, so the list is not rebuilt, and a failure shows no popup.
    /// </summary>
    void UpdateRequestCountLabel()
    {
        HttpGameServer.RequestCurrentRequestConsentList((res) =>
            {
                if(null != res && res.resultCode == GuildResultSuccess)
                    SetRequestLabel(res.consentList.Length);
                else
                {
                    GameObject uiButtonBlock = gameObject.transform.FindChild("Effect_Screen").gameObject;
                    uiButtonBlock.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                }
            });
    }

    /// <summary>
    /// 길드 리스트 정렬 방식 
    /// </summary>
    public void GuildArrange(string arrangeType)
    {
        // Matching is by substring and "Rank" is tested first, so a string containing both words
        // takes the rank branch. A string with neither changes nothing.
        if (arrangeType.Contains("Rank"))
        {
            UpdateGuildRankList();
            // guildListMode switches here whether or not the rank request succeeds.
            guildListMode = GuildListMode.e_Rank;
        }
        else if (arrangeType.Contains("Improve"))
        {
            UpdateRecommendGuildList();
            guildListMode = GuildListMode.e_Recommend;
        }
    }

    /// <summary>
    /// 길드 검색 
    /// </summary>
    public void SearchGuild(string inputText)
    {
        // Null or empty input returns silently. The next test also drops names shorter than 2 or
        // longer than 10 characters, so "A" sends nothing.
        if (inputText == null || inputText.Length <= 0)
            return;

        if ((2 <= inputText.Length) && (inputText.Length <= 10))
        {
            GameClient.MyGuildManager.SearchGuildByName(inputText, false, (res) =>
                {
                    if (res == null)
                        return;

                    if (res.Count == 0)
                    {
                        MessageBox msgBox = MessageBox.Show("", StringTable.Get("30339"), true, () => { }, MessageBox.PopupDepth.RefPrefab);
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < res.Count; i++)
                        {
                            // The for-loop variable is shared by all iterations, so index keeps a
                            // copy per callback; without it every callback would read the final
                            // value of i.
                            int index = i;
                            GameClient.MyGuildManager.GetGuildRank(res[index].guildSN, (inRes) =>
                            {
                                // The server rank is stored one lower: rank 1 becomes 0.
                                res[index].Rank = inRes.rank - 1;

                                // The whole result array goes to the guild list when the callback
                                // for the last entry runs.
                                if (index == res.Count - 1)
                                    m_GuildListData.ChangeList(res.ToArray(), true);
                            });
                        }
                    }
                } );
        }
    }

    /// <summary>
    /// 길드 만들기: opens the guild creation popup.
    /// </summary>
    public void OnCreateGuild()
    {
        UIManager.Instance.MakeGuild.Show(true);
        UIBackButton.Instance.SetCurStage(UIStats.e_GUILD_CREAT_POPUP);
    }

    /// <summary>
    /// 길드 가입신청: a guild that takes members at once makes the player a member and opens his
    /// guild; any other keeps the request, shown as the row's cancel button.
    /// </summary>
    public void JoinGuild(MessageArg _arg)
    {
        // Join_Btn sits on the row, AutoJoin_Btn under its Rank_NotFull; the row is named by the
        // guild serial.
        Transform row = _arg.gameObject.transform.parent;
        if (row.name == "Rank_NotFull")
            row = row.parent;
        // long.Parse throws unless the row name is a number; a row named "12345" yields serial
        // 12345.
        long guildSN = long.Parse(row.name);

        GameClient.MyGuildManager.JoinGuild(guildSN, (inRes) =>
            {
                // Membership is checked before the result code, so once the player belongs to a
                // guild, the current UI stage is replaced by guild settings whatever inRes is.
                if (GameClient.MyGuildManager.IsJoinGuild())
                {
                    GameClient.Instance.UIStage.Pop();
                    GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
                    UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>().SetDependentButton(true);
                }
                else if (inRes == GuildResultSuccess)
                {
                    // The full-request state is refreshed first, then the list chosen by
                    // guildListMode is drawn.
                    UpdateRequestFullMsg();
                    if (guildListMode == GuildListMode.e_Recommend)
                        m_RecommendGuildListData.Show();
                    else
                        m_GuildListData.Show();
                }
            });
    }

    /// <summary>
    /// 길드 가입신청 취소
    /// </summary>
    public void CancelConsent(MessageArg _arg)
    {
        // The clicked button's parent is taken as the row, and its name as the guild serial.
        string guildSN = _arg.gameObject.transform.parent.name;

        GameClient.MyGuildManager.CancelJoinGuild(long.Parse(guildSN), (inRes) =>
            {
                if (inRes == GuildResultSuccess)
                {
                    // Only the row is removed locally; the count is fetched again instead of the
                    // whole list.
                    m_RequestGuildListData.DeleteItem(long.Parse(guildSN));
                    UpdateRequestCountLabel();
                }
            });
    }

    /// <summary>
    /// 받은 신청취소
    /// </summary>
    public void DeleteConsent(MessageArg _arg)
    {
        string guildSN = _arg.gameObject.transform.parent.name;

        HttpGameServer.RequestConsentDelete(long.Parse(guildSN), (inRes) =>
            {
                // A null reply sends OnClick to Effect_Screen without a popup. A failure code
                // shows a popup instead.
                if(null == inRes)
                {
                    GameObject uiButtonBlock = gameObject.transform.FindChild("Effect_Screen").gameObject;
                    uiButtonBlock.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);

                    return;
                }

                if(inRes.resultCode != GuildResultSuccess)
                {
                    MessageBox msgBox = MessageBox.Show("", StringTable.Get("30337"), true, () => { }, MessageBox.PopupDepth.RefPrefab);
                    return;
                }

                if (inRes != null && inRes.resultCode == GuildResultSuccess)
                {
                    // The serial is also dropped from MyGuildManager.MyApplicatedList as well as
                    // from the shown list.
                    GameClient.MyGuildManager.MyApplicatedList.Remove(long.Parse(guildSN));
                    m_RequestGuildListData.DeleteItem(long.Parse(guildSN));
                    UpdateRequestCountLabel();
                }
            } );
    }

    void SetRequestLabel(int count)
    {
        // The Count child is looked up on every call rather than cached.
        UILabel label = requestLabel.transform.FindChild("Count").GetComponent<UILabel>();

        label.text = string.Format("{0}/{1} {2}", count, GuildSearchList.MaxRequestCount, StringTable.Get("30256"));
    }

    /// <summary>
    /// Static and writable, so changing it alters the denominator of every request label drawn
    /// afterwards.
    /// </summary>
    public static int MaxRequestCount = 5;

    /// <summary>
    /// Sets the full message and both list flags from IsMaxJoinGuildCount without redrawing.
    /// UpdateRecommendGuildList draws the list right after calling it.
    /// </summary>
    public void SetRequestFullMsg()
    {
        if(GameClient.MyGuildManager.IsMaxJoinGuildCount())
        {
            requestFullMsg.SetActive(true);
            m_RecommendGuildListData.IsRequestFull = true;
            m_GuildListData.IsRequestFull = true;
        }
        else
        {
            requestFullMsg.SetActive(false);
            m_RecommendGuildListData.IsRequestFull = false;
            m_GuildListData.IsRequestFull = false;
        }
    }

    /// <summary>
    /// Unlike SetRequestFullMsg, this also redraws the list chosen by guildListMode. When full, it
    /// always redraws. When not full, it redraws only if a flag was still true, so a panel that is
    /// already not-full is left alone.
    /// </summary>
    public void UpdateRequestFullMsg()
    {
        if(GameClient.MyGuildManager.IsMaxJoinGuildCount())
        {
            requestFullMsg.SetActive(true);
            m_RecommendGuildListData.IsRequestFull = true;
            m_GuildListData.IsRequestFull = true;

            if (guildListMode == GuildListMode.e_Recommend)
                m_RecommendGuildListData.Show();
            else
                m_GuildListData.Show();
        }
        else
        {
            requestFullMsg.SetActive(false);

            if(m_RecommendGuildListData.IsRequestFull || m_GuildListData.IsRequestFull)
            {
                m_RecommendGuildListData.IsRequestFull = false;
                m_GuildListData.IsRequestFull = false;

                if (guildListMode == GuildListMode.e_Recommend)
                    m_RecommendGuildListData.Show();
                else
                    m_GuildListData.Show();
            }
        }
    }
}
