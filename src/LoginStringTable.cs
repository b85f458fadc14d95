using System.Collections.Generic;

/// <summary>
/// The texts of the login and title screens, read once from Raw/LoginStringTable.txt
/// ("key TAB text"). Numeric ids and string keys share one key space. Where a text is missing, Get
/// answers the key itself.
/// </summary>
public static class LoginStringTable
{
	/// <summary>
	/// Keys of the sign-in texts. Each key is its own name.
	/// </summary>
	public static class IDTable
	{
		public const string CHARACTER_HERE = "CHARACTER_HERE";
		public const string GAMECENTER_ALREADY_CONNECT = "GAMECENTER_ALREADY_CONNECT";
		public const string GAME_LOGIN_AGAIN = "GAME_LOGIN_AGAIN";
		public const string LOGIN_PASS_ERROR = "LOGIN_PASS_ERROR";
		public const string MSG_ALREADY_CONNECTED_FAC = "MSG_ALREADY_CONNECTED_FAC";
		public const string MSG_ALREADY_CONNECTED_GAM = "MSG_ALREADY_CONNECTED_GAM";
		public const string MSG_ALREADY_CONNECTED_GOO = "MSG_ALREADY_CONNECTED_GOO";
		public const string MSG_ALREADY_CONNECTED_NAV = "MSG_ALREADY_CONNECTED_NAV";
	}

	static Dictionary<string, string[]> rows;

	public static string Get(string key)
	{
		if (rows == null)
			rows = TextTableFile.Read("LoginStringTable");

		string[] row;
		if (key != null && rows.TryGetValue(key, out row) && row.Length > 1)
			return row[1];
		return key;
	}

	public static string Get(int id)
	{
		return Get(id.ToString());
	}
}
