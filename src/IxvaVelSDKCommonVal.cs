/// <summary>
/// Values the platform SDKs share.
/// </summary>
public static class IxvaVelSDKCommonVal
{
    public const string packageName = "com.example.game";
}
