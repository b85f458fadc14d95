/// <summary>
/// Layer numbers; PVP enemies go on 11.
/// </summary>
public enum eLayerIndex
{
	RemotePlayer = 11,
}
