using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The signed-in player's game data kept on the client: currencies, progress, tickets and the
/// inventories. TotalInventory holds every item by ISN; the typed inventories hold the same items
/// by kind, so an add or remove goes through both.
/// </summary>
[Serializable]
public class CGamer
{
	public long				m_GameUsn;
	public string			m_NickName = string.Empty;
	public long				m_GuildSN;
	public int				m_nExp;

	// currencies
	public int				m_nGold;
	public int				m_nCrystal;
	public int				m_nFriendShip;
	public int				WpnHeavenStone;
	public int				ArmHeavenStone;
	public int				AccHeavenStone;

	// consumables and tickets
	public int				m_nHealthPotion;
	public int				m_nDungeonPotion;
	public int				SpStamina;
	public int				SpPotionCount;
	public int				BpStamina;
	public int				BattleNormalLife;
	public int				BattleNormalLifeMax;
	public DateTime			UseBattleNormalLifeTime;
	public int				BattleGuildLife;
	public DateTime			UseBattleGuildLifeTime;
	public int				Battle1vs1Ticket;
	public string			BattleNormalLeagueGrade = string.Empty;
	public int				m_RaidCount;
	public int				m_WeekDungeonCnt;
	public DateTime			m_WeekDungeonTime;
	public int				m_nBossRaid_RandomBuff_TypeCode = -1;
	public int				m_nNormalBattle_RandomBuff_TypeCode = -1;

	// progress
	public int				m_nProgressingChapter;
	public int				m_nProgressingStage;
	public int				m_nProgressingQuestCode;
	public int				m_nProgressingStoryChapter;
	public int				m_nProgressingStoryStage;
	public int				UserLimitLevel;
	public int				CurrentProceedLevel;
	public int				m_iFirstLogin;
	public bool				m_bAttendanceFirstShow;
	public bool				User_Review_Proc;
	public List<CAchievementList> MissionList = new List<CAchievementList>();

	// capacities
	public int				m_nMaxInvenWeapon;
	public int				m_nMaxInvenArmor;
	public int				m_nMaxInvenAccessory;
	public int				m_nMaxInvenPet;

	// inventories
	Dictionary<long, CItem>				_TotalInventory = new Dictionary<long, CItem>();
	Dictionary<long, CWeaponItem>		_WeaponInven = new Dictionary<long, CWeaponItem>();
	Dictionary<long, CArmorItem>		_ArmorInven = new Dictionary<long, CArmorItem>();
	Dictionary<long, CAccessoryItem>	_AccessoryInven = new Dictionary<long, CAccessoryItem>();
	Dictionary<long, CPetItem>			_PetInven = new Dictionary<long, CPetItem>();
	Dictionary<int, CCharacter>			_CharacterInven = new Dictionary<int, CCharacter>();

	public CGamer()
	{
	}

	/// <summary>
	/// The health potions owned (the same count as m_nHealthPotion).
	/// </summary>
	public int HealthPotion
	{
		get { return m_nHealthPotion; }
	}

	public Dictionary<long, CItem> TotalInventory
	{
		get { return _TotalInventory; }
	}
	public Dictionary<long, CWeaponItem> GetWeaponInven
	{
		get { return _WeaponInven; }
	}
	public Dictionary<long, CArmorItem> GetArmorInven
	{
		get { return _ArmorInven; }
	}
	public Dictionary<long, CAccessoryItem> GetAccessoryInven
	{
		get { return _AccessoryInven; }
	}
	public Dictionary<long, CPetItem> GetPetInven
	{
		get { return _PetInven; }
	}
	/// <summary>
	/// The owned characters by character code.
	/// </summary>
	public Dictionary<int, CCharacter> GetCharacterInven
	{
		get { return _CharacterInven; }
	}

	#region add / remove
	/// <summary>
	/// Adds or replaces the weapon under _isn, in the weapon inventory and in TotalInventory.
	/// </summary>
	public void AddWeapon( long _isn, CWeaponItem _item )
	{
		_WeaponInven[ _isn ] = _item;
		_TotalInventory[ _isn ] = _item;
	}

	public void AddArmor( long _isn, CArmorItem _item )
	{
		_ArmorInven[ _isn ] = _item;
		_TotalInventory[ _isn ] = _item;
	}

	public void AddAccessory( long _isn, CAccessoryItem _item )
	{
		_AccessoryInven[ _isn ] = _item;
		_TotalInventory[ _isn ] = _item;
	}

	public void AddPet( long _isn, CPetItem _item )
	{
		_PetInven[ _isn ] = _item;
		_TotalInventory[ _isn ] = _item;
	}

	public void AddCharacter( int _code, CCharacter _character )
	{
		_CharacterInven[ _code ] = _character;
	}

