/// <summary>
/// Tags of the game's objects.
/// </summary>
public static class AppConst
{
	public const string TAG_FRIEND_BATTLE_POINT = "FriendBattlePoint";
}
