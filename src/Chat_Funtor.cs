using System.Collections.Generic;

/// <summary>
/// Chat helpers: the item-source and system-message kinds and the local system chat log.
/// </summary>
public class Chat_Funtor
{
	public enum EItemFromType
	{
		_Adventure = 0,
		_Raid,
		_DailyAdventure,
		_Promotion,
		_Combination,
	}

	public enum ESystemType
	{
		_Notice = 0,
		_Tip,
	}

	public class SystemChat
	{
		public string message;
		public ESystemType type;
	}

	public static List<SystemChat> SystemChatList = new List<SystemChat>();

	public static void AddSystemChat(string message, ESystemType type)
	{
		SystemChat chat = new SystemChat();
		chat.message = message;
		chat.type = type;
		SystemChatList.Add(chat);
	}
}
