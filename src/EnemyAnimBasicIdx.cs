/// <summary>
/// Slots of an enemy's basic animation sets.
/// </summary>
public enum EnemyAnimBasicIdx
{
	Chase = 3,
}
