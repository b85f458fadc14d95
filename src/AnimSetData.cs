/// <summary>
/// Slots of an enemy's basic animation sets.
/// </summary>
public enum AnimSetData
{
	ADT_idle = 0,
	ADT_attackIdle = 1,
	ADT_wander = 2,
	ADT_chase = 3,
}
