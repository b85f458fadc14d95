/// <summary>
/// The main character's play style.
/// </summary>
public enum CharacterCode
{
	NORMAL = 0,
	SPEED,
	POWER,
}
