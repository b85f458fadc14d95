using System;

namespace Raven.Net
{
	/// <summary>
	/// A helper taken into a 3vs3 battle: the buddy's number, hero and whether it was a recommended
	/// (non-friend) player.
	/// </summary>
	public class BuddyInfo
	{
		public long buddyUSN;
		public HeroPublishInfo hero = new HeroPublishInfo();
		public int recommend;
	}
}
