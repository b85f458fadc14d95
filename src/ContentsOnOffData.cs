/// <summary>
/// Which contents the app config turns on (GameClient.SetContentsOnOff sets them from the
/// config's ContentsOnOff node). Everything is on until a config says otherwise.
/// </summary>
public class ContentsOnOffData
{
	/// <summary>
	/// Plain public fields with initializers: every new instance starts with all contents on, and a
	/// value set on one instance does not reach any other instance.
	/// </summary>
	public bool Contents_On_Off_Adventure = true;
	public bool Contents_On_Off_BossRaid = true;
	public bool Contents_On_Off_Coupon = true;
	public bool Contents_On_Off_DailyAdventure = true;
	public bool Contents_On_Off_ErrorCode = true;
	public bool Contents_On_Off_FacebookFriend = true;
	public bool Contents_On_Off_FriendShipSend = true;
	public bool Contents_On_Off_Guild = true;
	public bool Contents_On_Off_MonthFirstPackage = true;
	public bool Contents_On_Off_PeriodBMPackage = true;
	public bool Contents_On_Off_PvP = true;
	public bool Contents_On_Off_Quest = true;
	public bool Contents_On_Off_RandomPackage = true;
	public bool Contents_On_Off_Review = true;
	public bool Contents_On_Off_ShopCrystalTab = true;
	public bool Contents_On_Off_Smithy = true;
	public bool Contents_On_Off_SNSConnect = true;
	public bool Contents_On_Off_TicketEvent = true;
	/// <summary>
	/// Last of the feature flags; the fields after it switch text languages rather than game
	/// features.
	/// </summary>
	public bool Contents_On_Off_WarningMessageForGuestUser = true;

	// Text languages offered.
	public bool Contents_On_Off_Chinese = true;
	/// <summary>
	/// Chinese and Taiwanese are two separate flags, so either one can be offered without the
	/// other.
	/// </summary>
	public bool Contents_On_Off_English = true;
	public bool Contents_On_Off_French = true;
	public bool Contents_On_Off_German = true;
	public bool Contents_On_Off_Indonesian = true;
	public bool Contents_On_Off_Italian = true;
	public bool Contents_On_Off_Japanese = true;
	public bool Contents_On_Off_Korean = true;
	public bool Contents_On_Off_Portuguese = true;
	public bool Contents_On_Off_Russian = true;
	public bool Contents_On_Off_Spanish = true;
	public bool Contents_On_Off_Taiwanese = true;
	public bool Contents_On_Off_Thai = true;
	public bool Contents_On_Off_Turkish = true;
}
