using UnityEngine;

/// <summary>
/// The chat window (window UIManager.Chat): the channel, the lines of the channel, the guild, the
/// items acquired and the notices, the input with its send buttons and the channel move.
/// </summary>
public class UI_Chat : MonoBehaviour
{
	public UILabel ChannelLabel;
	public UILabel ChannelChatLabel;
	public UILabel GuildChatLabel;
	public UILabel ItemLabel;
	public UILabel NoticeLabel;
	public UIInput Input;

	/// <summary>
	/// Shows the lines received so far.
	/// </summary>
	void Update()
	{
		TcpChatGameServer chat = GameClient.TcpChatGameServer;
		ChannelLabel.text = chat.ChannelNumber.ToString();
		ChannelChatLabel.text = Lines(chat.ChannelMessages);
		GuildChatLabel.text = Lines(chat.GuildMessages);

		System.Text.StringBuilder items = new System.Text.StringBuilder();
		foreach (TcpChatPacket.PacketItemAcquire item in chat.ItemMessages)
			items.Append(item.nickName).Append(": ").Append(DataManager.Instance.GetIconNameFromItemCode(item.option[0])).Append('\n');
		ItemLabel.text = items.ToString().TrimEnd('\n');

		System.Text.StringBuilder notices = new System.Text.StringBuilder();
		foreach (Chat_Funtor.SystemChat notice in Chat_Funtor.SystemChatList)
		{
			if (notice.type == Chat_Funtor.ESystemType._Notice)
				notices.Append(notice.message).Append('\n');
		}
		NoticeLabel.text = notices.ToString().TrimEnd('\n');
	}

	static string Lines(System.Collections.Generic.List<TcpChatPacket.PacketChstMassage> messages)
	{
		System.Text.StringBuilder lines = new System.Text.StringBuilder();
		foreach (TcpChatPacket.PacketChstMassage message in messages)
			lines.Append(message.nickName).Append(": ").Append(message.message).Append('\n');
		return lines.ToString().TrimEnd('\n');
	}

	/// <summary>
	/// Says the input's text to the channel, its bad words filtered.
	/// </summary>
	public void OnSendChannel()
	{
		GameClient.TcpChatGameServer.SendChannelChat(TakeInput());
	}

	/// <summary>
	/// Says the input's text to the guild.
	/// </summary>
	public void OnSendGuild()
	{
		GameClient.TcpChatGameServer.SendGuildChat(TakeInput());
	}

	/// <summary>
	/// Moves to the next channel.
	/// </summary>
	public void OnNextChannel()
	{
		GameClient.TcpChatGameServer.MoveChannel(GameClient.TcpChatGameServer.ChannelNumber + 1);
	}

	string TakeInput()
	{
		string text = Input.value;
		BannedStringManager.ChageChatText(ref text);
		Input.value = string.Empty;
		return text;
	}

	/// <summary>
	/// Closes a popup opened over the chat (the object in _arg), e.g. the get-item popup of a
	/// shared item.
	/// </summary>
	public void OnClearPoput(MessageArg _arg)
	{
		if (_arg != null && _arg.gameObject != null)
		{
			_arg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the chat window. Chat is not on the stage stack, so the lobby goes back to the
	/// stage on top of it (on the lobby itself, its back button hidden again).
	/// </summary>
	public void OffChatPopup()
	{
		gameObject.SetActive(false);
		UIBackButton.Instance.isChatActive = false;

		if (GameClient.Instance.UIStage.Count > 0)
		{
			GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
		}
		else
		{
			GameClient.Instance.CurrentStage = UIStats.e_MAIN;
			UITopBar.Instance.IsBackButton(false);
		}
	}
}
