/// <summary>
/// Why the character select screen is open.
/// </summary>
public enum CharacterSelectMode
{
	Create = 0,
	Buying,
}
