/// <summary>
/// Item option kinds; the server sends them as ints, and the smithy scans 0 to 34.
/// </summary>
public enum OptionType
{
	NONE = 0,
	Attack,
	Defence,
	DodgeRate,
}
