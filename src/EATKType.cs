/// <summary>
/// Enemy attack kinds.
/// </summary>
public enum EATKType
{
	Normal = 0,
}
