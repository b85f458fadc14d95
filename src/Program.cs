/// <summary>
/// The running game's main objects.
/// </summary>
public static class Program
{
	/// <summary>
	/// The player of the current stage (InGameInitializer's player actor).
	/// </summary>
	public static PlayerActor m_Player
	{
		get { return InGameInitializer.Instance.PlayerActorInst; }
	}
}
