/// <summary>
/// The parts of the chat server a connection joins: the channel chat and the guild chat.
/// </summary>
public static class NetManager
{
    public const int block_ChannelChat = 1;
    public const int block_GuildChat = 2;
}
