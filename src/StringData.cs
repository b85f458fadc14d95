/// <summary>
/// Keys of StringTable texts. Each named key is its own name; a numbered text's key is its number.
/// </summary>
public static class StringData
{
	public const string STR_COMMON_TIME = "STR_COMMON_TIME";
	public const string STR_COMMON_TIME_HOUR = "STR_COMMON_TIME_HOUR";
	public const string STR_GAMECLIENT_CONFIG_DOWNLOAD_FAIL_RETRY_MSG = "STR_GAMECLIENT_CONFIG_DOWNLOAD_FAIL_RETRY_MSG";
	public const string STR_GUILD_MESSAGE_60 = "STR_GUILD_MESSAGE_60";
	public const string STR_GUILD_MESSAGE_61 = "STR_GUILD_MESSAGE_61";
	public const string STR_MAINTENANCE_DESC_MAIN = "STR_MAINTENANCE_DESC_MAIN";
	public const string STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_INFO_MSG = "STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_INFO_MSG";
	public const string STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG = "STR_MESSAGE_CONFIG_DOWNLOAD_FAIL_RETRY_MSG";

	/// <summary>
	/// The key of the text numbered index.
	/// </summary>
	public static string GetStringByIndex(int index)
	{
		return index.ToString();
	}
}
