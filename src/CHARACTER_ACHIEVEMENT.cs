/// <summary>
/// Achievement groups.
/// </summary>
public enum CHARACTER_ACHIEVEMENT
{
	CHARACTE_ACHIEVEMENT_SPECIALTY = 0,
}
