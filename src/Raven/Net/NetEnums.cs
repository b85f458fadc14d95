/*
 * Declares result and type codes for battle, chat and message traffic; the ErrorCode namespace
 * holds logon and channel-move outcomes.
 */
namespace Raven.Net
{
	public enum BattleJoinResult
	{
	    BattleJoinResult_Ok  = 0,
	    BattleJoinResult_Invalid,
	    BattleJoinResult_NotExists,
	    BattleJoinResult_Unexcepted,
	}

	public enum BattleLogonResult
	{
	    BattleLogonResult_Ok  = 0,
	    BattleLogonResult_NotExists,
	    BattleLogonResult_Exists,
	    BattleLogonResult_Unexcept,
	}

	public enum BattleModeTypes
	{
	    BattleMode_None  = 0,
	    BattleMode_1vs1,
	    BattleMode_3vs3,
	    BattleMode_Friendly,
	    BattleMode_Max,
	}

	/// <summary>
	/// Internal, like RALRANORMessageTypes, so only this assembly can use it.
	/// </summary>
	internal enum ClientTypes
	{
	    ClientTypes_None  = 0,
	    ClientTypes_User,
	    ClientTypes_Server,
	    ClientTypes_Max,
	}

	public enum MessageTypes
	{
	    MessageType_None  = 0,
	    MessageType_Notice,
	    MessageType_Chat,
	    MessageType_Item,
	    MessageType_Guild,
	    MessageType_Block,
	    MessageType_OverlapLogon,
	    MessageType_Max,
	}

	public enum PACKET_POSITION
	{
	    CLIENT_SERVER  = 0,
	    SERVER_SERVER,
	    SERVER_CLIENT,
	}

	internal enum RALRANORMessageTypes
	{
	    /// <summary>
	    /// Starts at 100, so its values 100 to 103 never collide with MessageTypes, which runs 0 to
	    /// 7.
	    /// </summary>
	    RALRANORMsg_None  = 100,
	    RALRANORMsg_Item,
	    RALRANORMsg_Guild,
	    RALRANORMsg_Max,
	}
}

namespace Raven.Net.ErrorCode
{
	public enum ChatLogonFailedReason
	{
	    /// <summary>
	    /// No Ok or None member; the first reason is 0, so a default value reads as NotExists.
	    /// </summary>
	    ChatLogonFailed_NotExists  = 0,
	    ChatLogonFailed_AlreadyExists,
	    ChatLogonFailed_Full,
	    ChatLogonFailed_Unexcepted,
	}

	public enum ChatMoveChannelResult
	{
	    ChatMoveChannelResult_None  = 0,
	    ChatMoveChannelResult_Ok,
	    ChatMoveChannelResult_WrongNumber,
	    ChatMoveChannelResult_Full,
	    ChatMoveChannelResult_Like,
	    ChatMoveChannelResult_Unexcepted,
	}

	public enum ChatMoveChannelResult_Login
	{
	    /// <summary>
	    /// The extra AlreadyExists and NotExists members shift later values: Full is 3 in
	    /// ChatMoveChannelResult but 5 here, so casting a number between the two enums changes its
	    /// meaning.
	    /// </summary>
	    ChatMoveChannelResult_Login_None  = 0,
	    ChatMoveChannelResult_Login_Ok,
	    ChatMoveChannelResult_Login_AlreadyExists,
	    ChatMoveChannelResult_Login_NotExists,
	    ChatMoveChannelResult_Login_WrongNumber,
	    ChatMoveChannelResult_Login_Full,
	    ChatMoveChannelResult_Login_Like,
	    ChatMoveChannelResult_Login_Unexcepted,
	}

	public enum RalranorLogonResult
	{
	    RalranorLogonResult_None  = 0,
	    RalranorLogonResult_Ok,
	    RalranorLogonResult_ClientTypes,
	    RalranorLogonResult_Unexcepted,
	}
}
