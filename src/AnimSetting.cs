/// <summary>
/// Slots of an enemy's basic animation sets.
/// </summary>
public enum AnimSetting
{
	ATTACKIDLE = 1,
	ATTACKING = 1,
	CHASING = 3,
}
