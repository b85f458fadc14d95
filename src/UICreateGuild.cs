/*
 * Runs the guild creation screen: on Start it wires up child widgets, fills a grid with numbered
 * emblem choices and highlights the first. Picking an emblem records its number; the OK handler
 * checks the typed name locally and then passes the name and emblem number to the guild manager.
 * The result code from that call picks which popup to show. The success popup closes this panel
 * and replaces the top UI stage with the guild setting screen.
 */
using UnityEngine;
using System.Collections;

public class UICreateGuild : MonoBehaviour
{
    /// <summary>
    /// Emblem count; AddCrest creates children named "1" through this value, and OnSelectEmblem
    /// parses those names back into the emblem id.
    /// </summary>
    private static int  MAX_CREST_COUNT = 14;
    /// <summary>
    /// Starts at 1 so it matches the child "1" that MoveSprite highlights before the player picks
    /// anything.
    /// </summary>
    private int         SelectGuildEmblemID = 1;
    private bool        checkckck = true;

    private GameObject      crest_prefab;
    private UIGrid          grid;
    private UISprite        SelectedCrest;
    private UILabel         inputGuildName;
    private GameObject      choiceSprite;
    private UILabel         createCostLabel;
    private UILabel         inputLabel;
    private UIInput         uiInput;

    /// <summary>
    /// InitObject must run first, because AddCrest uses crest_prefab and grid, which are looked up
    /// there.
    /// </summary>
    void Start()
    {
        InitObject();
        AddCrest();
    }

