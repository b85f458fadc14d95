namespace GuildWar
{
	/// <summary>
	/// A guild member as a guild war fighter: name, level, equipment, weapon type and the attack,
	/// defence and damage per second the war lists compare.
	/// </summary>
	public class UserInfo_GuildWar
	{
		public long USN;
		public string NickName;
		public int Level;
		public CharacterItemInfo ItemsInfo;
		public eWeaponType WeaponType;
		public int Attack_Point;
		public int Defense_Point;
		public float DPS;
	}
}
