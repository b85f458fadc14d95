/// <summary>
/// The server addresses read from the boot's settings files (url info and chat server info),
/// applied to the HTTP game server and to the chat client.
/// </summary>
public static class URLSetting
{
    public static string GameServerURL = string.Empty;
    public static string SessionServerURL = string.Empty;
    public static string ConfigURL = string.Empty;
    public static ServerInfo ChatServerInfo = null;

    public static void SetURL()
    {
        HttpGameServer.URLBase = GameServerURL;
        HttpGameServer.SessionURLBase = SessionServerURL;
        GlobalVar.Config_URL = ConfigURL;
    }

    /// <summary>
    /// The chat client connects to the first chat server of the list.
    /// </summary>
    public static void SetChat()
    {
        if (ChatServerInfo == null || ChatServerInfo.ipInfo == null || ChatServerInfo.ipInfo.Length == 0)
            return;

        GameClient.TcpChatGameServer.SetServer(ChatServerInfo.ipInfo[0]);
    }
}
