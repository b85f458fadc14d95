using UnityEngine;

/// <summary>
/// The game's event log (patch end, gifts, item sales and deletions). Each event becomes one line
/// of "key=value" fields sent through GameClient's RavLogAPI, or written to the console when no
/// sender is set.
/// </summary>
public static class FenretoLog
{
    public enum DeleteType
    {
        Sell,
        Material,
        Expire,
    }

    public static void PatchEnd()
    {
        Send("PatchEnd", string.Empty);
    }

    public static void TicketSend(long usn)
    {
        Send("TicketSend", "to=" + usn);
    }

    public static void ItemSell(ItemInfo item, int price)
    {
        Send("ItemSell", ItemFields(item) + " price=" + price);
    }

    /// <summary>
    /// An item removed from the inventory, with the materials used up with it (null when none),
    /// its serial number and the gold, crystal, friendship and heaven stone it gave.
    /// </summary>
    public static void ItemDelete(DeleteType type, ItemInfo item, ItemInfo material1, ItemInfo material2, ItemInfo material3, ItemInfo material4, long isn, int gold, int crystal, int friendShip, int heavenStone)
    {
        string fields = "type=" + type + " isn=" + isn + " " + ItemFields(item);
        ItemInfo[] materials = { material1, material2, material3, material4 };
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i] != null)
                fields += " material" + (i + 1) + "=[" + ItemFields(materials[i]) + "]";
        }
        fields += " gold=" + gold + " crystal=" + crystal + " friendShip=" + friendShip + " heavenStone=" + heavenStone;
        Send("ItemDelete", fields);
    }

    static string ItemFields(ItemInfo item)
    {
        return "item=" + item.Code + " level=" + item.Level;
    }

    static void Send(string category, string fields)
    {
        GameClient client = Object.FindObjectOfType(typeof(GameClient)) as GameClient;
        if (client != null && client.FenretoLogAPI != null)
            client.FenretoLogAPI.Send(category, fields);
        else
            Debug.Log("[GameLog] " + category + " " + fields);
    }
}
