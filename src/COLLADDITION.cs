/// <summary>
/// Extra collider role: a body part.
/// </summary>
public enum COLLADDITION
{
	NONE = 0,
	PARTS,
}
