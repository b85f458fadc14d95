using UnityEngine;

/// <summary>
/// The PvP ranking screen with its reward list and league qualification tooltip.
/// </summary>
public class UIPVP_Rank : MonoBehaviour
{
	public GameObject rewardList;
	public GameObject leagueQualification;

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
