/*
 * Drives a friend-list screen: Awake caches the sort-button and send-all objects, Start builds a
 * FriendListData over the draggable panel, and Reflash redraws the list, count label, sort buttons
 * and top-bar friendship points. Slot buttons pass a MessageArg whose sender's parent is named
 * with the friend's USN. The handlers store that USN and slot in shared popup fields, which the
 * delete and send-complete paths read later. Single sends, sending to everyone, deletes and visits
 * call server requests, then patch the cached buddy data and the list in their callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameFriendList : MonoBehaviour 
{

    protected UILabel	 			m_Label_Friend_Cnt;  
    private FriendListData      m_FriendListData;

    /// <summary>
    /// Popup state shared between OnPopup, GoFriendVisit and the callbacks; OffPopup resets the
    /// type and USN, but the slot transform keeps its last value.
    /// </summary>
    protected PopupType         m_PopupType ;
    protected long              m_Popup_SelectFriendUSN;
    protected Transform         m_Popup_SelectFriendSlotTM;
	protected GameObject  		m_Send_FriendShip_All;

    protected GameObject m_Sort_Name_Up;
    protected GameObject m_Sort_Name_Down;
    protected GameObject m_Sort_Name_Disable;

    protected GameObject m_Sort_Date_Up;
    protected GameObject m_Sort_Date_Down;
    protected GameObject m_Sort_Data_Disable;

    protected int temp;
    
    private bool bWaitSendFriendShipComplate;

    private int successCount;

    /// <summary>
    /// Runs before Start, so LoadInitializer can rely on m_Send_FriendShip_All being set; a missing
    /// child name here throws a NullReferenceException.
    /// </summary>
    void Awake()
    {
        Transform buttonTM = transform.parent.FindChild("Sentence_Button");
		m_Send_FriendShip_All = transform.FindChild("Friendlist_Menus").FindChild("SendFriendship_All_Btn").gameObject;

		Transform Sortings = transform.FindChild("Friendlist_Menus").FindChild("NameUpDwon_Btn");
	
        m_Sort_Name_Up = Sortings.FindChild("Up").gameObject;
        m_Sort_Name_Down = Sortings.FindChild("Down").gameObject ;
        m_Sort_Name_Disable = Sortings.FindChild("Disable").gameObject;

		Transform sort_date = transform.FindChild("Friendlist_Menus").FindChild("DateUpDwon_Btn");
        m_Sort_Date_Up = sort_date.FindChild("Up").gameObject;
        m_Sort_Date_Down = sort_date.FindChild("Down").gameObject;
        m_Sort_Data_Disable = sort_date.FindChild("Disable").gameObject;
    }

    void Start()
    {
        LoadInitializer();
    }

    void LoadInitializer()
    {
        // Every visible list operation goes through this FriendListData, so any method that
        // touches it must run after Start.
        UICustomDraggablePanel traget = transform.FindChild("FriendList_BG").GetComponent<UICustomDraggablePanel>();
        m_FriendListData = new FriendListData(traget);

		Transform friend_Info = transform.FindChild("Friendlist_Info");
        m_Label_Friend_Cnt = friend_Info.FindChild("Friend_Number_Label").GetComponent<UILabel>();

		UILabel maxFriendCntLabel = friend_Info.FindChild("Friend_Max_Label").GetComponent<UILabel>();
		// The maximum-friends label is formatted with the fixed value 10.
		maxFriendCntLabel.text = string.Format(StringTable.Get(STRING_DEFINE.LIST_LABEL20), 10) ;

		m_Send_FriendShip_All.SetActive(GameClient.Contents_On_Off_Data.Contents_On_Off_FriendShipSend);

        Reflash();
    }

    /// <summary>
    /// Hides all six sort icons, then shows one direction icon for the active sort and the Disable
    /// icon of the other group. For example, a name sort with m_GameFriend_Sort_Name == 1 shows
    /// Name Down and Date Disable. Any other sort type leaves all six hidden.
    /// </summary>
    public void CheckSortBtn()
    {
        m_Sort_Name_Up.SetActive(false);
        m_Sort_Name_Down.SetActive(false);
        m_Sort_Name_Disable.SetActive(false);

        m_Sort_Date_Up.SetActive(false);
        m_Sort_Date_Down.SetActive(false);
        m_Sort_Data_Disable.SetActive(false);

        if(DummyDataManager.Instance.m_GameFriend_Sort_Type == eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_NAME)
        {
            m_Sort_Data_Disable.SetActive(true);
            if( DummyDataManager.Instance.m_GameFriend_Sort_Name == 1)
                m_Sort_Name_Down.SetActive(true);
            else 
                m_Sort_Name_Up.SetActive(true);
        }
        else if (DummyDataManager.Instance.m_GameFriend_Sort_Type == eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_DATE)
        {
            m_Sort_Name_Disable.SetActive(true);
            if (DummyDataManager.Instance.m_GameFriend_Sort_Login == 1)
                m_Sort_Date_Down.SetActive(true);
            else
                m_Sort_Date_Up.SetActive(true);
        }
    }

    public void Show()
    {
        m_FriendListData.Show();
    }

    public void UpdateFriendCnt()
    {
        m_Label_Friend_Cnt.text = m_FriendListData.GetListCnt().ToString();
    }

    /// <summary>
    /// Rebuilds the list before counting it, so the count label reflects the freshly shown entries.
    /// </summary>
    public void Reflash()
    {
        Show();
        UpdateFriendCnt();
        CheckSortBtn();

        UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);
    }

    /// <summary>
    /// The slot's parent GameObject name is parsed as the USN; a non-numeric name makes
    /// Convert.ToInt64 throw. A button named "SendFriendShip" opens the delete confirmation, and
    /// "BuddyGiveFriendship" sends friendship to one friend.
    /// </summary>
    public void OnPopup(MessageArg _arg)
    {
        if(_arg.gameObject.name == "SendFriendShip")
        {
            m_PopupType = PopupType.eDelete;
            m_Popup_SelectFriendUSN = System.Convert.ToInt64(_arg.gameObject.transform.parent.name);
            m_Popup_SelectFriendSlotTM = _arg.gameObject.transform.parent;

			string nickName = m_Popup_SelectFriendSlotTM.FindChild("Friendlist_Win_Nickname").GetComponent<UILabel>().text;
			string mssg = StringTable.Get(STRING_DEFINE.FRIENDLIST_DELETE_MSG);
			mssg = string.Format(mssg,nickName);

			MessageBox.Show(string.Empty,mssg,false,MessageBoxYNClickCB,MessageBoxCancelClickCB,MessageBox.PopupDepth.RefPrefab);
        }
        else if(_arg.gameObject.name == "BuddyGiveFriendship")
        {
            m_PopupType = PopupType.eSendFriendShip;
            m_Popup_SelectFriendUSN = System.Convert.ToInt64(_arg.gameObject.transform.parent.name);
            m_Popup_SelectFriendSlotTM = _arg.gameObject.transform.parent;
            // Local copies are captured by the server callback, because the shared fields can be
            // overwritten or zeroed by another click before the reply arrives.
            long sendUSN = m_Popup_SelectFriendUSN;
            Transform sendSlotTM = m_Popup_SelectFriendSlotTM;

            Transform buddyGiveFriendShip = m_Popup_SelectFriendSlotTM.FindChild("BuddyGiveFriendship");
            // The send button's collider is turned off to block repeated taps while the request is
            // pending. Only the cancel path of the confirmation turns it back on.
            buddyGiveFriendShip.GetComponent<BoxCollider>().enabled = false;
            
            string nickName = m_Popup_SelectFriendSlotTM.FindChild("Friendlist_Win_Nickname").GetComponent<UILabel>().text;

            // When sending one more would exceed the friendship limit, the user must confirm
            // first; otherwise the request goes out at once.
            if (UIShopManager.Instance.IsExceedingFriendShip(1))
            {
				MessageBox.Show(string.Empty,StringTable.Get(STRING_DEFINE.FRIENDSHIP_ZERO_CHANGE_POINT_CONFIRM),false,() =>
				{
					GameClient.MyFriendManager.SendFriendShip(DummyDataManager.Instance.DefalutUserInfo.nickName, sendUSN, (result) =>
					{
						// Restores the shared fields from the captured copies so
						// SendFriendShipComplate updates the slot that was actually clicked.
						m_Popup_SelectFriendUSN = sendUSN;
						m_Popup_SelectFriendSlotTM = sendSlotTM;
						SendFriendShipComplate(result);
					});
				},
				() => { buddyGiveFriendShip.GetComponent<BoxCollider>().enabled = true; },MessageBox.PopupDepth.RefPrefab);
            }
            else
            {
                GameClient.MyFriendManager.SendFriendShip(DummyDataManager.Instance.DefalutUserInfo.nickName, sendUSN, (result) =>
                {
                    m_Popup_SelectFriendUSN = sendUSN;
                    m_Popup_SelectFriendSlotTM = sendSlotTM;
                    SendFriendShipComplate(result);
                });
            }
        }
    }

	void MessageBoxYNClickCB()
	{
		FriendDelete();
	}

	void MessageBoxCancelClickCB()
	{
		return;
	}

    public void OffPopup()
    {
        // PopupType.enull plus USN 0 marks that no friend is selected.
        m_PopupType = PopupType.enull;
        m_Popup_SelectFriendUSN = 0;
    }

    void FriendDelete()
    {
        // The USN is copied before OffPopup zeroes the field, and the callback uses only this
        // copy.
        long delete_usn = m_Popup_SelectFriendUSN;
        OffPopup();
        
        HttpGameServer.RequestBuddyRemove(delete_usn, (res) =>
        {
            // A null response ends the callback without changing local data or the list.
            if (res == null)
                return;

            DummyDataManager.Instance.BuddyFriendRemove(delete_usn);

            GameClient.HelperManager.RefreshGameAndKakao() ;

			m_FriendListData.DeleteFriend(delete_usn);
			UpdateFriendCnt();
        });
    }

    public void AddFriend(CFriendInfo info)
    {
        m_FriendListData.AddFriend(info);
        UpdateFriendCnt();
    }

    /// <summary>
    /// Called with the server result for one send. Achievement progress counts only result 1, but
    /// the 24-hour cooldown and the button UI are applied for any result. The stored expiry is now
    /// plus 24 hours in server milliseconds.
    /// </summary>
    void SendFriendShipComplate(int inResult)
    {
        if (inResult == 1)
            DummyDataManager.Instance.AchievementList.AccumulateAchievement((int)AchievementCategory.FRIEND_SENT_COUNT, 1);

        long dt = Util.UtilTime.CovertServerUtcMSec(System.DateTime.UtcNow.AddHours(24));
        m_FriendListData.SetFriendShipExpiredDate(m_Popup_SelectFriendUSN, dt);
        DateTime endDateTime = Util.UtilTime.ConvertLocalTime(dt);
        // The remaining time is measured from UtcNow to the converted expiry time.
        TimeSpan leftTime = endDateTime - DateTime.UtcNow;

        Transform itemTM = m_Popup_SelectFriendSlotTM.FindChild("BuddyGiveFriendship") ;
        GameObject msgItemTM = itemTM.FindChild("SendUI").gameObject;
        msgItemTM.SetActive(true);
		itemTM.GetComponent<BoxCollider>().enabled = false;

        GameObject leftHourMsg = msgItemTM.transform.FindChild("LeftHourMsg").gameObject;
        GameObject leftMinMsg = msgItemTM.transform.FindChild("LeftMinMsg").gameObject;
        UILabel leftLabel = msgItemTM.transform.FindChild("Description_Label").GetComponent<UILabel>();
        leftHourMsg.SetActive(false);
        leftMinMsg.SetActive(false);

        // Picks the countdown text: whole days show the STRING_DEFINE.UI_FRIENDITEM_24_HOUR value,
        // otherwise whole hours (5h30m shows "5"). Under an hour, the minutes are shown, clamped
        // to at least 1, so 20 seconds left still shows "1".
        if (0 < leftTime.Days)
        {
            leftHourMsg.SetActive(true);
            leftLabel.text = STRING_DEFINE.UI_FRIENDITEM_24_HOUR;
        }
        else if (0 < leftTime.Hours)
        {
            leftHourMsg.SetActive(true);
            leftLabel.text = leftTime.Hours.ToString();
        }
        else
        {
            int leftMin = leftTime.Minutes >= 1 ? leftTime.Minutes : 1;
            leftMinMsg.SetActive(true);
            leftLabel.text = leftMin.ToString();
        }

        // Points are added only while one more would not exceed the limit, which keeps the top bar
        // from passing it.
        if (!UIShopManager.Instance.IsExceedingFriendShip(1))
        {
            DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
            UITopBar.Instance.UpdateFriendShipLabel(DummyDataManager.Instance.GameUser.m_nFriendShip);       
        }

        CFriendInfo friendinfo = m_FriendListData.GetFriendInfo(m_Popup_SelectFriendUSN);

		if (friendinfo != null)
			UIManager.Instance.MiddleNoticeBarTime(string.Format(StringTable.Get(STRING_DEFINE.FRIENDSHIKAKAOFRIENDSENDGIVEFRIENDSHIP),friendinfo.nickName), 2f);
    }


    public void GoFriendVisit(MessageArg _arg)
    {
        m_PopupType = PopupType.eFriendVisit;
        m_Popup_SelectFriendUSN = System.Convert.ToInt64(_arg.gameObject.transform.parent.name);
        m_Popup_SelectFriendSlotTM = _arg.gameObject.transform.parent;
        string friendNickName = m_Popup_SelectFriendSlotTM.FindChild("Friendlist_Win_Nickname").GetComponent<UILabel>().text;

        // Only a USN found in the list data opens the visit stage; otherwise nothing changes
        // except the popup fields.
        CFriendInfo info = m_FriendListData.GetFriendInfo(m_Popup_SelectFriendUSN);
        if (info == null)
            return;

        GameClient.Instance.PushStage(UIStats.e_PLAYERVISIT);
        PlayerVisit PlayerVisitComponent = UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit> ();
        PlayerVisitComponent.PlayerVisitStart (info);
    }

    /// <summary>
    /// Counts buddies whose friendship expiry is less than one second away, i.e. friends that could
    /// be sent to now.
    /// </summary>
    int GetPossibleCount()
    {
        int possibleCount = 0;
        
        foreach (KeyValuePair<long, CFriendInfo> pair in DummyDataManager.Instance.GetBuddy)
        {
            System.DateTime endDateTime = Util.UtilTime.ConvertLocalTime(pair.Value.friendShipExpiredDate);
            if ((endDateTime - DateTime.UtcNow).TotalSeconds >= 1)
                continue;
            ++possibleCount;
        }

        return possibleCount;
    }

    public void SendToAll()
    {
        // The limit check uses the whole buddy count, not only the friends still on cooldown, so a
        // confirmation can appear even when few sends are possible.
        if (UIShopManager.Instance.IsExceedingFriendShip(DummyDataManager.Instance.GetBuddy.Count))
        {
		
			MessageBox.Show(string.Empty,StringTable.Get(STRING_DEFINE.FRIENDSHIP_ZERO_CHANGE_POINT_ALLFRIEND),false,
			() =>
			{
				SendFriendShopAllOnePacket();
			},
			MessageBoxCancelClickCB,MessageBox.PopupDepth.RefPrefab);
            return;
        }

        SendFriendShopAllOnePacket();
    }

    void SendFriendShopAllOnePacket()
    {
        List<long> usnlist = new List<long>();

        // Collects only buddies whose expiry is now or already past (a remaining TotalSeconds of 0
        // or less).
        foreach (KeyValuePair<long, CFriendInfo> pair in DummyDataManager.Instance.GetBuddy)
        {
            System.DateTime endDateTime = Util.UtilTime.ConvertLocalTime(pair.Value.friendShipExpiredDate);
            if ((endDateTime - DateTime.UtcNow).TotalSeconds > 0)
                continue;
            usnlist.Add(pair.Value.usn);
        }
      
        // Shows a busy indicator with a 360-second lifetime around the request.
        IIndicator indi = IndicatorManager.StartIndicatorLifeTime(360.0f, string.Empty, false, true);

        successCount = 0;

        HttpGameServer.RequestGiveFriendShipAll(usnlist, (res) =>
        {
            if (res != null)
            {
                // Any result code other than 1 shows the server's message and changes no local
                // data.
                if (res.resultCode != 1)
                {
                    MessageBox.Show(string.Empty,res.resultMessage,true,() => { },MessageBox.PopupDepth.RefPrefab);
                    return;
                }

                string lastSendNickName = string.Empty;
                for (int i = 0; i < res.sentUSNList.Count; i++)
                {
                    long usn = res.sentUSNList[i];
                    // Each returned USN is looked up with the dictionary indexer, which throws
                    // KeyNotFoundException if the USN is not a key in GetBuddy. Each sent friend
                    // gets a new expiry 24 hours ahead.
                    CFriendInfo info = DummyDataManager.Instance.GetBuddy[usn];
                    info.friendShipExpiredDate = Util.UtilTime.CovertServerUtcMSec(System.DateTime.UtcNow.AddHours(24));
                    lastSendNickName = info.nickName;

                    // The same limit check runs once per sent friend, so each success adds one
                    // point only while the full buddy count fits.
                    if (!UIShopManager.Instance.IsExceedingFriendShip(DummyDataManager.Instance.GetBuddy.Count))
                    {
                        DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
                    }
                    successCount++;

                    FenretoLog.TicketSend(usn);
                }

                UIManager.Instance.MiddleNoticeBarOff();
                Reflash();

            
                // Picks the summary popup: with 3 sends, the message names the last friend
                // processed and passes 2 as the count of others. With exactly 1 send it names that
                // friend, and with 0 it shows the zero-send message.
                if (successCount > 1)
                {
                    string popupMsg = StringTable.Get(STRING_DEFINE.FRIENDSHIKAKAOFRIENDSENDPOPUPMULTI);
                    popupMsg = string.Format(popupMsg, lastSendNickName, successCount - 1);
					MessageBox.Show(string.Empty,popupMsg,false,() => { },MessageBox.PopupDepth.RefPrefab);
                }
                else if (successCount == 1)
                {
                    string popupMsg = StringTable.Get(STRING_DEFINE.FRIENDSHIKAKAOFRIENDSENDGIVEFRIENDSHIP);
                    popupMsg = string.Format(popupMsg, lastSendNickName);
					MessageBox.Show(string.Empty,popupMsg,false,() => { },MessageBox.PopupDepth.RefPrefab);
                }
                else if (successCount == 0)
                {
                    string popupMsg = StringTable.Get(STRING_DEFINE.FRIENDSHIKAKAOFRIENDSENDPOPUPZERO);
					MessageBox.Show(string.Empty,popupMsg,false,() => { },MessageBox.PopupDepth.RefPrefab);
                }
            }
        });

        successCount = 0;
        indi.Stop();
    }

    /// <summary>
    /// Public completion hook. It adds one friendship point under the same buddy-count limit check.
    /// successCount is incremented only for result 1.
    /// </summary>
    public void ComplateSendFriendShip(int inResult)
    {
        bWaitSendFriendShipComplate = true;

        if (!UIShopManager.Instance.IsExceedingFriendShip(DummyDataManager.Instance.GetBuddy.Count))
        {
            DummyDataManager.Instance.GameUser.m_nFriendShip += 1;
        }
        if(inResult == 1)
            successCount++;
    }

    /// <summary>
    /// Passes -1 to the list's name sort, then Reflash redraws the list and updates the sort icons
    /// from DummyDataManager's sort state.
    /// </summary>
    public void SortByName()
    {
		m_FriendListData.Sort_Name(-1);
		Reflash();
    }

    /// <summary>
    /// Same flow as SortByName, using the login sort with -1.
    /// </summary>
    public void SortByDate()
    {
		m_FriendListData.Sort_Login(-1);
		Reflash();
    }
}
