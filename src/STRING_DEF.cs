/// <summary>
/// Keys of StringTable texts. Each key is its own name; StringTable.Get answers the key where the text is missing.
/// </summary>
public static class STRING_DEF
{
	public const string CHOOSE_CHARACTER = "CHOOSE_CHARACTER";
	public const string COMPLETE_QUEST = "COMPLETE_QUEST";
	public const string DONT_QUEST_LEVEL = "DONT_QUEST_LEVEL";
	public const string ERR_NOT_ENOUGH_MONEY = "ERR_NOT_ENOUGH_MONEY";
	public const string RECOMMEND_LEVEL = "RECOMMEND_LEVEL";
}
