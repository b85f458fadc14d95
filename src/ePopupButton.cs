/// <summary>
/// Button sets of the weapon popup.
/// </summary>
public enum ePopupButton
{
	eAll = 0,
	eRequest,
	eRegistMaterial,
	eSetAndClear,
	eSellButton,
	eCombination,
	eClearButton,
}
