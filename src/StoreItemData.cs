using System;

/// <summary>
/// A row of the store table: what a store entry sells (Type, a StoreItemData.ItemType value), its
/// currency and price. Price_AOS is the price shown on the store SKU list.
/// </summary>
[Serializable]
public class StoreItemData
{
	public enum ItemType
	{
		None = 0,
		Gold,
		Crystal,
		Stamina,
		Potion,
		Weapon,
		Armor,
		Accessory,
		Pet,
		Buff,
		FriendShip,
		Character,
		Decuple_Weapon,
		Decuple_Armor,
		Decuple_Accessory,
	}

	public int			Code;			// 상품 코드
	public string		Name;			// 상품 이름
	public int			Type;			// 상품 종류 (ItemType)
	public eSaleType	SaleType;		// 판매 재화
	public int			Price;			// 가격
	public int			Price_AOS;		// 마켓 가격
	public int			ToGold;			// 교환 골드

	public StoreItemData()
	{
	}

	public StoreItemData( StoreItemData _Data )
	{
		Code = _Data.Code;
		Name = _Data.Name;
		Type = _Data.Type;
		SaleType = _Data.SaleType;
		Price = _Data.Price;
		Price_AOS = _Data.Price_AOS;
		ToGold = _Data.ToGold;
	}
}
