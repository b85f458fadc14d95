/// <summary>
/// Facts about the game in progress that the AI and result code ask for.
/// </summary>
public class GameInfo
{
	private static GameInfo instance;

	public static GameInfo Instance
	{
		get
		{
			if (instance == null)
				instance = new GameInfo();
			return instance;
		}
	}

	/// <summary>
	/// True while the user's own player (the commander) is in the game and alive.
	/// </summary>
	public bool CommanderExist
	{
		get
		{
			if (InGameInitializer.Instance == null)
				return false;
			PlayerActor commander = InGameInitializer.Instance.PlayerActorInst;
			return commander != null && commander.IsDead == false;
		}
	}

	/// <summary>
	/// The user's game account number as text.
	/// </summary>
	public string UserId
	{
		get { return DummyDataManager.Instance.GameUser.m_GameUsn.ToString(); }
	}
}
