using System.Collections.Generic;

/// <summary>
/// The game's text table: key to text, read once from Raw/StringTable.txt ("key TAB text").
/// Numeric ids and string keys share one key space ("164" and 164 name the same row). Where a text
/// is missing, Get answers the key itself.
/// </summary>
public static class StringTable
{
	/// <summary>
	/// Keys of the adventure screen texts.
	/// </summary>
	public enum Key
	{
		StarCollect,
		MultipleExpression,
		GetStarHelpTooltip,
		Easy,
		Medium,
		Hard,
	}

	/// <summary>
	/// Keys of the friend-select texts.
	/// </summary>
	public enum eStr
	{
		STR_CANNOT_MAX_SELECTED_FRIEND,
		STR_JOIN_CURRENT_HOUR,
		STR_JOIN_CURRENT_MIN,
		STR_JOIN_CURRENT_SEC,
	}

	public const string MSG_CANT_SELECT_LOCAL_CHAPTER = "MSG_CANT_SELECT_LOCAL_CHAPTER";
	public const string LOCALKEY_UI_INGAMERESULT_ADVENTURE_COLLINDEX = "LOCALKEY_UI_INGAMERESULT_ADVENTURE_COLLINDEX";
	public const string LOCALKEY_UI_GLOBAL_TO_EVOLUTION = "LOCALKEY_UI_GLOBAL_TO_EVOLUTION";

	// Names of the result popup's child objects and animations.
	public const string LOCALKEY_NAME_OBJECT_SRC = "LOCALKEY_NAME_OBJECT_SRC";
	public const string LOCALKEY_OBJECT_rays = "LOCALKEY_OBJECT_rays";
	public const string LOCALKEY_OBJECT_LIGHT_SET = "LOCALKEY_OBJECT_LIGHT_SET";
	public const string LOCALKEY_OBJECT_DUST_SET = "LOCALKEY_OBJECT_DUST_SET";
	public const string LOCALKEY_OBJECT_SPOT_PUMPKIN = "LOCALKEY_OBJECT_SPOT_PUMPKIN";
	public const string LOCALKEY_OBJECT_ITEM_BOSS_RAID_ITEM = "LOCALKEY_OBJECT_ITEM_BOSS_RAID_ITEM";
	public const string LOCALKEY_ANI_INGAME_POPUP_COMING = "LOCALKEY_ANI_INGAME_POPUP_COMING";
	public const string LOCALKEY_OBJECT_LABEL_COINCOUNT = "LOCALKEY_OBJECT_LABEL_COINCOUNT";
	public const string LOCALKEY_OBJECT_ADVENTURE_ONEMORE = "LOCALKEY_OBJECT_ADVENTURE_ONEMORE";
	public const string LOCALKEY_OBJECT_ADVENTURE_SHOWMAP = "LOCALKEY_OBJECT_ADVENTURE_SHOWMAP";
	public const string LOCALKEY_OBJECT_ADVENTURE_RANKUP = "LOCALKEY_OBJECT_ADVENTURE_RANKUP";
	public const string LOCALKEY_OBJECT_ADVENTURE_COLLINDEX = "LOCALKEY_OBJECT_ADVENTURE_COLLINDEX";
	public const string LOCALKEY_OBJECT_LABEL_COLLINDEX = "LOCALKEY_OBJECT_LABEL_COLLINDEX";
	public const string LOCALKEY_OBJECT_UPGRADEZERO = "LOCALKEY_OBJECT_UPGRADEZERO";
	public const string LOCALKEY_OBJECT_LABEL_UPGRADEZERO = "LOCALKEY_OBJECT_LABEL_UPGRADEZERO";
	public const string LOCALKEY_OBJECT_ADVENTURE_INFORMATION = "LOCALKEY_OBJECT_ADVENTURE_INFORMATION";
	public const string LOCALKEY_OBJECT_ADVENTURE_HALLOWEENRANKUP = "LOCALKEY_OBJECT_ADVENTURE_HALLOWEENRANKUP";
	public const string LOCALKEY_OBJECT_ADVENTURE_HALLOWEENPAGE = "LOCALKEY_OBJECT_ADVENTURE_HALLOWEENPAGE";
	public const string LOCALKEY_OBJECT_ADVENTURE_HALLOWENPLAY = "LOCALKEY_OBJECT_ADVENTURE_HALLOWENPLAY";
	public const string LOCALKEY_OBJECT_LABEL_HALLOWENOPLAY = "LOCALKEY_OBJECT_LABEL_HALLOWENOPLAY";
	public const string LOCALKEY_OBJECT_ADVENTURE_ONEMORE_FAIL = "LOCALKEY_OBJECT_ADVENTURE_ONEMORE_FAIL";
	public const string LOCALKEY_OBJECT_ADVENTURE_SHOWMAP_FAIL = "LOCALKEY_OBJECT_ADVENTURE_SHOWMAP_FAIL";
	public const string LOCALKEY_OBJECT_ADVENTURE_COLLINDEX_FAIL = "LOCALKEY_OBJECT_ADVENTURE_COLLINDEX_FAIL";

