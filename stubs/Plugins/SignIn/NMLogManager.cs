// Stand-in for the platform sign-in SDK (usage logs and constants): see README.md.
using System.Collections.Generic;

/// <summary>Usage logs: accepted and written to the SDK log only, nothing is sent.</summary>
public class NMLogManager
{
	public const string PARAM_KEY_GAME_CODE = "game_code";
	public const string PARAM_KEY_PLATFORM = "platform";
	public const string PARAM_KEY_ACCOUNT_ID = "account_id";
	public const string PARAM_KEY_LOG_STATUS = "status";
	public const string PARAM_KEY_INVITE_COUNT = "invite_count";
	public const string PARAM_KEY_REQUEST_COUNT = "request_count";
	public const string PARAM_KEY_TOTAL_TRANSFER = "total_transfer";
	public const string PARAM_VALUE_LOG_STATUS_SUCCESS = "success";
	public const int SCREEN_ID_SIGNIN = 2;
	public const int SCREEN_ID_REQUEST_FRIENDS = 1;
	public const int SCREEN_ID_INVITE_FRIENDS = 6;
	public const int SCREEN_ID_REQUEST_MYPROFILE = 7;
	public const int SCREEN_ID_REQUEST_INVITERS = 8;
	public const int SCREEN_ID_DELETE_INVITERS = 9;
	public const int SCREEN_ID_POST_STATUS_UPDATE = 10;

	static NMLogManager instance;

	public static NMLogManager Instance
	{
		get
		{
			if (instance == null)
				instance = new NMLogManager();
			return instance;
		}
	}

	public void SendPlatformLog(int trackingType, int serviceType, Dictionary<string, object> parameters)
	{
		NMLog.Log("PlatformLog " + trackingType + "/" + serviceType + " (" + (parameters == null ? 0 : parameters.Count) + " values)");
	}
}

public static class NMLogDefine
{
	public const int PLATFORM_LOG_TRAKING_TYPE_PLATFORM = 1;
	public const int PLATFORM_LOG_SERVICE_TYPE_SDK_PLATFORM = 1;
	public const string PLATFORM_LOG_LOGTYPE_KEY = "logtype";
	public const string PLATFORM_LOG_GAMECODE_KEY = "gamecode";
	public const string PLATFORM_LOG_EXTRAINFO_KEY = "extrainfo";
	public const string PLATFORM_LOG_LOGTYPE_SIGNIN = "signin";
}

public enum LOG_PLATFORM_LOCATION_INFO
{
	SDK_INIT = 1,
	LOGIN_AUTH,
	FRIEND_INVITATION
}

public enum LOG_SDK_LOCATION_INFO
{
	INIT_RESULT = 1
}

public enum LOG_LOGIN_INFO
{
	SDK_LOGIN = 1
}

public enum LOG_FRIEND_INVITATION_INFO
{
	IN_BUTTON = 1,
	FRIEND_COUNT,
	INVITE_FRIEND_COUNT,
	PROMOTER_COUNT,
	INVITER_REMOVE
}

public enum LOG_POST_INFO
{
	WALL = 1
}

public enum LOG_USER_INFO
{
	INDEX = 1,
	CHOICE
}

/// <summary>Result keys and codes of the web (script) side of the SDK.</summary>
public static class NMConstants
{
	public const string API_SIGNIN = "signIn";
	public const string API_REQUEST_MYPROFILE = "requestMyProfile";
	public const string API_REQUEST_FRIENDS = "requestFriends";
	public const string API_REQUEST_INVITE_FRIENDS = "inviteFriends";
	public const string API_REQUEST_INVITERS = "requestInviters";
	public const string API_DELETE_INVITERS = "deleteInviters";
	public const string API_POST_STATUS_UPDATE = "postStatusUpdate";
	public const string RESULT_KEY_ERROR_CODE = "errorCode";
	public const string SUCCESS = "0";
	public const int STATUS_SUCCESS = 0;
	public const int ERROR_EXTERNAL_PLATFORM = (int)NMResult.RESULT_CODE.DISPLAY_MSG;
	public const int ERROR_USER_CANCEL = (int)NMResult.RESULT_CODE.USER_CANCELED;
	public const int ERROR_INVALID_PARAM = (int)NMResult.RESULT_CODE.LOCAL_OTHER_PROCESSING;
	public const string RESULT_STRING_SUCCESS = "Success";
	public const string RESULT_STRING_USER_CANCEL = "User cancelled";
	public const string RESULT_STRING_INVALID_PARAM = "Invalid parameter";
}

public static class NMCoreConstant
{
	public const string KEY_CONCAT = ",";
}

public static class NMEditorConstants
{
	public const string KEY_LANGUAGE = "NMLanguage";
	public const string NMLANGUAGE_KOREAN = "ko";
	public const string NMLANGUAGE_JAPANESE = "ja";
	public const string NMLANGUAGE_ENGLISH = "en";
	public const string NMLANGUAGE_THAI = "th";
	public const string NMLANGUAGE_SIMPLIFIED_CHINESE = "zh-Hans";
	public const string NMLANGUAGE_TRADITIONAL_CHINESE = "zh-Hant";
	public const string NMLANGUAGE_TURKISH = "tr";
	public const string NMLANGUAGE_ARABIC = "ar";
}
