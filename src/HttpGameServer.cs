/*
 * Sends JSON requests to the game server over HTTP and routes each answer either to the caller's
 * callback or to error handling. A static generic RequestBase serializes the request, adds a new
 * HttpGameServer component to the GameClient object, stores the URL, body and callback on it, and
 * registers it with the packet dispatcher. Process starts RequestBaseProc, which posts the body
 * and starts CheckNetwork to watch the same send; a timeout, lost connection or transport error
 * leads to a popup that either resends through Process or completes with null. A success code
 * passes the raw text to the callback, which the static layer deserializes into the response type,
 * while other codes go first to per-protocol message handlers and then to per-code error handlers.
 * Each component carries one request and removes itself in Release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using StaticHolders;

public partial class HttpGameServer : MonoBehaviour, IPostable
{
    public string url { get; set; }
    public bool processing { get; set; }

    /// <summary>
    /// Seconds counted by CheckNetwork while the send is in flight; it is reset to zero at each
    /// start, so a resent request gets the full TimeoutSec again.
    /// </summary>
    private float elasped;
	
	/// <summary>
	/// Set by the timeout popup's buttons and read by ShowTimeoutPopup once the popup is answered;
	/// printError's errRetry case also sets it to true.
	/// </summary>
	private bool isRetry = false;
    /// <summary>
    /// session, req and res are filled once by savePacket and read again on every Process call, so
    /// a retry resends the same body to the same callback.
    /// </summary>
    private bool session;
    private string req;
    private System.Action<string> res;
    private int ErrorCount = 0;
    private MessageBox ConnetFailMsgBox = null;
    private ServerConnetCheck ServerChecker = null;
    private WWW www;
    /// <summary>
    /// Both enumerators are kept in fields so CheckNetwork can stop the send coroutine by
    /// reference; Process builds fresh ones each time because an enumerator that has run to its end
    /// cannot be restarted.
    /// </summary>
    private IEnumerator requestBase;
    private IEnumerator checkNetwork;
    /// <summary>
    /// True only while www is in flight; it is the loop condition of CheckNetwork, so clearing it
    /// ends the watcher without a popup.
    /// </summary>
    private bool sendingPacket = false;
    private bool requestCompleted = false;

    public static string SessionURLBase
    {
        get { return _SessionURLBase; }
        set { _SessionURLBase = value; }
    }

    public static string URLBase
    {
        get { return _URLBase; }
        set { _URLBase = value; }
    }

    /// <summary>
    /// URLBase must be a prefix of every URL that reaches ProcessErrorMessageHandler, because that
    /// method cuts off exactly URLBase.Length characters.
    /// </summary>
    static string _URLBase = string.Empty;
    static string _SessionURLBase = string.Empty;

    public static string SessionID
    {
        // The ID lives on DummyDataManager's default user info, so reading it needs
        // DummyDataManager.Instance; RequestBaseProc checks Instance for null before reading.
        get{ return DummyDataManager.Instance.DefalutUserInfo.SessionID; }
        set{ DummyDataManager.Instance.DefalutUserInfo.SessionID = value; }
    }

    /// <summary>
    /// These flags are static and shared by every request; the five-argument RequestBase overwrites
    /// them, and the new values stay in force for all later requests.
    /// </summary>
    static bool enableExceptionMsg = true;
    static bool enableIndicator = true;
    /// <summary>
    /// Always traces str, then, if messages are enabled, reads it as a numeric error id. For "123",
    /// the ErrorDataTable row's Type picks the ErrorCode.Code, and an id missing from the table
    /// shows errNone. For "abc", int.Parse throws FormatException, and the catch instead resolves
    /// str as a member of enum T.
    /// </summary>
    public void printErrorMessage<T>(string str)
    {
        IxvaVelTraceModule.Instance.AddTraceLine(str);

        if (!enableExceptionMsg) return;

        try
        {
            var errordata = ErrorDataTable.Get(int.Parse(str));

            if (null != errordata)
            {
                printError((ErrorCode.Code)errordata.Type);
            }
            else
            {
                // ※ 구 방식 - 에러테이블에 없는 코드 처리 
                printError(ErrorCode.Code.errNone);
            }
            return;
        }
        catch (System.FormatException)
        {
            // ※ 구 방식
            var x = parseEnumError<T>(str);
            if (x != null)
            {
                // The ErrorCode attribute is read from the enum member whose name is x.ToString(),
                // using the first member found and the first attribute on it.
                var info = x.GetType().GetMember(x.ToString());
                var attributes = info[0].GetCustomAttributes(typeof(ErrorCode), false);
                var ec = attributes[0] as ErrorCode;
                printError(ec.code);
            }
            return;
        }
    }

    /// <summary>
    /// Maps a result code to its handler. A code registered with a null handler is known but
    /// silent: ProcessError shows no box and never calls the request's callback.
    /// </summary>
    Dictionary<GameServerErrorCode, System.Action<string, GameServerErrorCode, System.Action<string>>> errorHandlerList = new Dictionary<GameServerErrorCode, System.Action<string, GameServerErrorCode, System.Action<string>>>();
    /// <summary>
    /// Keyed by the protocol part of the URL, meaning the text after URLBase.
    /// </summary>
    Dictionary<string, System.Action<GameServerErrorCode>> errorMessageHandlerList = new Dictionary<string, System.Action<GameServerErrorCode>>();

    void AddErrorHandler(GameServerErrorCode errorCode, System.Action<string, GameServerErrorCode, System.Action<string>> handler, System.Action<string> Res = null)
    {
        // The first registration for a code wins, and later ones are ignored.
        if (errorHandlerList.ContainsKey(errorCode))
            return;
        errorHandlerList.Add(errorCode, handler);
    }

    void AddErrorMessageHandler(string protocol, System.Action<GameServerErrorCode> handler)
    {
        if (errorMessageHandlerList.ContainsKey(protocol))
            return;
        errorMessageHandlerList.Add(protocol, handler);
    }

    /// <summary>
    /// Each code below with a null handler suppresses both the default popup and the callback.
    /// Codes with a named method defer to that method.
    /// </summary>
    void InitializeErrorHandlerList()
    {
        // 인벤에 아이템을 넣을 공간이 없는 경우
        AddErrorHandler(GameServerErrorCode.INVEN_FULL, null, null);
        AddErrorHandler(GameServerErrorCode.FAIL_EQUIP_ITEM, null, null);
        AddErrorHandler(GameServerErrorCode.FAIL_ITEM_LEVEL_ERROR, null, null);
        AddErrorHandler(GameServerErrorCode.FAIL_ITEM_EQUIP_CHARACTER_ERROR, null, null);
        AddErrorHandler(GameServerErrorCode.MONEY_HEAVEN_STONE_DEDUCT_LACK, null, null);
        AddErrorHandler(GameServerErrorCode.MONEY_CASH_LACK, null, null);
        AddErrorHandler(GameServerErrorCode.MONEY_GOLD_DEDUCT_LACK, null, null);

        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_EXISTS_ERROR, null, null);
        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_DUPLICATE, SP_MAKE_GUILD_DUPLICATE, null);
        AddErrorHandler(GameServerErrorCode.SP_USER_CHECK_GOLD_NOT_ENOUGH_GOLD, null, null);
        AddErrorHandler(GameServerErrorCode.SP_FAILED_VERIFY_DEACTIVATE_GUILD, null, null);
        AddErrorHandler(GameServerErrorCode.SP_CHANGE_EMBLEM_GUILD_NOT_ENOUGH_POINT, null, null);
        AddErrorHandler(GameServerErrorCode.MONEY_LIFE_EXCEED_LIMIT, null, null);
        AddErrorHandler(GameServerErrorCode.SP_USER_CHECK_GOLD_BLOCK_DATE, null, null);
        AddErrorHandler(GameServerErrorCode.SP_USER_CHECK_GUILD_JOIN_BLOCK_DATE, null, null);
        AddErrorHandler(GameServerErrorCode.SP_USER_CHECK_MAKE_GUILD_BLOCK_DATE, null, null);
        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_ALREALY_JOINGUILD, null, null);
        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_NONE_GUILDINFO, null, null);
        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_CREATEPENALTYTIME, null, null);
        AddErrorHandler(GameServerErrorCode.SP_MAKE_GUILD_JOINPENALTYTIME, null, null);
        AddErrorHandler(GameServerErrorCode.CONTENTS_IS_NOT_GUILDCONSENT, null, null);

        AddErrorHandler(GameServerErrorCode.COMMON_CONTENT_DUPLICATION_LOGIN, COMMON_CONTENT_DUPLICATION_LOGIN, null);
        AddErrorHandler(GameServerErrorCode.COMMON_EMPTY_DB, COMMON_EMPTY_DB, null);
        AddErrorHandler(GameServerErrorCode.COMMON_EMPTY_RANKING, COMMON_EMPTY_RANKING, null);
        AddErrorHandler(GameServerErrorCode.COMMON_CONTENT_ERROR, COMMON_CONTENT_ERROR, null);

        AddErrorHandler(GameServerErrorCode.SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD, SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD, null);
        // SP_CANCELCONSENT_ERROR reuses the guild-master handler, so both codes show the same
        // popup.
        AddErrorHandler(GameServerErrorCode.SP_CANCELCONSENT_ERROR               , SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD, null);
	}

    /// <summary>
    /// Keys come from StringLookup. Because RequestBaseProc calls ProcessErrorMessageHandler before
    /// ProcessError, these actions run ahead of the per-code handler for the same failure.
    /// </summary>
    void InitializeErrorMessageHandlerList()
    {
        AddErrorMessageHandler(StringLookup.GetString2(86180), (errorCode) =>
            {
                DraveLioController.RestartApp();
            });

        AddErrorMessageHandler(StringLookup.GetString2(86203), (errorCode) =>
            {
                InGamePause.Instance.Exit();
            });

        AddErrorMessageHandler(StringLookup.GetString2(86234), (errorCode) =>
            {
                DraveLioController.DetectAppFalsification();
            });
    }


    void ShowMessageBox(string url, GameServerErrorCode errorCode, string message = "", System.Action InAction = null)
    {
        // With no message given, the text comes from ErrorDataTable, indexed by the code's integer
        // value.
        if (string.IsNullOrEmpty(message))
        {
            message = ErrorDataTable.GetDescription((int)errorCode/*idx*/);
        }

        // InAction is passed to MessageBox.Show as its button callback and runs only if it is
        // non-null.
        var temp = MessageBox.Show(string.Empty, message, true, () =>
        {
            if (InAction != null)
            {
                InAction();
            }
        });
    }

    /// <summary>
    /// There are three outcomes. An unregistered code shows the default box and calls res with
    /// null. A registered handler decides for itself whether to call res. A registered null handler
    /// does nothing at all.
    /// </summary>
    void ProcessError(string url, GameServerErrorCode errorCode, System.Action<string> res)
    {
        if (!errorHandlerList.ContainsKey(errorCode))
        {
            ShowMessageBox(url, errorCode, string.Empty, null);
            res.Invoke(null);
            return;
        }

        var handler = errorHandlerList[errorCode];
        if (null != handler)
            handler(url, errorCode, res);
    }

    void ProcessErrorMessageHandler(string url, GameServerErrorCode errorCode)
    {
        // Example: if URLBase is 10 characters and url is 16, the protocol is the last 6
        // characters; a url shorter than URLBase makes Substring throw
        // ArgumentOutOfRangeException.
        string protocol = url.Substring(URLBase.Length);

        System.Action<GameServerErrorCode> handler;
        if (errorMessageHandlerList.TryGetValue(protocol, out handler))
            handler(errorCode);
    }

    private void printError(ErrorCode.Code code)
    {
        if (!enableExceptionMsg) return;

        switch (code)
        {
            // Quit disconnects the chat socket before restarting the app; the Korean comment below
            // gives the reason for that order.
            case ErrorCode.Code.errQuit:
                var temp = MessageBox.Show(null, StringTable.Get(StringLookup.GetString2(86273)), true, () =>
                {
                    // 앱 종료될때 소켓 끊어지기 직전에 이벤트 곡 빠져서 에러나서 만들었다.
                    GameClient.TcpChatGameServer.Disconnect();
                    IxvaVelDraveLioHandler.Instance.Restart_App();
                });
                break;
            case ErrorCode.Code.errRestart:

                // Restart disconnects the chat socket, loads the first scene in the build settings
                // and then shows the login panel.
                var temp1 = MessageBox.Show(null, StringTable.Get(StringLookup.GetString2(86312)), true, () =>
                {
                    GameClient.TcpChatGameServer.Disconnect();
                    Application.LoadLevel(0);
                    UIManager.Instance.showLoginPanel();
                });
                break;
            case ErrorCode.Code.errRetry:
                // Only the flag is set here; the resend itself happens in ShowTimeoutPopup, which
                // reads isRetry after its own popup.
                isRetry = true;
                var temp2 = MessageBox.Show(null, StringTable.Get(StringLookup.GetString2(86351)), true, () =>
                {
                }
                );
                break;

            case ErrorCode.Code.errAlreadyExistNickname:
                var temp3 = MessageBox.Show(null, StringTable.Get(StringLookup.GetString2(86386)), true, () =>
                {
                }
                );
                break;
            case ErrorCode.Code.errWrongString:
                var temp4 = MessageBox.Show(null, StringTable.Get(StringLookup.GetString2(86437)), true, () =>
                {
                }
                );
                break;
            default:
                var temp5 = MessageBox.Show(null, StringLookup.GetString2(86472), true, () =>
                 {
                 }
                 );
                break;
        }
    }

    private void SP_MAKE_GUILD_DUPLICATE(string url, GameServerErrorCode errorCode, Action<string> res)
	{
        ShowMessageBox(url, errorCode, StringTable.Get(StringLookup.GetString2(86513)), null);
        // The callback gets null, so the caller learns the request failed.
        res.Invoke(null);
    }

    private void SP_USER_GUILD_CHECK_TO_MASTER_OF_GUILD(string url, GameServerErrorCode errorCode, Action<string> res)
    {
        // Only a popup is shown; res is not invoked for the codes routed here.
        var temp = MessageBox.Show(string.Empty, StringTable.Get(StringLookup.GetString2(86542)), true, () =>
            {

            });
    }

    private void COMMON_EMPTY_DB(string url, GameServerErrorCode errorCode, Action<string> res)
    {
        // The branches are tested in order, so a URL containing both substrings takes the first,
        // silent branch. In every branch the callback still gets null.
        if (url.Contains(StringLookup.GetString2(86593)))
        {
        }
        else if (url.Contains(StringLookup.GetString2(86632)))
        {
            ShowMessageBox(url, errorCode, StringTable.Get(StringLookup.GetString2(86659)), null);
        }
        else
        {
            ShowMessageBox(url, errorCode, string.Empty, null);
        }
        res.Invoke(null);
    }

    private void COMMON_CONTENT_DUPLICATION_LOGIN(string url, GameServerErrorCode errorCode, System.Action<string> res)
    {
        ShowMessageBox(url, errorCode, string.Empty, () =>
            {
            });
        res.Invoke(null);
    }

    private void COMMON_EMPTY_RANKING(string url, GameServerErrorCode errorCode, Action<string> res)
    {
        // The silent branch is second here, so a URL matching the first substring still gets a
        // popup even if it also matches a later one.
        if (url.Contains(StringLookup.GetString2(86632)))
        {
            ShowMessageBox(url, errorCode, StringTable.Get(StringLookup.GetString2(86659)), null);
        }
        else if (url.Contains(StringLookup.GetString2(86700)) || url.Contains(StringLookup.GetString2(86731)))
        {

        }
        else
        {
            ShowMessageBox(url, errorCode, string.Empty, null);
        }
        res.Invoke(null);
    }

    private void COMMON_CONTENT_ERROR(string url, GameServerErrorCode errorCode, Action<string> res)
    {
        // URLs containing this substring fail without a popup, and all other URLs get the default
        // table message; the callback gets null either way.
        if (url.Contains(StringLookup.GetString2(86731)))
        {

        }
        else
        {
            ShowMessageBox(url, errorCode, string.Empty, null);
        }
        res.Invoke(null);
    }

    /// <summary>
    /// Each static wrapper builds the protocol's request object and hands it, together with the
    /// typed callback, to that protocol's Request.
    /// </summary>
    public static void RequestUserAttendanceInfo(System.Action<ProtocolUserAttendanceInfo.Res> ret)
    {
        ProtocolUserAttendanceInfo.Req info = new ProtocolUserAttendanceInfo.Req();
        ProtocolUserAttendanceInfo.Request(info, ret);
    }

    public static void RequestWeeklyDungeoninfo(System.Action<ProtocolWeeklyDungeoninfo.Res> ret)
    {
        ProtocolWeeklyDungeoninfo.Req info = new ProtocolWeeklyDungeoninfo.Req();
        ProtocolWeeklyDungeoninfo.Request(info, ret);
    }

    public static void RequestEnterWeeklyDungeon(int iDaily, int iDiff, int iBuff1, int iBuff2, int iBuff3, int iBuff4, int iBuff5, System.Action<ProtocolEnterWeeklyDungeon.Res> ret)
    {
        // The game-start flags are set before the request goes out, not when the answer arrives.
        GameClient.Instance.isGameStart = true;
        if(GameClient.Instance._isViewLevel)
        {
            GameClient.Instance._isGamePlay = true;
        }

        ProtocolEnterWeeklyDungeon.Req info = new ProtocolEnterWeeklyDungeon.Req();

        // Weekly dungeon requests always send game mode 9, and week is the zero-based day plus
        // one, so iDaily 0 becomes week 1 and is narrowed to a byte.
        info.gameMode = 9;
        info.week = (byte)(iDaily + 1);
        info.difficultyLv = iDiff;
        info.buffItemCode1 = iBuff1;
        info.buffItemCode2 = iBuff2;
        info.buffItemCode3 = iBuff3;
        info.buffItemCode4 = iBuff4;
        info.buffItemCode5 = iBuff5;

        ProtocolEnterWeeklyDungeon.Request(info, ret);
    }

    public static void RequestWeeklyTicketCharge(System.Action<ProtocolWeeklyTicketCharge.Res> ret)
    {
        ProtocolWeeklyTicketCharge.Req info = new ProtocolWeeklyTicketCharge.Req();
        ProtocolWeeklyTicketCharge.Request(info, ret);
    }

    public static void RequestReviveWeeklyDungeon(int iDifficultyLv, int crystalCount, System.Action<ProtocolReviveWeeklyDungeon.Res> ret)
    {
        ProtocolReviveWeeklyDungeon.Req info = new ProtocolReviveWeeklyDungeon.Req();
        info.difficultyLv = iDifficultyLv;

        // crystalCount goes to Request as its own argument and is not part of the Req body.
        ProtocolReviveWeeklyDungeon.Request(crystalCount, info, ret);
    }

    public static void RequestProtocolClearWeeklyDungeon(int iDifficultyLv, bool cleared, int iDaily, int clearTotalTime, int useHpPotion, GameEndResult inResult, System.Action<ProtocolClearWeeklyDungeon.Res> ret)
    {
        ProtocolClearWeeklyDungeon.Req info = new ProtocolClearWeeklyDungeon.Req();

        info.gameMode = 9;
        info.difficultyLv = iDifficultyLv;
        info.cleared = cleared;
        info.clearTotalTime = clearTotalTime;
        // Same week mapping as on entry: iDaily 2 is sent as week 3.
        info.week = (byte)(iDaily + 1);
        info.useHpPotion = useHpPotion;

        ProtocolClearWeeklyDungeon.Request(inResult, info, ret);
    }

    void Awake()
    {
        // When an object named NetConnect exists, it is given a ServerConnetCheck component if it
        // lacks one.
        var netConnect = GameObject.Find("NetConnect");
        if (netConnect != null)
        {
            ServerChecker = netConnect.GetComponent<ServerConnetCheck>();
            if (ServerChecker == null)
                ServerChecker = netConnect.AddComponent<ServerConnetCheck>();
        }

        // The handler tables are instance fields, so every new request component rebuilds them
        // here.
        InitializeErrorHandlerList();
        InitializeErrorMessageHandlerList();
    }

    private static void RequestBase<Req, Res>(string url, Req req, System.Action<Res> res) where Res : class
    {
        // Requests without explicit flags are sent with the session header.
        RequestBase<Req, Res>(url, req, res, true);
    }

    private static void RequestBase<Req, Res>(string url, Req req, System.Action<Res> res, bool _enableIndicator, bool _enableExceptionMsg) where Res : class
    {
        enableIndicator = _enableIndicator;
        enableExceptionMsg = _enableExceptionMsg;

        // The stored flags apply from now on, and the request itself is sent with session set to
        // true.
        RequestBase<Req, Res>(url, req, res, true);
    }

    private static void RequestBase<Req, Res>(string url, Req req, System.Action<Res> res, bool session) where Res : class
    {
        var inputData = JsonParse.Serialize(req);
        // A body that serializes to null or empty calls back null at once, and no component is
        // created.
        if (inputData == null || inputData == string.Empty)
        {
            res(null);
            return;
        }

        // The component is added to GameClient's object, so its coroutines run there and its
        // Destroy removes only this component.
        var ret = GameClient.Instance.gameObject.AddComponent<HttpGameServer>();  // 컴포넌트를 추가해서 구한다...
        ret.RequestBase(url, inputData, session, (str) =>
            {
                // A null text, from a failed or cancelled request, reaches the caller as null.
                // Otherwise the text is deserialized as Res, and the as cast yields null if the
                // result is not a Res.
                if (str == null)
                {
                    res(null);
                }
                else
                {
                    if (res != null)
                    {
                        var parseReultData = JsonParse.Deserialize(str, typeof(Res)) as Res;
                        res(parseReultData);
                    }
                }

            });
    }
    private void savePacket(string url, string req, bool session, System.Action<string> res)
    {
        // Kept on the component so each retry through Process can read it again.
        this.url = url;
        this.req = req;
        this.session = session;
        this.res = res;
    }

    public void Process()
    {
        // processing stays true until Release. The watcher enumerator is created here but started
        // only inside RequestBaseProc, once www exists.
        processing = true;
        requestBase = RequestBaseProc();
        checkNetwork = CheckNetwork();
        var task = StartCoroutine(requestBase);
    }

    private void RequestBase(string url, string req, bool session, System.Action<string> ret)
    {
        // The packet is stored before registration, so it is complete when the dispatcher receives
        // it.
        savePacket(url, req, session, ret);
        GameClient.packetDispatcher.RegistPacket(this);
        // 대기 큐에 넣어줌
    }

    /// <summary>
    /// Watches the request being sent: past TimeoutSec seconds without an answer, or with the
    /// network gone, the request is dropped and the timeout popup offers to send it again.
    /// </summary>
    IEnumerator CheckNetwork()
    {
        elasped = 0f;
        while (sendingPacket)
        {
            // Unscaled time keeps the timeout running while the game's time scale is zero. At 60
            // frames a second, 15 seconds is about 900 frames.
            elasped += Time.unscaledDeltaTime;
            if (elasped >= TimeoutSec || !NativeUtils.internetConnected)
            {
                sendingPacket = false;
                // The send coroutine is stopped first, so it cannot reach its own error or success
                // path while the popup is open.
                StopCoroutine(requestBase);
                yield return StartCoroutine(ShowTimeoutPopup());
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// OK sends the request again; Cancel gives it up and the caller gets null.
    /// </summary>
    IEnumerator ShowTimeoutPopup()
    {
        ErrorCount++;
        // The transfer's own error text is shown only if it has finished with one; otherwise the
        // popup reads "timeout".
        string error = (www != null && www.isDone && !string.IsNullOrEmpty(www.error)) ? www.error : "timeout";
        Debug.Log("[HttpGameServer] " + url + " failed (" + ErrorCount + ") : " + error);

        bool answered = false;
        // OK sets isRetry to true and Cancel sets it to false, and the loop below polls answered
        // once per frame.
        ConnetFailMsgBox = MessageBox.Show(string.Empty, error, false, () => { isRetry = true; answered = true; }, () => { isRetry = false; answered = true; });
        while (!answered)
        {
            yield return null;
        }
        ConnetFailMsgBox = null;

        if (isRetry)
        {
            // The retry reuses this component and its saved packet, and ErrorCount keeps counting
            // across retries.
            Process();
        }
        else
        {
            Complete(null);
        }
    }

    /// <summary>
    /// Posts the JSON body (with the session ID header once a session is open), waits for the
    /// answer and hands it on: a network error to the timeout popup, a result code to
    /// ProcessSuccess or to the error handlers.
    /// </summary>
    IEnumerator RequestBaseProc()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        // The SessionID header is added only when the request asks for a session, the manager
        // exists and the ID is not empty.
        if (session && DummyDataManager.Instance != null && !string.IsNullOrEmpty(SessionID))
            headers["SessionID"] = SessionID;

        requestCompleted = false;
        sendingPacket = true;
        www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(req), headers);
        // The watcher starts only after www is assigned, so ShowTimeoutPopup can always read it.
        StartCoroutine(checkNetwork);

        while (!www.isDone)
        {
            yield return null;
        }
        // Clearing the flag before error handling ends CheckNetwork on its next frame, so only one
        // of the two coroutines opens a popup.
        sendingPacket = false;

        if (!string.IsNullOrEmpty(www.error))
        {
            yield return StartCoroutine(ShowTimeoutPopup());
            yield break;
        }

        PacketResult result = JsonParse.Deserialize<PacketResult>(www.text);
        // A body that does not parse as a result is treated as CLIENT_RE_REQUEST.
        GameServerErrorCode code = (result == null) ? GameServerErrorCode.CLIENT_RE_REQUEST : (GameServerErrorCode)result.resultCode;
        // Success is any code whose numeric value lies from OK to OK_WEEK_REWARD_BREAK_TIME
        // inclusive, plus GUILD_ADD_MEMBER_AUTO_SUCCESS.
        if ((GameServerErrorCode.OK <= code && code <= GameServerErrorCode.OK_WEEK_REWARD_BREAK_TIME) || code == GameServerErrorCode.GUILD_ADD_MEMBER_AUTO_SUCCESS)
        {
            yield return StartCoroutine(ProcessSuccess());
            yield break;
        }

        Debug.Log("[HttpGameServer] " + url + " error : " + code);
        // Destroy waits until the end of the frame, so the handlers below still run on this
        // component with its saved callback.
        Release();
        ProcessErrorMessageHandler(url, code);
        ProcessError(url, code, res);
    }

    IEnumerator ProcessSuccess()
    {
        // The callback receives the whole raw text, result code included, and not just the
        // payload.
        Complete(www.text);
        yield return null;
    }

    /// <summary>
    /// The request is over: the dispatcher may send the next one and this component goes at the
    /// end of the frame.
    /// </summary>
    void Release()
    {
        requestCompleted = true;
        processing = false;
        // Only this component is removed, and the GameClient object stays.
        Destroy(this);
    }

    void Complete(string text)
    {
        // Release runs first, so processing is already false when the callback runs.
        Release();
        if (res != null)
            res(text);
    }

    /// <summary>
    /// This is measured in unscaled seconds by CheckNetwork.
    /// </summary>
    const float TimeoutSec = 15f;

    /// <summary>
    /// The result code every answer carries.
    /// </summary>
    class PacketResult
    {
        public int resultCode;
    }

}
