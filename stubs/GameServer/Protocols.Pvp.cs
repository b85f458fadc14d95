// Stand-in for the game's HTTP game server (not the server): the PVP and boss raid protocols.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class PlayerRecord
	{
		/// <summary>
		/// The ranked battle's score and its current win streak.
		/// </summary>
		public int battleScore;
		public int winStreak;

		/// <summary>
		/// The battle the server started last (its gsn, 0: none).
		/// </summary>
		public long battleGsn;

		/// <summary>
		/// The rival the server matches: his equipment as the client reads it (RankDataInfoOutput).
		/// </summary>
		public RivalRecord rival = new RivalRecord();

		/// <summary>
		/// The boss raids found and not yet cleared (the client's BossRaidInfo), the raid entered
		/// (its gsn, 0: none), the raids cleared and the raid score.
		/// </summary>
		public List<RaidRecord> bossRaids = new List<RaidRecord> { new RaidRecord() };
		public long raidGsn;
		public int raidCount;
		public int raidScore;
	}

	public class RaidRecord
	{
		public long gsn = 800001;
		public int bossCode = 1;
		public int difficulty = 1;
		public int level = 10;
	}

	public class RivalRecord
	{
		public long usn = 900001;
		public string nickName = "Rival";
		public int combatPower = 120;
		public int score = 1000;
		public int characterItemCode = 1000100;
		public int characterLv = 1;
		public int weaponItemCode = 2000002;
		public int weaponLv = 1;
	}

	static partial class Protocols
	{
		// The battle's result as the client reports it (battleResult).
		const int BattleWin = 1;

		// No 1vs1 life left to use (GameServerErrorCode.MONEY_BATTLE_LIFE_1VS1_DEDUCT_LACK).
		const int BattleLife1vs1Lack = -100403;

		// Points of a win and a loss, and the bonus a win streak adds from its second win: the
		// stand-in's plain choice.
		const int WinScore = 20;
		const int LossScore = -10;
		const int StreakBonus = 5;

		// A cleared raid's score: the stand-in's plain choice, a point a second left of its 600.
		const int RaidTimeLimit = 600;

		static partial void AddPvp(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			// A ranked 1vs1 battle: uses a life (stamping its use for the recharge), refused without
			// one, and matches the record's rival (the server's plain choice of a rival: always the
			// one of the seed).
			h["BattleStart"] = (p, req, res) =>
			{
				if (p.life1vs1 <= 0)
				{
					res["resultCode"] = BattleLife1vs1Lack;
					return;
				}
				p.life1vs1--;
				p.lifeTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				p.battleGsn = p.nextISN++;
				RivalRecord r = p.rival;
				JsonObject user = new JsonObject();
				user["usn"] = r.usn;
				user["nickName"] = r.nickName;
				user["combatPower"] = r.combatPower;
				user["score"] = r.score;
				user["characterItemCode"] = r.characterItemCode;
				user["characterLv"] = r.characterLv;
				user["weaponItemCode"] = r.weaponItemCode;
				user["weaponLv"] = r.weaponLv;
				res["gsn"] = p.battleGsn;
				res["matchUser"] = user;
				res["matchScore"] = r.score;
				res["hpPotion"] = 0;
			};

			// The battle's end: a win adds its points and a streak bonus from the second win in a
			// row, a loss takes points (not below 0) and ends the streak.
			h["BattleEnd"] = (p, req, res) =>
			{
				if (Long(req, "gsn") != p.battleGsn || p.battleGsn == 0)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.battleGsn = 0;
				int before = p.battleScore;
				int give;
				int streakScore = 0;
				if (Int(req, "battleResult") == BattleWin)
				{
					p.winStreak++;
					give = WinScore;
					if (p.winStreak > 1)
						streakScore = StreakBonus * (p.winStreak - 1);
				}
				else
				{
					p.winStreak = 0;
					give = Math.Max(LossScore, -before);
				}
				p.battleScore = before + give + streakScore;
				res["befScore"] = before;
				res["giveScore"] = give;
				res["totalScore"] = p.battleScore;
				res["winStreakScore"] = streakScore;
				res["winStreakCount"] = p.winStreak;
			};

			h["BossRaidList"] = (p, req, res) =>
			{
				JsonArray list = new JsonArray();
				foreach (RaidRecord r in p.bossRaids)
				{
					JsonObject o = new JsonObject();
					o["gsn"] = r.gsn;
					o["bossCode"] = r.bossCode;
					o["difficulty"] = r.difficulty;
					o["level"] = r.level;
					list.Add(o);
				}
				res["bossRaidList"] = list;
			};

			// Helpers offered for a raid: none (the server's plain choice).
			h["BossRaidVolunteer"] = (p, req, res) =>
			{
				res["volunteer"] = new JsonArray();
			};
			h["BossRaidTutorialVolunteer"] = h["BossRaidVolunteer"];

			h["BossRaidEnter"] = (p, req, res) =>
			{
				long gsn = Long(req, "gsn");
				if (p.bossRaids.Find(r => r.gsn == gsn) == null)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.raidGsn = gsn;
				res["hpPotion"] = 0;
			};

			// The raid's end: a clear removes the raid and scores the time left; a time-out or a
			// give-up scores nothing and keeps the raid.
			h["BossRaidClear"] = (p, req, res) =>
			{
				long gsn = Long(req, "gsn");
				if (gsn == 0 || gsn != p.raidGsn)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				p.raidGsn = 0;
				int score = 0;
				JsonNode cleared = req["cleared"];
				if (cleared != null && cleared.GetValue<bool>())
				{
					p.bossRaids.RemoveAll(r => r.gsn == gsn);
					p.raidCount++;
					score = Math.Max(0, RaidTimeLimit - Int(req, "clearTotalTime"));
				}
				p.raidScore += score;
				res["raidCnt"] = p.raidCount;
				res["clearScore"] = score;
				res["totalScore"] = p.raidScore;
			};
		}
	}
}
