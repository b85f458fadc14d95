using UnityEngine;

/// <summary>
/// The guild war loading screen: the two guilds' names and the load progress.
/// </summary>
public class UIGuildWar_Loading : MonoBehaviour
{
	public UILabel myGuildName;
	public UISlider progressBar;

	public void Initialize()
	{
		if (null != progressBar)
			progressBar.value = 0.0f;
	}

	public void Load_Datas()
	{
		if (null != myGuildName && GameClient.MyGuildManager.IsJoinGuild())
			myGuildName.text = GameClient.MyGuildManager.MyGuildInfo.guildName;
	}

	private void Update()
	{
		if (null != progressBar)
			progressBar.value = GameClient.LoadingProgress;
	}
}
