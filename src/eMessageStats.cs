/// <summary>
/// The message shown by the in-game message window.
/// </summary>
public enum eMessageStats
{
	e_NONE = 0,
	e_STORY_FAIL,
	e_PALACE_SUCCESS,
	e_PALACE_FAIL,
	e_CHARGE_CRISTAL,
}
