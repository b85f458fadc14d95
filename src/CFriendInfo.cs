using System;

/// <summary>
/// A friend of the player as the buddy list gives it: who he is, when the friendship point can be
/// sent again, and the gear his helper character wears.
/// </summary>
[Serializable]
public class CFriendInfo
{
	public long		usn = -1;
	public string	nickName = string.Empty;
	public string	imageUrl = string.Empty;
	public int		combatPower;

	/// <summary>
	/// Server UTC milliseconds until which no friendship point can be sent.
	/// </summary>
	public long		friendShipExpiredDate;
	/// <summary>
	/// Server UTC milliseconds of the last time this friend was taken along as a helper.
	/// </summary>
	public long		adventureBuddyDate;
	public long		loginDate;

	public int		characterItemCode;
	public int		characterLv;
	public int		weaponItemCode;
	public int		weaponLv;
	public ItemOptionData[] WeaponOptionDataArray;
	public int		armorItemCode;
	public int		armorLv;
	public ItemOptionData[] BodyOptionDataArray;
	public int		helmetItemCode;
	public int		helmetLv;
	public ItemOptionData[] HelmetOptionDataArray;
	public int		gloveItemCode;
	public int		gloveLv;
	public ItemOptionData[] GlovesOptionDataArray;
	public int		bootsItemCode;
	public int		bootsLv;
	public ItemOptionData[] ShoesOptionDataArray;
	public int		accessoryItemCode;
	public int		accessoryLv;
	public ItemOptionData[] AccessoryOptionDataArray;

	public CFriendInfo()
	{
	}
}
