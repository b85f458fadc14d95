using System;

/// <summary>
/// Item popup buttons, one bit each, in the layout of the masks the tabs pass as numbers
/// (AccessoryInven: 137 = Equip|Sell|Close, 132 = Clear|Close, 160 = UnRegist|Close; PetPopup: 64 =
/// Confirm). The mask bits pick the screen the popup serves: eBtn_MAMask holds every screen bit,
/// and "(eBtn_MAMask & eBtn_SmithyMask)" picks the smithy.
/// </summary>
[Flags]
public enum EBtnType
{
	eBtn_Equip = 0x0001,
	eBtn_CurrentSlotClear = 0x0002,
	eBtn_Clear = 0x0004,
	eBtn_Sell = 0x0008,
	eBtn_Regist = 0x0010,
	eBtn_UnRegist = 0x0020,
	eBtn_Confirm = 0x0040,
	eBtn_Close = 0x0080,
	eBtn_MoveInven = 0x0100,
	eBtn_MoveShop = 0x0200,
	eBtn_Base = 0x0400,
	eBtn_SmithyMask = 0x10000,
	eBtn_TopInvenMask = 0x20000,
	eBtn_MAMask = eBtn_SmithyMask | eBtn_TopInvenMask,
}
