/*
 * Fills a store entry's name, description, price icon and price labels once at start from the
 * store item table row keyed by storeItemDataCode. When SKU use is on and the client's SKU list
 * holds an entry with the matching market id, the text comes from that SKU and the price shows
 * beside its currency symbol. Otherwise the name and price come from the table row. Both branches
 * take the icon from the row's sale type and look up two fixed-name siblings of the price label.
 * Static helpers map store sale and item types to sprite names, string keys and general item
 * types.
 */
using System;
using UnityEngine;

public class StoreItemDataRefer : MonoBehaviour
{
    /// <summary>
    /// Key into DataManager.storeItemData_lookUp; zero or a negative value skips all label filling.
    /// </summary>
    public int storeItemDataCode;
    public GameObject itemNameTarget;       // 아이템 명
    public GameObject itemDescTarget;       // 아이템 설명
    public GameObject priceIconTarget;      // 'G/C' 같은 아이콘
    public GameObject priceTextTarget;      // 아이템 가격
    // skuList 상품 연동을 위한 Parameter 변수
    public string _skuListMarketId;
    /// <summary>
    /// Turns on the SKU lookup and makes Start show the price label's parent at the end.
    /// </summary>
    public bool _skuLIstUseing;
    /// <summary>
    /// Set only in the SKU branch of Start; stays null otherwise.
    /// </summary>
    private DraveLio.IAP.IAPSku _skuListItem;


