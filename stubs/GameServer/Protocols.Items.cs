// Stand-in for the game's HTTP game server (not the server): the inventory's, the smithy's and the
// pets' protocols.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The inventory tabs' capacities, as the login hands them to the client.
	/// </summary>
	public partial class PlayerRecord
	{
		public int maxInvenWeapon = 12;
		public int maxInvenArmor = 12;
		public int maxInvenAccessory = 12;
		public int maxInvenPet = 12;
	}

	/// <summary>
	/// What the client reads of an item besides its code and level: its exp, enhance level and
	/// the hero index it is made for; maxLv 0 is the smith table's max level of its type and class.
	/// </summary>
	public partial class ItemRecord
	{
		public int exp;
		public int enhanceLv;
		public int maxLv;
		public int onlyCharIdx;
	}

	static partial class Protocols
	{
		// The client's code for a sale of a worn item (GameServerErrorCode.RESELL_ITEM_EQUIP).
		const int ResellItemEquip = -7502;

		static partial void AddItems(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			// The login and the full reload: each item's row gets its class, max level, exp,
			// enhance level and hero index; the login the tabs' capacities.
			Action<PlayerRecord, JsonObject, JsonObject> login = h["PlayerLoginAll"];
			h["PlayerLoginAll"] = (p, req, res) =>
			{
				login(p, req, res);
				ItemRows(p, res);
				res["maxInvenWeapon"] = p.maxInvenWeapon;
				res["maxInvenArmor"] = p.maxInvenArmor;
				res["maxInvenAccessory"] = p.maxInvenAccessory;
				res["maxInvenPet"] = p.maxInvenPet;
			};
			Action<PlayerRecord, JsonObject, JsonObject> total = h["ReloadTotal"];
			h["ReloadTotal"] = (p, req, res) =>
			{
				total(p, req, res);
				ItemRows(p, res);
			};

			// A hero wears one piece a slot: what he wore in the new piece's slot comes off.
			Action<PlayerRecord, JsonObject, JsonObject> equip = h["EquipItem"];
			h["EquipItem"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "isn"));
				int hero = Int(req, "characterCode");
				if (item != null)
				{
					foreach (ItemRecord worn in p.items)
					{
						if (worn != item && worn.equippedBy == hero && Slot(worn.itemCode) == Slot(item.itemCode))
							worn.equippedBy = 0;
					}
				}
				equip(p, req, res);
			};

			// A sale of several: each item sold pays its table's sell price. A worn item can't be
			// sold: a list holding one is refused whole (the client sells none on a refusal).
			h["ShopSellList"] = (p, req, res) =>
			{
				List<long> isns = Longs(req, "isnList");
				if (p.items.Exists(i => i.equippedBy > 0 && isns.Contains(i.isn)))
				{
					res["resultCode"] = ResellItemEquip;
					return;
				}
				JsonArray sold = new JsonArray();
				foreach (long isn in isns)
				{
					ItemRecord item = p.FindItem(isn);
					if (item != null)
					{
						p.items.Remove(item);
						p.gold += SellPrice(item.itemCode);
						sold.Add(isn);
					}
				}
				res["resultMessage"] = "";
				res["soldISNList"] = sold;
			};

			// Level-up: each material gives the enchant rate's points for the base's and its class,
			// plus its enchant cost's exp bonus, and costs its enchant cost's gold; the materials
			// are used up. The base keeps its exp within its level, up to its max level.
			h["Levelup"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "baseISN"));
				List<ItemRecord> materials = Materials(p, Longs(req, "materialISNList"));
				if (item == null || materials == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				int itemClass = ItemClass(item.itemCode);
				int gold = 0;
				int exp = item.exp;
				foreach (ItemRecord material in materials)
				{
					int materialClass = ItemClass(material.itemCode);
					Dictionary<string, string> cost = EnchantCost(materialClass, material.level);
					gold += cost == null ? 0 : int.Parse(cost["Gold"]);
					exp += EnchantPoint(itemClass, materialClass) + (cost == null ? 0 : (int)float.Parse(cost["ExpBonus"], System.Globalization.CultureInfo.InvariantCulture));
				}
				if (gold > p.gold)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.gold -= gold;
				foreach (ItemRecord material in materials)
					p.items.Remove(material);
				int maxLevel = MaxLevelOf(item);
				while (item.level < maxLevel)
				{
					Dictionary<string, string> cost = EnchantCost(itemClass, item.level);
					int need = cost == null ? 0 : int.Parse(cost["LevelUpExp"]);
					if (need <= 0 || exp < need)
						break;
					exp -= need;
					item.level++;
				}
				item.exp = item.level < maxLevel ? exp : 0;
				res["remainGold"] = p.gold;
				res["level"] = item.level;
				res["exp"] = item.exp;
			};

			// Enhance: the base's enchant cost for its class and level is paid (its gold and heaven
			// stones of the kind it names), the material is used up and the base gains a level.
			// Whether an enhance succeeds is the server's to decide: here it always does.
			h["Enhance"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "baseISN"));
				List<ItemRecord> materials = Materials(p, Longs(req, "materialISNList"));
				Dictionary<string, string> cost = item == null ? null : EnchantCost(ItemClass(item.itemCode), item.level);
				int gold = cost == null ? 0 : int.Parse(cost["Gold"]);
				int stones = cost == null ? 0 : int.Parse(cost["HeavenStone"]);
				string kind = cost == null ? "" : cost["HeavenStoneType"];
				if (item == null || materials == null || item.level >= MaxLevelOf(item) || gold > p.gold || stones > HeavenStones(p, kind))
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.gold -= gold;
				HeavenStones(p, kind) -= stones;
				foreach (ItemRecord material in materials)
					p.items.Remove(material);
				item.level++;
				item.exp = 0;
				res["enhancePoint"] = 0;
			};

			// Mix of two pieces or two pets: both are used up and one new item is given. What it is
			// is the server's to decide: here the first item of the base's table one class higher
			// (of the same type for a weapon), else one of the base's code. A piece's mix costs the
			// smith table's combine cost.
			h["Mix"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "baseISN"));
				ItemRecord material = p.FindItem(Long(req, "materialISN"));
				if (item == null || material == null || item == material)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				int itemClass = ItemClass(item.itemCode);
				Dictionary<string, string> smith = SmithRow(item.itemCode, itemClass);
				int gold = smith == null ? 0 : int.Parse(smith["CombineCost"]);
				if (gold > p.gold)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.gold -= gold;
				Dictionary<string, string> row = ItemRow(item.itemCode);
				Dictionary<string, string> next = Table(TableOf(item.itemCode)).Find(r => int.Parse(r["Class"]) == itemClass + 1
					&& (!row.ContainsKey("Type") || r["Type"] == row["Type"]));
				p.items.Remove(item);
				p.items.Remove(material);
				ItemRecord given = new ItemRecord();
				given.isn = p.nextISN++;
				given.itemCode = next != null ? int.Parse(next["Code"]) : item.itemCode;
				given.onlyCharIdx = item.onlyCharIdx;
				p.items.Add(given);
				GivenItem(given, res);
			};

			// Growth: a piece at its max level becomes the piece its table names (UpgradeItemCode),
			// in place, for the smith table's grade-up cost in gold and its heaven stones (of the
			// kind HeavenStoneType names: 1 weapon, 2 armour, 3 accessory); the currencies answer as
			// totals.
			h["Growth"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "baseISN"));
				Dictionary<string, string> row = item == null ? null : ItemRow(item.itemCode);
				int upgrade = row != null && row.ContainsKey("UpgradeItemCode") ? int.Parse(row["UpgradeItemCode"]) : 0;
				Dictionary<string, string> smith = upgrade == 0 ? null : SmithRow(item.itemCode, ItemClass(item.itemCode));
				int gold = smith == null ? 0 : int.Parse(smith["GradeUpCost"]);
				int stones = smith == null ? 0 : int.Parse(smith["HeavenStoneCost"]);
				string kind = smith == null ? "" : smith["HeavenStoneType"];
				if (upgrade == 0 || item.level < MaxLevelOf(item) || gold > p.gold || stones > HeavenStones(p, kind))
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.gold -= gold;
				HeavenStones(p, kind) -= stones;
				item.itemCode = upgrade;
				item.level = 1;
				item.exp = 0;
				item.maxLv = 0;
				GivenItem(item, res);
				res["weaponHS"] = p.weaponHeavenStone;
				res["defenceHS"] = p.defenceHeavenStone;
				res["accessoryHS"] = p.accessoryHeavenStone;
				res["costType"] = 1;
				res["cost"] = p.gold;
			};

			// Transcendence: a material of the base's code is used up and the base's max level
			// rises by the smith table's OverLV, up to its MaxOverLV, for its OverLVCost in gold.
			h["Transcendence"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "baseISN"));
				ItemRecord material = p.FindItem(Long(req, "materialISN"));
				Dictionary<string, string> smith = item == null ? null : SmithRow(item.itemCode, ItemClass(item.itemCode));
				if (smith == null || material == null || material == item || material.itemCode != item.itemCode)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				int maxLevel = MaxLevelOf(item);
				int gold = int.Parse(smith["OverLVCost"]);
				if (maxLevel >= int.Parse(smith["MaxOverLV"]) || gold > p.gold)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.gold -= gold;
				p.items.Remove(material);
				item.maxLv = Math.Min(maxLevel + int.Parse(smith["OverLV"]), int.Parse(smith["MaxOverLV"]));
				GivenItem(item, res);
				res["giveMaxLv"] = item.maxLv;
			};
		}

		/// <summary>
		/// The record's items of the ISNs, or null when one is not owned.
		/// </summary>
		static List<ItemRecord> Materials(PlayerRecord p, List<long> isns)
		{
			List<ItemRecord> materials = new List<ItemRecord>();
			foreach (long isn in isns)
			{
				ItemRecord material = p.FindItem(isn);
				if (material == null)
					return null;
				materials.Add(material);
			}
			return materials;
		}

		/// <summary>
		/// The fields of an item the smithy's answers give.
		/// </summary>
		static void GivenItem(ItemRecord item, JsonObject res)
		{
			res["giveISN"] = item.isn;
			res["giveItemCode"] = item.itemCode;
			res["itemLevel"] = item.level;
			res["itemMaxLv"] = MaxLevelOf(item);
			res["itemExp"] = item.exp;
			res["enhanceLv"] = item.enhanceLv;
			res["onlyCharIdx"] = item.onlyCharIdx;
		}

		/// <summary>
		/// The record's heaven stones of a kind as the tables name it: 1 weapon, 2 armour, 3 accessory.
		/// </summary>
		static ref int HeavenStones(PlayerRecord p, string kind)
		{
			if (kind == "1")
				return ref p.weaponHeavenStone;
			if (kind == "2")
				return ref p.defenceHeavenStone;
			return ref p.accessoryHeavenStone;
		}

		static int MaxLevelOf(ItemRecord item)
		{
			return item.maxLv > 0 ? item.maxLv : MaxLevel(item.itemCode, ItemClass(item.itemCode));
		}

		static Dictionary<string, string> EnchantCost(int itemClass, int level)
		{
			return Table("EnchantCost").Find(r => r["Class"] == itemClass.ToString() && r["Level"] == level.ToString());
		}

		static int EnchantPoint(int mainClass, int subClass)
		{
			Dictionary<string, string> row = Table("EnchantRate").Find(r => r["MainClass"] == mainClass.ToString() && r["SubClass"] == subClass.ToString());
			return row == null ? 0 : int.Parse(row["Point"]);
		}

		static Dictionary<string, string> SmithRow(int itemCode, int itemClass)
		{
			return Table("Smith").Find(r => r["Type"] == "e" + TableOf(itemCode) && r["Class"] == itemClass.ToString());
		}

		/// <summary>
		/// Adds to each row of res's itemList what the record and the tables know of the item.
		/// </summary>
		static void ItemRows(PlayerRecord p, JsonObject res)
		{
			JsonArray rows = res["itemList"] as JsonArray;
			if (rows == null)
				return;
			foreach (JsonNode row in rows)
			{
				ItemRecord item = p.FindItem(row["isn"].GetValue<long>());
				int itemClass = ItemClass(item.itemCode);
				row["itemClass"] = itemClass.ToString();
				row["maxLv"] = MaxLevelOf(item);
				row["exp"] = item.exp;
				row["enhanceLv"] = item.enhanceLv;
				row["onlyCharIdx"] = item.onlyCharIdx;
			}
		}

		/// <summary>
		/// The table of an item code: its millions name the kind (2 weapon, 3 armour, 4 accessory,
		/// 5 pet).
		/// </summary>
		static string TableOf(int itemCode)
		{
			switch (itemCode / 1000000)
			{
				case 2: return "Weapon";
				case 3: return "Armor";
				case 4: return "Accessory";
				case 5: return "Pet";
			}
			return null;
		}

		/// <summary>
		/// The item's row of its table (by Code), or null.
		/// </summary>
		static Dictionary<string, string> ItemRow(int itemCode)
		{
			string table = TableOf(itemCode);
			return table == null ? null : Table(table).Find(r => r["Code"] == itemCode.ToString());
		}

		static int ItemClass(int itemCode)
		{
			Dictionary<string, string> row = ItemRow(itemCode);
			return row == null ? 0 : int.Parse(row["Class"]);
		}

		static int SellPrice(int itemCode)
		{
			Dictionary<string, string> row = ItemRow(itemCode);
			return row == null ? 0 : int.Parse(row["SellPrice"]);
		}

		/// <summary>
		/// The smith table's max level of the item's kind and class (0 for a pet or an unknown item).
		/// </summary>
		static int MaxLevel(int itemCode, int itemClass)
		{
			string table = TableOf(itemCode);
			Dictionary<string, string> row = Table("Smith").Find(r => r["Type"] == "e" + table && r["Class"] == itemClass.ToString());
			return row == null ? 0 : int.Parse(row["MaxLV"]);
		}

		/// <summary>
		/// The slot an item takes on a hero: its kind, and for armour its part (Category1).
		/// </summary>
		static string Slot(int itemCode)
		{
			Dictionary<string, string> row = ItemRow(itemCode);
			string table = TableOf(itemCode);
			return table == "Armor" && row != null ? table + row["Category1"] : table;
		}
	}
}
