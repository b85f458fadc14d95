/// <summary>
/// Item kinds, as DataManager.WhatType reports them.
/// </summary>
public enum ItemType
{
	eNone = -1,
	eWeapon = 0,
	eArmor,
	eAccessory,
	ePet,
	eCharacter,
	eGold,
	eCrystal,
	eFriendShip,
	eSpStamina,
	eBpStamina,
	ePotion,
	eWpnHeavenStone,
	ePortal,
	eBuff,
	eGuildBattleTicket,
	eNormalBattleTicket,
	/// <summary>
	/// MAX_ asks CItem to work the kind out from the item code.
	/// </summary>
	MAX_,
}