	/// <summary>
	/// Adds any item to the inventory its type names. Types without an inventory are ignored.
	/// </summary>
	public void AddItem( CItem _item )
	{
		if( _item is CWeaponItem )			AddWeapon( _item.ISN, (CWeaponItem)_item );
		else if( _item is CArmorItem )		AddArmor( _item.ISN, (CArmorItem)_item );
		else if( _item is CAccessoryItem )	AddAccessory( _item.ISN, (CAccessoryItem)_item );
		else if( _item is CPetItem )		AddPet( _item.ISN, (CPetItem)_item );
	}

	public bool RemoveWeapon( long _isn )
	{
		_TotalInventory.Remove( _isn );
		return _WeaponInven.Remove( _isn );
	}

	public bool RemoveArmor( long _isn )
	{
		_TotalInventory.Remove( _isn );
		return _ArmorInven.Remove( _isn );
	}

	public bool RemoveAccessory( long _isn )
	{
		_TotalInventory.Remove( _isn );
		return _AccessoryInven.Remove( _isn );
	}

	public bool RemovePet( long _isn )
	{
		_TotalInventory.Remove( _isn );
		return _PetInven.Remove( _isn );
	}

	/// <summary>
	/// Empties every inventory, characters included.
	/// </summary>
	public void ClearInventory()
	{
		_TotalInventory.Clear();
		_WeaponInven.Clear();
		_ArmorInven.Clear();
		_AccessoryInven.Clear();
		_PetInven.Clear();
		_CharacterInven.Clear();
	}
	#endregion add / remove

	#region queries
	/// <summary>
	/// The highest level among the owned characters (0 with none).
	/// </summary>
	public int GetAccountTopLevel()
	{
		int top = 0;
		foreach( CCharacter character in _CharacterInven.Values )
		{
			if( top < character.ItemLevel )
				top = character.ItemLevel;
		}
		return top;
	}

	/// <summary>
	/// True when the character with this code is owned.
	/// </summary>
	public bool GetCharPossessInfo( int _charCode )
	{
		return _CharacterInven.ContainsKey( _charCode );
	}

	/// <summary>
	/// Fills the gear codes of _info from what its character (Character_Code) has equipped. A slot
	/// without an owned item keeps the code already in _info.
	/// </summary>
	public void GetCharResInfo( ref CharResInfo_OutGame _info )
	{
		CCharacter character;
		if( false == _CharacterInven.TryGetValue( _info.Character_Code, out character ) )
			return;

		CWeaponItem weapon;
		if( _WeaponInven.TryGetValue( character.m_nWeaponISN, out weapon ) )
			_info.Weapon_Code = weapon.ItemCode;
		CArmorItem armor;
		if( _ArmorInven.TryGetValue( character.m_nBodyISN, out armor ) )
			_info.ArmorBody_Code = armor.ItemCode;
		if( _ArmorInven.TryGetValue( character.m_nHelmetISN, out armor ) )
			_info.ArmorHelmet_Code = armor.ItemCode;
		if( _ArmorInven.TryGetValue( character.m_nGlovesISN, out armor ) )
			_info.ArmorGloves_Code = armor.ItemCode;
		if( _ArmorInven.TryGetValue( character.m_nShoesISN, out armor ) )
			_info.ArmorShoes_Code = armor.ItemCode;
	}
	#endregion queries

	#region combat power
	/// <summary>
	/// Recomputes the cached combat power of the item with this ISN.
	/// </summary>
	public void UpdateCombatPower_ISN( long _isn )
	{
		CItem item;
		if( _TotalInventory.TryGetValue( _isn, out item ) )
			item.UpdateCombatPower();
	}

	public void UpdateCombatPower_All()
	{
		foreach( CItem item in _TotalInventory.Values )
			item.UpdateCombatPower();
	}
	#endregion combat power

	/// <summary>
	/// Replaces the currencies, the items and the mission list with the server's full reload.
	/// </summary>
	public void ReloadData( HttpGameServer.ProtocolReloadTotal.Res _res )
	{
		m_nGold				= _res.gold;
		m_nCrystal			= _res.crystal;
		m_nFriendShip		= _res.friendShipPoint;
		WpnHeavenStone		= _res.wpnHeavenStone;
		ArmHeavenStone		= _res.armHeavenStone;
		AccHeavenStone		= _res.accHeavenStone;
		m_nHealthPotion		= _res.hpPotion;

		if( _res.itemList != null )
		{
			_TotalInventory.Clear();
			_WeaponInven.Clear();
			_ArmorInven.Clear();
			_AccessoryInven.Clear();
			_PetInven.Clear();
			foreach( Item item in _res.itemList )
			{
				switch( DataManager.ConvertItemTypeStr( item.itemType ) )
				{
				case ItemType.eWeapon:		AddWeapon( item.isn, new CWeaponItem( item ) ); break;
				case ItemType.eArmor:		AddArmor( item.isn, new CArmorItem( item ) ); break;
				case ItemType.eAccessory:	AddAccessory( item.isn, new CAccessoryItem( item ) ); break;
				case ItemType.ePet:			AddPet( item.isn, new CPetItem( item ) ); break;
				}
			}
		}

		if( _res.missionList != null )
			MissionList = _res.missionList;
	}
}
