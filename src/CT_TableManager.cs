/// <summary>
/// A boot step of the local config loading (GameClient), after SCPManager: SetLocalConfigData must
/// answer true for the boot to go on. The game's files give this step no data of its own, so it
/// holds none.
/// </summary>
public class CT_TableManager
{
	private static CT_TableManager instance;

	public static CT_TableManager Instance
	{
		get
		{
			if (instance == null)
				instance = new CT_TableManager();
			return instance;
		}
	}

	public bool SetLocalConfigData()
	{
		return true;
	}
}
