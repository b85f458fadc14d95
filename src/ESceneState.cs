/// <summary>
/// Lobby scene states.
/// </summary>
public enum ESceneState
{
	E_SS_LOADING = 0,
	E_SS_MAIN,
	E_SS_SHOP,
}
