/// <summary>
/// Monster grades, from the weakest.
/// </summary>
public enum eMonsterGrade
{
	EGRADE_D = 0,
	EGRADE_C,
	EGRADE_B,
	EGRADE_A,
	EGRADE_S,
}
