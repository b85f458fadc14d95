/*
 * Connects the game's social-platform calls to the Facebook Unity SDK and the Graph API. Each
 * public operation stores the caller's handler number or delegate and starts an asynchronous SDK
 * or server request. A private callback later looks the handler up in
 * NMUnityController.sHandlerMap, checks its delegate type, and reports an NMResult along with any
 * data parsed with LitJson. Friend and inviter lists make a second trip through
 * NMAuthManager.GetFacebookPlayerID before the handler is called, and inviter deletion takes three
 * chained stages. Successful operations send a platform log through NMLogManager, and each kind of
 * operation keeps one handler number, so a repeated call overwrites it before the earlier response
 * arrives.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Facebook;
using StaticHolders;

public class NMFacebookUnity : NMFacebookManager
{
    /// <summary>
    /// Channel IDs that OnGetChannelIDs stores and OnDeletableInviters later compares against the
    /// sender IDs of pending app requests; this field is what carries data between those two stages
    /// of DeleteInviters.
    /// </summary>
    private List<string> deleteChannelIDList;
    /// <summary>
    /// Completion callback for the request started in Initialize. The stored callback gets every
    /// result, success or not, and only a successful result is followed by the SDK_INIT platform
    /// log and the success message.
    /// </summary>
    private void OnInitialize(NMResult result)
    {
        initializeCallback(result);

        if (result.IsSuccess())
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(("Gamecode"), NMConfiguration.GetGameCode());
            data.Add(("EventCode"), (int)LOG_USER_INFO.INDEX);

            NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.SDK_INIT, (int)LOG_SDK_LOCATION_INFO.INIT_RESULT, data);

            NMLog.Log(("[Platform] 페이스북 초기화 성공"));
        }
    }

    /// <summary>
    /// The callback has to be stored before the request starts, because OnInitialize reads
    /// initializeCallback when the response arrives.
    /// </summary>
    public override void Initialize(string cbGameObject, InitializeDelegate callback)
    {
        initializeCallback = callback;

		WWW robj = NMGMC2ServiceManager.Instance.Initialize(OnInitialize);
    }

    /// <summary>
    /// Runs after FB.Init completes. It logs the current FB.IsLoggedIn value, then asks for the
    /// public_profile permission and sends the outcome to OnSignIn.
    /// </summary>
    private void OnInit()
    {
        NMLog.Log(("[Platform] 페이스북 초기화 여부: ") + FB.IsLoggedIn + "  >> OnInit()");

        FB.Login(("public_profile"), OnSignIn);
    }

    /// <summary>
    /// Success is judged by FB.IsLoggedIn after the login attempt, not by fbResult. fbResult is
    /// only read on failure, where its Text becomes the message of a DISPLAY_MSG result.
    /// </summary>
    private void OnSignIn(FBResult fbResult)
    {
        if (FB.IsLoggedIn)
        {
            // The signed-in flag, access token and user ID are stored before the caller is
            // notified, so they are already set when the callback runs. They are stored even when
            // no callback is registered.
            isSigned = true;
            accessToken = FB.AccessToken;
            facebookID = FB.UserId;

            // Without a SignInDelegate callback nothing is reported or logged, although the
            // session state above has still been recorded.
            if (signInCallback != null && signInCallback is SignInDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(23343));

                signInCallback((retResult));

                // The SDK_LOGIN platform log is sent only after the callback returns and carries
                // the Facebook user ID just stored.
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(("EventCode"), StringLookup.GetString2(22755));
                data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                data.Add(("FacebookID"), facebookID);

                NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.LOGIN_AUTH, (int)LOG_LOGIN_INFO.SDK_LOGIN, data);

                NMLog.Log(("[Platform] 로그인 성공"));
            }
        }
        else
        {
            if (signInCallback != null && signInCallback is SignInDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Text);

                signInCallback((retResult));

                NMLog.Log(("[Platform] 로그인 실패( ") + retResult + ")");
            }
        }
    }

    /// <summary>
    /// Every sign-in goes through FB.Init first, and the login request only happens in OnInit.
    /// OnSignIn reports to the callback stored here.
    /// </summary>
    public override void SignIn(SignInDelegate callback)
    {
        signInCallback = callback;
        FB.Init(OnInit);
    }

    // A callback invoked when the request for my profile gets a response.
    private void OnRequestMyProfile(FBResult fbResult)
    {
        // The handler is looked up once, before the error check. Both branches require a
        // RequestMyProfileDelegate; with any other value the response is dropped and nothing is
        // logged.
        object handler = NMUnityController.sHandlerMap[requestMyProfileHandlerNum];

        if (fbResult.Error == null)
        {
            if (handler != null && handler is NMFacebook.RequestMyProfileDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                // The response holds the id and name keys because RequestMyProfile asks for
                // exactly those fields. The profile combines the current session's player ID with
                // the Facebook id and name.
                JsonData jsonData = JsonMapper.ToObject(fbResult.Text);

                string profileID = (String)jsonData[("id")];
                string userName = (String)jsonData[("name")];

                NMFacebookProfile profile = new NMFacebookProfile(NMSession.GetInstance().GetPlayerID(), profileID, userName);

                ((NMFacebook.RequestMyProfileDelegate)handler)((retResult), profile);

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION, (int)LOG_FRIEND_INVITATION_INFO.IN_BUTTON, data);

                NMLog.Log(("[Platform] 본인 프로필 조회 성공" + "  >> OnRequestMyProfile"));
            }
        }
        else
        {
            if (handler != null && handler is NMFacebook.RequestMyProfileDelegate)
            {
                // On a Graph API error, the error text becomes the DISPLAY_MSG message and the
                // profile argument is null.
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.RequestMyProfileDelegate)handler)((retResult), null);

                NMLog.Log(("[Platform] 본인 프로필 조회 실패") + "(" + retResult + ")");
            }
        }
    }

    public override void RequestMyProfile(int handlerNum)
    {
        requestMyProfileHandlerNum = handlerNum;

        // The fields query limits the response to id and name, the two keys that
        // OnRequestMyProfile reads.
        FB.API(("/me?fields=id,name"), HttpMethod.GET, OnRequestMyProfile);
    }

    /// <summary>
    /// Second stage of RequestFriends, called back by GetFacebookPlayerID. The handler receives the
    /// result unchanged, failures included. Only on success is a FRIEND_COUNT log sent, with
    /// FriendCount set to the size of the returned list.
    /// </summary>
    void OnGetProfiles(NMResult result, List<NMFacebookProfile> facebookProfileList)
    {
        object handler = NMUnityController.sHandlerMap[requestFriendsHandlerNum];

        if (handler != null)
        {
            if (handler is NMFacebook.RequestFriendsDelegate)
            {
                ((NMFacebook.RequestFriendsDelegate)handler)(result, facebookProfileList);

                if (result.IsSuccess())
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add(("FriendCount"), facebookProfileList.Count);
                    // A key taken from the lookup table is logged with a fixed value of 0, the
                    // same as in the empty-list branch of OnRequestFriends.
                    data.Add(StringLookup.GetString2(23712), 0);
                    data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                    data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                    NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                           (int)LOG_FRIEND_INVITATION_INFO.FRIEND_COUNT,
                                                           data);

                    NMLog.Log(("[Platform] 친구 목록 조회 성공") + "(" + facebookProfileList.Count + ")");
                }
            }
        }
    }

    // A callback invoked when the request for friends gets a response.
    private void OnRequestFriends(FBResult fbResult)
    {
        // On success the friend list is either resolved through the server or reported empty right
        // away. On error, the handler gets DISPLAY_MSG with a null list.
        if (fbResult.Error == null)
        {
            // Friends are nested under a "friends" object that holds a "data" array, because the
            // request asks for them as a field of /me.
            JsonData jsonData = JsonMapper.ToObject(fbResult.Text)[("friends")];
            List<NMFacebookProfile> facebookProfileList = new List<NMFacebookProfile>();

            // For a non-empty list, the handler is called later from OnGetProfiles and not here.
            // For example, three entries give three profiles with a null player ID, and those are
            // passed to GetFacebookPlayerID.
            if (jsonData[("data")].Count > 0)
            {
                for (int i = 0; i < jsonData[("data")].Count; i++)
                {
                    string profileID = (String)jsonData[("data")][i][("id")];
                    string userName = (String)jsonData[("data")][i][("name")];
                    NMFacebookProfile profile = new NMFacebookProfile((null), profileID, userName);

                    facebookProfileList.Add(profile);
                }

                WWW robj = NMAuthManager.Instance.GetFacebookPlayerID(facebookProfileList, OnGetProfiles);
            }
            else
            {
                // For an empty list the server call is skipped. The handler gets a success result
                // with the empty list directly, and the log records FriendCount 0.
                object handler = NMUnityController.sHandlerMap[requestFriendsHandlerNum];

                if (handler != null && handler is NMFacebook.RequestFriendsDelegate)
                {
                    NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                    ((NMFacebook.RequestFriendsDelegate)handler)((retResult), facebookProfileList);

                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add(("FriendCount"), 0);
                    data.Add(StringLookup.GetString2(23712), 0);
                    data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                    data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                    NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                           (int)LOG_FRIEND_INVITATION_INFO.FRIEND_COUNT,
                                                           data);

                    NMLog.Log(("[Platform] 친구 목록 조회 성공(0)" + "  >> OnRequestFriends"));
                }
            }
        }
        else
        {
            object handler = NMUnityController.sHandlerMap[requestFriendsHandlerNum];

            if (handler != null && handler is NMFacebook.RequestFriendsDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.RequestFriendsDelegate)handler)((retResult), null);

                NMLog.Log(("[Platform] 친구 목록 조회 실패") + "(" + retResult + ")");
            }
        }
    }

    public override void RequestFriends(int handlerNum)
    {
        requestFriendsHandlerNum = handlerNum;

        // limit(5000) caps how many friends one response returns. Only the "data" array of this
        // response is read, and no further pages are requested.
        FB.API(("/me?fields=id,name,friends.fields(id,name).limit(5000)"), HttpMethod.GET, OnRequestFriends);
    }

    /// <summary>
    /// Three outcomes reach the handler: an invite that was sent, with its recipient IDs; a
    /// response treated as cancelled, giving CANCEL_SEND_INVITE; and a Graph API error, giving
    /// DISPLAY_MSG. The last two pass a null list.
    /// </summary>
    private void OnInviteFriends(FBResult fbResult)
    {
        object handler = NMUnityController.sHandlerMap[InviteFriendsHandlerNum];

        if (fbResult.Error == null)
        {
            if (handler != null && handler is NMFacebook.InviteFriendsDelegate)
            {
                // A response text that contains "apprequests" is treated as cancelled. Any other
                // text is parsed and its "to" array is read as recipient IDs; for example, two
                // entries in "to" give a list of two and InvitationCount 2.
                if (!fbResult.Text.Contains(("apprequests")))
                {
                    NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                    JsonData jsonData = JsonMapper.ToObject(fbResult.Text);

                    List<string> channelIDList = new List<string>();

                    for (int i = 0; i < jsonData[("to")].Count; i++)
                    {
                        channelIDList.Add((String)jsonData[("to")][i]);
                    }

                    ((NMFacebook.InviteFriendsDelegate)handler)((retResult), channelIDList);

                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add(("InvitationCount"), channelIDList.Count);
                    data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                    data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                    NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                           (int)LOG_FRIEND_INVITATION_INFO.INVITE_FRIEND_COUNT,
                                                           data);

                    NMLog.Log(("[Platform] 친구 초대 성공"));
                }
                else
                {
                    NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.CANCEL_SEND_INVITE, StringLookup.GetString2(24223));

                    ((NMFacebook.InviteFriendsDelegate)handler)((retResult), null);

                    NMLog.Log(("[Platform] 친구 초대 실패") + "(" + retResult + ")");
                }
            }
        }
        else
        {
            if (handler != null && handler is NMFacebook.InviteFriendsDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.InviteFriendsDelegate)handler)((retResult), null);

                NMLog.Log(("[Platform] 친구 초대 실패") + "(" + retResult + ")");
            }
        }
    }

    /// <summary>
    /// Only the message and title are filled in; the null and empty-string arguments fill the SDK's
    /// optional parameters in between. The response is handled by OnInviteFriends.
    /// </summary>
    public override void InviteFriends(string message, string title, int handlerNum)
    {
        InviteFriendsHandlerNum = handlerNum;

        FB.AppRequest(
            message,
            null,
            null,
            null,
            null,
            (""),
            title,
            OnInviteFriends
        );
    }

    /// <summary>
    /// Second stage of RequestInviters, called back by GetFacebookPlayerID. It works like
    /// OnGetProfiles, but uses the inviters handler number and delegate type and logs
    /// PROMOTER_COUNT without any count field.
    /// </summary>
    void OnGetProfiles2(NMResult result, List<NMFacebookProfile> facebookProfileList)
    {
        object handler = NMUnityController.sHandlerMap[requestInvitersHandlerNum];

        if (handler != null)
        {
            if (handler is NMFacebook.RequestInvitersDelegate)
            {
                ((NMFacebook.RequestInvitersDelegate)handler)(result, facebookProfileList);

                if (result.IsSuccess())
                {
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                    data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                    NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                           (int)LOG_FRIEND_INVITATION_INFO.PROMOTER_COUNT,
                                                           data);

                    NMLog.Log(("[Platform] 초대한 사람 조회 성공"));
                }
            }
        }
    }

    // A callback invoked when the request for inviters gets a response.
    private void OnRequestInviters(FBResult fbResult)
    {
        // Reads the senders of pending app requests, removes duplicates, and resolves them through
        // the server. If there are no requests, it reports an empty success directly.
        if (fbResult.Error == null)
        {
            JsonData jsonData = JsonMapper.ToObject(fbResult.Text)[("apprequests")];

            List<string> fromList = new List<string>();
            List<NMFacebookProfile> facebookProfileList = new List<NMFacebookProfile>();

            if (jsonData[("data")].Count > 0)
            {
                for (int i = 0; i < jsonData[("data")].Count; i++)
                {
                    string profileID = (String)jsonData[("data")][i][("from")][("id")];
                    string userName = (String)jsonData[("data")][i][("from")][("name")];

                    // Duplicates are removed by sender ID, so one person with several pending
                    // requests appears once. For example, requests from A, B, A give profiles A
                    // and B, in first-seen order.
                    if (fromList.Count == 0 || !fromList.Contains(profileID))
                    {
                        fromList.Add(profileID);

                        NMFacebookProfile profile = new NMFacebookProfile((null), profileID, userName);

                        facebookProfileList.Add(profile);
                    }
                }

                WWW robj = NMAuthManager.Instance.GetFacebookPlayerID(facebookProfileList, OnGetProfiles2);
            }
            else
            {
                // With no pending requests, the handler gets a success result and a new empty
                // list, and GetFacebookPlayerID is not called.
                object handler = NMUnityController.sHandlerMap[requestInvitersHandlerNum];

                if (handler != null && handler is NMFacebook.RequestInvitersDelegate)
                {
                    NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                    ((NMFacebook.RequestInvitersDelegate)handler)((retResult), new List<NMFacebookProfile>());

                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                    data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                    NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                           (int)LOG_FRIEND_INVITATION_INFO.PROMOTER_COUNT,
                                                           data);

                    NMLog.Log(("[Platform] 초대한 사람 조회 성공"));
                }
            }
        }
        else
        {
            object handler = NMUnityController.sHandlerMap[requestInvitersHandlerNum];

            if (handler != null && handler is NMFacebook.RequestInvitersDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.RequestInvitersDelegate)handler)((retResult), null);

                NMLog.Log(("[Platform] 초대한 사람 조회 실패") + "(" + retResult + ")");
            }
        }
    }

    public override void RequestInviters(int handlerNum)
    {
        requestInvitersHandlerNum = handlerNum;

        // This is the same query that OnGetChannelIDs issues, so both read the sender id and name
        // of up to 5000 pending app requests.
        FB.API(("/me?fields=apprequests.fields(from{id,name}).limit(5000)"), HttpMethod.GET, OnRequestInviters);
    }

    /// <summary>
    /// Only logs the raw response of each DELETE. These responses do not change the result reported
    /// by OnDeletableInviters.
    /// </summary>
    private void OnDeleteInviters(FBResult fbResult)
    {
        NMLog.Log(("OnDeleteInviters ") + fbResult.Text);
    }

    /// <summary>
    /// Third stage of DeleteInviters. Each pending request is checked against every stored channel
    /// ID, and a match on the sender ID issues a Graph API DELETE for that request's own id.
    /// </summary>
    private void OnDeletableInviters(FBResult fbResult)
    {
        if (fbResult.Error == null)
        {

            JsonData jsonData1 = JsonMapper.ToObject(fbResult.Text)[("apprequests")];

            if (jsonData1[("data")].Count > 0)
            {
                for (int i = 0; i < jsonData1[("data")].Count; i++)
                {
                    string id = (String)jsonData1[("data")][i][("from")][("id")];
                    string requestID = (String)jsonData1[("data")][i][("id")];

                    foreach (string channelID in deleteChannelIDList)
                    {
                        if (id.Equals(channelID))
                        {
                            // The DELETE calls are not awaited. Success is reported to the handler
                            // below as soon as they have been issued, before any of their
                            // responses arrive.
                            FB.API(("/") + requestID, HttpMethod.DELETE, OnDeleteInviters);

                            NMLog.Log(("[Platform] 초대받은 사람 요청 삭제") + " " + requestID);
                        }
                    }
                }
            }

            // This is reached on any successful listing, even when nothing matched or no requests
            // exist. In those cases the handler still gets success and the INVITER_REMOVE log is
            // sent.
            object handler = NMUnityController.sHandlerMap[deleteInvitersHandlerNum];

            if (handler != null && handler is NMFacebook.DeleteInvitersDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                ((NMFacebook.DeleteInvitersDelegate)handler)((retResult));

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION, (int)LOG_FRIEND_INVITATION_INFO.INVITER_REMOVE, data);

                NMLog.Log(("[Platform] 초대한 사람 리스트 삭제 성공" + "  >> OnDeletableInviters"));
            }
        }
        else
        {
            object handler = NMUnityController.sHandlerMap[deleteInvitersHandlerNum];

            if (handler != null && handler is NMFacebook.DeleteInvitersDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.DeleteInvitersDelegate)handler)((retResult));

                NMLog.Log(("[Platform] 초대한 사람 리스트 삭제 실패") + "(" + retResult + ")");
            }
        }
    }

    /// <summary>
    /// Second stage of DeleteInviters. On success it stores the channel IDs and lists the pending
    /// app requests for OnDeletableInviters. On failure the server's result is passed to the
    /// handler unchanged.
    /// </summary>
    void OnGetChannelIDs(NMResult result, List<string> channelIDList)
    {
        if (result.IsSuccess())
        {
            deleteChannelIDList = channelIDList;

            FB.API(("/me?fields=apprequests.fields(from{id,name}).limit(5000)"), HttpMethod.GET, OnDeletableInviters);
        }
        else
        {
            object handler = NMUnityController.sHandlerMap[deleteInvitersHandlerNum];

            if (handler != null && handler is NMFacebook.DeleteInvitersDelegate)
            {
                ((NMFacebook.DeleteInvitersDelegate)handler)(result);

                NMLog.Log(("[Platform] 초대한 사람 리스트 삭제 실패") + "(" + result + ")");
            }
        }
    }

    /// <summary>
    /// Runs three asynchronous stages: GetChannelIDs maps player IDs to channel IDs, the Graph API
    /// lists pending app requests, and the requests whose sender matches are deleted.
    /// </summary>
    public override void DeleteInviters(List<string> playerIDList, int handlerNum)
    {
        deleteInvitersHandlerNum = handlerNum;

        // An empty list is reported as LOCAL_OTHER_PROCESSING without a server call. The early
        // return sits inside the handler check.
        if (playerIDList.Count == 0)
        {
            object handler = NMUnityController.sHandlerMap[deleteInvitersHandlerNum];

            if (handler != null && handler is NMFacebook.DeleteInvitersDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.LOCAL_OTHER_PROCESSING, ("Player ID list is empty."));

                ((NMFacebook.DeleteInvitersDelegate)handler)((retResult));

                NMLog.Log(("[Platform] 초대한 사람 리스트 삭제 실패") + "(" + retResult + ")");
                return;
            }
        }

        WWW robj = NMAuthManager.Instance.GetChannelIDs(playerIDList, OnGetChannelIDs);
    }

    /// <summary>
    /// Reports the outcome of the /me/feed POST. Success sends the WALL post log under
    /// FRIEND_INVITATION, the same codes OnPostPhoto uses.
    /// </summary>
    private void OnPostStatusUpdate(FBResult fbResult)
    {
        object handler = NMUnityController.sHandlerMap[postStatusUpdateHandlerNum];

        if (fbResult.Error == null)
        {
            if (handler != null && handler is NMFacebook.PostStatusUpdateDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                ((NMFacebook.PostStatusUpdateDelegate)handler)((retResult));

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                       (int)LOG_POST_INFO.WALL,
                                                       data);

                NMLog.Log(("[Platform] 상태 정보 업데이트 성공" + "  >> OnPostStatusUpdate"));
            }
        }
        else
        {
            if (handler != null && handler is NMFacebook.PostStatusUpdateDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.PostStatusUpdateDelegate)handler)((retResult));

                NMLog.Log(("[Platform] 상태 정보 업데이트") + "(" + retResult + ")");
            }
        }
    }

    public override void PostStatusUpdate(string message, string name, string picture, string link, string caption, string description, int handlerNum)
    {
        postStatusUpdateHandlerNum = handlerNum;

        // Each argument becomes a POST field of the feed request. Dictionary.Add throws on a
        // duplicate key, so every key added here must stay distinct.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(("message"), message);
        parameters.Add(("name"), name);
        parameters.Add(StringLookup.GetString2(26747), picture);
        parameters.Add(("link"), link);
        parameters.Add(("caption"), caption);
        parameters.Add(("description"), description);

        FB.API(("/me/feed"), HttpMethod.POST, OnPostStatusUpdate, parameters);
    }

    private void OnPostPhoto(FBResult fbResult)
    {
        object handler = NMUnityController.sHandlerMap[postPhotoHandlerNum];

        if (fbResult.Error == null)
        {
            if (handler != null && handler is NMFacebook.PostPhotoDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), 0, StringLookup.GetString2(19496));

                ((NMFacebook.PostPhotoDelegate)handler)((retResult));

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add(("Gamecode"), NMConfiguration.GetGameCode());
                data.Add(("EventCode"), (int)LOG_USER_INFO.CHOICE);

                NMLogManager.Instance.SendPlatformLog((int)LOG_PLATFORM_LOCATION_INFO.FRIEND_INVITATION,
                                                       (int)LOG_POST_INFO.WALL,
                                                       data);

                NMLog.Log(("[Platform] 사진 업데이트 성공" + "  >> OnPostPhoto"));
            }
        }
        else
        {
            if (handler != null && handler is NMFacebook.PostPhotoDelegate)
            {
                NMResult retResult = new NMResult(StringLookup.GetString2(21933), (int)NMResult.RESULT_CODE.DISPLAY_MSG, fbResult.Error);

                ((NMFacebook.PostPhotoDelegate)handler)((retResult));

                NMLog.Log(("[Platform] 사진 업데이트") + "(" + retResult + ")");
            }
        }
    }

    /// <summary>
    /// The texture is encoded to PNG and attached as the binary "image" field with a fixed file
    /// name, and the message is sent as a text field. Unity's EncodeToPNG needs a texture whose
    /// pixels are readable.
    /// </summary>
    public override void PostPhoto(string message, Texture2D texture, int handlerNum)
    {
        postPhotoHandlerNum = handlerNum;

        WWWForm reqParameter = new WWWForm();

        reqParameter.AddBinaryData(("image"), texture.EncodeToPNG(), ("exampe.png"));
        reqParameter.AddField(("message"), message);

        FB.API(("me/photos"), HttpMethod.POST, OnPostPhoto, reqParameter);
    }
}
