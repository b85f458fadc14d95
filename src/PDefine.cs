/// <summary>
/// Names of the in-game objects, tags and methods the pause and result code finds by name.
/// </summary>
public static class PDefine
{
	public const string STRING_EMPTY_SPACE = " ";

	public const string ActionButton = "ActionButton";
	// The player's root in a stage (InGameInitializer names it after its resource).
	public const string StagePlayer = "[player root resource]";
	public const string StageBossActor = "StageBossActor";
	public const string Player = "[player root resource]";
	public const string Pause = "Pause";
	// The in-game UI's touch sensor (InGameInitializer finds it by this name too).
	public const string InputSensor = "@UI_IngameClickObject";
	public const string UICamera = "UICamera";
	public const string JoypadButton = "JoypadButton";
	public const string InGamePauseRestartButton = "InGamePauseRestartButton";
	public const string InGamePauseRestartText = "InGamePauseRestartText";
	public const string InGamePauseResultItemName = "InGamePauseResultItemName";
	public const string InGameCrystalShopPref = "InGameCrystalShopPref";
	public const string AchievementInfomationRewardTitle = "AchievementInfomationRewardTitle";
	// The method a failed stage invokes to hide the in-game UI (InGamePause.HideInGameUI).
	public const string InGameInvisibleSlot = "HideInGameUI";
}
