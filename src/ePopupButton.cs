/// <summary>
/// Button sets of the weapon popup, as EBtnType masks (WeaponInven passes them to ActiveButton).
/// </summary>
public enum ePopupButton
{
	eAll = EBtnType.eBtn_Regist | EBtnType.eBtn_Sell | EBtnType.eBtn_Close,
	eRequest = EBtnType.eBtn_UnRegist | EBtnType.eBtn_Close,
	eRegistMaterial = EBtnType.eBtn_Regist | EBtnType.eBtn_Close,
	eSetAndClear = EBtnType.eBtn_Equip | EBtnType.eBtn_Sell | EBtnType.eBtn_Close,
	eSellButton = EBtnType.eBtn_Sell | EBtnType.eBtn_Close,
	eCombination = EBtnType.eBtn_Regist | EBtnType.eBtn_Close,
	eClearButton = EBtnType.eBtn_Clear | EBtnType.eBtn_Close,
}
