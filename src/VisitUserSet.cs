/// <summary>
/// The equipment of another user being visited from a ranking (UIRankPopupItem.OnInvite). The
/// visit in progress is curUserSet; each visit replaces it. CItem reads the visited character from
/// charItemCode.
/// </summary>
public class VisitUserSet
{
	public static VisitUserSet curUserSet;

	public string userId;
	public string nickName;
	public string imageUrl;
	public FriendType Type;

	public long usn;
	public int combatPower;
	public int charItemCode;
	public CharacterItemInfo CharItemInfo = new CharacterItemInfo();

	/// <summary>
	/// Fills the set from the packed set stored with a ranking score.
	/// </summary>
	public void FromExtraInfoWeaponSet(FenretoRanking.ExtraInfo.WeaponSet weapons)
	{
		usn = weapons.usn;
		combatPower = weapons.bp;
		charItemCode = weapons.cI;

		CharItemInfo.Character.Code = weapons.cI;
		CharItemInfo.Character.Level = weapons.cL;
		CharItemInfo.Weapon.InputData(weapons.wI, weapons.wL, weapons.WeaponOptionDataArray);
		CharItemInfo.Body.InputData(weapons.mI, weapons.mL, weapons.BodyOptionDataArray);
		CharItemInfo.Helmet.InputData(weapons.hI, weapons.hL, weapons.HelmetOptionDataArray);
		CharItemInfo.Gloves.InputData(weapons.aI, weapons.aL, weapons.GlovesOptionDataArray);
		CharItemInfo.Shoes.InputData(weapons.bI, weapons.bL, weapons.ShoesOptionDataArray);
		CharItemInfo.Accessory.InputData(weapons.nI, weapons.nL, weapons.AccessoryOptionDataArray);
		CharItemInfo.Pet.Code = weapons.pI;
	}

	/// <summary>
	/// Fills the set from the game server's answer to a visit (the user's name and equipment).
	/// </summary>
	public void SetData(HttpGameServer.RankDataInfoOutput data)
	{
		usn = data.usn;
		nickName = data.nickName;
		combatPower = data.combatPower;
		charItemCode = data.characterItemCode;

		CharItemInfo.Character.Code = data.characterItemCode;
		CharItemInfo.Character.Level = data.characterLv;
		CharItemInfo.Weapon.InputData(data.weaponItemCode, data.weaponLv, data.WeaponOptionDataArray);
		CharItemInfo.Body.InputData(data.armorItemCode, data.armorLv, data.BodyOptionDataArray);
		CharItemInfo.Helmet.InputData(data.helmetItemCode, data.helmetLv, data.HelmetOptionDataArray);
		CharItemInfo.Gloves.InputData(data.gloveItemCode, data.gloveLv, data.GlovesOptionDataArray);
		CharItemInfo.Shoes.InputData(data.bootsItemCode, data.bootsLv, data.ShoesOptionDataArray);
		CharItemInfo.Accessory.InputData(data.accessoryItemCode, data.accessoryLv, data.AccessoryOptionDataArray);
	}
}
