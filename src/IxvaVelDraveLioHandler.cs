using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton bridge between the DraveLio session, the Android activity and Kakao callbacks. It
/// drives channel sign-in and linking, resolves link conflicts through popups, and starts the
/// game-server session once a player is settled.
/// </summary>
public class IxvaVelDraveLioHandler : MonoBehaviour
{
	private static String ConnectToCID;
	private IIndicator indicatorCID;

	private bool m_bIsLogin = false;
	public AndroidJavaObject activity;
	string androidLog = "";

	public string m_strResult = "";

	//로그인, 버튼, 배너
	private bool[] m_bButtonShows;							// 버튼 쇼/히든	
	private string m_strDraveLioUserKey = "";				// 유저 키

	private GameLoginProcessor m_csLogin;
	public Kakao_LocalUserInfo m_sLocalUser;				// 사용자 정보

	public System.Collections.ArrayList m_arrPlayedFriends;					// 게임을 설치한 친구
	public System.Collections.ArrayList m_arrUnplayedFriends;				// 게임에 설치하지 않은 친구
	public Kakao_FrendInfo m_sTempFriend;					// 게임 미설치 친구 또는 사용지 한테만 보이는 게임 설치친구
	public UIFacebookFriendInviteList m_csFacebookInvite;
	public UIFacebookFriendList m_csFacebookFriend;

	//Message
	public int m_nKsKaoMessageSendType;							// 메세지 보내기 타입
	private bool m_bBannerShowed = false;

	#region DraveLio Additional
	
	public bool IsOptionDisconnect { get; set; }	// 옵션 disconnect
	public bool IsLobbyGameconnect { get; set; }	// 최초 로비에서의 연결 팝업 발생시 로비에서 직접하는 작업(load_connceted)인지 아닌지
	public bool IsAppleGameCenterCanceled { get; set; } // Applege Center 예외처리(로비에서 Applege Center 취소시 혹은 로비 진입후 Applege center 취소시 다음 번 안드 계정 연동시에 발생 오류)	
	public bool isAppleGameCenterServer { get; set; }	// 취소시 다음번 로그인하려는 게 Server Account일 경우	
	List<NMChannelConnectOption> nmChannelConnectOptions;
	public bool signedIn = false;
	public bool signedFail = false;

	/// <summary>
	/// Holds the PID captured when a disconnect starts from the options screen. ConnectGameServer
	/// compares the reconnecting PID against it.
	/// </summary>
	private string m_DisconnectPID;

	private List<NMChannelConnectOption> m_channelConnectOptionList;
	private Action ConnectFacebookComplate;

	void Awake() {		
		//Login 관련
		m_sLocalUser = new Kakao_LocalUserInfo();		

		//채팅 관련
		m_arrPlayedFriends = new System.Collections.ArrayList();
		m_arrUnplayedFriends = new System.Collections.ArrayList();

		
		//버튼 쇼
		m_bButtonShows = new bool[4];
		for (int i = 0; i < m_bButtonShows.Length; i++)
			m_bButtonShows[i] = false;

		// The activity comes from a static field on the Java class. If that field is still null
		// when Awake runs, activity stays null and every later activity.Call throws.
		AndroidJavaClass jc = new AndroidJavaClass("com.kakao.android.offerwall.sample.Net_MarbleShActivity");        
        activity = jc.GetStatic<AndroidJavaObject>("instance");


		IsOptionDisconnect = false;
		IsLobbyGameconnect = false;
		IsAppleGameCenterCanceled = false;
		isAppleGameCenterServer = false;
	}
		
	#endregion

	private static IxvaVelDraveLioHandler _instance;

	public static IxvaVelDraveLioHandler Instance {
	     get {
	             // Unity's bool conversion treats a destroyed component as missing, so a handler
	             // destroyed on restart is looked up or created again here.
	             if (!_instance) {
	                     _instance = GameObject.FindObjectOfType(typeof(IxvaVelDraveLioHandler)) as IxvaVelDraveLioHandler;
	                     if (!_instance) {
	                             GameObject obj = new GameObject();
	                             obj.name = "IxvaVelDraveLio";
	                             _instance = obj.AddComponent(typeof(IxvaVelDraveLioHandler)) as IxvaVelDraveLioHandler;
	                     }

	                     // DontDestroyOnLoad is applied only when the getter resolves the
	                     // instance, so the handler survives scene loads only after the first
	                     // access through Instance.
	                     DontDestroyOnLoad(_instance);
	             }
	 
	             return _instance;
	     }
	}

	#region Fenreto When Login

