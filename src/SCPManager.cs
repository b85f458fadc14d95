/// <summary>
/// A boot step of the local config loading (GameClient): SetLocalConfigData must answer true for
/// the boot to go on. The game's files give this step no data of its own, so it holds none.
/// </summary>
public class SCPManager
{
	private static SCPManager instance;

	public static SCPManager Instance
	{
		get
		{
			if (instance == null)
				instance = new SCPManager();
			return instance;
		}
	}

	public bool SetLocalConfigData()
	{
		return true;
	}
}