    /// <summary>
    /// Object 연결 및 초기화 하기         
    /// </summary>
    private void InitObject()
    {
        // Fades the top bar while this panel is open; CloseBtn passes false to undo it.
        UITopBar.Instance.IsFadeOut(true);
        crest_prefab = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "EmblemList");
        grid = Util.ObjectFunc.GetComponentInGameObject<UIGrid>(this.gameObject, "Grid");
        SelectedCrest = Util.ObjectFunc.GetComponentInGameObject<UISprite>(this.gameObject, "SelectedCrest");
        inputGuildName = Util.ObjectFunc.GetComponentInGameObject<UILabel>(this.gameObject, "SelectedCrestText");
        choiceSprite = Util.ObjectFunc.GetGameObjectInGameObject(this.gameObject, "ChoiceSprite_Emblem").gameObject;
        // Prompt text; the OK handler treats a label still showing this exact text as an empty
        // name.
        inputGuildName.text = StringTable.Get(STRING_DEFINE.UI_ENTER_GUILDNAME);
        createCostLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(this.gameObject, "Text_CreateCost");
        // The cost shown is the Price of a store item looked up by a fixed id, formatted into a
        // string with a fixed suffix.
        createCostLabel.text = string.Format("{0} 보석", DataManager.Instance.GetStoreItemData(7003600).Price);
        // Same child name as inputGuildName, so both fields find the same "SelectedCrestText"
        // label.
        inputLabel = Util.ObjectFunc.GetComponentInGameObject<UILabel>(this.gameObject, "SelectedCrestText");
        uiInput = Util.ObjectFunc.GetComponentInGameObject<UIInput>(this.gameObject, "Input");
        // Clears any earlier input and sets the same prompt as the placeholder text.
        uiInput.value = string.Empty;
        uiInput.defaultText = StringTable.Get(STRING_DEFINE.UI_ENTER_GUILDNAME);
        inputLabel.text = StringTable.Get(STRING_DEFINE.UI_ENTER_GUILDNAME);
    }

    /// <summary>
    /// 생성할 길드 문양 Crest추가
    /// </summary>
    private void AddCrest()
    {
        // Runs from 1 to MAX_CREST_COUNT inclusive, so with 14 it makes emblems 1..14 and never an
        // emblem 0.
        for (int i = 1; i <= MAX_CREST_COUNT; i++)
        {
            GameObject emblem = Instantiate(crest_prefab) as GameObject;
            // The sprite name is the shared prefix plus the number. The same rule in
            // OnSelectEmblem rebuilds the sprite for the large preview.
            emblem.GetComponent<UISprite>().spriteName = Util.ObjectFunc.Gerneric_EmblemName + i.ToString();
            // Parented under the grid with zero position and unit scale, so the grid alone decides
            // the final layout.
            emblem.transform.parent = grid.transform;
            emblem.transform.localPosition = Vector3.zero;
            emblem.transform.localScale = Vector3.one;
            emblem.name = i.ToString();
        }

        // Asks UIGrid to lay out its children again. The new positions are not read back right
        // away; MoveSprite reads them later.
        grid.repositionNow = true;
        // The highlight is placed in a coroutine so that it can wait for the grid to reposition.
        Coroutine co = StartCoroutine(MoveSprite());
    }

    /// <summary>
    /// 문양 위치를 옮긴다. 
    /// </summary>
    private IEnumerator MoveSprite()
    {
        // Yields before reading positions, so child "1" has its grid position and not the zero
        // position set in AddCrest.
        yield return new WaitByFrame();
        choiceSprite.transform.localPosition = grid.transform.FindChild("1").localPosition;
    }

    /// <summary>
    /// 길드이름이 2바이트 이하 길경우
    /// </summary>
    public void OpenCreateGuildBox_NameFail_Length()
    {
        // Each popup here has an empty title and an empty callback, so closing it leaves the
        // create screen as it was.
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_ERROR_INVALID_GUILD_NAME_LENGHT),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 길드이름에 금지단어가 포함되어 있는경우
    /// </summary>
    public void OpenCreateGuildBox_NameFail_ForbiddenWord()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.CREATECOUNT_FAILED_NICKNAME_BADWORD),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 이미 사용중인 길드이름입니다.
    /// </summary>
    public void OpenCreateGuildBox_NameFail_UsingName()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_ERROR_CANT_MAKE_GUILD_NAME),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 길드생성에 성공하였습니다.
    /// </summary>
    public void OpenCreateGuildBox_CreateSuccess()
    {
        // Reads the name from MyGuildInfo, which must already hold the new guild when result 1
        // arrives.
        MessageBox mb = MessageBox.Show("",
                                        string.Format(StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_OK_GUILD_CREATE), GameClient.MyGuildManager.MyGuildInfo.guildName), 
                                        true, () => 
                                        {
                                            // CloseBtn runs first and sets CurrentStage from the
                                            // stack top. Pop then removes that entry before the
                                            // guild setting stage is pushed.
                                            CloseBtn();
                                            object back = GameClient.Instance.UIStage.Pop();
                                            GameClient.Instance.PushStage(UIStats.e_UIGUILDSETTING);
                                            // Looks up the setting screen only after PushStage,
                                            // then switches it to the view of the player's own
                                            // guild.
                                            UIGuildSetting guildSetting = UIManager.Instance.Guild_Setting.obj.GetComponent<UIGuildSetting>();
                                            guildSetting.SetMyGuildInfoMode();
                                        },
                                        MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 길드생성에 실패하였습니다.
    /// </summary>
    public void OpenCreateGuildBox_CreateFail()
    {
        MessageBox mb = MessageBox.Show("", 
                                        STRING_DEFINE.SERVER_TRANSMIT_ERROR_ALREADY_JOIN_GUILD, 
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 길드생성에 실패하였습니다 
    /// </summary>
    public void OpenCreateGuildBox_CreateFail_Gold()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_ERROR_NOT_ENOUGH_GEM),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 길드생성에 실패하였습니다
    /// </summary>
    public void OpenCreateGuildBox_CreateFail_BlockDate()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.CD_GUILD_DISSOLUTION), 
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 동일한 이름으로 특수 길드를 생성할 수 없습니다
    /// </summary>
    public void OpenCreateGuildBox_CreateFail_SP_SameName()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_ERROR_SAME_NAME_SPECIAL_GUILD),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 이름을 잘못 입력하면 특수 길드를 생성할 수 없습니다
    /// </summary>
    public void OpenCreateGuildBox_CreateFail_SP_WrongName()
    {
        MessageBox mb = MessageBox.Show("",
                                        StringTable.Get(STRING_DEFINE.SERVER_TRANSMIT_ERROR_SPECIAL_GUILD_CREATE_WRONG_NAME),
                                        true, () => { }, MessageBox.PopupDepth.RefPrefab);
    }

    /// <summary>
    /// 문양을 선택했을경우
    /// </summary>
    private void OnSelectEmblem(MessageArg _arg)
    {
        // The clicked object's name is its emblem number. For example, clicking child "5" shows
        // prefix+"5" and sets the id to 5.
        SelectedCrest.spriteName = Util.ObjectFunc.Gerneric_EmblemName + _arg.gameObject.name;
        // int.Parse throws on a name that isn't numeric; names made by AddCrest are always digits.
        SelectGuildEmblemID = int.Parse(_arg.gameObject.name);
        // Moves the highlight onto the clicked emblem's grid position.
        choiceSprite.transform.localPosition = _arg.gameObject.transform.localPosition;
    }

    /// <summary>
    /// 문양을 고르고 OK 버튼을 눌렀을경우
    /// </summary>
    public void OnCreateGuild_InputNameAndEmblemOK()
    {
        // The name comes from the label text, not from uiInput.value.
        string selectedName = inputGuildName.text;

        // 최소한 2바이트 이하인지 바이트 체크
        if (StringTable.Get(STRING_DEFINE.UI_ENTER_GUILDNAME) == selectedName)
        {  OpenCreateGuildBox_NameFail_Length(); return; }

        // A name that fails the guild manager's length rule shows the same popup as an empty name.
        if(!GameClient.MyGuildManager.AllowedLengthName(selectedName))
        {  OpenCreateGuildBox_NameFail_Length(); return; }

        // 금지 단어 체크 
        string lowerGuildName = selectedName.ToLower();
        // The ban check gets the lowercased name, but the name sent to the server keeps its
        // original case.
        if (!BannedStringManager.CheckCreateAccountName(lowerGuildName))
        { OpenCreateGuildBox_NameFail_ForbiddenWord(); return; }

        // Sends the name and the emblem id picked last, or 1 if none was picked. Result codes not
        // matched below show no popup.
        GameClient.MyGuildManager.CreateGuild(selectedName, SelectGuildEmblemID,
            delegate(int _result)
            {
                // 길드생성 성공
                if (_result == 1)
                {
                    // The success popup opens first; the chat connect on the next line runs right
                    // away and does not wait for the popup to close.
                    OpenCreateGuildBox_CreateSuccess();

                    // 길드생성이 성공하면 ChatServer에 Login요청을 보낸다.
                    GameClient.TcpChatGameServer.Connect(NetManager.block_GuildChat);
                }
                // 이미 사용중인 길드 이름입니다
                else if (_result == -12101)
                {
                    OpenCreateGuildBox_NameFail_UsingName();
                }
                // 보석이 넉넉하지 않습니다.
                else if (_result == -12200)
                {
                    OpenCreateGuildBox_CreateFail_Gold();
                }
                // 동일한 이름으로 특수 길드를 생성할 수 없습니다
                else if (_result == -12100)
                {
                    OpenCreateGuildBox_CreateFail_SP_SameName();
                }
                // 잘못된 이름으로 특수 길드를 생성할 수 없습니다.
                else if (_result == -201306)
                {
                    OpenCreateGuildBox_CreateFail_SP_WrongName();
                }
            });
    }

    /// <summary>
    /// 닫기 버튼 눌렀을경우
    /// </summary>
    public void CloseBtn()
    {
        // Hides this panel and undoes what InitObject changed on the top bar.
        UIManager.Instance.MakeGuild.Show(false);
        UITopBar.Instance.IsFadeOut(false);
        UIBackButton.Instance.isBackState = false;
        // Peek reads the stack top without removing it, cast through int back to UIStats.
        GameClient.Instance.CurrentStage = (UIStats)((int)(GameClient.Instance.UIStage.Peek()));
    }
}