    void Start()
    {
        if (null != DataManager.Instance)
        {
            // Failing this check or the null DataManager check still reaches the final
            // _skuLIstUseing block, whereas the returns below end Start before it.
            if (0 < DataManager.Instance.storeItemData.Length && 0 < storeItemDataCode)
            {
                // An unknown code ends Start silently, skipping the final block too.
                if (DataManager.Instance.storeItemData_lookUp.ContainsKey(storeItemDataCode) == false)
                    return;

                StoreItemData itemData = DataManager.Instance.storeItemData_lookUp[storeItemDataCode];
                if (GameClient.Instance == null)
                {
                    return;
                }
                if (GameClient.Instance._mSkuList == null)
                {
                    return;
                }
                // The table branch runs when SKU use is off, the market id is null or the SKU list
                // has no SKU with that market id. In that branch _skuLIstUseing can still be true,
                // which picks Price_AOS below.
                if (_skuLIstUseing && _skuListMarketId != null && GameClient.Instance._mSkuList.Count > 0 && null != FindSkuListItem())
                {
                    // Same scan as FindSkuListItem: when several SKUs share the market id the last
                    // one wins, and since the condition above found a match, _skuListItem is never
                    // null below.
                    for (int i = 0; i < GameClient.Instance._mSkuList.Count; i++)
                    {
                        if (_skuListMarketId.Equals(GameClient.Instance._mSkuList[i].getMarketId()))
                        {
                            _skuListItem = GameClient.Instance._mSkuList[i];
                        }
                    }

                    if (null != itemNameTarget)
                    {
                        UILabel itemName = itemNameTarget.GetComponent<UILabel>();
                        if (null != itemName)
                        {
                            // Turning %@ into {0} and formatting with an empty string drops the
                            // placeholder, so "%@ Pack" becomes " Pack"; any other brace in the
                            // text makes string.Format throw a FormatException.
                            itemName.text = string.Format(_skuListItem.getDispName().Replace("%@", "{0}"), "");
                        }
                    }
                    if (null != itemDescTarget)
                    {
                        UILabel itemDesc = itemDescTarget.GetComponent<UILabel>();
                        if (null != itemDesc)
                        {
                            itemDesc.text = string.Format(_skuListItem.getDispNote().Replace("%@", "{0}"), "");
                        }
                    }
                    if (null != priceIconTarget)
                    {
                        UISprite priceIcon = priceIconTarget.GetComponent<UISprite>();
                        if (null != priceIcon)
                        {
                            // The icon still comes from the table row's sale type, not from the
                            // SKU.
                            priceIcon.spriteName = GetIconName(itemData.SaleType);
                        }
                    }
                    if (null != priceTextTarget)
                    {
                        UILabel priceText = priceTextTarget.GetComponent<UILabel>();
                        if (null != priceText)
                        {
                            // FindChild only checks direct children of the price label's parent,
                            // so both named objects must sit beside the label; each is hidden
                            // first and at most one is shown again below.
                            Transform tf_priceIconTarget = priceText.transform.parent.FindChild("StoreItemPriceIcon(Sku)");
                            if (null != tf_priceIconTarget)
                            {
                                tf_priceIconTarget.gameObject.SetActive(false);
                            }

                            priceText.text = string.Format(_skuListItem.getAmount().Replace("%@", "{0}"), "");
                            Transform tf_priceCurrencyTarget = priceText.transform.parent.FindChild("StoreItemPriceCurrency(Sku)");
                            if (null != tf_priceCurrencyTarget)
                            {
                                tf_priceCurrencyTarget.gameObject.SetActive(false);
                            }

                            // The icon child wins over the currency child: with both present, only
                            // the icon child shows, as a label with the SKU's currency symbol. It
                            // must carry a UILabel, since the result is used without a null check.
                            if (null != tf_priceIconTarget)
                            {
                                // 가격 표시에 쓰일 통화 이미지로 표시
                                tf_priceIconTarget.gameObject.SetActive(true);
                                UILabel priceLabel = tf_priceIconTarget.gameObject.GetComponent<UILabel>();
                                priceLabel.text = string.Format(_skuListItem.getCurrencySymbol().Replace("%@", "{0}"), "");
                            }
                            else if (null != tf_priceCurrencyTarget)
                            {
                                tf_priceCurrencyTarget.gameObject.SetActive(true);
                                UISprite priceSprite = tf_priceCurrencyTarget.GetComponent<UISprite>();
                                if (null != priceSprite)
                                {
                                    priceSprite.spriteName = "shop_cash";
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (null != itemNameTarget)
                    {
                        UILabel itemName = itemNameTarget.GetComponent<UILabel>();
                        if (null != itemName)
                        {
                            itemName.text = string.Format(itemData.Name.Replace("%@", "{0}") ,"");
                        }
                    }
                    if (null != itemDescTarget)
                    {
                        UILabel itemDesc = itemDescTarget.GetComponent<UILabel>();
                        if (null != itemDesc)
                        {
                            itemDesc.text = string.Format(itemData.Name.Replace("%@", "{0}"), "");
                        }
                    }
                    if (null != priceIconTarget)
                    {
                        UISprite priceIcon = priceIconTarget.GetComponent<UISprite>();
                        if (null != priceIcon)
                        {
                            priceIcon.spriteName = GetIconName(itemData.SaleType);
                        }
                    }
                    if (null != priceTextTarget)
                    {
                        UILabel priceText = priceTextTarget.GetComponent<UILabel>();
                        if (null != priceText)
                        {
                            Transform tf_priceIconTarget = priceText.transform.parent.FindChild("StoreItemPriceIcon(Sku)");
                            if (null != tf_priceIconTarget)
                            {
                                tf_priceIconTarget.gameObject.SetActive(false);
                            }

                            if (_skuLIstUseing)
                            {
                                priceText.text = GlobalVar.ConveringNumber(itemData.Price_AOS);
                            }
                            else
                            {                                    
                                priceText.text = GlobalVar.ConveringNumber(itemData.Price);
                            }
                            // In this branch the icon child stays hidden and the currency child
                            // only gets its sprite name; its active state is left as it was.
                            Transform tf_priceCurrencyTarget = priceText.transform.parent.FindChild("StoreItemPriceCurrency(Sku)");
                            if (null != tf_priceCurrencyTarget)
                            {
                                UISprite priceSprite = tf_priceCurrencyTarget.GetComponent<UISprite>();
                                if (null != priceSprite)
                                {
                                    priceSprite.spriteName = "shop_cash";
                                }
                            }
                        }
                    }
                }
            }
        }

        // Runs even when no row was found, and priceTextTarget is used without a null check, so
        // with SKU use on it must be assigned; this re-activates the price label's parent.
        if (_skuLIstUseing)
        {
            UILabel priceText = priceTextTarget.GetComponent<UILabel>();
            if (null != priceText)
            {
                Transform tf_priceIconTarget = priceText.transform.parent;
                tf_priceIconTarget.gameObject.SetActive(true);
            }
        }
    }


    void Update()
    {

    }

    /// <summary>
    /// Linear scan returning the last SKU whose market id equals _skuListMarketId, or null when
    /// none does; callers must first make sure GameClient.Instance, its SKU list and the market id
    /// are non-null.
    /// </summary>
    private DraveLio.IAP.IAPSku FindSkuListItem()
    {
        DraveLio.IAP.IAPSku found = null;
        for (int i = 0; i < GameClient.Instance._mSkuList.Count; i++)
        {
            if (_skuListMarketId.Equals(GameClient.Instance._mSkuList[i].getMarketId()))
            {
                found = GameClient.Instance._mSkuList[i];
            }
        }
        return found;
    }

    /// <summary>
    /// Maps a sale type to the price icon sprite name; any type other than Gold, Crystal or
    /// FriendShip yields an empty string.
    /// </summary>
    static public string GetIconName(eSaleType saleType)
    {
        eSaleType type = saleType;

        switch (type)
        {
            case eSaleType.Gold: return "shop_gold";
            case eSaleType.Crystal: return "shop_crystal";
            case eSaleType.FriendShip: return "Interface_friendPoint";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Returns a StringTable key rather than display text; the Decuple variants share their base
    /// type's key, and unlisted types such as Pet or Buff give an empty string.
    /// </summary>
    static public string GetItemTypeString(StoreItemData.ItemType itemType)
    {
        StoreItemData.ItemType type = itemType;

        switch (type)
        {
            case StoreItemData.ItemType.Weapon: return "DUNGEON_ONLY_WEAPON";
            case StoreItemData.ItemType.Armor: return "DUNGEON_ONLY_ARMOR";
            case StoreItemData.ItemType.Accessory: return "DUNGEON_ONLY_ACCESSORY";

            case StoreItemData.ItemType.Decuple_Weapon: return "DUNGEON_ONLY_WEAPON";
            case StoreItemData.ItemType.Decuple_Armor: return "DUNGEON_ONLY_ARMOR";
            case StoreItemData.ItemType.Decuple_Accessory: return "DUNGEON_ONLY_ACCESSORY";

            case StoreItemData.ItemType.Gold: return "ItemInfo_GOLD_ITENM";
            case StoreItemData.ItemType.Crystal: return "MSG_SYSTEM_22";
            case StoreItemData.ItemType.Stamina: return "INGAME_TITLE_POPUP_INFO_01";
            case StoreItemData.ItemType.Potion: return "ItemInfo_POTION_ITEM";

            default: return string.Empty;
        }
    }

    /// <summary>
    /// Works like a TryParse: true with a mapped type for the listed cases, otherwise false with
    /// itemType set to eCharacter, so callers must check the result before using it.
    /// </summary>
    static public bool ToGeneralItemType(StoreItemData.ItemType storeItemType, out ItemType itemType)
    {
        switch (storeItemType)
        {
            case StoreItemData.ItemType.Gold:
                itemType = ItemType.eGold; return true;

            case StoreItemData.ItemType.Crystal:
                itemType = ItemType.eCrystal; return true;

            case StoreItemData.ItemType.Stamina:
                // Stamina maps to ePortal, not to a type of its own.
                itemType = ItemType.ePortal; return true;

            case StoreItemData.ItemType.Potion:
                itemType = ItemType.ePotion; return true;

            case StoreItemData.ItemType.Pet:
                itemType = ItemType.ePet; return true;

            case StoreItemData.ItemType.Weapon:
                itemType = ItemType.eWeapon; return true;

            case StoreItemData.ItemType.Armor:
                itemType = ItemType.eArmor; return true;

            case StoreItemData.ItemType.Accessory:
                itemType = ItemType.eAccessory; return true;

            case StoreItemData.ItemType.Buff:
                itemType = ItemType.eBuff; return true;

            case StoreItemData.ItemType.FriendShip:
                itemType = ItemType.eFriendShip; return true;

            case StoreItemData.ItemType.Character:
                itemType = ItemType.eCharacter; return true;

            // Decuple variants fold into their base equipment type, so the two kinds cannot be
            // told apart afterwards.
            case StoreItemData.ItemType.Decuple_Weapon:
                itemType = ItemType.eWeapon; return true;

            case StoreItemData.ItemType.Decuple_Armor:
                itemType = ItemType.eArmor; return true;

            case StoreItemData.ItemType.Decuple_Accessory:
                itemType = ItemType.eAccessory; return true;

            default:
                itemType = ItemType.eCharacter;
                break;
        }
        return false;
    }
}
