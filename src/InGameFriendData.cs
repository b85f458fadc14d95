using System;

/// <summary>
/// A helper or PvP opponent taken into a stage: who he is and the gear he wears there.
/// </summary>
[Serializable]
public class InGameFriendData
{
	public long					FriendUSN = -1;
	public string				UserNickName = string.Empty;
	/// <summary>
	/// Sent back with the stage result: 1 when the helper came from the recommended list.
	/// </summary>
	public int					recommand;
	public eWeaponType			WeaponType;
	public CharacterItemInfo	CharItemInfo = new CharacterItemInfo();

	public InGameFriendData()
	{
	}
}
