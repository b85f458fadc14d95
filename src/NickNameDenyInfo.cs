/// <summary>
/// Serializable containers that pair an IP string with a port and group such pairs into a server's
/// address list.
/// </summary>
[System.Serializable()]
public class IpInfo
{
    public string IP;
    public ushort PORT;
}

[System.Serializable()]
public class ServerInfo
{
    public IpInfo[] ipInfo;
}
