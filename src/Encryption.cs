/// <summary>
/// GameClient's encryption slot (GameClient.encryption). Nothing in the client encrypts through
/// it yet, so it has no members.
/// </summary>
public class Encryption
{
}
