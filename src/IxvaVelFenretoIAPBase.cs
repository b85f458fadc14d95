/// <summary>
/// Base of the platform billing gateways (the iOS one derives from it). It holds no behaviour of
/// its own.
/// </summary>
public class IxvaVelFenretoIAPBase
{
    public IxvaVelFenretoIAPBase()
    {
    }
}
