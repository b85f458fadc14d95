// Stand-in for the game's HTTP game server (not the server): the stage protocols (adventure and
// quest clears, continues, the weekly dungeon, the training centre).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The adventure's progress (the chapter in progress and the stages cleared in it, both from 0),
	/// the best stars of each stage and the weekly dungeon's tickets.
	/// </summary>
	public partial class PlayerRecord
	{
		public int adventureChapter;
		public int adventureStage;
		public List<StageStarRecord> stageStars = new List<StageStarRecord>();
		public int weeklyTicket = 5;
		public int weeklyTicketMax = 5;
		public int weeklyRevives;
	}

	/// <summary>
	/// A stage's best stars; chapter and stage as ClearAdventure sends them (from 1).
	/// </summary>
	public class StageStarRecord
	{
		public int chapter;
		public int stage;
		public int stars;
	}

	static partial class Protocols
	{
		const int NotEnoughGold = -51;
		const int NotEnoughCrystal = -52;
		const int NotEnoughTicket = -53;
		// The stages of a chapter, as the client's map has them (GlobalVar.GetStageCount).
		const int StagesPerChapter = 5;
		// The adventure's star mission (Achievement table), counting the best stars of every stage.
		const int AdventureStarAchievement = 9001;
		// The crystals a weekly dungeon's ticket recharge costs (the server's price).
		const int WeeklyTicketChargeCrystal = 10;

		static partial void AddStage(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			// Login: the record's adventure progress with the rest of it.
			Action<PlayerRecord, JsonObject, JsonObject> login = h["PlayerLoginAll"];
			h["PlayerLoginAll"] = (p, req, res) =>
			{
				login(p, req, res);
				res["adventureChapter"] = p.adventureChapter;
				res["adventureStage"] = p.adventureStage;
			};

			// A temple quest or the prolog: the player carries no potions in.
			h["EnterQuest"] = (p, req, res) =>
			{
				res["hpPotionCount"] = 0;
			};

			// The quest's end: a clear moves the story progress on.
			h["ClearQuest"] = (p, req, res) =>
			{
				if (Bool(req, "cleared"))
				{
					p.storyChapter = Math.Max(p.storyChapter, Int(req, "chapter"));
					p.storyStage = Math.Max(p.storyStage, Int(req, "stage"));
				}
				res["giveISN"] = 0;
				res["giveItemCode"] = 0;
			};

			// An adventure stage's end (mainStage and troubleSeq from 1): the potions drunk in it are
			// taken off; a clear pays the gold and exp the stage counted, keeps the best stars and
			// moves the progress past the stage.
			// No item is given (rewardItem null: the plain result window).
			h["ClearAdventure"] = (p, req, res) =>
			{
				p.hpPotion -= Int(req, "useHpPotion");
				if (!Bool(req, "cleared"))
					return;
				int chapter = Int(req, "mainStage");
				int stage = Int(req, "troubleSeq");
				p.gold += Int(req, "addGold");
				AddExp(p.FindCharacter(p.currentCharacter), Int(req, "addExp"));

				StageStarRecord best = p.stageStars.Find(s => s.chapter == chapter && s.stage == stage);
				if (best == null)
				{
					best = new StageStarRecord();
					best.chapter = chapter;
					best.stage = stage;
					p.stageStars.Add(best);
				}
				best.stars = Math.Max(best.stars, Int(req, "starCount"));
				CountStars(p);

				if (chapter - 1 == p.adventureChapter && stage > p.adventureStage)
				{
					p.adventureStage = stage;
					if (p.adventureStage >= StagesPerChapter)
					{
						p.adventureChapter++;
						p.adventureStage = 0;
					}
				}
			};

			// A revive in a stage, paid with crystals.
			h["ContinueAdventure"] = (p, req, res) =>
			{
				int price = Int(req, "crystalCount");
				if (p.crystal < price)
				{
					res["resultCode"] = NotEnoughCrystal;
					return;
				}
				p.crystal -= price;
			};

			// The weekly dungeon: entering spends a ticket.
			h["EnterWeeklyDungeon"] = (p, req, res) =>
			{
				if (p.weeklyTicket <= 0)
				{
					res["resultCode"] = NotEnoughTicket;
					return;
				}
				p.weeklyTicket--;
				p.weeklyRevives = 0;
			};

			h["WeeklyTicketCharge"] = (p, req, res) =>
			{
				if (p.crystal < WeeklyTicketChargeCrystal)
				{
					res["resultCode"] = NotEnoughCrystal;
					return;
				}
				p.crystal -= WeeklyTicketChargeCrystal;
				p.weeklyTicket = p.weeklyTicketMax;
			};

			// A revive in the weekly dungeon; its price is the day's RetryCost in crystals, doubled for
			// each revive already paid in this run (as the client's popup asks).
			h["ReviveWeeklyDungeon"] = (p, req, res) =>
			{
				int price = WeeklyRetryCost(Int(req, "difficultyLv")) << p.weeklyRevives;
				if (p.crystal < price)
				{
					res["resultCode"] = NotEnoughCrystal;
					return;
				}
				p.crystal -= price;
				p.weeklyRevives++;
			};

			h["ContinueWeeklyDungeon"] = (p, req, res) =>
			{
			};

			// The weekly dungeon's end: no reward item (rwdItemInfo null).
			h["ClearWeeklyDungeon"] = (p, req, res) =>
			{
			};

			h["ClearWeeklyMaxFloor"] = (p, req, res) =>
			{
			};

			// The training centre: the training row's price (MoneyType 1 gold, 2 crystals) and its
			// exp for the hero.
			h["Trainingcenter"] = (p, req, res) =>
			{
				Dictionary<string, string> row = Table("Training").Find(r => r["Index"] == Int(req, "trainingIndex").ToString());
				CharacterRecord hero = p.FindCharacter(Int(req, "characterCode"));
				if (row == null || hero == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				int cost = int.Parse(row["Cost"]);
				bool gold = row["MoneyType"] == "1";
				if ((gold ? p.gold : p.crystal) < cost)
				{
					res["resultCode"] = gold ? NotEnoughGold : NotEnoughCrystal;
					return;
				}
				if (gold)
					p.gold -= cost;
				else
					p.crystal -= cost;
				AddExp(hero, int.Parse(row["Exp"]));
			};
		}

		/// <summary>
		/// The star mission's count: the best stars of all stages, complete once its step's
		/// CheckCount is reached.
		/// </summary>
		static void CountStars(PlayerRecord p)
		{
			AchievementRecord record = p.achievements.Find(a => a.Code == AdventureStarAchievement);
			if (record == null)
			{
				record = new AchievementRecord();
				record.Code = AdventureStarAchievement;
				record.Step = 1;
				p.achievements.Add(record);
			}
			record.Count = 0;
			foreach (StageStarRecord stage in p.stageStars)
				record.Count += stage.stars;
			Dictionary<string, string> row = Table("Achievement").Find(r => r["Code"] == record.Code.ToString() && r["Step"] == record.Step.ToString());
			if (record.State != AchievementReceipt)
				record.State = record.Count >= int.Parse(row["CheckCount"]) ? AchievementComplete : AchievementProgress;
		}

		/// <summary>
		/// Exp for a hero; his level is the highest whose LevelUpExpPoint (Character table, the total
		/// exp of that level) he has reached.
		/// </summary>
		static void AddExp(CharacterRecord hero, int exp)
		{
			hero.exp += exp;
			foreach (Dictionary<string, string> row in Table("Character"))
			{
				if (row["ItemCode"] == hero.characterCode.ToString() && hero.exp >= int.Parse(row["LevelUpExpPoint"]))
					hero.level = Math.Max(hero.level, int.Parse(row["Level"]));
			}
		}

		static int WeeklyRetryCost(int index)
		{
			Dictionary<string, string> row = Table("DailyAdventure").Find(r => r["Index"] == index.ToString());
			return row == null ? 0 : int.Parse(row["RetryCost"]);
		}

		static bool Bool(JsonObject o, string name)
		{
			JsonNode n = o[name];
			return n != null && n.GetValue<bool>();
		}
	}
}
