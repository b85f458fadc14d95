/// <summary>
/// Crowd control ids; 0 is none.
/// </summary>
public enum EAbnormalCocditionID
{
	NONE = 0,
}