	// Method names the result buttons send to InGamePause. The fail buttons go to its
	// OnFailDailyAdventure; the other two name methods that src/ does not have.
	public const string LOCALKEY_FUNCTION_ON_BUTTON_CLICK_FAIL_ADVENTURE = "OnFailDailyAdventure";
	public const string LOCALKEY_FUNCTION_ON_BUTTON_CLICK_COLLIND_INDEX = "LOCALKEY_FUNCTION_ON_BUTTON_CLICK_COLLIND_INDEX";
	public const string LOCALKEY_FUNCTION_ON_BUTTON_CLICK_UPGRADEZERO = "LOCALKEY_FUNCTION_ON_BUTTON_CLICK_UPGRADEZERO";

	// Texts of the recommended-power bands on the local map.
	public static string INGAMEPOINT_001 { get { return Get("INGAMEPOINT_001"); } }
	public static string INGAMEPOINT_002 { get { return Get("INGAMEPOINT_002"); } }
	public static string INGAMEPOINT_003 { get { return Get("INGAMEPOINT_003"); } }
	public static string INGAMEPOINT_004 { get { return Get("INGAMEPOINT_004"); } }
	public static string INGAMEPOINT_005 { get { return Get("INGAMEPOINT_005"); } }

	static Dictionary<string, string[]> rows;

	static bool TryGet(string key, out string text)
	{
		if (rows == null)
			rows = TextTableFile.Read("StringTable");

		string[] row;
		if (key != null && rows.TryGetValue(key, out row) && row.Length > 1)
		{
			text = row[1];
			return true;
		}
		text = null;
		return false;
	}

	public static string Get(string key)
	{
		string text;
		return TryGet(key, out text) ? text : key;
	}

	/// <summary>
	/// Answers defaultText where the table has no text for key.
	/// </summary>
	public static string Get(string key, string defaultText)
	{
		string text;
		return TryGet(key, out text) ? text : defaultText;
	}

	public static string Get(int id)
	{
		return Get(id.ToString());
	}

	public static string Get(long id)
	{
		return Get(id.ToString());
	}

	public static string Get(Key key)
	{
		return Get(key.ToString());
	}

	public static string Get(eStr key)
	{
		return Get(key.ToString());
	}

	public static string Get(eText key)
	{
		return Get(key.ToString());
	}

	public static string Get(eTextTable table)
	{
		return Get(table.ToString());
	}

	/// <summary>
	/// The text number of a table: the key is "table_number", e.g. "eText_Alram_3".
	/// </summary>
	public static string Get(eTextTable table, int number)
	{
		return Get(table.ToString() + "_" + number);
	}

	/// <summary>
	/// The key is "category_number", e.g. "Result_1020".
	/// </summary>
	public static string Get(StringCategory category, eStringTable number)
	{
		return Get(category.ToString() + "_" + (int)number);
	}

	/// <summary>
	/// The text of a numeric id; TutorialManager stores it as the login step.
	/// </summary>
	public static string GetAsInt(int id)
	{
		return Get(id);
	}
}
