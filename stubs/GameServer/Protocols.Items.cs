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
		static readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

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

			// A sale of several: each item sold pays its table's sell price.
			h["ShopSellList"] = (p, req, res) =>
			{
				JsonArray sold = new JsonArray();
				foreach (long isn in Longs(req, "isnList"))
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
				row["maxLv"] = item.maxLv > 0 ? item.maxLv : MaxLevel(item.itemCode, itemClass);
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

		/// <summary>
		/// A table the game ships (Data/Tables/&lt;name&gt;.csv beside the program), its rows by
		/// field name.
		/// </summary>
		static List<Dictionary<string, string>> Table(string name)
		{
			lock (tables)
			{
				List<Dictionary<string, string>> rows;
				if (tables.TryGetValue(name, out rows))
					return rows;
				rows = new List<Dictionary<string, string>>();
				string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Tables", name + ".csv"));
				string[] fields = lines[0].Split(',');
				for (int i = 1; i < lines.Length; i++)
				{
					if (lines[i].Trim().Length == 0)
						continue;
					string[] values = lines[i].Split(',');
					Dictionary<string, string> row = new Dictionary<string, string>();
					for (int f = 0; f < fields.Length && f < values.Length; f++)
						row[fields[f]] = values[f];
					rows.Add(row);
				}
				tables[name] = rows;
				return rows;
			}
		}
	}
}
