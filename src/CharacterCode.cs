/// <summary>
/// The main character's play style, named by the hero's item code (InGameData.mainCharacterCode),
/// in hero order.
/// </summary>
public enum CharacterCode
{
	NORMAL = 1000100,
	SPEED = 1000200,
	POWER = 1000300,
}
