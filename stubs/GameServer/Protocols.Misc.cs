// Stand-in for the game's HTTP game server (not the server): a handler per protocol the client sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	/// <summary>
	/// The tutorials' protocols: the reward of an achievement step moves its chain on.
	/// </summary>
	static partial class Protocols
	{
		// eProceedState
		const int ProceedProgress = 1;
		const int ProceedReceipt = 3;

		static partial void AddMisc(Dictionary<string, Action<PlayerRecord, JsonObject, JsonObject>> h, GameServer server)
		{
			// The reward of a step (the chain's code plus its step less one, as the client counts):
			// the chain's record moves to the next step, or is received at its last (the steps of the
			// shipped achievement table). Answers the step's reward item and amount from the table.
			h["AchievementReward"] = (p, req, res) =>
			{
				int code = Int(req, "achievementCode");
				AchievementRecord chain = p.achievements.Find(a => a.Code + Math.Max(a.Step, 1) - 1 == code);
				if (chain == null)
				{
					chain = new AchievementRecord { Code = code, Step = 1 };
					p.achievements.Add(chain);
				}
				string[] row = AchievementStep(chain.Code, Math.Max(chain.Step, 1));
				if (row == null || chain.State == ProceedReceipt)
				{
					res["resultCode"] = CommonContentError;
					return;
				}
				res["itemCode"] = int.Parse(row[4]);
				res["amount"] = int.Parse(row[5]);
				chain.Count = 0;
				if (AchievementStep(chain.Code, chain.Step + 1) != null)
				{
					chain.Step++;
					chain.State = ProceedProgress;
				}
				else
					chain.State = ProceedReceipt;
			};
		}

		// The row of the shipped achievement table (Code,Name,Description,Step,CatalogueID,Amount,...)
		// for the chain's step, or null.
		static string[] AchievementStep(int code, int step)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Data", "Tables", "Achievement.csv");
			foreach (string line in File.ReadLines(file))
			{
				string[] f = line.Split(',');
				if (f[0] == code.ToString() && f[3] == step.ToString())
					return f;
			}
			return null;
		}
	}
}
