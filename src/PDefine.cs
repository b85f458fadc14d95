/// <summary>
/// Names of the in-game objects, tags and methods the pause and result code finds by name.
/// </summary>
public static class PDefine
{
	public const string STRING_EMPTY_SPACE = " ";

	public const string ActionButton = "ActionButton";
	public const string StagePlayer = "StagePlayer";
	public const string StageBossActor = "StageBossActor";
	public const string Player = "Player";
	public const string Pause = "Pause";
	public const string InputSensor = "InputSensor";
	public const string UICamera = "UICamera";
	public const string JoypadButton = "JoypadButton";
	public const string InGamePauseRestartButton = "InGamePauseRestartButton";
	public const string InGamePauseRestartText = "InGamePauseRestartText";
	public const string InGamePauseResultItemName = "InGamePauseResultItemName";
	public const string InGameCrystalShopPref = "InGameCrystalShopPref";
	public const string AchievementInfomationRewardTitle = "AchievementInfomationRewardTitle";
	public const string InGameInvisibleSlot = "InGameInvisibleSlot";
}
