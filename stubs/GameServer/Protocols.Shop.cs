// Stand-in for the game's HTTP game server (not the server): the shop's protocols.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The shop: a purchase names a row of the shipped store table (Store.csv), is charged the row's
	/// price in its currency and gives what the row's type says.
	/// </summary>
	static partial class Protocols
	{
		// Result codes the client knows (GameServerErrorCode).
		const int InvalidBuyItem = -54;
		const int GoldLack = -100103;
		const int HeavenStoneLack = -100203;
		const int CrystalLack = -101702;

		// StoreItemData.ItemType values the purchase gives by.
		const int StoreGold = 1, StoreWeapon = 5, StoreArmor = 6, StoreAccessory = 7, StorePet = 8, StoreCharacter = 11,
			StoreDecupleWeapon = 12, StoreDecupleAccessory = 14;

		const int DecupleCount = 10;

		static readonly Random Draw = new Random();

		static partial void AddShop(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			h["ShopBuy"] = (p, req, res) =>
			{
				int code = Int(req, "itemCode");
				Dictionary<string, string> row = Table("Store").Find(r => r["Code"] == code.ToString());
				if (row == null)
				{
					res["resultCode"] = InvalidBuyItem;
					return;
				}
				int lack = Pay(p, row["SaleType"], int.Parse(row["Price"]));
				if (lack != 0)
				{
					res["resultCode"] = lack;
					return;
				}
				res["resultMessage"] = "";
				int type = int.Parse(row["Type"]);
				if (type == StoreCharacter)
				{
					CharacterRecord hero = AddHero(p, code);
					Give(res, hero.isn, code, hero.level);
				}
				else if (type == StoreGold)
				{
					p.gold += int.Parse(row["ToGold"]);
					Give(res, 0, code, 0);
				}
				else if (type >= StoreWeapon && type <= StorePet)
				{
					ItemRecord item = AddItem(p, DrawCode(type));
					Give(res, item.isn, item.itemCode, item.level);
				}
				else if (type >= StoreDecupleWeapon && type <= StoreDecupleAccessory)
				{
					// The chest of ten of a category and its bonus item: both drawn here.
					JsonArray list = new JsonArray();
					for (int i = 0; i < DecupleCount; i++)
						list.Add(Reward(AddItem(p, DrawCode(type - StoreDecupleWeapon + StoreWeapon))));
					res["giveItemList"] = list;
					res["bonusItem"] = Reward(AddItem(p, DrawCode(type - StoreDecupleWeapon + StoreWeapon)));
				}
				else
				{
					ItemRecord item = AddItem(p, code);
					Give(res, item.isn, item.itemCode, item.level);
				}
			};
		}

		/// <summary>
		/// The package offers (EventCRM: the paid packages by type, season and group), as the
		/// stand-in's packages.json beside the program lists them. They are bought through the
		/// billing SDK, never here.
		/// </summary>
		static JsonNode Offers()
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "packages.json")));
		}

		/// <summary>
		/// Takes the price in the currency named; answers 0, or the lack's result code.
		/// </summary>
		static int Pay(PlayerRecord p, string saleType, int price)
		{
			switch (saleType)
			{
				case "Gold":
					if (p.gold < price)
						return GoldLack;
					p.gold -= price;
					break;
				case "Crystal":
					if (p.crystal < price)
						return CrystalLack;
					p.crystal -= price;
					break;
				case "HeavenStone":
					if (p.weaponHeavenStone < price)
						return HeavenStoneLack;
					p.weaponHeavenStone -= price;
					break;
			}
			return 0;
		}

		/// <summary>
		/// The draw of a weapon, armor, accessory or pet purchase is the server's to decide: here a
		/// row of the item's table picked at random.
		/// </summary>
		static int DrawCode(int storeType)
		{
			string[] tables = { "Weapon", "Armor", "Accessory", "Pet" };
			List<Dictionary<string, string>> rows = Table(tables[storeType - StoreWeapon]);
			return int.Parse(rows[Draw.Next(rows.Count)]["Code"]);
		}

		static ItemRecord AddItem(PlayerRecord p, int code)
		{
			ItemRecord item = new ItemRecord();
			item.isn = p.nextISN++;
			item.itemCode = code;
			p.items.Add(item);
			return item;
		}

		static void Give(JsonObject res, long isn, int code, int level)
		{
			res["giveISN"] = isn;
			res["giveItemCode"] = code;
			res["level"] = level;
		}

		// An item given as the client reads it (CRewardInfo).
		static JsonObject Reward(ItemRecord item)
		{
			JsonObject o = new JsonObject();
			o["giveISN"] = item.isn;
			o["giveItemCode"] = item.itemCode;
			o["giveCnt"] = 1;
			o["level"] = item.level;
			return o;
		}
	}
}
