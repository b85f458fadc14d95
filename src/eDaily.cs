/// <summary>
/// Daily adventure days: Monday is 0 and Sunday 6 (DayOfWeek - 1, Sunday by hand).
/// </summary>
public enum eDaily
{
	eMon = 0,
	eTue,
	eWed,
	eThu,
	eFri,
	eSat,
	eSun,
}
