using UnityEngine;

/// <summary>
/// The PvP ranking screen with its reward list and league qualification tooltip.
/// </summary>
public class UIPVP_Rank : MonoBehaviour
{
	public GameObject rewardList;
	public GameObject leagueQualification;

	/// <summary>
	/// The ranked match's start (the screen's BattleStart_Button): asks the server for a rival.
	/// </summary>
	public void OnClickBattleStart()
	{
		GameClient.BattleSystem.BattleStart();
	}

	public void CloseRewardList()
	{
		if (null != rewardList)
			rewardList.SetActive(false);
		UIBackButton.Instance.BackReturnStage();
	}

	public void CloseLeagueQualification()
	{
		if (null != leagueQualification)
			leagueQualification.SetActive(false);
		UIBackButton.Instance.BackReturnStage();
	}
}
