/// <summary>
/// A hero's character code, the item code of its character record. Three heroes are playable.
/// </summary>
public enum eCharacterCode
{
	E_LUKE = 1000100,
	E_NYEL = 1000200,
	E_BANGO = 1000300,
	// Older names of the same three heroes.
	LUKE = E_LUKE,
	NILE = E_NYEL,
	BANGO = E_BANGO,
	// Face atlas slots 1, 2 and 3 of the PVP view, in hero order.
	KT = E_LUKE,
	Passion = E_NYEL,
	Angel = E_BANGO,
	/// <summary>
	/// A hero with its own passive end state; no character record uses this code.
	/// </summary>
	Angelo = 1000400,
}
