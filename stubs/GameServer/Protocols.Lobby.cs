// Stand-in for the game's HTTP game server (not the server): the lobby's protocols.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public partial class PlayerRecord
	{
		/// <summary>
		/// The day (UTC, yyyy-MM-dd) of the last login.
		/// </summary>
		public string lastLoginDay = "";

		/// <summary>
		/// When a battle ticket was last used (ms since the epoch, UTC).
		/// </summary>
		public long lifeTime;
	}

	static partial class Protocols
	{
		const int AchievementProgress = 1;
		const int AchievementComplete = 2;
		const int AchievementReceipt = 3;

		static partial void AddLobby(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			// Login: the first of the day (UTC) after an earlier day's says so, for the attendance
			// window; the battle tickets. A record with no login day (a seed without one) is not counted, as the
			// server's plain choice.
			Action<PlayerRecord, JsonObject, JsonObject> login = h["PlayerLoginAll"];
			h["PlayerLoginAll"] = (p, req, res) =>
			{
				login(p, req, res);
				string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
				res["firstLogin"] = p.lastLoginDay.Length > 0 && p.lastLoginDay != today ? 1 : 0;
				if (p.lastLoginDay.Length > 0)
					p.lastLoginDay = today;
				res["life1vs1"] = p.life1vs1;
				res["lifeMax"] = p.lifeMax;
				res["lifeTime"] = p.lifeTime;
			};

			// A mission's reward: the step the code names (chain code + step - 1) must be complete.
			// Pays the step's reward row of the shipped achievement table (CatalogueID is the item,
			// PostItem's type the currency) and moves the chain to its next step, or marks it received
			// after its last.
			h["AchievementReward"] = (p, req, res) =>
			{
				int code = Int(req, "achievementCode");
				AchievementRecord record = p.achievements.Find(a => a.Code + a.Step - 1 == code);
				Dictionary<string, string> row = record == null ? null
					: Table("Achievement").Find(r => r["Code"] == record.Code.ToString() && r["Step"] == record.Step.ToString());
				if (row == null || record.State != AchievementComplete)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				int itemCode = int.Parse(row["CatalogueID"]);
				int amount = int.Parse(row["Amount"]);
				Pay(p, itemCode, amount);

				Dictionary<string, string> next = Table("Achievement").Find(r => r["Code"] == record.Code.ToString() && r["Step"] == (record.Step + 1).ToString());
				if (next == null)
					record.State = AchievementReceipt;
				else
				{
					record.Step++;
					record.State = record.Count >= int.Parse(next["CheckCount"]) ? AchievementComplete : AchievementProgress;
				}
				res["itemCode"] = itemCode;
				res["amount"] = amount;
			};
		}

		/// <summary>
		/// Adds a reward to the currency its PostItem row names.
		/// </summary>
		static void Pay(PlayerRecord p, int itemCode, int amount)
		{
			Dictionary<string, string> post = Table("PostItem").Find(r => r["Code"] == itemCode.ToString());
			switch (post == null ? "" : post["Type"])
			{
				case "eGold": p.gold += amount; break;
				case "eCrystal": p.crystal += amount; break;
				case "eFriendShip": p.friendshipPoint += amount; break;
			}
		}
	}
}
