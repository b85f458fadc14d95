/// <summary>
/// How the friend-select lists lay out their grid.
/// </summary>
public enum Style
{
	Horizontal = 0,
	Vertical,
}
