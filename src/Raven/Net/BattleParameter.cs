using System;
using Nettention.Proud;

namespace Raven.Net
{
	/// <summary>
	/// The battle settings shared by 1vs1 and 3vs3 requests.
	/// </summary>
	public class BattleParameter
	{
		public BattleModeTypes mode = BattleModeTypes.BattleMode_None;
		public int winningStreak;
		public int losingStreak;
		public int periodJoinCount;
		public int totalJoinCount;
		public int moneyType;
		public FastArray<int> ItemCode_Golds = new FastArray<int>();
	}
}
