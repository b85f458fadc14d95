/*
 * Keeps a player's equipped item IDs in an array indexed by SlotType, with -1 marking an empty
 * slot. Init must run before any other call, because it creates the slot array, empties it, and
 * builds mappingType. mappingType gives the item secondary type each slot accepts: both ring slots
 * take Ring, and both weapon slots take _WeaponTypeMask. canEquipWeapon decides whether a weapon
 * fits a given hand slot and how many slots it uses.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerEquipmentSlot
{
	public enum SlotType
	{
		Head,
		Necklace,
		Shoulders,
		Torso,
		Belt,
		Hands,
		RingL,
		RingR,
		Legs,
		Feet,
		WeaponL,
		WeaponR,
		
		/// <summary>
		/// MAX_ is a count sentinel rather than a real slot: it equals 12 and sizes both arrays and
		/// the clearing loop.
		/// </summary>
		MAX_,
	}
	
	public ItemSecondaryType[] mappingType;
	
	/// <summary>
	/// Holds one item ID per SlotType and stays null until Init runs, so slot calls made before
	/// Init throw.
	/// </summary>
	private int[] slots;
	
	public void Init()
	{
		// The array must exist before ClearSlots, which writes -1 into every index.
		slots = new int[(int)SlotType.MAX_];
		ClearSlots();
		
		mappingType = new ItemSecondaryType[(int)SlotType.MAX_];
		mappingType[(int)  SlotType.Head]      = ItemSecondaryType.Head;
		mappingType[(int)  SlotType.Necklace]  = ItemSecondaryType.Necklace;
		mappingType[(int)  SlotType.Shoulders] = ItemSecondaryType.Shoulders;
		mappingType[(int)  SlotType.Torso]     = ItemSecondaryType.Torso;
		mappingType[(int)  SlotType.Belt]      = ItemSecondaryType.Belt;
		mappingType[(int)  SlotType.Hands]     = ItemSecondaryType.Hands;
		mappingType[(int)  SlotType.RingL]     = ItemSecondaryType.Ring;
		mappingType[(int)  SlotType.RingR]     = ItemSecondaryType.Ring;
		mappingType[(int)  SlotType.Legs]      = ItemSecondaryType.Legs;
		mappingType[(int)  SlotType.Feet]      = ItemSecondaryType.Feet;
		mappingType[(int)  SlotType.WeaponL]   = ItemSecondaryType._WeaponTypeMask;
		mappingType[(int)  SlotType.WeaponR]   = ItemSecondaryType._WeaponTypeMask;
	}
	
	public void ClearSlots()
	{
		for(int i=0; i<(int)SlotType.MAX_; i++)
		{
			slots[i] = -1;
		}
	}
	
	public void ResetSlot(SlotType type)
	{
		slots[(int)type] = -1;
	}
	
	public void SetSlot(SlotType type, int ID)
	{
		slots[(int)type] = ID;
	}
	
	public int GetSlot(SlotType type)
	{
		return slots[(int)type];
	}
	
	/// <summary>
	/// Always returns false for non-weapon slots, leaving slotCount at 1. A shield fits only
	/// WeaponL, and a one-hand sword fits either hand. Two-hand weapons report slotCount 2 even
	/// when refused, so TwoHandSword into WeaponL gives false with 2, and into WeaponR gives true
	/// with 2.
	/// </summary>
	public bool canEquipWeapon(SlotType type, ItemWeaponData item, out int slotCount)
	{
		bool canEquip = false;
		slotCount = 1;
		
		if(type == SlotType.WeaponL || type == SlotType.WeaponR)
		{
			switch(item.SecondaryType)
			{
			case ItemSecondaryType.OneHandShield:
				if(type == SlotType.WeaponL)
					canEquip = true;

				break;
			case ItemSecondaryType.OneHandSword: 		
				canEquip = true;
				break;
			case ItemSecondaryType.TwoHandSpear: 	
			case ItemSecondaryType.TwoHandSword: 		
				if(type == SlotType.WeaponR)
				    canEquip = true;		
				slotCount = 2;		
				break;
				
			default:
				canEquip = false;
				break;
			}
		}
			
		return canEquip;
	}
	
	public WeaponSkillType getWeaponSkillType(out bool canAttack)
	{
		canAttack = true;
		return WeaponSkillType.SideWinder;
	}

	public WeaponSkillType getWeaponSkillType(ItemSecondaryType weaponL, ItemSecondaryType weaponR, out bool canAttack)
	{
		canAttack = false;
		return WeaponSkillType.WeaponEquipFail;
	}

	public bool CanAttackLeftWeapon()
	{
		int wpnLID = GetSlot (PlayerEquipmentSlot.SlotType.WeaponL);
		
		return false;
	}

	public bool CanAttackRightWeapon()
	{
		int wpnRID = GetSlot (PlayerEquipmentSlot.SlotType.WeaponR);

		return false;
	}
	
	/// <summary>
	/// Maps OneHandShield to 1 and every other type to 0.
	/// </summary>
	public int getWeaponEquipIndex(ItemSecondaryType type)
	{
		int nRetVal = 0;
		switch(type)
		{
		case ItemSecondaryType.OneHandShield: 		
			nRetVal = 1;
			break;
		}
			
		return nRetVal;
	}
}
