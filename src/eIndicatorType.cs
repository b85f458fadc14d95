/// <summary>
/// Indicator kinds.
/// </summary>
public enum eIndicatorType
{
	General = 0,
	LifeTime,
	SpecifyName,
}
