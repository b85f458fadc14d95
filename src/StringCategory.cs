/// <summary>
/// Text categories.
/// </summary>
public enum StringCategory
{
	Common = 0,
	CommonNotice,
	PVP,
	Result,
	Tutorial,
}
