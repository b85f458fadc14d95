/// <summary>
/// Indices of the string data.
/// </summary>
public enum EStringIndex
{
	SE_INGAME_MONSTER_COUNTER = 0,
}
