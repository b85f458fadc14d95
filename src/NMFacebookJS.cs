/*
 * Bridges Unity game code to Facebook features run by the hosting web page's JavaScript. Each
 * public request method stores the caller's handler number (or, for initialize and sign-in, the
 * delegate) in a field, then starts a JavaScript function with Application.ExternalCall. The page
 * answers by calling the matching On... method with a JSON string, which LitJson parses; for most
 * replies the presence of the error-code key decides failure. The stored number is then looked up
 * in NMUnityController.sHandlerMap, and the handler is invoked only if it has the expected
 * delegate type; most successes also send a platform log. Friend and inviter lists take an extra
 * NMAuthManager round trip before the handler is called, and deleting inviters chains
 * DeleteInviters, OnGetChannelIDs and OnDeletableInviters in that order. Each handler number is a
 * single field, so a second request of the same kind before the first reply retargets that reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class NMFacebookJS : NMFacebookManager
{
	/// <summary>
	/// Player channel IDs whose invitations should be deleted. Only OnGetChannelIDs assigns it, on
	/// success, and OnDeletableInviters iterates it, so it must be set before that method receives
	/// a non-empty data array.
	/// </summary>
	List<string> deleteChannelIDList;

	#region Override Methods
	/// <summary>
	/// Completion callback handed to NMGMC2ServiceManager.Initialize. It invokes initializeCallback
	/// before anything else, so it relies on Initialize having stored that delegate; the platform
	/// log is sent only when the result is a success.
	/// </summary>
	void OnInitialize(NMResult result)
	{
		this.initializeCallback(result);

		if(result.IsSuccess())
		{
			//	initial成功時のアプリ単位ログを送信する
			Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
			logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
			logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 100;
			NMLogManager.Instance.SendPlatformLog(3, 1, logParamDictionary);
			NMLog.Log("SendLog 1 : FACEBOOK, 0 : INITIALIZE, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : 100 }");
		}
	}

	/// <summary>
	/// The callback is stored before the service request starts because that request's completion
	/// runs OnInitialize, which calls it. The service request and the JavaScript initialize call
	/// are both started here without waiting on each other, and the returned WWW is not used
	/// further.
	/// </summary>
	public override void Initialize (string cbGameObject, NMFacebookManager.InitializeDelegate callback)
	{
		this.initializeCallback = callback;
		// ゲーム情報＆ユーザの国情報取得APIを取得
		WWW www = NMGMC2ServiceManager.Instance.Initialize(OnInitialize);
		Application.ExternalCall("metaService.Plugins.nmFB.initialize", cbGameObject);
}
	
	public override void OnSignIn (string res)
	{
		// The reply must be a JSON object whose error-code entry is a string, because the value is
		// read and cast without checking that the key exists.
		JsonData jsonData = JsonMapper.ToObject (res);
		string errCode = (string)jsonData[NMConstants.RESULT_KEY_ERROR_CODE];
		if (errCode == NMConstants.SUCCESS) {
			// isSigned is only ever set to true here; a failed reply leaves any earlier value
			// unchanged.
			isSigned = true;
		}
		// This branch reads errCode rather than the flag. The token and user ID are only read from
		// authResponse after a success code.
		if (errCode == NMConstants.SUCCESS) {
			// On success authResponse must hold accessToken and userID as strings; both are stored
			// in fields before the callback runs, so the callback can read them.
			JsonData response = jsonData ["authResponse"];
			accessToken = (string)response ["accessToken"];
			facebookID = (string)response ["userID"];

			if (signInCallback != null) {
				// A null signInCallback fails this type test as well, so a missing callback just
				// skips the notification and the log.
				if (signInCallback is NMFacebookManager.SignInDelegate) {
					NMResult _result = new NMResult (NMConstants.API_SIGNIN, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
					signInCallback (_result);

					//	FacebookSignIn成功時のアプリ単位ログを送信する
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_LOG_STATUS] = NMLogManager.PARAM_VALUE_LOG_STATUS_SUCCESS;
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					// The account ID is logged as an empty string because no platform account is
					// known at this point.
					logParamDictionary[NMLogManager.PARAM_KEY_ACCOUNT_ID] = string.Empty;
					NMLogManager.Instance.SendPlatformLog(1, NMLogManager.SCREEN_ID_SIGNIN, logParamDictionary);
					NMLog.Log("SendLog 1 : FACEBOOK, 2 : FACEBOOK_SIGNIN, { 'status' : NMLogManager.PARAM_VALUE_LOG_STATUS_SUCCESS, 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS, 'account_id' : '' }");
				}
			}
		} else {
			if (signInCallback != null) {
				if (signInCallback is NMFacebookManager.SignInDelegate) {
					// The page's error code becomes the result's message, so the caller sees that
					// code instead of a fixed text.
					NMResult _result = new NMResult (NMConstants.API_SIGNIN, NMConstants.ERROR_EXTERNAL_PLATFORM, errCode);
					signInCallback (_result);
					NMLog.Log("OnSignIn : Error : " + _result + "\n");
				}
			}
		}
	}

	public override void SignIn (NMFacebookManager.SignInDelegate callback)
	{
		this.signInCallback = callback;
		Application.ExternalCall ("metaService.Plugins.nmFB.signIn");
	}

	/// <summary>
	/// Success means the reply has no error-code key. The handler is looked up first and used by
	/// both branches; on failure it receives the raw reply text as the message and a null profile.
	/// </summary>
	public override void OnRequestMyProfile (string res)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.requestMyProfileHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		// LitJson's JsonData implements IDictionary, so Contains tests key presence without
		// throwing; the cast needs the reply to be a JSON object.
		IDictionary dictionary = (IDictionary)jsonData;

		if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE)) {
			if (handler != null) {
				if (handler is NMFacebook.RequestMyProfileDelegate) {
					NMResult result = new NMResult (NMConstants.API_REQUEST_MYPROFILE, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
					string facebookID = (string)jsonData ["facebookID"];
					string name = (string)jsonData ["name"];
					// The profile joins the session's own player ID with the Facebook ID and name
					// from the reply, so the reply must carry both as strings.
					NMFacebookProfile myProfile = new NMFacebookProfile (NMSession.GetInstance ().GetPlayerID (), facebookID, name);
					((NMFacebook.RequestMyProfileDelegate)handler) (result, myProfile);

					//	Facebook情報の取得成功時のアプリ単位ログを送信する
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_REQUEST_MYPROFILE, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 7 : REQUEST_MYPROFILE, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS, 'network_type' : NMLogManager.PARAM_NETWORK_TYPE_WIFI }");
				}
			}
		}
		else {
			if (handler != null) {
				if (handler is NMFacebook.RequestMyProfileDelegate) {
					NMResult result = new NMResult (NMConstants.API_REQUEST_MYPROFILE, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.RequestMyProfileDelegate)handler) (result, null);
					NMLog.Log("OnRequestMyProfile : Error : " + result + "\n");
				}
			}
		}
	}
	
	public override void RequestMyProfile (int handlerNum)
	{
		// The number is read again when OnRequestMyProfile runs, so it must be stored before the
		// JavaScript call returns a reply.
		this.requestMyProfileHandlerNum = handlerNum;
		Application.ExternalCall ("metaService.Plugins.nmFB.requestUserInfo");
	}

	/// <summary>
	/// Completion callback given to NMAuthManager.GetFacebookPlayerID by OnRequestFriends. It reads
	/// requestFriendsHandlerNum when it fires and passes the result and list through unchanged.
	/// </summary>
	void OnGetFriendsProfiles(NMResult result, List<NMFacebookProfile> facebookProfileList)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.requestFriendsHandlerNum];
		if (handler != null)
		{
			if (handler is NMFacebook.RequestFriendsDelegate)
			{
				((NMFacebook.RequestFriendsDelegate)handler) (result, facebookProfileList);

				//	Facebook友達情報の取得成功時のアプリ単位ログを送信する
				if(result.IsSuccess())
				{
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					// The request count is the size of the list handed back here; for example, a
					// list of three profiles logs 3. Total transfer is fixed at 0.
					logParamDictionary[NMLogManager.PARAM_KEY_REQUEST_COUNT	] = facebookProfileList.Count;
					logParamDictionary[NMLogManager.PARAM_KEY_TOTAL_TRANSFER] = 0;
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_REQUEST_FRIENDS, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 1 : REQUEST_FRIENDS, { 'request_count' : " + facebookProfileList.Count + "\n");
				}
			}
		}
	}

	/// <summary>
	/// Handles three outcomes: an error-code key yields a failure with an empty list; an empty data
	/// array yields an immediate success with an empty list; a non-empty array is forwarded to
	/// NMAuthManager, and the handler is only called later from OnGetFriendsProfiles.
	/// </summary>
	public override void OnRequestFriends (string res)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.requestFriendsHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		IDictionary dictionary = (IDictionary)jsonData;

		if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE)) {
			List<NMFacebookProfile> facebookProfileList = new List<NMFacebookProfile>();
			// The data key must exist and hold an array, since its Count is read without a check.
			if (jsonData ["data"].Count > 0)
			{
				for (int i = 0; i < jsonData ["data"].Count; i++)
				{
					string facebookID = (string)jsonData ["data"] [i] ["facebookID"];
					string name = (string)jsonData ["data"] [i] ["name"];
					// The player ID is left null because the NMAuthManager lookup that follows
					// receives these profiles.
					NMFacebookProfile facebookProfile = new NMFacebookProfile(null, facebookID, name);
					facebookProfileList.Add(facebookProfile);
				}
				
				// For example, a data array of two friends builds two profiles and issues one
				// lookup; the handler is then called once, from OnGetFriendsProfiles, not from
				// here.
				WWW www = NMAuthManager.Instance.GetFacebookPlayerID(facebookProfileList, new NMAuthManager.GetFacebookPlayerIDDelegate(OnGetFriendsProfiles));
			}
			else
			{
				if (handler != null)
				{
					if (handler is NMFacebook.RequestFriendsDelegate)
					{
						NMResult result = new NMResult (NMConstants.API_REQUEST_FRIENDS, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
						((NMFacebook.RequestFriendsDelegate)handler) (result, facebookProfileList);

						//	Facebook友達情報の取得成功時のアプリ単位ログを送信する
						Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
						logParamDictionary[NMLogManager.PARAM_KEY_REQUEST_COUNT	] = 0;
						logParamDictionary[NMLogManager.PARAM_KEY_TOTAL_TRANSFER] = 0;
						logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
						logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
						NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_REQUEST_FRIENDS, logParamDictionary);
						NMLog.Log("SendLog 102 : FACEBOOK, 1 : REQUEST_FRIENDS, { 'request_count' : '0', 'total_transfer' : '0', 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS, 'network_type' : NMLogManager.PARAM_NETWORK_TYPE_WIFI }");
					}
				}
			}
		}
		else
		{
			if (handler != null)
			{
				if (handler is NMFacebook.RequestFriendsDelegate)
				{
					NMResult result = new NMResult (NMConstants.API_REQUEST_FRIENDS, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.RequestFriendsDelegate)handler) (result, new List<NMFacebookProfile> ());
					NMLog.Log("OnRequestFriends : Error : " + result + "\n");
				}
			}
		}
	}
	
	public override void RequestFriends (int handlerNum)
	{
		this.requestFriendsHandlerNum = handlerNum;
		Application.ExternalCall ("metaService.Plugins.nmFB.requestFriendsInfo");
	}

	//	招待許可を求める
	public override void OnInviteFriends (string res)
	{
		// The handler is read here and type-checked in each branch.
		System.Object handler = NMUnityController.sHandlerMap [InviteFriendsHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		
		// A reply with no entries, such as an empty object, is treated as the user cancelling the
		// invite dialog.
		if (jsonData.Count > 0)
		{
			IDictionary dictionary = (IDictionary)jsonData;
			// When there is no error key but also no to key, neither branch below calls the
			// handler.
			if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE))
			{
				// The is test is false for a null handler, which is why no separate null check
				// appears in this method.
				if (handler is NMFacebook.InviteFriendsDelegate)
				{
					if (dictionary.Contains("to"))
					{
						
						NMResult result = new NMResult (NMConstants.API_REQUEST_INVITE_FRIENDS, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
						List<string> inviteIDList = new List<string>();
						// Each entry of to is cast to a string ID; for example, two recipients
						// give a two-item list and an invite count of 2 in the log.
						for( var i = 0 ; i < jsonData ["to"].Count ; i ++ ){
							inviteIDList.Add( (string)jsonData ["to"] [ i ] );
						}
						((NMFacebook.InviteFriendsDelegate)handler) (result, inviteIDList);

						//	招待時のアプリ単位ログを送信する
						Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
						logParamDictionary[NMLogManager.PARAM_KEY_INVITE_COUNT] = inviteIDList.Count;
						logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
						logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
						NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_INVITE_FRIENDS, logParamDictionary);
						NMLog.Log("SendLog 102 : FACEBOOK, 6 : INVITE_FRIENDS, { 'invite_count' : inviteIDList.Count.ToString, 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
					}
				}
			}
			else
			{
				if (handler is NMFacebook.InviteFriendsDelegate)
				{
					NMResult result = new NMResult (NMConstants.API_REQUEST_INVITE_FRIENDS, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.InviteFriendsDelegate)handler) (result, new List<string> ());
					NMLog.Log("OnInviteFriends : Error : " + result + "\n");
				}
			}
		}
		else
		{
			// The cancel result is built and logged whether or not the handler has the expected
			// type.
			NMResult result = new NMResult (NMConstants.API_REQUEST_INVITE_FRIENDS, NMConstants.ERROR_USER_CANCEL, NMConstants.RESULT_STRING_USER_CANCEL);
			if (handler is NMFacebook.InviteFriendsDelegate)
			{
				((NMFacebook.InviteFriendsDelegate)handler) (result, new List<string>());
			}
			NMLog.Log("OnInviteFriends : Cancel : " + result + "\n");
		}
	}

	/// <summary>
	/// The screenshot and JavaScript call happen later inside a coroutine, so this returns before
	/// the invite dialog is requested. StartCoroutine needs a MonoBehaviour, hence the controller
	/// owned by NMUnity; the returned Coroutine is not kept.
	/// </summary>
	public override void InviteFriends (string message, string title, int handlerNum)
	{
		this.InviteFriendsHandlerNum = handlerNum;
		
		Coroutine died = NMUnity.Instance.Controller.StartCoroutine(SaveScreenStatus(message, title));
	}
	
	IEnumerator SaveScreenStatus(string message, string title)
	{
		// ReadPixels copies from the current render target, so waiting until the end of the frame
		// makes the capture include everything drawn in that frame.
		yield return new WaitForEndOfFrame();
		// The texture matches the full screen size in RGB24 without mipmaps, so the PNG is a
		// full-screen image with no alpha channel.
		Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture2D.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
		// Apply uploads the read pixels to the texture before encoding.
		texture2D.Apply();
		// Base64 output contains only letters, digits, plus, slash and equals signs, so it can be
		// placed inside the double-quoted JavaScript literal below without escaping.
		string bytes = System.Convert.ToBase64String(texture2D.EncodeToPNG());
		// The texture is destroyed once its PNG bytes are encoded, so each invite leaves no
		// texture behind.
		UnityEngine.Object.Destroy(texture2D);
		
		// The image is assigned to a window global before the inviteFriends call is made, so it is
		// already set when that function starts.
		Application.ExternalEval("window.NM_inviteImgBase64 = \"" + bytes + "\";");
		
		Application.ExternalCall("metaService.Plugins.nmFB.inviteFriends", message, title);
	}
	
	/// <summary>
	/// Completion callback for the inviter lookup started by OnRequestInviters. It reads
	/// requestInvitersHandlerNum when it fires and logs only on success.
	/// </summary>
	void OnGetInvitersProfiles(NMResult result, List<NMFacebookProfile> facebookProfileList)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.requestInvitersHandlerNum];
		if (handler != null)
		{
			if (handler is NMFacebook.RequestInvitersDelegate)
			{
				((NMFacebook.RequestInvitersDelegate)handler) (result, facebookProfileList);

				//	Facebook招待者情報取得成功時のアプリ単位ログを送信する
				if(result.IsSuccess())
				{
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_REQUEST_INVITERS, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 8 : REQUEST_INVITERS, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
				}
			}
		}
	}

	public override void OnRequestInviters (string res)
	{
		// The raw reply is logged before parsing, so it is recorded even if parsing fails.
		NMLog.Log ("OnRequestInviters: " + res);
		System.Object handler = NMUnityController.sHandlerMap [this.requestInvitersHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		IDictionary dictionary = (IDictionary)jsonData;

		if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE))
		{
			List<NMFacebookProfile> facebookProfileList = new List<NMFacebookProfile>();
			List<string> facebookIDList = new List<string>();
			
			if (jsonData ["data"].Count > 0)
			{
				// Each entry must have a from object holding string id and name values.
				for (int i = 0; i < jsonData ["data"].Count; i++)
				{
					string facebookID = (string)jsonData ["data"] [i] ["from"] ["id"];
					string name = (string)jsonData ["data"] [i] ["from"] ["name"];
					// Duplicate senders are collapsed; for example, invitations from A, B and A
					// give profiles for A and B only, in first-seen order.
					if ((facebookIDList.Count == 0) || (! facebookIDList.Contains (facebookID)))
					{
						facebookIDList.Add (facebookID);
						NMFacebookProfile facebookProfile = new NMFacebookProfile (null, facebookID, name);
						facebookProfileList.Add (facebookProfile);
					}
				}
				// As with friends, the handler is called later by OnGetInvitersProfiles after the
				// player ID lookup.
				WWW www = NMAuthManager.Instance.GetFacebookPlayerID (facebookProfileList, new NMAuthManager.GetFacebookPlayerIDDelegate (OnGetInvitersProfiles));
			} else {
				if (handler != null)
				{
					if(handler is NMFacebook.RequestInvitersDelegate)
					{
						// An empty data array is reported as a success with an empty list and is
						// logged like a non-empty one.
						NMResult result = new NMResult (NMConstants.API_REQUEST_INVITERS, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
						((NMFacebook.RequestInvitersDelegate)handler) (result, new List<NMFacebookProfile> ());

						//	Facebook招待者情報取得成功時のアプリ単位ログを送信する
						Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
						logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
						logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
						NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_REQUEST_INVITERS, logParamDictionary);
						NMLog.Log("SendLog 102 : FACEBOOK, 8 : REQUEST_INVITERS, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
					}
				}
			}
		} else {
			if (handler != null)
			{
				if (handler is NMFacebook.RequestInvitersDelegate)
				{
					NMResult result = new NMResult (NMConstants.API_REQUEST_INVITERS, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.RequestInvitersDelegate)handler) (result, new List<NMFacebookProfile> ());
					NMLog.Log("OnRequestInviters : Error : " + result + "\n");
				}
			}
		}
	}
	
	public override void RequestInviters (int handlerNum)
	{
		this.requestInvitersHandlerNum = handlerNum;
		// The reply comes back through OnRequestInviters, which reads the number stored above.
		Application.ExternalCall ("metaService.Plugins.nmFB.getInviters");
	}

	public override void OnDeleteInviters (string res)
	{
		// Replies to the individual deleteInviters calls are only logged; the caller's handler is
		// notified in OnDeletableInviters instead.
		NMLog.Log ("OnDeleteInviters: " + res);
	}

	/// <summary>
	/// Final step of deleting inviters. Each invitation whose sender ID equals a stored channel ID
	/// gets its own deleteInviters call with that invitation's ID, and success is then reported
	/// without waiting for those calls to answer.
	/// </summary>
	public override void OnDeletableInviters (string res)
	{
		JsonData jsonData = JsonMapper.ToObject (res);
		IDictionary dictionary = (IDictionary)jsonData;
		
		if (! dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE))
		{
			if (jsonData ["data"].Count > 0)
			{
				for (int i = 0; i < jsonData ["data"].Count; i++)
				{
					string facebookID = (string)jsonData ["data"] [i] ["from"] ["id"];
					string invitationID = (string)jsonData ["data"] [i] ["id"];
					
					// For example, with channel IDs [X] and invitations i1 from X and i2 from Y,
					// only i1 is deleted. A channel ID listed twice triggers two delete calls for
					// the same invitation.
					foreach (string channelID in this.deleteChannelIDList)
					{
						if (facebookID.Equals (channelID))
						{
							string url = "metaService.Plugins.nmFB.deleteInviters";
							object[] args = new object[] { invitationID };
							Application.ExternalCall (url, args);
						}
					}
				}
			}
			// Success is reported even when no invitation matched, so a success result does not
			// mean anything was deleted.
			System.Object handler = NMUnityController.sHandlerMap [this.deleteInvitersHandlerNum];
			if (handler != null)
			{
				if (handler is NMFacebook.DeleteInvitersDelegate)
				{
					// success
					NMResult result = new NMResult (NMConstants.API_DELETE_INVITERS, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
					((NMFacebook.DeleteInvitersDelegate)handler) (result);
					
					//	Facebook招待者情報削除成功時のアプリ単位ログを送信する
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_DELETE_INVITERS, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 9 : DELETE_INVITERS, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
				}
			}
		}
		else
		{
			System.Object handler = NMUnityController.sHandlerMap [this.deleteInvitersHandlerNum];
			if (handler != null)
			{
				if (handler is NMFacebook.DeleteInvitersDelegate)
				{
					NMResult result = new NMResult (NMConstants.API_DELETE_INVITERS, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.DeleteInvitersDelegate)handler) (result);
					NMLog.Log("OnDeleteInviters : Error : " + result + "\n");
				}
			}
		}
	}

	/// <summary>
	/// Second step of deleting inviters, called by NMAuthManager.GetChannelIDs. On success it
	/// stores the channel IDs and asks the page for deletable invitations; on failure it hands
	/// NMAuthManager's result to the handler unchanged.
	/// </summary>
	void OnGetChannelIDs (NMResult result, List<string> channelIDList)
	{
		if (result.IsSuccess ())
		{
			this.deleteChannelIDList = channelIDList;
			Application.ExternalCall ("metaService.Plugins.nmFB.getDeletableInviters");
		}
		else
		{
			System.Object handler = NMUnityController.sHandlerMap [this.deleteInvitersHandlerNum];
			if (handler != null)
			{
				if (handler is NMFacebook.DeleteInvitersDelegate)
				{
					((NMFacebook.DeleteInvitersDelegate)handler) (result);
					NMLog.Log("OnGetChannelIDs : Error : " + result + "\n");
				}
			}
		}
	}

	/// <summary>
	/// First step of deleting inviters. The handler number is stored before anything else because
	/// every later step, including the empty-list error below, reads it from the field.
	/// </summary>
	public override void DeleteInviters (List<string> playerIDList, int handlerNum)
	{
		this.deleteInvitersHandlerNum = handlerNum;
		
		// An empty list is rejected as an invalid parameter without any network request; the
		// method returns whether or not a matching handler was found.
		if (playerIDList.Count == 0)
		{
			System.Object handler = NMUnityController.sHandlerMap [this.deleteInvitersHandlerNum];
			if (handler != null)
			{
				if (handler is NMFacebook.DeleteInvitersDelegate)
				{
					NMResult result = new NMResult (NMConstants.API_DELETE_INVITERS, NMConstants.ERROR_INVALID_PARAM, NMConstants.RESULT_STRING_INVALID_PARAM);
					((NMFacebook.DeleteInvitersDelegate)handler) (result);
					NMLog.Log("OnDeleteInviters : Error : " + result + "\n");
					return;
				}
			}
			return;
		}

		// NMAuthManager turns the player IDs into channel IDs and replies through OnGetChannelIDs.
		WWW www = NMAuthManager.Instance.GetChannelIDs (playerIDList, new NMAuthManager.GetChannelIDDelegate(OnGetChannelIDs));
	}
	
	public override void OnPostStatusUpdate (string res)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.postStatusUpdateHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		IDictionary dictionary = (IDictionary)jsonData;

		// Success means no error-code key; on failure the raw reply becomes the result message.
		if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE)) {
			if (handler != null) {
				if (handler is NMFacebook.PostStatusUpdateDelegate) {
					NMResult result = new NMResult (NMConstants.API_POST_STATUS_UPDATE, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
					((NMFacebook.PostStatusUpdateDelegate)handler) (result);
					
					//	Facebook投稿成功時のアプリ単位ログを送信する
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_POST_STATUS_UPDATE, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 3 : POST_STATUS_UPDATE, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
				}
			}
		}
		else {
			if (handler != null) {
				if (handler is NMFacebook.PostStatusUpdateDelegate) {
					NMResult result = new NMResult (NMConstants.API_POST_STATUS_UPDATE, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.PostStatusUpdateDelegate)handler) (result);
					NMLog.Log("OnPostStatusUpdate : Error : " + result + "\n");
				}
			}
		}
	}

	public override void PostStatusUpdate (string message, string name, string picture, string link, string caption, string description, int handlerNum)
	{
		this.postStatusUpdateHandlerNum = handlerNum;
		// The six strings are passed to the page in this fixed order.
		Application.ExternalCall ("metaService.Plugins.nmFB.statusUpdateFeed", message, name, picture, link, caption, description);

	}
	
	/// <summary>
	/// Follows the same error-key rule as OnPostStatusUpdate and reuses its API code and log screen
	/// ID for both success and failure.
	/// </summary>
	public override void OnPostPhoto(string res)
	{
		System.Object handler = NMUnityController.sHandlerMap [this.postPhotoHandlerNum];
		JsonData jsonData = JsonMapper.ToObject (res);
		IDictionary dictionary = (IDictionary)jsonData;
		
		if (!dictionary.Contains (NMConstants.RESULT_KEY_ERROR_CODE)) {
			if (handler != null) {
				if (handler is NMFacebook.PostPhotoDelegate) {
					NMResult result = new NMResult (NMConstants.API_POST_STATUS_UPDATE, NMConstants.STATUS_SUCCESS, NMConstants.RESULT_STRING_SUCCESS);
					((NMFacebook.PostPhotoDelegate)handler) (result);
					
					//	Facebook投稿成功時のアプリ単位ログを送信する
					Dictionary<string, object> logParamDictionary = new Dictionary<string, object>();
					logParamDictionary[NMLogManager.PARAM_KEY_GAME_CODE] = NMConfiguration.GetGameCode();
					logParamDictionary[NMLogManager.PARAM_KEY_PLATFORM] = 1;
					NMLogManager.Instance.SendPlatformLog(101, NMLogManager.SCREEN_ID_POST_STATUS_UPDATE, logParamDictionary);
					NMLog.Log("SendLog 102 : FACEBOOK, 3 : POST_STATUS_UPDATE, { 'game_code' : NMConfiguration.GetGameCode(), 'platform' : NMLogManager.PLATFORM_ID_IOS }");
				}
			}
		}
		else {
			if (handler != null) {
				if (handler is NMFacebook.PostPhotoDelegate) {
					NMResult result = new NMResult (NMConstants.API_POST_STATUS_UPDATE, NMConstants.ERROR_EXTERNAL_PLATFORM, res);
					((NMFacebook.PostPhotoDelegate)handler) (result);
					NMLog.Log("OnPostPhoto : Error : " + result + "\n");
				}
			}
		}
	}

	public override void PostPhoto (string message, Texture2D texture, int handlerNum)
	{
		this.postPhotoHandlerNum = handlerNum;
		
		// The texture is encoded right away, without waiting for the end of a frame, since it
		// reads the given texture and not the screen; EncodeToPNG needs the texture to be
		// CPU-readable. The texture is not destroyed here, so the caller keeps ownership.
		string bytes = System.Convert.ToBase64String(texture.EncodeToPNG());
		// The image is assigned to its window global before photoUpload is called with the
		// message.
		Application.ExternalEval("window.NM_postFBImgBase64 = \"" + bytes + "\";");
		Application.ExternalCall ("metaService.Plugins.nmFB.photoUpload", message);
		
	}
	#endregion
}
