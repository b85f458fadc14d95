using System;

namespace Raven.Net
{
	/// <summary>
	/// A player's shown hero: the character and equipment codes and levels sent with battle
	/// requests. RavenMarshaler writes the fields in declaration order.
	/// </summary>
	public class HeroPublishInfo
	{
		public long usn;
		public string nickName = "";
		public int battlePoint;
		public int charItemCode;
		public int charLev;
		public int weaponItemCode;
		public int weaponLev;
		public int armorItemCode;
		public int armorLev;
		public int accessoryItemCode;
		public int accessoryLev;
		public int petItemCode;
	}
}
