/// <summary>
/// A boot step of the config loading (GameClient.StartLogin): CDM_Result is asked after the
/// server-down settings are read and must be true to go on; CDM_Work runs once the config is
/// loaded. The game's files give this step no data of its own, so it holds none: it counts as done.
/// </summary>
public class CDMManager
{
	private static CDMManager instance;

	public static CDMManager Instance
	{
		get
		{
			if (instance == null)
				instance = new CDMManager();
			return instance;
		}
	}

	public bool CDM_Result()
	{
		return true;
	}

	public void CDM_Work()
	{
	}
}
