using System;

/// <summary>
/// One helper the player can take into a stage: a friend, platform friend, guild member or
/// recommended player, with the character and the code, level, class and options of each
/// equipment slot.
/// </summary>
public class HelperInfo
{
	public long friendUSN;
	public FriendType friendType;
	public string nickName = string.Empty;
	public string characterName = string.Empty;
	public string photo = string.Empty;
	public int nPower;
	public long adventureBuddyDate;

	// The grid slot of this helper in a picker, -1 while it is not picked.
	public int nGridRegistIdx = -1;

	public int nCharacterCode;
	public int nCharacterLevel;

	public int nWeaponCode;
	public int nWeaponLevel;
	public int nWeaponClass;
	public ItemOptionData[] WeaponOptionDataArray;

	public int nBodyCode;
	public int nBodyLev;
	public int nBodyClass;
	public ItemOptionData[] BodyOptionDataArray;

	public int nHelmetCode;
	public int nHelmetLev;
	public int nHelmetClass;
	public ItemOptionData[] HelmetOptionDataArray;

	public int nGlovesCode;
	public int nGlovesLev;
	public int nGlovesClass;
	public ItemOptionData[] GlovesOptionDataArray;

	public int nShoesCode;
	public int nShoesLev;
	public int nShoesClass;
	public ItemOptionData[] ShoesOptionDataArray;

	public int nAccessoryCode;
	public int nAccessoryLevel;
	public int nAccessoryClass;
	public ItemOptionData[] AccessoryOptionDataArray;

	private CombatPowerFullData combatData;

	/// <summary>
	/// The helper's combat power, worked out from its equipment the first time it is read.
	/// </summary>
	public CombatPowerFullData CombatData
	{
		get
		{
			if (combatData == null)
				combatData = InGameData.GetCombatPower(this);
			return combatData;
		}
	}

	/// <summary>
	/// A recommended player from the game server's ranking data.
	/// </summary>
	public void SetData(HttpGameServer.RankDataInfoOutput inData)
	{
		SetData(inData, FriendType.Recommend);
	}

	/// <summary>
	/// A member of the player's guild.
	/// </summary>
	public void SetData(HttpGameServer.GuildMemberEntity inData)
	{
		SetData(inData, FriendType.Guild);
	}

	/// <summary>
	/// A game or platform friend of the player's friend list.
	/// </summary>
	public void SetData(CFriendInfo inData, FriendType inType)
	{
		friendUSN = inData.usn;
		friendType = inType;
		nickName = inData.nickName;
		nPower = inData.combatPower;
		adventureBuddyDate = inData.adventureBuddyDate;

		SetCharacter(inData.characterItemCode, inData.characterLv);
		SetWeapon(inData.weaponItemCode, inData.weaponLv, inData.WeaponOptionDataArray);
		SetBody(inData.armorItemCode, inData.armorLv, inData.BodyOptionDataArray);
		SetHelmet(inData.helmetItemCode, inData.helmetLv, inData.HelmetOptionDataArray);
		SetGloves(inData.gloveItemCode, inData.gloveLv, inData.GlovesOptionDataArray);
		SetShoes(inData.bootsItemCode, inData.bootsLv, inData.ShoesOptionDataArray);
		SetAccessory(inData.accessoryItemCode, inData.accessoryLv, inData.AccessoryOptionDataArray);
	}

	private void SetData(HttpGameServer.RankDataInfoOutput inData, FriendType inType)
	{
		friendUSN = inData.usn;
		friendType = inType;
		nickName = inData.nickName;
		nPower = inData.combatPower;

		SetCharacter(inData.characterItemCode, inData.characterLv);
		SetWeapon(inData.weaponItemCode, inData.weaponLv, inData.WeaponOptionDataArray);
		SetBody(inData.armorItemCode, inData.armorLv, inData.BodyOptionDataArray);
		SetHelmet(inData.helmetItemCode, inData.helmetLv, inData.HelmetOptionDataArray);
		SetGloves(inData.gloveItemCode, inData.gloveLv, inData.GlovesOptionDataArray);
		SetShoes(inData.bootsItemCode, inData.bootsLv, inData.ShoesOptionDataArray);
		SetAccessory(inData.accessoryItemCode, inData.accessoryLv, inData.AccessoryOptionDataArray);
	}

	private void SetCharacter(int code, int level)
	{
		nCharacterCode = code;
		nCharacterLevel = level;

		var characterData = DataManager.Instance.GetCharacterData(code, 1);
		if (characterData != null)
			characterName = characterData.Name;

		switch (code)
		{
		case 1000100: photo = "CharacterIcon_001"; break;
		case 1000200: photo = "CharacterIcon_002"; break;
		case 1000300: photo = "CharacterIcon_003"; break;
		}
	}

	private void SetWeapon(int code, int level, ItemOptionData[] options)
	{
		nWeaponCode = code;
		nWeaponLevel = level;
		WeaponOptionDataArray = options;
		if (code > 0)
		{
			WeaponData_TorraLor wd = DataManager.Instance.GetWeaponData_Code(code);
			if (wd != null)
				nWeaponClass = wd.Class;
		}
	}

	private void SetBody(int code, int level, ItemOptionData[] options)
	{
		nBodyCode = code;
		nBodyLev = level;
		BodyOptionDataArray = options;
		nBodyClass = ArmorClass(code);
	}

	private void SetHelmet(int code, int level, ItemOptionData[] options)
	{
		nHelmetCode = code;
		nHelmetLev = level;
		HelmetOptionDataArray = options;
		nHelmetClass = ArmorClass(code);
	}

	private void SetGloves(int code, int level, ItemOptionData[] options)
	{
		nGlovesCode = code;
		nGlovesLev = level;
		GlovesOptionDataArray = options;
		nGlovesClass = ArmorClass(code);
	}

	private void SetShoes(int code, int level, ItemOptionData[] options)
	{
		nShoesCode = code;
		nShoesLev = level;
		ShoesOptionDataArray = options;
		nShoesClass = ArmorClass(code);
	}

	private void SetAccessory(int code, int level, ItemOptionData[] options)
	{
		nAccessoryCode = code;
		nAccessoryLevel = level;
		AccessoryOptionDataArray = options;
		nAccessoryClass = ArmorClass(code);
	}

	// Armor and accessories share the armor table, as in HelperManager.AddRecommendFriend.
	private static int ArmorClass(int code)
	{
		if (code <= 0)
			return 0;
		ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(code);
		return ad != null ? (int)ad.Class : 0;
	}
}