	/// <summary>
	/// Handle SignIn result from NMSession
	/// </summary>
	/// <param name="result">result</param>
	public void OnSignIn(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		if (result.IsSuccess()) {
			ThirdParytSDKManager.instance.CrittercismSetUser(NMSession.GetInstance().GetPlayerID());
			signedIn = true;
			bool errorExist = false;

			// An empty game token shows a topmost restart popup and skips both the server
			// connection and the Google Plus attempt.
			if(string.IsNullOrEmpty(NMSession.GetInstance().GetGameToken())) {
				errorExist = true;
				MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(11), true, LoginStringTable.Get(12), () => {
					IxvaVelDraveLioHandler.Instance.Restart_App();
					}, MessageBox.PopupDepth.Topmost);
			}

			if(!errorExist) {
				if(IsLoggedIn()) {
					ConnectGameServer();
				} else {
					// Only a null Google Plus ID starts a connect here. An empty string counts as
					// already connected in this check.
					bool isGoogleLogined = Instance.GetChannelIDGooglePlus() != null ? true : false;
					if(!isGoogleLogined)
						Instance.ConnectToGooglePlus();
				}
			}
		}
		else {
			signedFail = true;
			bool bIsAuto = false;
			// For this failure code, a Cancel option is chosen for the first channel that has an
			// ID, checked in this order: Google Plus, Apple Game Center, Facebook, EveryFenreto.
			// If there is no ID, no matching option or no list, the session is reset instead.
			if(result.Code == 327681) {
				m_channelConnectOptionList = new List<NMChannelConnectOption>();
				m_channelConnectOptionList = channelConnectOptionList;

				if(m_channelConnectOptionList != null) {
					NMChannelConnectOption findOption = null;
					if(!string.IsNullOrEmpty(GetChannelIDGooglePlus())) {
						findOption = FindNMChannelOption(NMChannel.GooglePlus, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
					}else if(!string.IsNullOrEmpty(GetChannelIDAppleGameCenter())) {
							findOption = FindNMChannelOption(NMChannel.AppleGameCenter, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
					}else if(!string.IsNullOrEmpty(GetChannelIDFacebook())) {
						findOption = FindNMChannelOption(NMChannel.Facebook, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
					}else if(!string.IsNullOrEmpty(GetChannelIDEveryFenreto())) {
						findOption = FindNMChannelOption(NMChannel.EveryFenreto, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
					}					

					if (findOption != null) {
						// Choosing Cancel leaves the session as it is. Only the automatic path
						// below resets it and saves clause agreement.
						NMSession.GetInstance().SelectChannelConnectOption(findOption, OnCencel);
					} else {
						bIsAuto = true;
					}
				} else {
					bIsAuto = true;
				}

				if(bIsAuto) {
					Instance.Restart_Reset();				
					InGameSave.SaveAgreeClause(true);
				}									
			}
			else {
				// Every other failure code resets the session and saves clause agreement without
				// looking at the option list.
				Instance.Restart_Reset();					
				InGameSave.SaveAgreeClause(true);
			}		
		}
	}

	public bool IsLoggedIn() {
		// Apple Game Center and Renlaren IDs do not count. A player is also treated as logged in when
		// the stored guest PID equals the current PID.
		if(!string.IsNullOrEmpty(GetChannelIDFacebook()) || !string.IsNullOrEmpty(GetChannelIDGooglePlus()) || !string.IsNullOrEmpty(GetChannelIDEveryFenreto()) || PlayerPrefs.GetString(GlobalString.GuestPID, string.Empty).Equals(GetPID()))
			return true;
		else
			return false;
	}

	public bool IsGuest() {
		// Only Facebook, Google Plus and EveryFenreto are checked, so a player linked only to
		// Apple Game Center or Renlaren counts as a guest.
		if(string.IsNullOrEmpty(GetChannelIDFacebook()) && string.IsNullOrEmpty(GetChannelIDGooglePlus()) && string.IsNullOrEmpty(GetChannelIDEveryFenreto())) {
			return true;
		}

		return false;
	}
	#endregion
	
	public void ShutDown_Reset() {

	}

	/// <summary>
	/// Unlike Restart_Reset, this keeps the Fenreto session and also clears signedFail.
	/// </summary>
	public void Restart_App() {
		GameClient.TcpChatGameServer.ChattingExit();
		GameClient.Instance.GameReset();
		
		signedIn = false;
		signedFail = false;
	}

	/// <summary>
	/// Resets the Fenreto session and clears the options-disconnect state. signedFail is left as
	/// it is.
	/// </summary>
	public void Restart_Reset() {
		NMSession.GetInstance().ResetSession();
		GameClient.TcpChatGameServer.ChattingExit();

		IsOptionDisconnect = false;
		m_DisconnectPID = string.Empty;

		GameClient.Instance.GameReset();
		signedIn = false;
	}

	public void GameWithdrawal() {
		NMSession.GetInstance().ResetSession();
	}

	#region DisConnect

	public void DisconnectFromChannelRenlaren() {
        NMSession.GetInstance().DisconnectFromChannel(NMChannel.Renlaren, Instance.OnDisconnectFromChannelRenlaren);
	}

	public void DisconnectFromChannelFacebook() {
		// The PID is kept so that reconnecting the same player after an options disconnect does
		// not start a new server session.
		if(IsOptionDisconnect)
			m_DisconnectPID = GetPID();

        NMSession.GetInstance().DisconnectFromChannel(NMChannel.Facebook, Instance.OnDisconnectFromChannelFacebook);
    }

	public void DisconnectFromChannelGooglePlus() {
		if(IsOptionDisconnect)
			m_DisconnectPID = GetPID();

        NMSession.GetInstance().DisconnectFromChannel(NMChannel.GooglePlus, Instance.OnDisconnectFromChannelGooglePlus);
	}

	public void DisconnectFromChannelEveryFenreto() {
		if(IsOptionDisconnect)
			m_DisconnectPID = GetPID();

        NMSession.GetInstance().DisconnectFromChannel(NMChannel.EveryFenreto, Instance.OnDisconnectFromChannelEveryFenreto);
    }

	public void DisconnectFromChannelAppleGameCenter() {
		if(IsOptionDisconnect)
			m_DisconnectPID = GetPID();

		NMSession.GetInstance().DisconnectFromChannel(NMChannel.AppleGameCenter, Instance.OnDisconnectFromChannelAppleGameCenter);
	}

	public void OnDisconnectFromChannelRenlaren(NMResult result) {
		if(result.IsSuccess()) {

		}
	}

	public void OnDisconnectFromChannelFacebook(NMResult result) {
		if(result.IsSuccess()) {
			if(OptionManager.Instance != null) {
				OptionManager.Instance.callbackConnect();
			}			
		}
	}

	public void OnDisconnectFromChannelGooglePlus(NMResult result) {
		if(result.IsSuccess()) {
			if(OptionManager.Instance != null) {
				OptionManager.Instance.callbackConnect();
			}
		}
	}

	public void OnDisconnectFromChannelEveryFenreto(NMResult result) {
		if(result.IsSuccess()) {
			if(OptionManager.Instance != null) {
				OptionManager.Instance.callbackConnect();
			}
		}
	}

	public void OnDisconnectFromChannelAppleGameCenter(NMResult result) {
		if(result.IsSuccess()) {
			if(OptionManager.Instance != null) {
				OptionManager.Instance.callbackConnect();
			}
		}
	}

	#endregion

	#region Player Info



	/// <summary>
	/// 각 게임마다 다른 플레이어 아이디인 PID (ID) 가져오기 
	/// </summary>
	/// <returns>pid</returns>
	public String GetPID() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetPlayerID();
	}

	/// <summary>
	/// 플레이어 지역코드 가져오기 (ISO3166에 명시된 형식의 2개 알파벳으로 구성된 지역 코드. 단 중국은 cn-hunan, cn-zhejian 같은 CN-성(province) 형식이다.)
	/// </summary>
	/// <returns>region</returns>
	public String GetRegion() {
		// A null or empty region falls back to "ZZ". GetCountryCode below does the same.
		if(NMSession.GetInstance().GetRegion() == null || NMSession.GetInstance().GetRegion() == string.Empty) {
			NMLog.Log("NMSession::GetRegion is null");
			return "ZZ";
		} else {
			return NMSession.GetInstance().GetRegion();
		}
	}

	/// <summary>
	/// 플레이어 국가코드 가져오기 (ISO3166에 명시된 형식의 2개 알파벳으로 구성된 국가 코드)
	/// </summary>
	/// <returns>country code</returns>
	public String GetCountryCode() {
		if(NMSession.GetInstance().GetCountryCode() == null || NMSession.GetInstance().GetCountryCode() == string.Empty) {
			NMLog.Log("NMSession::GetRegion is null");
			return "ZZ";
		} else {
			return NMSession.GetInstance().GetCountryCode();
		}
	}

	/// <summary>
	/// Get current UTC offset.  return case sample - "+w:xx:yy"
	/// </summary>
	/// <returns>current time zone</returns>
	public String GetCurrentTimeZone() {
		// TimeSpan.ToString has no plus sign: +9 h gives "09:00:00" and −5 h gives "-05:00:00".
		TimeZone zone = TimeZone.CurrentTimeZone;
		return zone.GetUtcOffset(DateTime.Now).ToString();
	}

	#endregion

	#region Channel Connect

	public void ConnectToFacebook(Action InComplate = null) {
		if(NMSession.GetInstance() == null) 		
			return;

		// The indicator runs for 999 s and is stopped when the connect result reaches
		// ConnectToChannel. indicatorCID holds one indicator, so only the most recent one is
		// stopped there.
		indicatorCID = IndicatorManager.StartIndicatorLifeTime(999.0f, "31156", false, true);
		ConnectFacebookComplate = InComplate;
		NMSession.GetInstance().ConnectToChannel(NMChannel.Facebook, Instance.OnConnectedToFacebook);
	}

	public void ConnectToRenlaren() {
		indicatorCID = IndicatorManager.StartIndicatorLifeTime(999.0f, "31156", false, true);
		NMSession.GetInstance().ConnectToChannel(NMChannel.Renlaren, Instance.OnConnectedToRenlaren);
	}

	public void ConnectToGooglePlus() {
		indicatorCID = IndicatorManager.StartIndicatorLifeTime(999.0f, "31156", false, true);
		NMSession.GetInstance().ConnectToChannel(NMChannel.GooglePlus, Instance.OnConnectedToGooglePlus);
	}

	public void ConnectToEveryFenreto() {
		indicatorCID = IndicatorManager.StartIndicatorLifeTime(999.0f, "31156", false, true);
		NMSession.GetInstance().ConnectToChannel(NMChannel.EveryFenreto, Instance.OnConnectedToEveryFenreto);
	}

	public void ConnectToAppleGameCenter() {
		indicatorCID = IndicatorManager.StartIndicatorLifeTime(999.0f, "31156", false, true);
		// The lobby flag is set and the cancel flag cleared before connecting, because the decline
		// buttons in ConnectToChannel set IsAppleGameCenterCanceled again.
		Instance.IsLobbyGameconnect = true;
		Instance.IsAppleGameCenterCanceled = false;
        NMSession.GetInstance().ConnectToChannel(NMChannel.AppleGameCenter, Instance.OnConnectedToAppleGameCenter);
    }

	/// <summary>
	/// channel connect operation
	/// </summary>
	/// <param name="result">					result</param>
	/// <param name="channelConnectOptionList">	data for Login from server</param>
	public void OnConnectedToFacebook(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		// Results are handled in a coroutine so that conflict popups can wait for a button press
		// by polling.
		StartCoroutine(ConnectToChannel(NMChannel.Facebook, result, channelConnectOptionList));
	}

	public void OnConnectedToRenlaren(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(ConnectToChannel(NMChannel.Renlaren, result, channelConnectOptionList));
	}

	public void OnConnectedToGooglePlus(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(ConnectToChannel(NMChannel.GooglePlus, result, channelConnectOptionList));
	}

	public void OnConnectedToEveryFenreto(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(ConnectToChannel(NMChannel.EveryFenreto, result, channelConnectOptionList));
	}

	public void OnConnectedToAppleGameCenter(NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(ConnectToChannel(NMChannel.AppleGameCenter, result, channelConnectOptionList));
	}

	NMChannelConnectOption FindNMChannelOption(NMChannel channel, NMChannelConnectOptionType type, List<NMChannelConnectOption> channelConnectOptionList) {
		// Returns the first option matching both channel and type, or null. The list must not be
		// null, because List.Find is called on it directly.
		NMChannelConnectOption findOption = channelConnectOptionList.Find(delegate(NMChannelConnectOption option) {
			return option.Channel == channel && option.Type == type;
		});

		if (findOption != null) {
			return findOption;
		}

		return null;
	}

	/// <summary>
	///  turn on channel connect flow
	/// </summary>
	IEnumerator ConnectToChannel(NMChannel channelType, NMResult result, List<NMChannelConnectOption> channelConnectOptionList) {
		// Stopped before the result is checked, so the indicator ends on success and on every
		// failure code.
		indicatorCID.Stop();
		if (result.IsSuccess()) {
			// suceed to connect channel
			if(OptionManager.Instance != null) {
				OptionManager.Instance.callbackConnect();
			}

			if(UIManager.Instance.SocialLoginPopup.IsShow()) {
				UIManager.Instance.callbackSocialPopup();
			}

			if(DummyDataManager.Instance != null) {
				DummyDataManager.Instance.connectSocialAccount();
			}

            // Linked channels are counted without Renlaren. A server session starts only when exactly
            // one channel is linked and the current PID is not the stored guest PID. A guest
            // linking a first channel keeps its PID, so no new session starts, and linking a
            // second channel never starts one.
            int connectedCount = 0;
            if(!string.IsNullOrEmpty(GetChannelIDFacebook()))
                connectedCount++;

            if(!string.IsNullOrEmpty(GetChannelIDAppleGameCenter()))
                connectedCount++;

            if(!string.IsNullOrEmpty(GetChannelIDGooglePlus()))
                connectedCount++;

            if(!string.IsNullOrEmpty(GetChannelIDEveryFenreto()))
                connectedCount++;

            string guestPID = PlayerPrefs.GetString(GlobalString.GuestPID, string.Empty);
            if(string.IsNullOrEmpty(guestPID) || !guestPID.Equals(GetPID())) {
                if(connectedCount == 1) {
                    if(!string.IsNullOrEmpty(guestPID)) {
                        // The guest PID is cleared so that IsLoggedIn no longer matches on it for
                        // this player.
                        PlayerPrefs.SetString(GlobalString.GuestPID, string.Empty);
                    }

                    ConnectGameServer();
                }
            }

			if(ConnectFacebookComplate != null)
				ConnectFacebookComplate();
		}
		else {
			bool bIsAuto = false;
			switch (result.Code) {          
			case 327683 :

				// Renlaren, Facebook and Google Plus set bIsAuto. Apple Game Center does not. Any
				// other channel leaves the switch without a popup.
				NMChannelConnectOption find1 = FindNMChannelOption(channelType, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
				NMChannelConnectOption find2 = FindNMChannelOption(channelType, NMChannelConnectOptionType.CreateChannelConnection, channelConnectOptionList);

				string message = "";
				if(channelType == NMChannel.Facebook) {
					message = LoginStringTable.IDTable.MSG_ALREADY_CONNECTED_FAC;
					bIsAuto = true;
				} else if(channelType == NMChannel.Renlaren) {
					message = LoginStringTable.IDTable.MSG_ALREADY_CONNECTED_NAV;
					bIsAuto = true;
				} else if(channelType == NMChannel.GooglePlus) {
					message = LoginStringTable.IDTable.MSG_ALREADY_CONNECTED_GOO;
					bIsAuto = true;
				} else if(channelType == NMChannel.AppleGameCenter) {
					message = LoginStringTable.IDTable.MSG_ALREADY_CONNECTED_GAM;
					bIsAuto = false;
				} else {
					break;
				}

				// When a Cancel option exists, confirming prefers CreateChannelConnection, whose
				// handler also resets the game. Otherwise confirming sends the Cancel option and
				// starts the server session on success.
				if(find1 != null) {
					bool isPass = false;

					MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(message), true, LoginStringTable.Get(10), LoginStringTable.Get(9)
						, () => {
							isPass = true;
							if(find2 != null) {
								NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnLoadChannelConnect);
							} else {
								NMSession.GetInstance().SelectChannelConnectOption(find1, Instance.OnSelectChannelConnectOption);
							}
						}
					, () => {
						isPass = true;
						// Declining for Apple Game Center only records the flag and sends no
						// option to the session.
						if(channelType == NMChannel.AppleGameCenter) {
							IxvaVelDraveLioHandler.Instance.IsAppleGameCenterCanceled = true;
						} else {
							NMSession.GetInstance().SelectChannelConnectOption(find1, Instance.OnCencel);
						}
					}, MessageBox.PopupDepth.RefPrefab);

					while(!isPass) {
						yield return new WaitForSeconds(0.5f);
					}
				}else {
					bool isPass = false;
					// Without a Cancel option, a popup appears only while the Login UI is showing
					// or for Apple Game Center. The Login check runs again at click time and
					// decides between a plain cancel and a load that resets the game.
					if(find2 != null) {
						//현재 Login 팝업이 켜져 있지 않으면 LoadChannelConnection 을 실행하고 실행 시킨다.
						if(UIManager.Instance.Login.IsShow()) {
							MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(message), true, LoginStringTable.Get(10), LoginStringTable.Get(9)
								, () => {
									isPass = true;
									if(UIManager.Instance.Login.IsShow()) {
										NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnCencel);
									} else {
										NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnLoadChannelConnect);
									}
								}
							, () => {
								isPass = true;
								if(channelType == NMChannel.AppleGameCenter) {
									IxvaVelDraveLioHandler.Instance.IsAppleGameCenterCanceled = true;
								} else {
									NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnCencel);
								}
							}, MessageBox.PopupDepth.RefPrefab);
						}
						else if(!bIsAuto) {
							MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(message), true, LoginStringTable.Get(10), LoginStringTable.Get(9)
								, () => {
									isPass = true;
									if(UIManager.Instance.Login.IsShow()) {
										NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnCencel);
									} else {
										NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnLoadChannelConnect);
									}
								}
							, () => {
								isPass = true;
								if(channelType == NMChannel.AppleGameCenter) {
									IxvaVelDraveLioHandler.Instance.IsAppleGameCenterCanceled = true;
								} else {
									NMSession.GetInstance().SelectChannelConnectOption(find2, Instance.OnCencel);
								}
							}, MessageBox.PopupDepth.RefPrefab);
						}
						else {
							isPass = true;
						}


						while(!isPass) {
							yield return new WaitForSeconds(0.5f);
						}					
					}
				}
				
				break;

			case 327682 :
				{
				bool isClick = false;

				// This branch expects a LoadChannelConnection option in the list, because
				// findOption.PlayerID is read without a null check. The popup receives both the
				// current PID and the offered PID.
				if(DummyDataManager.Instance != null && DummyDataManager.Instance.DefalutUserInfo.LoginStep == GlobalString.LoginStepDone) {
					//Login 상황에 있으면 Select Character Popup 띄우기
					NMChannelConnectOption findOption = FindNMChannelOption(channelType, NMChannelConnectOptionType.LoadChannelConnection, channelConnectOptionList);
					GameObject socialCharacterSelectPopup = SocialCharacterSelectPopup.Instance.GetCharacterSelectPopup();
					if(socialCharacterSelectPopup != null) {
						SocialCharacterSelectPopup.Instance.CreateCharacterSelectPopup();
						socialCharacterSelectPopup.SetActive(true);

						SocialCharacterSelectPopup.Instance.InitUsereInfo(GetPID(), findOption.PlayerID, findOption.Channel, channelType, channelConnectOptionList);
					}
					isClick = true;

					while(!isClick) {
						yield return new WaitForSeconds(0.5f);
					}
				}
				else {					
					//Login 상황에 있지 않으면 한번 때리고 Login 팝업을 사라지게 한 후, Game을 클릭해서 자동 Login해야 한다.
					if(GameLoginProcessor.inst.globalLoginBtn != null) {
						// The login button stays hidden while the popup is open. Declining shows
						// it again.
						GameLoginProcessor.inst.globalLoginBtn.SetActive(false);
					}
					NMChannelConnectOption findOption = FindNMChannelOption(channelType, NMChannelConnectOptionType.LoadChannelConnection, channelConnectOptionList);
						
					MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(LoginStringTable.IDTable.CHARACTER_HERE) + StringTable.Get(1903)
						+ LoginStringTable.Get(LoginStringTable.IDTable.GAME_LOGIN_AGAIN)
					, true, LoginStringTable.Get(1802), LoginStringTable.Get(9)
					, () => {
						isClick = true;
						NMSession.GetInstance().SelectChannelConnectOption(findOption, Instance.OnSelectChannelConnectOption);
					}, 
					() => {
						isClick = true;
						NMChannelConnectOption findOption2 = FindNMChannelOption(channelType, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
						if(findOption2 != null) {
							NMSession.GetInstance().SelectChannelConnectOption(findOption2, Instance.OnCencel);
						}
						
						if(GameLoginProcessor.inst.globalLoginBtn != null) {
							GameLoginProcessor.inst.globalLoginBtn.SetActive(true);
						}
					}, MessageBox.PopupDepth.RefPrefab);

					while(!isClick) {
						yield return new WaitForSeconds(0.5f);
					}
				}
				}
				break;

			case 131073 :
				// Shows a popup only for Apple Game Center and only outside the Login UI.
				if(channelType == NMChannel.AppleGameCenter && UIManager.Instance.Login.IsShow() != true) {
					bool isYesClick = false;
					MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(LoginStringTable.IDTable.GAMECENTER_ALREADY_CONNECT), true, LoginStringTable.Get(9)
					, () => {
						isYesClick = true;
					}, MessageBox.PopupDepth.RefPrefab);

					while(!isYesClick) {
						yield return new WaitForSeconds(0.5f);
					}
				}

				break;

			case 65538 :
				{
				if(GameLoginProcessor.inst.globalLoginBtn != null) {
					GameLoginProcessor.inst.globalLoginBtn.SetActive(true);
				}

				// isAppleGameCenterServer is cleared only when the popup is acknowledged. The
				// login button is shown again in either case.
				if(IxvaVelDraveLioHandler.Instance.isAppleGameCenterServer) {
					bool isClick = false;
					MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(LoginStringTable.IDTable.GAMECENTER_ALREADY_CONNECT), true, LoginStringTable.Get(9)
						, () => {
						isClick = true;
						IxvaVelDraveLioHandler.Instance.isAppleGameCenterServer = false;
						}, MessageBox.PopupDepth.RefPrefab);

					while(!isClick) {
						yield return new WaitForSeconds(0.5f);
					}
				}
				}
				break;
			// This code gets no popup and no change to the login button.
			case 65539 :
				break;
			default:
				// The error popup appears only outside the Login UI. The login button is always
				// shown again afterwards.
				if(!UIManager.Instance.Login.IsShow()) {
					bool isClick = false;
					MessageBox mb = MessageBox.Show(string.Empty, LoginStringTable.Get(LoginStringTable.IDTable.LOGIN_PASS_ERROR), true, LoginStringTable.Get(9)
						, () => {
						isClick = true;
						}, MessageBox.PopupDepth.RefPrefab);

					while(!isClick) {
						yield return new WaitForSeconds(0.5f);
					}
				}
				if(GameLoginProcessor.inst.globalLoginBtn != null) {
					GameLoginProcessor.inst.globalLoginBtn.SetActive(true);
				}
				break;
			}
		}
		
	}

	/// <summary>
	/// 게임 처리의 경우 resultType으로 처리해서는 안되며, resultCode 별로 처리하도록 합니다.
	/// SelectChannelConnectOption(NMChannelConnectOption channelConnectOption) 실행 중 Callback_SelectChannelConnectOptionDelegate 을 통해 결과가 전달됩니다.
	/// </summary>
	/// <param name="result">result</param>
	private void OnSelectChannelNew(NMResult result) {
		if (result.IsSuccess()) {
		}
	}

	/// <summary>
	///  turn on Select channel option flow
	/// </summary>
	/// <param name="result">result</param>
	private void OnSelectChannelConnectOption(NMResult result) {
		if (result.IsSuccess()) {
			ConnectGameServer();
		}
	}

	/// <summary>
	/// turn on load channel option flow
	/// </summary>
	/// <param name="result">result</param>
	private void OnLoadChannelConnect(NMResult result) {
		if (result.IsSuccess()) {
			// The server session request is sent before the game reset, so it uses the PID and
			// data of the newly loaded account. The 2 s indicator covers the reset.
			ConnectGameServer();

			IIndicator indicator = IndicatorManager.StartIndicatorLifeTime(2.0f, string.Empty, false, true);

			GameClient.TcpChatGameServer.ChattingExit();
			GameClient.Instance.GameReset();
			signedIn = false;
		}
	}

	private void OnCencel(NMResult result) {
	}
	
	/// <summary>
	/// 연결 성공 후 동작 설정
	/// </summary>
	private void ConnectGameServer() {
		bool isPass = false;
		// Once the login step is done, the existing data manager is reused and marked as
		// connected. Before that, a new manager is built from the PID, and the nickname sent to
		// the server comes from it.
		if(DummyDataManager.Instance != null) {
			if(DummyDataManager.Instance.DefalutUserInfo.LoginStep.Equals(GlobalString.LoginStepDone)) {
				isPass = true;
			}
		}

		string strPID = GetPID();
		string strRegion = GetRegion();
		string strCountryCode = GetCountryCode();
		string strCountryTimeZone = GetCurrentTimeZone();
		DummyDataManager dataMgr = null;	

		
		if(isPass) {
			dataMgr = DummyDataManager.Instance;			
			dataMgr.SetConnectOption(strPID);	//Connect를 진행했음을 알리기 때문에 삭제 하지 않음.	
		} else {
			dataMgr = new DummyDataManager(strPID);
		}

		// After an options disconnect, reconnecting with the same PID clears all flow flags and
		// sends no session request. A different PID goes on to start a session, and the flags stay
		// set.
		if(IsOptionDisconnect) {
			if(strPID == m_DisconnectPID) {
				IsOptionDisconnect = false;
				IsLobbyGameconnect = false;
				IsAppleGameCenterCanceled = false;
				isAppleGameCenterServer = false;
				m_DisconnectPID = string.Empty;
				return;
			}
		}

		HttpGameServer.RequestSessionStart(strPID, NMSession.GetInstance().GetGameToken(), dataMgr.DefalutUserInfo.nickName, strRegion, strCountryCode, strCountryTimeZone
			,
			(res)=>{
				if(res == null)
				{
					dataMgr = null;
					return;
				}
			}
		);
	}

	#endregion


	#region Setting Channel ID

	public string GetChannelIDFacebook() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetChannelID(NMChannel.Facebook);
	}
	
	public string GetChannelIDRenlaren() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetChannelID(NMChannel.Renlaren);
	}

	public string GetChannelIDGooglePlus() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetChannelID(NMChannel.GooglePlus);
	}

	public string GetChannelIDEveryFenreto() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetChannelID(NMChannel.EveryFenreto);
	}

	public string GetChannelIDAppleGameCenter() {
		if (NMSession.GetInstance() == null) {
			return string.Empty;
		}

		return NMSession.GetInstance().GetChannelID(NMChannel.AppleGameCenter);
	}

	#endregion

	#region Support/Notice/Promotion

	/// <summary>
	/// Handle disconnect result from NMSession
	/// </summary>
	/// <param name="result">result</param>
	public void OnDisconnectToFACEBOOK(NMResult result) {
		if (result.IsSuccess()) {
		}
	}
	/// <summary>
	/// Show notice view
	/// </summary>
	public void OnShowNoticeView(NMUiViewState viewState) {
		// Matches on the enum member name as a string, so renaming members of NMUiViewState
		// changes which case runs.
		switch (viewState.ToString()) {
		case "OPENED":
			return;
		case "FAILED":
			break;
		case "CLOSED":
			break;
		case "REWARDED":
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Show customer support view
	/// </summary>
	public void OnShowCustomerSupportView(NMUiViewState viewState) {
		switch (viewState.ToString()) {
		case "OPENED":
			return;
		case "FAILED":
			break;
		case "CLOSED":
			break;
		case "REWARDED":
			break;
		default:
			break;
		}
	}

	#region [ETC]
	/// <summary>
	/// Show Promotion view
	/// </summary>
	public void OnShowPromotionView(NMUiViewState viewState) {
		switch (viewState.ToString()) {
		case "OPENED":
			return;
		case "FAILED":
			break;
		case "CLOSED":
			break;
		case "REWARDED":
			break;
		default:
			break;
		}
	}
	#endregion

	#endregion

#region [Android Calls]
	/// <summary>
	/// Android Log Result
	/// </summary>
	/// <param name="newAndroidLog">Android message</param>
	private void AndroidLog(string newAndroidLog)
	{
		androidLog = newAndroidLog;
		m_bIsLogin = true;
	}

	/// <summary>
	/// Android result return
	/// </summary>
	/// <param name="strResult">Android result message</param>
	private void AndroidResult(string strResult)
	{
		m_strResult = strResult;
	
		switch (m_strResult)
		{
		case "INIT_SUCCESS":		//첫 로그인 실행
		{
			// Four button flags. FILTERAGE and SUSPENDED leave index 0 unchanged, and RETRY or an
			// unknown result changes none. Nothing in this class sets a flag back to false.
			m_bButtonShows[0] = m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "NOT_LOGIN":			//로그인 실패
		{
			m_bButtonShows[0] = m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "NOT_EXIST_ACCOUNT":	//카카오 계정이 존재하지 않음
		{
			m_bButtonShows[0] = m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "FILTERAGE":			//연령제한 종료
		{
			m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "SUSPENDED":			//카카오 일시중지
		{
			m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "INTERNAL_ERROR":		//내부 에러
		{
			m_bButtonShows[0] = m_bButtonShows[1] = m_bButtonShows[2] = m_bButtonShows[3] = true;
			break;
		}
		case "RETRY":				//서버 재요청
		{
			break;
		}
		}
	}

	/// <summary>
	/// Fenreto login success
	/// </summary>
	/// <param name="strUserKey">user key</param>
	private void stFenretoLoginSuccessed(String strUserKey)
	{
		m_strDraveLioUserKey = strUserKey;
		
		m_strResult = "LoginSuccessed";
		androidLog = "LoginSuccessed";

		// m_csLogin is set only by FirstLogin, so a success callback that arrives before
		// FirstLogin throws.
		m_csLogin.KakaoLoginCallbackFunc(true, strUserKey, "KakaoLoginSuccessed");
	}
	
	/// <summary>
	/// Login with DraveLio. Call Android code and get result. Above "stFenretoLoginSuccessed" function can be result.
	/// </summary>
	/// <param name="csLogin"></param>
	public void FirstLogin(GameLoginProcessor csLogin)
	{
		m_csLogin = csLogin;
		activity.Call("onFirstLogin",new object[2] {"130","130"});
	}

	/// <summary>
	/// Login with DraveLio and check bottom after check. Call Android code.
	/// </summary>
	public void ButtonLogin()
	{
		activity.Call("addButtonLoginBottom",new object[2] {"130","130"});
	}

#endregion

#region [Kakao]
	/// <summary>
	/// Get Kakao Local User information
	/// </summary>
	public void GetKakaoLocalUser()
	{	
		activity.Call("getKakaoLocalUser", new object[2] {"130","130"});
	}

	/// <summary>
	/// Set local user key
	/// </summary>
	private void SetLocalUserUserKey(string strKey)
	{
		m_sLocalUser.UserKey = strKey;
	}

	/// <summary>
	/// Set local user nickname
	/// </summary>
	private void SetLocalUserNick(string nick)
	{
		m_sLocalUser.nickname = nick;
	}

	/// <summary>
	/// Set local user profile image url
	/// </summary>
	private void SetLocalUserProfileImageUrl(string url)
	{
		m_sLocalUser.profileImageURL = url;
	}

	/// <summary>
	/// Set local user thumbnail url
	/// </summary>
	private void SetLocalUserThumnail(string url)
	{
		m_sLocalUser.ThumnailImageURL = url;
	}

	/// <summary>
	/// Set local user about me
	/// </summary>
	private void SetLocalUserAboutMe(string me)
	{
		m_sLocalUser.AboutMe = me;
	}

	/// <summary>
	/// Set local user pin id
	/// </summary>
	private void SetLocalUserPinId(string id)
	{
		m_sLocalUser.PinId = id;
	}

	/// <summary>
	/// Set local user hashed user key
	/// </summary>
	private void SetLocalUserHashedUserKey(string key)
	{
		m_sLocalUser.hashedUserKey = key;
	}

	/// <summary>
	/// Set local user message blocked
	/// </summary>
	private void SetLocalUSerMessageBlocked(string block)
	{
		m_sLocalUser.messageBlocked = block;
	}

	/// <summary>
	/// Set local user message user key
	/// </summary>
	private void SetLocalUserMessageUserKey(string key)
	{
		m_sLocalUser.messageUserKey = key;
	}

	/// <summary>
	/// Local user info received
	/// </summary>
	private void SetLocalUserSuccessed(string strSuccess)
	{
		m_strResult = "SetLocalUserSuccessed";
	}

	/// <summary>
	/// Local user info failed
	/// </summary>
	private void SetLocalUserFailed(string fail)
	{
		m_strResult = "SetLocalUserFailed";
	}

	/// <summary>
	/// Get Friend List from Kakao
	/// </summary>
	public void GetKakaoFriendList()
	{
		activity.Call("getKakaoFriendList", new object[2] {"130","130"});
	}

	/// <summary>
	/// Start a new friend with user key
	/// </summary>
	private void SetFriendUserKey(string key)
	{
		// Each new key starts a fresh friend record. The other SetFriend* setters write into the
		// current record and SetFriendType files it, so the order is key, then fields, then type.
		// Setters called after filing and before a new key change the friend already in the list.
		m_sTempFriend = new Kakao_FrendInfo();
		m_sTempFriend.UserKey = key;
	}

	/// <summary>
	/// Set friend nickname
	/// </summary>
	private void SetFriendNick(string nick)
	{
		m_sTempFriend.nickname = nick;
	}

	/// <summary>
	/// Set friend profile image url
	/// </summary>
	private void SetFriendProfileURL(string url)
	{
		m_sTempFriend.profileImageURL = url;
	}

	/// <summary>
	/// Set friend thumbnail url
	/// </summary>
	private void SetFriendThumnail(string url)
	{
		m_sTempFriend.ThumnailImageURL = url;
	}

	/// <summary>
	/// Set friend about me
	/// </summary>
	private void SetFriendAboutMe(string me)
	{
		m_sTempFriend.AboutMe = me;
	}

	/// <summary>
	/// Set friend hashed user key
	/// </summary>
	private void SetFriendHasedUserKey(string key)
	{
		m_sTempFriend.hashedUserKey = key;
	}

	/// <summary>
	/// Set friend message blocked
	/// </summary>
	private void SetFriendMessageBlocked(string block)
	{
		m_sTempFriend.messageBlocked = block;
	}

	/// <summary>
	/// Set friend supported device
	/// </summary>
	private void SetFriendSupportedDevice(string device)
	{
		m_sTempFriend.supportedDevice = device;
	}

	/// <summary>
	/// Set friend message user key
	/// </summary>
	private void SetFriendMessageUserKey(string key)
	{
		m_sTempFriend.messageUserKey = key;
	}

	/// <summary>
	/// Add friend to played or unplayed list
	/// </summary>
	private void SetFriendType(string played)
	{
		// A value above 0 files the friend as played, and 0 or less as unplayed. A non-numeric
		// value throws FormatException and the friend is not filed. The lists are never cleared
		// here, so a repeated fetch appends to them.
		if(int.Parse(played) > 0)
		{
			int a = m_arrPlayedFriends.Add(m_sTempFriend);
		}
		else
		{
			int b = m_arrUnplayedFriends.Add(m_sTempFriend);
		}
	}
	
	#region KakaoBanner
	/// <summary>
	/// Kakao banner result
	/// </summary>
	/// <param name="strMsg">Android message</param>
	public void BannerResult(string strMsg)
	{
		switch (strMsg)
		{
			case "INIT_SUCCESS":
			{
				IxvaVelTraceModule.Instance.AddTraceLine("カカオ 배너 첫 로딩 성공");
				break;
			}
			case "AD_BIND_SUCCESS":
			{
				IxvaVelTraceModule.Instance.AddTraceLine("カカオ 메세지 배너 노출 성공");
				m_bBannerShowed = true;
				break;
			}
			case "AD_BIND_FAIL":
			{
				IxvaVelTraceModule.Instance.AddTraceLine("カカオ 메세지 배너 노출 실패");
				m_bBannerShowed = false;
				break;
			}
			default:
			{
				IxvaVelTraceModule.Instance.AddTraceLine("カカオ 메세지 배너 노출 해제 " + strMsg);
				break;
			}
		}
	}

	/// <summary>
	/// 카카오 배너 온 오프
	/// </summary>
	public void BannerShow(bool bShow)
	{
		if(bShow)
		{
			activity.Call("bannerTrue", new object[2] {"130","130"});
		}
		else
		{
			activity.Call("bannerFalse", new object[2] {"130","130"});
		}
	}
	#endregion KakaoBanner
	
	/// <summary>
	/// Request Kakao Unregister
	/// </summary>
	public void SendKakaoUnregister()
	{
		activity.Call("sendKakaoUnregister", new object[2] {"130","130"});
	}
	    
    /// <summary>
    /// 종료 콜
    /// </summary>
	public void AppExitCall(String strTemp)
    {
		Application.Quit();
	}

	/// <summary>
	/// Request Kakao logout
	/// </summary>
	public void SendKakaoLogout()
	{
		activity.Call("sendKakaoLogout", new object[2] {"130","130"});
	}
	
    /// <summary>
    /// 카카오 로그아웃 결과
    /// </summary>
	public void KakaoLogoutResult(string strResult)
	{
		// Only "INIT_SUCCESS" counts as a successful logout. Any other string reports failure.
		if(strResult == "INIT_SUCCESS")
		{
			OptionManager.Instance.LogoutCallback(true, "1", "1");
		}
		else
		{
			OptionManager.Instance.LogoutCallback(false, "2", "2");
		}
	}

	/// <summary>
	/// 메세지 보내기 성공 결과
	/// </summary>
	public void KakaoSendMsgSuccessed(string strSucc)
	{
		
	}

	/// <summary>
	/// 메세지 보내기 실패 결과
	/// </summary>
	public void KakaoSendMsgFail(string strFail)
	{
		
	}

	/// <summary>
	/// 페이스북 친구 초대
	/// </summary>
	public void SendFacebookInviteMessage(UIFacebookFriendInviteList csInvite, int nType, string strMessage = "", string strMessageUserKey = "", string excureURI = "")
	{
		m_csFacebookInvite = csInvite;
		// Only type 0 sends anything. Every type still stores the list reference.
		switch(nType)
		{
			case 0:
			{
				activity.Call("sendMessage", new object[2] {strMessage,strMessageUserKey});
				break;
			}
		}
	}

	/// <summary>
	/// 카카오톡 친구에게 메세지 보내기
	/// </summary>
	public void SendKakaoMessage(UIFacebookFriendList csInvite, int nType, string strMessage = "", string strMessageUserKey = "", string excureURI = "")
	{
		m_csFacebookFriend = csInvite;
		switch(nType)
		{
			// Only type 1 sends anything. It calls the same Java method as the invite path.
			case 1:
			{
				activity.Call("sendMessage", new object[2] {strMessage,strMessageUserKey});
				break;
			}
		}
	}

	/// <summary>
	/// 메세지 보내기 성공 결과
	/// </summary>
	public void KakaoMessageResult(string strResult)
	{
		
	}

	/// <summary>
	/// 인바이트 실패 값
	/// </summary>
	public void KakaoInviteFail(string strFail)
	{
		
	}

	/// <summary>
	/// 인바이트 성공 결과
	/// </summary>
	public void KakaoInviteSuccessed(string strSuccess)
	{
		
	}

	/// <summary>
	/// Set cert Value
	/// </summary>
	/// <param name="certValue">certValue</param>
	public void SendCertValue(string certValue)
	{
		GameClient.Instance.CertValue = certValue;		
	}
	#endregion
	
	public void ShowDraveLioExitPopup()
	{
		IxvaVelFenretoPopupHandler.Instance.ShowExit(null);
	}
	
	/// <summary>
	/// Run when exit success
	/// </summary>
	public IEnumerator RavenRestartProc()
	{		
		// Asset bundles are unloaded before the game reset and before the login scene loads.
		yield return StartCoroutine(AssetBundleManager.Instance.UnloadAllAssetBundles());		
		GameClient.Instance.GameResetNotSceneLoad();
        // Find matches by name, so this hits the object the getter creates under that name. If
        // this handler is on that object, the destroy happens at frame end: the lines below still
        // run, but the coroutine does not resume after its last yield.
        Destroy(GameObject.Find("IxvaVelDraveLio")); 
		Application.LoadLevel("00_LoginScene");

		InGameData.Initialize();

		IxvaVelTraceModule.Instance.AddTraceLine("해커 혐의 종료..");

		yield return 0;
	}

	/// <summary>
	/// Run when exit success
	/// </summary>
	public void RavenRestartAction()
	{
		StartCoroutine(RavenRestartProc());
	}

	public void ShowEclipseLogcat(string msg)
	{

	}	

	#region Character Select

	public void OnCharacterSelect(NMChannel channelType, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(LoadChannelConnect(channelType, channelConnectOptionList));
	}

	public void CancelCharacterSelect(NMChannel channelType, List<NMChannelConnectOption> channelConnectOptionList) {
		StartCoroutine(LoadChannelConnectionCancel(channelType, channelConnectOptionList));
	}

	public IEnumerator LoadChannelConnect(NMChannel channelType, List<NMChannelConnectOption> channelConnectOptionList) {		
		bool isPass = false;

		// The choice is handled by OnLoadChannelConnect, which starts the server session and
		// resets the game.
		NMChannelConnectOption findOption = FindNMChannelOption(channelType, NMChannelConnectOptionType.LoadChannelConnection, channelConnectOptionList);
		if(findOption != null) {
			isPass = true;			
			NMSession.GetInstance().SelectChannelConnectOption(findOption, Instance.OnLoadChannelConnect);				
		}

		while(!isPass) {
			yield return new WaitForSeconds(0.5f);
		}
	}

	public IEnumerator LoadChannelConnectionCancel(NMChannel channelType, List<NMChannelConnectOption> channelConnectOptionList) {
		bool isPass = false;

		// The Cancel option is sent with an empty handler, so the session result is not acted on.
		NMChannelConnectOption findOption = FindNMChannelOption(channelType, NMChannelConnectOptionType.Cancel, channelConnectOptionList);
		if(findOption != null) {
			isPass = true;
			NMSession.GetInstance().SelectChannelConnectOption(findOption, Instance.OnCencel);
		}

		while(!isPass) {
			yield return new WaitForSeconds(0.5f);
		}
	}

	#endregion

	void OnGUI() {

	} 
}
