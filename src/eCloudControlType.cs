/// <summary>
/// Crowd control on a player; 0 is none.
/// </summary>
public enum eCloudControlType
{
	eCC_None = 0,
	eCC_Freeze,
	eCC_Fear,
}
