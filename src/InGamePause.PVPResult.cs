public partial class InGamePause
{
	/// <summary>
	/// What the player chose on the PvP result screen.
	/// </summary>
	public enum PVPResult
	{
		None = 0,
		OK,
		EnemyInfo,
		Repeat,
		Exit,
	}
}
