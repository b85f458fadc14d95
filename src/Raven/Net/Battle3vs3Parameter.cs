using System;
using Nettention.Proud;

namespace Raven.Net
{
	/// <summary>
	/// A 3vs3 battle request: the shared battle settings, the player's hero and the helpers.
	/// </summary>
	public class Battle3vs3Parameter
	{
		public BattleParameter battleInfo = new BattleParameter();
		public HeroPublishInfo hero = new HeroPublishInfo();
		public FastArray<BuddyInfo> buddies = new FastArray<BuddyInfo>();
	}
}
