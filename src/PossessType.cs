/// <summary>
/// Whether the player owns a hero on the character select screen.
/// </summary>
public enum PossessType
{
	None = 0,
	Have,
	Selected,
}
