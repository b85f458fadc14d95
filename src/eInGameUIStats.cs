/// <summary>
/// In-game UI states.
/// </summary>
public enum eInGameUIStats
{
	e_IN_PLAYING = 0,
	e_IN_PAUSE,
	e_IN_OPTION,
	e_IN_RESULT_SUCCESS,
	e_IN_RESULT_FAIL,
}
