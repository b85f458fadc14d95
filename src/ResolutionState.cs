/// <summary>
/// Render resolution settings.
/// </summary>
public enum ResolutionState
{
	Resolution_High = 0,
	Resolution_Middle,
	Resolution_Low,
}
