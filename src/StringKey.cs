/// <summary>
/// Keys of StringTable texts (e_*) and number formats (f_*). Each key is its own name.
/// </summary>
public static class StringKey
{
	public const string e_Achieve_Popup_Move_Btn = "e_Achieve_Popup_Move_Btn";
	public const string e_Achieve_Popup_OK_Btn = "e_Achieve_Popup_OK_Btn";
	public const string e_Achievement_General_Complete_Noti = "e_Achievement_General_Complete_Noti";
	public const string e_Achievement_RavenMisison_Complete_Noti = "e_Achievement_RavenMisison_Complete_Noti";
	public const string e_Achievement_Reward_Completed_String = "e_Achievement_Reward_Completed_String";
	public const string e_Achivement_Period_Complete_Noti = "e_Achivement_Period_Complete_Noti";
	public const string e_MissionPeriod_Normal_Title = "e_MissionPeriod_Normal_Title";
	public const string e_MissionPeriod_Weekly_Title = "e_MissionPeriod_Weekly_Title";

	/// <summary>
	/// Whole number with digit grouping, for int.ToString.
	/// </summary>
	public const string f_Misc_NumGroup = "N0";
}
