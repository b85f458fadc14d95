/// <summary>
/// Element of a cloud (skin) effect, as passed to SetCloudControl.
/// </summary>
public static class Skin_CloudType
{
	public const int None = 0;
	public const int Fire = 1;
	public const int Ice = 2;
	public const int Lightning = 3;
}
