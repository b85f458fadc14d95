/// <summary>
/// Item kinds, as DataManager.WhatType reports them. The equipment kinds number from 1: they are
/// also the inventory's tab keys (1 weapon .. 4 pet).
/// </summary>
public enum ItemType
{
	eNone = -1,
	eWeapon = 1,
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
