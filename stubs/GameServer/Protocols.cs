// Stand-in for the game's HTTP game server (not the server): a handler per protocol the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The protocols of the boot, the hero select/creation and the lobby. Each reads the fields of
	/// the client's Req and fills the fields of its Res that the client reads, from and into the
	/// player's record. Plain: no prices, rewards or limits of the game's rules.
	/// </summary>
	static partial class Protocols
	{
		// Result codes the client knows (GameServerErrorCode).
		const int CommonContentError = -50;
		const int NotExistEquipCharacter = -1102;
		const int FailEquipItem = -2602;

		const string LoginStepDone = "Idle";

		// The heroes' item codes (eCharacterCode); MakeCharacter names a hero by its index here.
		static readonly int[] HeroCodes = { 1000100, 1000200, 1000300 };

		internal static Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> Create(GameServer server)
		{
			Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h = new Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>>();

			// Boot: opens a session for the player id; a new player gets the seed record.
			h["SessionStart"] = (p, req, res) =>
			{
				string pid = Str(req, "pid");
				if (pid.Length == 0)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				PlayerRecord player = server.GetPlayer(pid);
				string nickName = Str(req, "nickName");
				if (player.nickName.Length == 0 && nickName.Length > 0)
					player.nickName = nickName;
				res["sessionID"] = server.OpenSession(player);
				res["loginStep"] = player.loginStep;
			};

			// Hero creation: the first hero ends the account creation.
			h["MakeCharacter"] = (p, req, res) =>
			{
				int index = Int(req, "characterCode");
				if (index < 0 || index >= HeroCodes.Length)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				AddHero(p, HeroCodes[index]);
				p.currentCharacter = HeroCodes[index];
				p.loginStep = LoginStepDone;
			};

			// Login: the whole record (the full reload's fields, the heroes and the progress).
			h["PlayerLoginAll"] = (p, req, res) =>
			{
				Total(p, res);
				res["usn"] = p.usn;
				res["nickName"] = p.nickName;
				res["currentCharacter"] = p.currentCharacter;
				res["storyChapter"] = p.storyChapter;
				res["storyStage"] = p.storyStage;
				JsonArray heroes = new JsonArray();
				foreach (CharacterRecord hero in p.characters)
				{
					JsonObject o = new JsonObject();
					o["csn"] = hero.isn;
					o["characterCode"] = hero.characterCode;
					o["level"] = hero.level;
					o["exp"] = hero.exp;
					heroes.Add(o);
				}
				res["characterList"] = heroes;
			};

			h["EquipCharacter"] = (p, req, res) =>
			{
				int code = Int(req, "characterCode");
				if (p.FindCharacter(code) == null)
				{
					res["resultCode"] = NotExistEquipCharacter;
					return;
				}
				p.currentCharacter = code;
			};

			h["ShopSell"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "isn"));
				if (item == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.items.Remove(item);
				p.gold += Int(req, "price");
				res["resultMessage"] = "";
			};

			h["ShopSellList"] = (p, req, res) =>
			{
				JsonArray sold = new JsonArray();
				foreach (long isn in Longs(req, "isnList"))
				{
					ItemRecord item = p.FindItem(isn);
					if (item != null)
					{
						p.items.Remove(item);
						sold.Add(isn);
					}
				}
				res["resultMessage"] = "";
				res["soldISNList"] = sold;
			};

			h["EquipItem"] = (p, req, res) =>
			{
				res["resultMessage"] = "";
				if (!Equip(p, Long(req, "isn"), Int(req, "characterCode")))
					res["resultCode"] = FailEquipItem;
			};

			h["EquipItemAll"] = (p, req, res) =>
			{
				JsonArray equipped = new JsonArray();
				int code = Int(req, "characterCode");
				foreach (long isn in Longs(req, "isnList"))
				{
					if (Equip(p, isn, code))
						equipped.Add(isn);
				}
				res["isnList"] = equipped;
			};

			h["UnequipItem"] = (p, req, res) =>
			{
				ItemRecord item = p.FindItem(Long(req, "isn"));
				if (item == null)
				{
					res["resultCode"] = FailEquipItem;
					return;
				}
				item.equippedBy = 0;
			};

			// Lobby: the reloads answer the record.
			h["ReloadAll"] = (p, req, res) =>
			{
				res["eventCRM"] = Offers();
			};
			h["ReloadTotal"] = (p, req, res) => Total(p, res);
			h["ContentsOnOff"] = (p, req, res) =>
			{
			};
			h["UserAttendanceInfo"] = (p, req, res) =>
			{
			};

			h["ReloadMenu"] = (p, req, res) =>
			{
				JsonObject achieve = new JsonObject();
				achieve["resultCode"] = 1;
				achieve["list"] = JsonSerializer.SerializeToNode(p.achievements, PlayerRecord.Options);
				JsonObject post = new JsonObject();
				post["resultCode"] = 1;
				post["friendshipPoint"] = p.friendshipPoint;
				post["ticket"] = p.ticket;
				post["gift"] = p.gift;
				post["roulette"] = p.roulette;
				res["userAchieveCompleteResponse"] = achieve;
				res["postCountResponse"] = post;
			};

			h["ReloadCrystal"] = (p, req, res) =>
			{
				res["count"] = p.crystal;
			};

			h["ReloadGold"] = (p, req, res) =>
			{
				res["count"] = p.gold;
			};

			h["ReloadHeavenStone"] = (p, req, res) =>
			{
				res["whCount"] = p.weaponHeavenStone;
				res["dhCount"] = p.defenceHeavenStone;
				res["ahCount"] = p.accessoryHeavenStone;
			};

			h["RechargeBattle1vs1"] = (p, req, res) =>
			{
				p.life1vs1 = p.lifeMax;
				res["life"] = p.life1vs1;
				res["lifeTime"] = 0L;
			};

			h["RechargeBattle3vs3"] = (p, req, res) =>
			{
				p.life3vs3 = p.lifeMax;
				res["life"] = p.life3vs3;
				res["lifeTime"] = 0L;
			};

			// The week's dungeon: the server's time (ms since the epoch, UTC) and a fresh key.
			h["WeeklyDungeoninfo"] = (p, req, res) =>
			{
				res["weekDate"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				res["dungeonUniqueKey"] = p.nextISN++;
				res["dungeonGuid"] = Guid.NewGuid().ToString("N");
			};

			h["AchievementProceedList"] = (p, req, res) =>
			{
				res["list"] = JsonSerializer.SerializeToNode(p.achievements, PlayerRecord.Options);
			};

			h["CheckUserTutorialProgress"] = (p, req, res) =>
			{
				TutorialRecord step = new TutorialRecord();
				step.checkType = Int(req, "checkType");
				step.param1 = Int(req, "param1");
				step.param2 = Int(req, "param2");
				step.param3 = Int(req, "param3");
				p.tutorialProgress.Add(step);
				CompleteTutorialStep(p, step);
			};

			h["BossRaidList"] = (p, req, res) =>
			{
				res["bossRaidList"] = new JsonArray();
			};

			AddLobby(h, server);
			AddStage(h, server);
			AddCombat(h, server);
			AddItems(h, server);
			AddShop(h, server);
			AddSocial(h, server);
			AddPvp(h, server);
			AddMisc(h, server);
			return h;
		}

		// Each area's protocols, in its own file (Protocols.<Area>.cs).
		static partial void AddLobby(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddStage(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddCombat(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddItems(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddShop(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddSocial(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddPvp(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);
		static partial void AddMisc(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server);

		// The currencies and the items, an item's type named by its code's millions as the client
		// reads them (2: weapon, 3: armor, 4: accessory, 5: pet).
		static void Total(PlayerRecord p, JsonObject res)
		{
			res["gold"] = p.gold;
			res["crystal"] = p.crystal;
			res["friendShipPoint"] = p.friendshipPoint;
			res["wpnHeavenStone"] = p.weaponHeavenStone;
			res["armHeavenStone"] = p.defenceHeavenStone;
			res["accHeavenStone"] = p.accessoryHeavenStone;
			res["hpPotion"] = p.hpPotion;
			string[] types = { "Weapon", "Armor", "Accessory", "Pet" };
			JsonArray items = new JsonArray();
			foreach (ItemRecord item in p.items)
			{
				int type = item.itemCode / 1000000 - 2;
				JsonObject o = new JsonObject();
				o["isn"] = item.isn;
				o["itemCode"] = item.itemCode;
				o["itemType"] = type >= 0 && type < types.Length ? types[type] : "";
				o["level"] = item.level;
				o["equipCharCode"] = item.equippedBy;
				items.Add(o);
			}
			res["itemList"] = items;
		}

		static CharacterRecord AddHero(PlayerRecord p, int code)
		{
			CharacterRecord hero = p.FindCharacter(code);
			if (hero == null)
			{
				hero = new CharacterRecord();
				hero.characterCode = code;
				hero.isn = p.nextISN++;
				p.characters.Add(hero);
			}
			return hero;
		}

		static bool Equip(PlayerRecord p, long isn, int characterCode)
		{
			ItemRecord item = p.FindItem(isn);
			if (item == null || p.FindCharacter(characterCode) == null)
				return false;
			item.equippedBy = characterCode;
			return true;
		}

		/// <summary>
		/// The rows of a table shipped with the game (Data/Tables/<name>.csv beside the program),
		/// each by its header's field names.
		/// </summary>
		static List<Dictionary<string, string>> Table(string name)
		{
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "Tables", name + ".csv"));
			string[] header = lines[0].Split(',');
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
					continue;
				string[] cells = lines[i].Split(',');
				Dictionary<string, string> row = new Dictionary<string, string>();
				for (int c = 0; c < header.Length && c < cells.Length; c++)
					row[header[c]] = cells[c];
				rows.Add(row);
			}
			return rows;
		}

		static string Str(JsonObject o, string name)
		{
			JsonNode n = o[name];
			return n == null ? "" : n.GetValue<string>();
		}

		static int Int(JsonObject o, string name)
		{
			JsonNode n = o[name];
			return n == null ? 0 : n.GetValue<int>();
		}

		static long Long(JsonObject o, string name)
		{
			JsonNode n = o[name];
			return n == null ? 0L : n.GetValue<long>();
		}

		static List<long> Longs(JsonObject o, string name)
		{
			List<long> list = new List<long>();
			JsonArray a = o[name] as JsonArray;
			if (a != null)
			{
				foreach (JsonNode n in a)
					list.Add(n.GetValue<long>());
			}
			return list;
		}
	}
}
