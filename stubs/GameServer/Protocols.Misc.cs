// Stand-in for the game's HTTP game server (not the server): a handler per protocol the client sends.
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>
	/// The tutorials: a tutorial step reported done completes its chain's step, to be rewarded
	/// (AchievementReward) and moved on.
	/// </summary>
	static partial class Protocols
	{
		/// <summary>
		/// The tutorial step whose row in the shipped achievement table has the reported check type
		/// and parameters turns Complete, when it is the step its chain stands at.
		/// </summary>
		static void CompleteTutorialStep(PlayerRecord p, TutorialRecord done)
		{
			Dictionary<string, string> row = Table("Achievement").Find(r => r["ViewType"] == "Tutorial" && r["CheckType"] == done.checkType.ToString()
				&& r["Param1"] == done.param1.ToString() && r["Param2"] == done.param2.ToString() && r["Param3"] == done.param3.ToString());
			if (row == null)
				return;
			int code = int.Parse(row["Code"]);
			AchievementRecord chain = p.achievements.Find(a => a.Code == code);
			if (chain == null)
			{
				chain = new AchievementRecord { Code = code, Step = 1, State = AchievementProgress };
				p.achievements.Add(chain);
			}
			if (chain.Step.ToString() == row["Step"] && chain.State == AchievementProgress)
			{
				chain.Count = int.Parse(row["CheckCount"]);
				chain.State = AchievementComplete;
			}
		}
	}
}
