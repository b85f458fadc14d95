/*
 * Drives the guild management screen: it looks up its child widgets by name, fills the guild
 * summary labels from GameClient.MyGuildManager.MyGuildInfo, and has a GuildManagementList child
 * show one of three row lists. Start must run first, because FindObject and the list lookup assign
 * the fields every handler uses. UI messages reach the handlers with a MessageArg whose gameObject
 * is the pressed widget, and the selected row is found by reading sibling labels (member code,
 * name) relative to that widget. Most changes are confirmed through MessageBox and then sent to
 * MyGuildManager with a callback, where a result of 1 takes the success path. currentTab decides
 * which list is reloaded when a popup closes, and currentMemberGrade remembers which grade menu a
 * member dropdown was opened from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static HttpGameServer;

public class UIGuildManagement : MonoBehaviour 
{
	/// <summary>
	/// Chooses the row list GuildManagementList shows: join applicants, current members, or the
	/// rows used when handing over the master role.
	/// </summary>
	public enum ManagementTab
	{
		e_Apply, e_Member, e_Delegate,
	}
	
	//처음에는 신청탭에 있는 UI들을 활성화 시켜주고,
	//신청이 윗단계일 경우 그것에 해당하는 UI를 활성화 시켜준다.
	
	//가입신청 UI
	GameObject guildCrestChange;
	GameObject guildNameChange;
	GameObject guildMemberExtend;
	
	/// <summary>
	/// Its text is taken as the requested new guild name in OnChangeNameOk.
	/// </summary>
	UILabel ChangeGuildNameLabel;
	
	/// <summary>
	/// CloseOtherMemberDropdown walks this grid's children as member rows.
	/// </summary>
	UIGrid grid;
	GameObject goDragPanel;

	GameObject applyPrefab;

	GameObject MemberPrefab;

	GameObject delegatePrefab;
	
	//가입신청 한 길드정보
	UISprite		guildEmblem;
	UILabel			guildName;
	UILabel			guildMaster;
	UILabel			guildLevel;
	UILabel			NumberOfMember;
	UILabel			guildNote;
	
	//변경할 길드차림표 선택 박스 
	GameObject choiceBox;
	/// <summary>
	/// Besides showing the preview, the name of this sprite's game object carries the chosen emblem
	/// number after its last underscore.
	/// </summary>
	UISprite selectedEmblem;
	//가입정보변경
	GameObject delegateBtn;
	GameObject DisbandBtn;
	GameObject AutoJoin;
	UIToggle AutoJoinCheck;
	GameObject EmblemChangeBtn;
	GameObject NameChangeBtn;
	//길드명, 길드차림변경 가격
	UILabel changeGuildCrestPrice;
	UILabel changeGuildNamePrice;
	UISprite changeGuildCrestPriceIcon;
	UISprite changeGuildNamePriceIcon;
	//정렬
	GameObject ArrangeBtn;
	GameObject dropdown;

	GameObject ApplyTab;
	GameObject MemberTab;

	UISprite guildExpBar;
	UILabel guildExpBarLabel;

	List<GuildMemberEntity> MemberList;


	string currentMemberGrade;//현재 드롭다운에서 활성화된 메뉴버튼을 찾기위한 변수

	UILabel guildRank;

	/// <summary>
	/// Starts on e_Apply to match the list Start loads, so a first press on the apply tab in
	/// ShowPage does not reload it again.
	/// </summary>
	ManagementTab currentTab = ManagementTab.e_Apply;
	
	GuildManagementList m_GuildManagementList;

	/// <summary>
	/// FindObject has to run before UpdateMyGuildInfo and SetDependentButton, because those write
	/// to the labels and buttons it assigns.
	/// </summary>
	void Start()
	{
		FindObject();

		// Assigned here and not in FindObject, but the Reflash on the next line and every later
		// handler depend on it being set.
		m_GuildManagementList = gameObject.transform.FindChild("GuildManagementScrollView").GetComponent<GuildManagementList>();

		//가입신청 탭을 reflash
		m_GuildManagementList.Reflash(ManagementTab.e_Apply, true);
		//가입정보를 채워주고
		UpdateMyGuildInfo(GameClient.MyGuildManager.MyGuildInfo);

		SetDependentButton();
	}

	/// <summary>
	/// Transform.FindChild resolves a name or a slash path against the direct children of this
	/// object, so the widgets looked up that way must sit at exactly those paths.
	/// </summary>
	void FindObject()
	{
		//가입신청 UI
		guildCrestChange = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildChangeEmblemPopup");
		guildNameChange = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildChangeNamePopup");
		guildMemberExtend = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildMemberExtendPopup");
		
		ChangeGuildNameLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "GuildMemberLabel");
		
		grid = gameObject.transform.FindChild("Grid").gameObject.GetComponent<UIGrid>();
		
		applyPrefab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildApplySlot");

		MemberPrefab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildMemberManageSlot");

		delegatePrefab = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "ChangeGuildMaster");

		goDragPanel = Util.ObjectFunc.GetGameObjectInGameObject(gameObject, "GuildMemberScrollContents");
		//가입신청 한 길드정보
		guildEmblem = Util.ObjectFunc.GetComponentInGameObject<UISprite>(gameObject, "SelectInfoEmblem");
		guildName = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "SelectInfoName");
		guildMaster = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "SelectInfoMaster");
		guildLevel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "SelectInfoLv");
		NumberOfMember = gameObject.transform.FindChild("NumberOfMemberValueLabel").GetComponent<UILabel>();
		guildNote = gameObject.transform.FindChild("GuildInEditBox").GetComponent<UILabel>();
		
		//변경할 길드차림표 선택 박스 
		choiceBox = gameObject.transform.FindChild("GuildEmblemChange").gameObject;
		selectedEmblem = gameObject.transform.FindChild("GuildEmblemSelectedBox").GetComponent<UISprite>();
		//가입정보변경
		delegateBtn = gameObject.transform.FindChild("GuildMasterChange").gameObject;
		DisbandBtn = gameObject.transform.FindChild("GuildBreakUpBtn").gameObject;
		AutoJoin = gameObject.transform.FindChild("GuildAutoJoinBtn").gameObject;
		AutoJoinCheck = gameObject.transform.FindChild("CheckBox").GetComponent<UIToggle>();
		EmblemChangeBtn = gameObject.transform.FindChild("GuildCrestChangeBtn").gameObject;
		NameChangeBtn = gameObject.transform.FindChild("GuildCrestChangeBtn").gameObject;
		//길드명, 길드차림변경 가격
		changeGuildCrestPrice = gameObject.transform.FindChild("SelectMoneyLabel").GetComponent<UILabel>();
		changeGuildNamePrice = gameObject.transform.FindChild("GuildNameChangeMoneyLabel").GetComponent<UILabel>();
		changeGuildCrestPriceIcon = gameObject.transform.FindChild("SelectMoneyTag").GetComponent<UISprite>();
		changeGuildNamePriceIcon = gameObject.transform.FindChild("GuildNameChangeMoneyTag").GetComponent<UISprite>();
		// Sets this label's text once from the string table; nothing else in the class changes it.
		gameObject.transform.FindChild("PartyScrollDump1/Label").GetComponent<UILabel>().text = StringTable.Get(StringData.GetStringByIndex(100020));
		//정렬
		ArrangeBtn = gameObject.transform.FindChild("GuildsSortChoice").gameObject;
		dropdown = gameObject.transform.FindChild("GuildSortChoicePopup").gameObject;

		//신청현황, 길드원 관리탭
		ApplyTab = gameObject.transform.FindChild("StateTab1").gameObject;
		MemberTab = gameObject.transform.FindChild("MenegeTab1").gameObject;

		//길드경험치 바
		guildExpBar = Util.ObjectFunc.GetComponentInGameObject<UISprite>(gameObject, "GuildExpBar");
		guildExpBarLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(gameObject, "GuildExpBarLabel");

		MemberList = new List<GuildMemberEntity>();

		// The click sound is switched off around the programmatic Toggle below, so selecting the
		// apply tab at startup plays no sound, and is then switched back on.
		UIPlaySound uiPlaySound = ApplyTab.GetComponent<UIPlaySound>();

		if(uiPlaySound != null)
		{
			ApplyTab.GetComponent<UIPlaySound>().enabled = false;
		}
		//신청 탭 호출
		ApplyTab.SendMessage("Toggle", null, SendMessageOptions.DontRequireReceiver);

		if(uiPlaySound != null)
		{
			ApplyTab.GetComponent<UIPlaySound>().enabled = true;
		}

		guildRank = gameObject.transform.FindChild("GuildRankValueLabel").GetComponent<UILabel>();
	}

	//신청횡황탭, 길드원 관리 탭에 따라서, 페이지를 보여준다
	private void ShowPage(MessageArg _arg)
	{
		// The tab is identified by the pressed object's name. Pressing the tab already shown
		// returns without reloading, and the sort button is only shown on the member tab. When
		// currentTab is e_Delegate, either tab counts as a change and reloads.
		if(_arg.gameObject.name == "StateTab1")//신청현황
		{
			if(currentTab == ManagementTab.e_Apply)
			{
				return;
			}

			currentTab = ManagementTab.e_Apply;
			ArrangeBtn.SetActive(false);
			
			m_GuildManagementList.Reflash(ManagementTab.e_Apply, true);
		}
		else if(_arg.gameObject.name== "MenegeTab1")//길드원 관리
		{
			if(currentTab == ManagementTab.e_Member)
			{
				return;
			}


			currentTab = ManagementTab.e_Member;
			ArrangeBtn.SetActive(true);
			
			m_GuildManagementList.Reflash(ManagementTab.e_Member, true);
		}
	}
	
	void AddMemberManagement()
	{
		m_GuildManagementList.Reflash(ManagementTab.e_Member, true);
	}

	/// <summary>
	/// The emblem, name, master, level, note and rank come from inGuildData. The member count and
	/// the auto-join flag are read from MyGuildInfo instead.
	/// </summary>
	void UpdateMyGuildInfo(GuildInfo inGuildData)
	{
		guildEmblem.spriteName = "Emblem/" + inGuildData.guildEmblem;
		guildName.text = inGuildData.guildName;
		guildMaster.text = inGuildData.guildMasterName;
		guildLevel.text = "Lv." + inGuildData.guildLv;
		guildNote.text = inGuildData.guildNote;

		// A rank of zero or less is shown as "-".
		guildRank.text = inGuildData.Rank <= 0 ? "-" : inGuildData.Rank.ToString();

		// The same fraction drives the bar's fill and the label. The label multiplies it by 100
		// and the int cast truncates it, so 0.456 gives "45%".
		guildExpBar.fillAmount = GameClient.MyGuildManager.GetGuildExpPercent(inGuildData.guildLv, inGuildData.guildExp);
		guildExpBarLabel.text = ((int)(GameClient.MyGuildManager.GetGuildExpPercent(inGuildData.guildLv, inGuildData.guildExp)*100) ).ToString()+"%";
		NumberOfMember.text = string.Format(StringTable.Get(StringData.GetStringByIndex(100011)), GameClient.MyGuildManager.MyGuildInfo.guildPerson, GameClient.MyGuildManager.MyGuildInfo.MaxNum_OfMember);
		AutoJoinCheck.value = GameClient.MyGuildManager.MyGuildInfo.bAutoConsent;
	}

	//길드원 갯수를 다시 가져와서 갱신하기(승인거부때문)
	void UpdateNumberOfMemberLabel()
	{
		// Refetches the guild info before rewriting the count, because accepting or kicking a
		// member changes it. The result code is ignored. The text is built by concatenation, not
		// with the format string UpdateMyGuildInfo uses.
		GameClient.MyGuildManager.CheckMyGuildInfo((int res) => {
			NumberOfMember.text = "" +
								  GameClient.MyGuildManager.MyGuildInfo.guildPerson + " / " +
								  GameClient.MyGuildManager.MyGuildInfo.MaxNum_OfMember +
								  StringTable.Get(StringData.GetStringByIndex(100041)) + " " +
								  "";
		});
	}

	void SetDependentButton()
	{
		// Only a vice chairman loses the delegate, disband and auto-join buttons. Every other
		// grade leaves them as they are.
		if(GameClient.MyGuildManager.MyMemberGrade == Guild.GuildMemberClass.VICE_CHAIRMAN)
		{
			//부마스터 버튼 비활성화
			delegateBtn.SetActive(false);
			//길드 해체버튼 비활성화
			DisbandBtn.SetActive(false);
			//길드 자동 승인 버튼 비활성화
			AutoJoin.SetActive(false);
		}
	}
	
	public void OpenGuildBreakupBox()
	{
		string msg = string.Format(StringTable.Get(StringData.GetStringByIndex(100059)), GameClient.MyGuildManager.MyGuildInfo.guildName);
		// The OK button goes on to OnGuildBreakupOk. Cancel does nothing.
		MessageBox msgBox = MessageBox.Show(null, msg, true,
											OnGuildBreakupOk, () => {}, MessageBox.PopupDepth.RefPrefab);
	}
	
	public void OpenGuildBreakupBox_Success()
	{
		string msg = string.Format(StringTable.Get(StringData.GetStringByIndex(100072)), GameClient.MyGuildManager.MyGuildInfo.guildName);
		MessageBox msgBox = MessageBox.Show(null, msg, true,
											() => {
												// If the message popup is the current stage, the
												// previous stage is popped off UIStage and cast back
												// to UIStats before the guild search screen is
												// pushed.
												if (GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP)
												{
													GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Pop();
												}

												GameClient.Instance.PushStage(UIStats.e_UIGUILDSEARCH);
		} ,  MessageBox.PopupDepth.RefPrefab);
	}

	/// <summary>
	/// These result boxes all show a string-table message with an empty title and an OK button that
	/// does nothing.
	/// </summary>
	public void OpenChangeNameBox_Fail_SameName()
	{
		string strTitle = string.Empty;
		string strContents = StringTable.Get(StringData.GetStringByIndex(100038));
		
		MessageBox msgBox = MessageBox.Show(strTitle, strContents, true,
		                                    () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	public void OpenChangeNameBox_Fail_Length()
	{
		string strTitle = string.Empty;
		string strContents = StringTable.Get(StringData.GetStringByIndex(100043));
		
		MessageBox msgBox = MessageBox.Show(strTitle, strContents, true,
		                                    () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	public void OpenChangeNameBox_Fail_ForbiddenWord()
	{
		string strTitle = string.Empty;
		string strContents = StringTable.Get(StringData.GetStringByIndex(100057));
		
		MessageBox msgBox = MessageBox.Show(strTitle, strContents, true,
		                                    () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	public void OpenChangeNameBox_Success(string inNewGuildName)
	{
		string strTitle = string.Empty;
		string strContents = string.Format(StringTable.Get(StringData.GetStringByIndex(100070)), inNewGuildName);
		
		MessageBox msgBox = MessageBox.Show(strTitle, strContents, true,
		                                    () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	public void OpenChangeEmblemBox_Success()
	{
		string strTitle = string.Empty;
		string strContents = StringTable.Get(StringData.GetStringByIndex(100071));

		MessageBox msgBox = MessageBox.Show(strTitle, strContents, true,
		                                    () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	public void OnChangeEmblem()
	{
		// Registers the popup as the current stage for UIBackButton. The other two popups are
		// hidden so that only one shows at a time.
		UIBackButton.Instance.SetCurStage(UIStats.e_GUILD_CHANGE_SENTENCE_POPUP);
		
		guildNameChange.SetActive(false);
		guildMemberExtend.SetActive(false);
		guildCrestChange.SetActive(true);


		// The preview starts on emblem 2 unless the guild already uses 2, in which case it starts
		// on 4. The object name suffix set here is what OnChangeEmblemOk parses.
		if(GameClient.MyGuildManager.MyGuildInfo.guildEmblem != 2)
		{
			choiceBox.transform.localPosition = guildCrestChange.transform.FindChild("GuildEmblemBox1").localPosition;
			
			selectedEmblem.spriteName = "Emblem/2";
			selectedEmblem.gameObject.name = "GuildEmblemBox1_2";

		}
		else
		{
			choiceBox.transform.localPosition = guildCrestChange.transform.FindChild("GuildEmblemBox3").localPosition;

			selectedEmblem.spriteName = "Emblem/4";
			selectedEmblem.gameObject.name = "GuildEmblemBox3_4";

		}

		EmblemChangeBtn.SetActive(true);
		// The "n0" format adds group separators and no decimals, so a price of 12000 shows as
		// "12,000" in an English culture.
		changeGuildCrestPrice.text = string.Format("{0:n0}", GameClient.MyGuildManager.GetChangeGuildEmblemPrice());
		// The currency icon sprite name is built from the sale type's ToString value.
		changeGuildCrestPriceIcon.spriteName = string.Format("UI_shop_small_icon_{0}",GameClient.MyGuildManager.GetChangeGuildEmblemSaleType().ToString());

	}
	
	public void OnSelectEmblem(MessageArg _arg)
	{
		// Each emblem button's object name is the emblem number itself. The change button is
		// hidden when the pick equals the guild's current emblem.
		string select = _arg.gameObject.name;
		if(select.Equals(GameClient.MyGuildManager.MyGuildInfo.guildEmblem.ToString()))
		{
			//길드 배지변경 버튼 비활성화
			EmblemChangeBtn.SetActive(false);
		}
		else
		{
			EmblemChangeBtn.SetActive(true);
		}

		choiceBox.transform.localPosition = _arg.gameObject.transform.localPosition;
		selectedEmblem.spriteName = "Emblem/" + _arg.gameObject.name;
		// Renaming to "GuildEmblemBox3_" plus the number keeps the form OnChangeEmblemOk parses.
		// Pressing the object named "7" gives "GuildEmblemBox3_7", and the last segment is 7.
		selectedEmblem.gameObject.name = "GuildEmblemBox3_" + _arg.gameObject.name;
	}
	
	public void OnChangeEmblemOk()
	{
		guildCrestChange.SetActive(false);
		
		// Split before the dialog opens, so the OK callback uses the emblem selected when the
		// popup was confirmed. Int16.Parse throws if the last segment is not a number.
		string[] splitName = selectedEmblem.gameObject.name.Split('_');
		
		MessageBox msgBox = MessageBox.Show(null,
		                    StringTable.Get(StringData.GetStringByIndex(100069)), 
		                    true, 
		                    () => {
								GameClient.MyGuildManager.ChangeEmblem(Int16.Parse(splitName[splitName.Length - 1]),
								(int inResult) => {
									if (inResult == 1)
									{
										// The emblem sprite on the main screen changes only when
										// the server returns 1.
										guildEmblem.spriteName = "Emblem/" + splitName[splitName.Length - 1];
										
										OpenChangeEmblemBox_Success();									
										guildCrestChange.SetActive(false);
									}
								});
		},
		() => {}, MessageBox.PopupDepth.RefPrefab);
	}
	
	public void OnChangeEmblemCancel()
	{
		// 스테이지 관리
		if (GameClient.Instance.CurrentStage == UIStats.e_GUILD_CHANGE_SENTENCE_POPUP)
		{
			UIBackButton.Instance.isBackState = false;
			GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
		}
		
		guildCrestChange.SetActive(false);

		m_GuildManagementList.Reflash(currentTab, false);
	}
	public void OnChangeName()
	{
		// Same setup as OnChangeEmblem, but for the name popup, with the name change price and its
		// currency icon.
		UIBackButton.Instance.SetCurStage(UIStats.e_GUILD_CHANGE_NAME_POPUP);

		guildMemberExtend.SetActive(false);
		guildCrestChange.SetActive(false);
		guildNameChange.SetActive(true);

		EmblemChangeBtn.SetActive(true);
		changeGuildNamePrice.text = string.Format("{0:n0}", GameClient.MyGuildManager.GetChangeGuildNamePrice());
		changeGuildNamePriceIcon.spriteName = string.Format("UI_shop_small_icon_{0}",GameClient.MyGuildManager.GetChangeGuildNameSaleType().ToString());

	}
	
	public void OnChangeNameOk()
	{
		string GuildName;
		
		GuildName = ChangeGuildNameLabel.text;
		
		if( GuildName == null )
			return ;
		
		// The length check includes both bounds: a name of exactly MIN_GUILD_NAME or
		// MAX_GUILD_NAME characters passes.
		if(GuildName.Length < GlobalVar.MIN_GUILD_NAME || GlobalVar.MAX_GUILD_NAME < GuildName.Length)
		{
			MessageBox msgBox = MessageBox.Show(string.Empty, StringTable.Get(StringData.GetStringByIndex(100043)) ,true, () => { }, MessageBox.PopupDepth.RefPrefab);
			return;
		}
		
		// Only a lowercased copy goes to the banned-word check. The name is sent with its original
		// casing.
		string CopyGuildName = GuildName.ToLower();
		if (!BannedStringManager.CheckCreateAccountName(CopyGuildName))
		{
			MessageBox msgBox = MessageBox.Show(string.Empty, StringTable.Get(StringData.GetStringByIndex(100057)), true, () => { }, MessageBox.PopupDepth.RefPrefab);
			return;
		}
		
		// The main name label changes only on result 1. The popup below is closed right after the
		// request is sent, without waiting for the reply.
		GameClient.MyGuildManager.ChangeName(GuildName, (int inResult) => {
			if (inResult == 1)
			{
				guildName.text = GuildName;

				OpenChangeNameBox_Success(GuildName);
			}
		});

		guildNameChange.SetActive(false);
	}
	
	public void OnChangeNameCancel()
	{
		// 스테이지 관리
		if (GameClient.Instance.CurrentStage == UIStats.e_GUILD_CHANGE_NAME_POPUP)
		{
			UIBackButton.Instance.isBackState = false;
			GameClient.Instance.CurrentStage = (UIStats)GameClient.Instance.UIStage.Peek();
		}

		guildNameChange.SetActive(false);

		m_GuildManagementList.Reflash(currentTab, false);

	}

	public void ModifyGuildNote(MessageArg _arg)
	{
		// The pressed widget's parent holds both the note label and the UIInput it edits.
		UILabel GuildNote = _arg.gameObject.transform.parent.FindChild("GuildInEditBox").GetComponent<UILabel>();
		
		//                                              editbox부터 검색
		UIInput inputNote = _arg.gameObject.transform.parent.gameObject.GetComponent<UIInput>();
		
		// The note is lowercased, then filtered in place through ChageChatText. The result is
		// written to both the label and the input so they show the same text, and the server
		// result is ignored.
		string tempStr = GuildNote.text.ToLower();
		BannedStringManager.ChageChatText(ref tempStr);
		GuildNote.text = tempStr;
		inputNote.value = tempStr;
		
		GameClient.MyGuildManager.ChangeNote(tempStr, (int inResult) =>{});
	}

	public void IncreaseMember()
	{
		guildCrestChange.SetActive(false);
		guildNameChange.SetActive(false);

		// Shows the extension popup after hiding the other two. IncreaseMemberOK asks for
		// confirmation before ChangeExtPerson sends the request.
		guildMemberExtend.SetActive(true);
	}

	public void IncreaseMemberOK()
	{
		MessageBox.Show(null,
		                StringTable.Get(StringData.GetStringByIndex(100020)),
		                true,
		                () => { ChangeExtPerson();},
		                () => { }
        , MessageBox.PopupDepth.RefPrefab);
    }

    public void IncreaseMemberCancel()
    {
        guildMemberExtend.SetActive(false);
        m_GuildManagementList.Reflash(currentTab, false);
    }

    public void ChangeExtPerson()
    {
        // The result callback is empty, so nothing on this screen is refreshed after the extension
        // request.
        GameClient.MyGuildManager.ChangeExtPerson(
            (int inRes) =>
            {
			}
        );
    }

    public void OnChangeMaster()
    {
        // Setting e_Delegate means a later press on either tab counts as a change in ShowPage and
        // reloads that list.
        currentTab = ManagementTab.e_Delegate;

        guildCrestChange.SetActive(false);
        guildNameChange.SetActive(false);
        guildMemberExtend.SetActive(false);
        m_GuildManagementList.Reflash(ManagementTab.e_Delegate, true);
    }

    private void PromoteChairman(MessageArg _arg)
    {
        // Read before the request so the success message can name the outgoing master.
        string currentMasterName = GameClient.MyGuildManager.MyGuildInfo.guildMasterName;
        string nextMasterName = _arg.gameObject.transform.parent.transform.FindChild("GuildTrusteeNameLabel").GetComponent<UILabel>().text;
        // The member code is the text of a sibling label of the pressed button. long.Parse throws
        // if that text is not a number.
        long nextMasterID = long.Parse(_arg.gameObject.transform.parent.transform.FindChild("GuildTrusteeMemberCode").GetComponent<UILabel>().text);

        string msg = string.Format(StringTable.Get(StringData.GetStringByIndex(100068)), nextMasterName);
        MessageBox msgBox = MessageBox.Show(null,msg,true,() => {
            GameClient.MyGuildManager.EntrustGuildMaster(nextMasterID, (int inRes) => {
			    if(inRes == 1)
				{
                    MessageBox.Show(null,
                                    string.Format(StringTable.Get(StringData.GetStringByIndex(100074)), nextMasterName, currentMasterName),
                                    true, () =>
                                    {
										// After the success message is dismissed, ClickCallBack is
										// sent to the guild setting back button so the screen is
										// left.
										UIManager.Instance.Guild_Setting.obj.transform.FindChild("GuildSettingBackBtn").SendMessage("ClickCallBack", null, SendMessageOptions.DontRequireReceiver);
                                    }, MessageBox.PopupDepth.RefPrefab);
				}
				});
		}, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

	private void PromoteChairmanOK()
    {

    }

    public void OnChangeIntroduction()
    {
    }

    public void OnGuildBreakUp()
    {
        OpenGuildBreakupBox();
    }

    public void OnGuildBreakupOk()
    {
        // Disbanding is refused while more than one member remains. The request is sent only when
        // the count is 0 or 1.
        if (GameClient.MyGuildManager.MyGuildInfo.Members.Count > 1)
        {
            MessageBox.Show(null, StringTable.Get(StringData.GetStringByIndex(100060)), true, () => { }, MessageBox.PopupDepth.RefPrefab);
        }
        else
        {
            GameClient.MyGuildManager.GuildBreakup((int inResult) =>
            {
                if (inResult == 1)
                {
                    OpenGuildBreakupBox_Success();
					// On success the chat connection is reopened as well.
					GameClient.TcpChatGameServer.ReConnect();
                }
            });
        }
    }

    public void OnViewJoinMember(MessageArg _arg)
    {
		// Applicant rows keep the user number and the character name in the Profile/Id and
		// Profile/Name labels under the pressed button's parent.
		long inRequestUsn = long.Parse(_arg.gameObject.transform.parent.transform.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>().text);
		string charname = _arg.gameObject.transform.parent.transform.FindChild("Profile/Name/Name_Text").GetComponent<UILabel>().text;

		// The visit stage is pushed before PlayerVisitStart is called on the PlayerVisit screen.
		GameClient.Instance.PushStage(UIStats.e_PLAYERVISIT);
		UIManager.Instance.PlayerVisit.obj.GetComponent<PlayerVisit>().PlayerVisitStart(inRequestUsn, charname);
    }

    public void OnAcceptJoinMember(MessageArg _arg)
    {
        // Kept as a string because DeleteItem matches rows by the same code text.
        string SelectMemberCode = _arg.gameObject.transform.parent.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>().text;
        GameClient.MyGuildManager.AcceptApplicant(long.Parse(SelectMemberCode),
			(HttpGameServer.ProtocolGuild_AcceptApplicant.Res inResult) => {
				// A result of 1 removes the row, reloads the applicant list and refreshes the
				// member count. Results of 0 or above 1 show nothing.
				if(inResult.resultCode == 1)
				{
					m_GuildManagementList.DeleteItem(SelectMemberCode);
					m_GuildManagementList.Reflash(ManagementTab.e_Apply, true);
					UpdateNumberOfMemberLabel();
				}
				else if(inResult.resultCode < -1) //-1은 실패인데, 표시할 내용 없음
				{
					MessageBox.Show(null,
				                inResult.resultMessage,
				                true,
								() => {
										m_GuildManagementList.Reflash(ManagementTab.e_Apply, true);
									  }
				                , MessageBox.PopupDepth.RefPrefab);
				}
			});
    }

    public void OnRejectJoinMember(MessageArg _arg)
    {
		// Rejecting does not change the member count, so only the row is removed and the list is
		// reloaded.
		string SelectMemberCode = _arg.gameObject.transform.parent.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>().text;
	    GameClient.MyGuildManager.RejectApplicant(long.Parse(SelectMemberCode), 
            (int inResult) =>
            {
				if(inResult == 1)
				{
					m_GuildManagementList.DeleteItem(SelectMemberCode);
					m_GuildManagementList.Reflash(ManagementTab.e_Apply, true);
				}
			});
    }

    public void NextListRequest()
    {
    }

    public void OnAutoJoinCheck()
    {
        // Turning auto-join on while applicants are waiting is refused: the toggle is put back to
        // the stored flag and a message is shown. Turning it off is always sent to the server, and
        // so is turning it on when there are no applicants.
        if (!GameClient.MyGuildManager.MyGuildInfo.bAutoConsent && GameClient.MyGuildManager.Applicants.Count != 0)
        {
            AutoJoinCheck.value = GameClient.MyGuildManager.MyGuildInfo.bAutoConsent;
            MessageBox.Show(null, StringTable.Get(StringData.GetStringByIndex(100061)) , true, () => { }, MessageBox.PopupDepth.RefPrefab);
            return;
		}
        
		// Sends the toggle's new value. MyGuildInfo.bAutoConsent is not changed here.
		GameClient.MyGuildManager.ChangeAutoConsentFlag(AutoJoinCheck.value, (int inResult) => {
		});
    }

    public void OnGuildMemberDeport(MessageArg _arg)
    {
        string MemberName = _arg.gameObject.transform.parent.FindChild("Profile/Name/Name_Text").GetComponent<UILabel>().text;
		string MemberUSN = _arg.gameObject.transform.parent.FindChild("Profile/Id/Id_Text").GetComponent<UILabel>().text;

		string strContents = string.Empty;
        strContents = string.Format(StringTable.Get(StringData.GetStringByIndex(100062)), MemberName);

		// The name and code are captured now, so the confirm callback acts on this row even if the
		// list changes later.
		MessageBox msgBox = MessageBox.Show(null,strContents,true,() => { OnGuildMemberDeportOk(MemberUSN, MemberName); }, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    private void OnGuildMemberDeportOk(string MemberUSN, string MemberName)
    {
        string strContents = string.Empty;

        GameClient.MyGuildManager.KickGuildMember(long.Parse(MemberUSN),
            (int inRes) =>
			{
				// On success the row is removed and the count refreshed only after the message is
				// dismissed. Any other result shows the failure message and then reloads the whole
				// member list.
				if(inRes == 1)
				{
                    strContents = string.Format(StringTable.Get(StringData.GetStringByIndex(100066)), MemberName);
					MessageBox msgBox1 = MessageBox.Show(null,
                                                         strContents,
                                                         true,
					                                     () => {
						m_GuildManagementList.DeleteItem(MemberUSN);
						UpdateNumberOfMemberLabel();
					}, MessageBox.PopupDepth.RefPrefab);
				}
				else
				{
					strContents = string.Format(StringTable.Get(StringData.GetStringByIndex(100067)), MemberName);
					MessageBox msgBox2 = MessageBox.Show(null,
				                       strContents,
				                       true,
                                       () => {
                                           m_GuildManagementList.Reflash(ManagementTab.e_Member, true);
                                           UpdateNumberOfMemberLabel();
				                       }, MessageBox.PopupDepth.RefPrefab);
				}
			}
		);
    }

    /// <summary>
    /// The three sort handlers each reorder the member list and then close the sort dropdown.
    /// </summary>
    private void ArrangeContribute()
    {
		m_GuildManagementList.ArrangeContribute();
		dropdown.SetActive(false);
    }

    private void ArrangeAccessTime()
    {
		m_GuildManagementList.ArrangeAccessTime();
        dropdown.SetActive(false);
    }

    private void ArrangeLevel()
    {
		m_GuildManagementList.ArrangeLevel();
        dropdown.SetActive(false);
    }

    /// <summary>
    /// Resets every row's grade menus first, so only one row shows its option list. The pressed
    /// object's name is then kept in currentMemberGrade, and this row shows Menu1 while Menu2 and
    /// Menu3 are hidden.
    /// </summary>
    private void ChangeMemberGrade(MessageArg _arg)
    {
        CloseOtherMemberDropdown();

        currentMemberGrade = _arg.gameObject.name;

        _arg.gameObject.transform.parent.transform.FindChild("Menu1").gameObject.SetActive(true);
        _arg.gameObject.transform.parent.transform.FindChild("Menu2").gameObject.SetActive(false);
        _arg.gameObject.transform.parent.transform.FindChild("Menu3").gameObject.SetActive(false);
    }

    private void CloseOtherMemberDropdown()
    {
        // Rows without a GuildMemberGrade label are skipped. For each other row, every child of
        // SelectMember is hidden, and then only the menu matching the parsed grade is shown: grade
        // 2 shows Menu2. A grade other than 1, 2 or 3 leaves them all hidden.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (grid.transform.GetChild(i).FindChild("GuildMemberGrade") == null)
            {
                continue;
            }
            
            int grade = int.Parse(grid.transform.GetChild(i).FindChild("GuildMemberGrade").GetComponent<UILabel>().text);
            GameObject dropdownMenu = grid.transform.GetChild(i).FindChild("SelectMember").gameObject;

			if(dropdownMenu == null)
			{
				return;
			}

			for (int j = 0; j < dropdownMenu.transform.childCount; j++)
            {
                dropdownMenu.transform.GetChild(j).gameObject.SetActive(false);
            }

            switch (grade)
            {
                case 1:
                    dropdownMenu.transform.FindChild("Menu1").gameObject.SetActive(true);
                    break;
                case 2:
                    dropdownMenu.transform.FindChild("Menu2").gameObject.SetActive(true);
                    break;
                case 3:
                    dropdownMenu.transform.FindChild("Menu3").gameObject.SetActive(true);
                    break;
            }
        }
    }

    private void ChangeMemberGrade_To_ViceChairman(MessageArg _arg)
    {
        ChangeMemberGrade(_arg, Guild.GuildMemberClass.VICE_CHAIRMAN, "Menu2");
    }

    private void ChangeMemberGrade_To_Member(MessageArg _arg)
    {
        ChangeMemberGrade(_arg, Guild.GuildMemberClass.MEMBER, "Menu3");
    }

    private void ChangeMemberGrade(MessageArg _arg, Guild.GuildMemberClass inMemberGrade, string inChildName)
    {
        // The member code label sits three parents above the pressed option.
        long SelectMemberCode = long.Parse(_arg.gameObject.transform.parent.transform.parent.transform.parent.FindChild("GuildTrusteeMemberCode").GetComponent<UILabel>().text);
        // Choosing the grade the dropdown was opened from sends no request. It only shows that
        // menu and hides the option list.
        if (currentMemberGrade == inChildName)
        {
            _arg.gameObject.transform.parent.transform.parent.transform.FindChild(inChildName).gameObject.SetActive(true);
            _arg.gameObject.transform.parent.gameObject.SetActive(false);

            return;
        }

        // On result 1 the chosen grade's menu is shown, the option list is hidden, and the member
        // list is reloaded with false.
        GameClient.MyGuildManager.ChangeMemberClass(SelectMemberCode,
            inMemberGrade,
            (int inRes) =>
            {
				if(inRes == 1)
				{
					_arg.gameObject.transform.parent.transform.parent.transform.FindChild(inChildName).gameObject.SetActive(true);
					_arg.gameObject.transform.parent.gameObject.SetActive(false);
					m_GuildManagementList.Reflash(ManagementTab.e_Member, false);
                }
			});
    }

    private void OpenDropdown()
    {
        // Each call flips the sort dropdown between shown and hidden.
        dropdown.SetActive(!dropdown.activeSelf);
    }
}
