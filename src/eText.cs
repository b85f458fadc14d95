/// <summary>
/// Keys of single texts.
/// </summary>
public enum eText
{
	itemCodeError = 0,
	InsufficientItem,
	NotEnoughBossAmmo,
	NotEnoughGamer,
	NotEquipWeapon,
}
