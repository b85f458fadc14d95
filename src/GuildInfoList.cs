/*
 * Drives a guild member list panel. It loads either the player's own guild or another guild into a
 * MemberListData list, sorts it by contribution, and lets the player send friendship points to one
 * member or to every eligible member at once. LoadInitializer must run, through Start or Reflash,
 * before Show, because Show uses the send-all button and the list data it looks up. A single send
 * runs in a coroutine that may first wait for the player to confirm going over the cap. The
 * send-all path counts members still on cooldown and sends one batched request. Cooldowns are read
 * from and written back into MyGuildInfo.Members, which is indexed by USN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildInfoList : MonoBehaviour
{
    /// <summary>
    /// Created by LoadInitializer; Start and Reflash treat null here as setup not yet done.
    /// </summary>
    protected MemberListData	m_MemberListData;
    private string 				errorMsg = string.Empty;
    private GameObject			dropdown;
    private GameObject			sendAllBtn;

    private bool				bWaitSendFriendShipComplate;	// 우정포인트 보내기 완료 통신 기다림 여부
    /// <summary>
    /// Written by SendBuddyComplate with the outcome of the latest single send.
    /// </summary>
    private bool				bSendSuccess;
    /// <summary>
    /// SendBuddyComplate adds to this, and the batched-send callback resets it to zero before
    /// counting the USNs in its response.
    /// </summary>
    private int					successCount = 0;				// 우정포인트 보낸 횟수	

    /// <summary>
    /// Reflash may already have built the list data before Start runs, so setup is skipped in that
    /// case.
    /// </summary>
    void Start()
    {
        if (null == m_MemberListData)
        {
            LoadInitializer();
        }
    }

    void LoadInitializer()
    {
        UICustomDraggablePanel panel = transform.FindChild("MemberList").GetComponent<UICustomDraggablePanel>();
        m_MemberListData = new MemberListData(panel);
        dropdown = transform.FindChild("ArrangeDropdown").gameObject;
        sendAllBtn = transform.FindChild("SendAllButton").gameObject;
    }

    /// <summary>
    /// Expects LoadInitializer to have run. For the own guild, the send-all button follows the
    /// friendship-send content switch. For another guild it is always hidden and members are loaded
    /// by inGuildID. Any other tab value does nothing.
    /// </summary>
    public void Show(UIGuildInfoViewer.GuildWarTab mode, long inGuildID = 0)
    {
        switch(mode)
        {
            case UIGuildInfoViewer.GuildWarTab.e_MyGuildInfo:
                {
                    // 컨텐츠 On/Off 체크
                    if (false == GameClient.Contents_On_Off_Data.Contents_On_Off_FriendShipSend)	// 친구 우정포인트 보내기
                    {
                        sendAllBtn.SetActive(false);
                    }
                    else
                    {
                        sendAllBtn.SetActive(true);
                    }

                    UpdateMyMemberList();
                    break;
                }
            case UIGuildInfoViewer.GuildWarTab.e_OtherGuildInfo:
                {
                    sendAllBtn.SetActive(false);
                    UpdateOtherMemberList(inGuildID);
                    break;
                }
        }
    }

    /// <summary>
    /// Makes sure the lookups exist and then delegates to Show, so it can be called before Start
    /// has run.
    /// </summary>
    public void Reflash(UIGuildInfoViewer.GuildWarTab mode, long inGuildID = 0)
    {
        if (null == m_MemberListData)
        {
            LoadInitializer();
        }

        Show(mode, inGuildID);
    }

    #region Click Action
    /// <summary>
    /// Only a result code of 1 turns on per-member send buttons, loads members from MyGuildInfo
    /// rather than from the callback, sorts them and sets the guild setting screen's dependent
    /// buttons off. Any other code leaves the list unchanged.
    /// </summary>
    void UpdateMyMemberList()
    {
        GameClient.MyGuildManager.RequestMyMemberList((res) =>
        {
            if (1 == res)
            {
                m_MemberListData.SetSendBuddyPointMode(true);
                m_MemberListData.SetList(GameClient.MyGuildManager.MyGuildInfo.Members);
                ArrangeContribute();

                // 검색 버튼 잠그자
                UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>().SetDependentButton(false);
            }
        });

        return;
    }

    /// <summary>
    /// Members of another guild come straight from the callback with send mode off. A null result
    /// leaves the current list as it was.
    /// </summary>
    void UpdateOtherMemberList(long inGuildID)
    {
        GameClient.MyGuildManager.RequestMemberList(inGuildID, (res) =>
        {
            if (null != res)
            {
                m_MemberListData.SetSendBuddyPointMode(false);
                m_MemberListData.SetList(res);
                ArrangeContribute();
            }
        });

        return;
    }

    /// <summary>
    /// The row's USN is read from the user_USN label two levels above the clicked object. If no
    /// loaded member has that USN, nothing opens. Otherwise the visit stage is pushed before the
    /// visit screen starts with that member.
    /// </summary>
    public void OnGuildMemberInfoView(MessageArg _arg)
    {
        long usn = long.Parse(_arg.gameObject.transform.parent.parent.FindChild("user_USN").GetComponent<UILabel>().text);
        HttpGameServer.GuildMemberEntity member = m_MemberListData.FindItem(usn);

        if (null == member)
        {
            return;
        }

        GameClient.Instance.PushStage(UIStats.e_PLAYERVISIT);
        PlayerVisit playerVisit = UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>();
        playerVisit.PlayerVisitStart(member);
    }

    /// <summary>
    /// The clicked button's grandparent is the member row. It goes to the coroutine so that the
    /// row's button can be updated after a successful send.
    /// </summary>
    public void OnSendBuddyPoint(MessageArg _arg)
    {
        GameObject memberPrefab = _arg.gameObject.transform.parent.parent.gameObject;
        Coroutine tradeProcess = StartCoroutine(SendBuddyPoint(memberPrefab));
    }

    /// <summary>
    /// Asks first only if one more point would pass the friendship cap. When under the cap,
    /// isUserYes is already true, the loop is skipped and the request goes out on the same frame.
    /// </summary>
    IEnumerator SendBuddyPoint(GameObject memberPrefab)
    {
        long	toUSN			= long.Parse(memberPrefab.transform.FindChild("user_USN").GetComponent<UILabel>().text);
        bool	isUserYes		= false;
        bool	isUserNo		= false;
        if (UIShopManager.Instance.IsExceedingFriendShip(1))
        {
            MessageBox.Show(null, StringTable.Get(STRING_DEFINE.STRING_ALREADY_HAVE_MAXFRIENDSHIP), true,
            delegate
            {
                isUserYes		= true;
            },
            delegate
            {
                isUserNo		= true;
            });
        }
        else
        {
            isUserYes = true;
        }
        // Polls every half second until the player answers the over-cap warning. Choosing No
        // never sets isUserYes, so no point is sent.
        while (!isUserYes)
        {
            if (isUserNo)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }

        // On success the row button and the notice are updated first. The local friendship count
        // rises only if one more point still fits under the cap; otherwise the server's message is
        // shown. A failed send gets no feedback here.
        GameClient.MyGuildManager.SendBuddyPoint(toUSN,
            (bIsSuccess, inErrorMsg) =>
            {
                if (bIsSuccess)
                {
                    m_MemberListData.SetSendBuddyPointBtn(memberPrefab, toUSN);
                    ShowSendBuddyPoint_Complete(toUSN);
                    if (false == UIShopManager.Instance.IsExceedingFriendShip(1))
                    {
                        DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
                        UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);
                    }
                    else
                    {
                        MessageBox ErrorMessageBox = MessageBox.Show(string.Empty, inErrorMsg, false, () => { });
                    }
                }
            }
        );
    }

    /// <summary>
    /// Counts members whose cooldown expiry is still in the future, leaving out the player. If that
    /// count equals every other member, nothing can be sent and the error box opens. Example: 10
    /// members with 3 still cooling down gives otherMemberCount 9 and sendableCount 6, and the cap
    /// check is made for 6 points.
    /// </summary>
    public void OnSendAllBuddyPoint()
    {
        int sentMemberCount = 0;
        foreach (var member in GameClient.MyGuildManager.MyGuildInfo.Members)
        {
            System.DateTime	remainFriendShipTime = Util.UtilTime.ConvertLocalTime(member.Value.guildFriendShipExpiredDate);
            double			remainDate = (remainFriendShipTime - System.DateTime.UtcNow).TotalSeconds;
            if (remainDate <= 0)
            {
                continue;
            }
            else
            {
                if (member.Value.usn == DummyDataManager.Instance.GameUser.m_GameUsn)
                {
                    continue;
                }
                else
                {
                    sentMemberCount += 1;
                }
            }
        }

        int otherMemberCount = GameClient.MyGuildManager.MyGuildInfo.Members.Count - 1;	// 길드원 총 수에서 본인을 뺀 수
        if (sentMemberCount == otherMemberCount)
        {
            OpenSendAllBuddyPoint_Error();
            return;
        }

        int sendableCount = otherMemberCount - sentMemberCount;	// 시간체크 한 후 보낼수 있는 길드원 수
        if (UIShopManager.Instance.IsExceedingFriendShip(sendableCount))
        {
            // Confirming sends anyway; cancelling changes nothing.
            MessageBox.Show(null, StringTable.Get(STRING_DEFINE.STRING_EXCEED_FRIENDSHIP_MAX_NOTICE),
                true,
                () =>
                {
                    SendAllBuddyPointOnePacket();
                },
                () =>
                {
                }
            );
        }
        else
        {
            SendAllBuddyPointOnePacket();
        }
    }

    /// <summary>
    /// Builds the target list with the opposite test from OnSendAllBuddyPoint: members whose expiry
    /// has passed, again without the player. They all go out in one request.
    /// </summary>
    void SendAllBuddyPointOnePacket()
    {
        List< long > sendList = new List<long>();
        foreach (var member in GameClient.MyGuildManager.MyGuildInfo.Members)
        {
            System.DateTime remainFriendShipTime = Util.UtilTime.ConvertLocalTime(member.Value.guildFriendShipExpiredDate);
            double remainDate = (remainFriendShipTime - System.DateTime.UtcNow).TotalSeconds;
            if (remainDate > 0)
            {
                continue;
            }
            else
            {
                if (member.Value.usn == DummyDataManager.Instance.GameUser.m_GameUsn)
                {
                    continue;
                }
                else
                {
                    sendList.Add(member.Value.usn);
                }
            }
        }

        IIndicator Indicator = IndicatorManager.StartIndicatorLifeTime(360.0f);
        HttpGameServer.RequestSendBuddyPointAll(sendList, (res) =>
        {
            Indicator.Stop();
            if (null != res)
            {
                // Zeroed here so the completion box reports only the USNs that this response lists
                // as sent.
                successCount = 0;
                for (int i = 0; i < res.sentUSNList.Count; ++i)
                {
                    // Each sent member's expiry is set locally to 23:59:59 from now, so later
                    // send-all checks count that member as cooling down without a refetch. The
                    // friendship count rises by one per sent member only while it is still under
                    // the cap.
                    GameClient.MyGuildManager.MyGuildInfo.Members[res.sentUSNList[i]].guildFriendShipExpiredDate = Util.UtilTime.CovertServerUtcMSec(System.DateTime.UtcNow.AddHours(23).AddMinutes(59).AddSeconds(59));
                    if (!UIShopManager.Instance.IsExceedingFriendShip(1))
                    {
                        DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
                    }
                    successCount += 1;
                }

                UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);
                OpenSendAllBuddyPoint_Complete(successCount);
                // Redraws the rows so they reflect the new expiries.
                m_MemberListData.Show();
            }
        });
    }

    /// <summary>
    /// Closes the sort dropdown and re-sorts. The null checks let this run even before
    /// LoadInitializer.
    /// </summary>
    public void ArrangeContribute()
    {
        if (null != dropdown)
        {
            dropdown.SetActive(false);
        }

        if (null != m_MemberListData)
        {
            m_MemberListData.Sort_Contribute();
        }
    }

    /// <summary>
    /// Same steps as ArrangeContribute, sorting by login time.
    /// </summary>
    public void ArrangeAccessTime()
    {
        if (null != dropdown)
        {
            dropdown.SetActive(false);
        }

        if (null != m_MemberListData)
        {
            m_MemberListData.Sort_Login();
        }
    }

    /// <summary>
    /// Same steps as ArrangeContribute, sorting by level.
    /// </summary>
    public void ArrangeLevel()
    {
        if (null != dropdown)
        {
            dropdown.SetActive(false);
        }

        if (null != m_MemberListData)
        {
            m_MemberListData.Sort_Level();
        }
    }
    #endregion

    #region Coroutine

	/// <summary>
	/// On success it raises the local friendship count when under the cap and adds to successCount.
	/// On failure it keeps the message in errorMsg. In both cases bWaitSendFriendShipComplate is
	/// set to true to mark that the response has arrived.
	/// </summary>
	void SendBuddyComplate(bool inSuccess, string inErrorMsg = "")
	{
		bSendSuccess			= inSuccess;
		if (inSuccess == true)
        {
            if (UIShopManager.Instance.IsExceedingFriendShip(1)==false)
            {
            	DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
            	UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);
            }
            successCount += 1;
        }
		else
		{
			errorMsg = inErrorMsg;
		}
        bWaitSendFriendShipComplate = true;
    }
    
	/// <summary>
	/// Looks the nickname up in MyGuildInfo.Members, so toUSN must be a key there.
	/// </summary>
	void ShowSendBuddyPoint_Complete(long toUSN)
	{
		string nickName = GameClient.MyGuildManager.MyGuildInfo.Members[toUSN].nickName;
		string strMsg = string.Format(StringTable.Get(STRING_DEFINE.STRING_SEND_FRIENDSHIP_COMPLATE), nickName);

		UIManager.Instance.MiddleNoticeBarTime(strMsg, 2f);
	}

	void OpenSendAllBuddyPoint_Complete(int count)
	{
		string caption = string.Empty;
		// The sent count fills both format slots of the success text.
		string msg = string.Format(StringTable.Get(STRING_DEFINE.STRING_GUILD_SENDFRIENDSHIP_SUCCESS), count, count);
		bool isMsg = true;
		System.Action closeAction = () => { };
		MessageBox MyGuildErrorMessageBox = MessageBox.Show(caption, msg, isMsg, closeAction);
	}

	void OpenSendAllBuddyPoint_Error()
	{
		string caption = string.Empty;
		string msg = string.Format(StringTable.Get(STRING_DEFINE.STRING_GUILD_SENDFRIENDSHIP_FAIL), GlobalVar.FriendShipExpiredDateUpdateHour);
		bool isMsg = true;
		System.Action closeAction = () => { };
		MessageBox MyGuildErrorMessageBox = MessageBox.Show(caption, msg, isMsg, closeAction);
	}
    #endregion

    /// <summary>
    /// Toggles the sort dropdown; each Arrange method closes it again after a choice.
    /// </summary>
    void OpenDropdown()
    {
        if (null != dropdown)
        {
            dropdown.SetActive(!dropdown.activeSelf);
        }
    }
}
