using System;

namespace Raven.Net
{
	/// <summary>
	/// A 1vs1 battle request: the shared battle settings and the player's hero.
	/// </summary>
	public class Battle1vs1Parameter
	{
		public BattleParameter battleInfo = new BattleParameter();
		public HeroPublishInfo hero = new HeroPublishInfo();
	}
}
