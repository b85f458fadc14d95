/// <summary>
/// The developers' test server. Its address follows the game server's (URLSetting), with the
/// test script's name.
/// </summary>
public class DevTestManager
{
	private static DevTestManager instance;

	public static DevTestManager Instance
	{
		get
		{
			if (instance == null)
				instance = new DevTestManager();
			return instance;
		}
	}

	public string TestURL
	{
		get { return URLSetting.GameServerURL.TrimEnd('/') + "/data.php"; }
	}
}
