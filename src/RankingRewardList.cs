using UnityEngine;

/// <summary>
/// The raid ranking reward list popup.
/// </summary>
public class RankingRewardList : MonoBehaviour
{
	public void Close()
	{
		UIManager.Instance.RankingRewardList.Show(false);
		UIBackButton.Instance.BackReturnStage();
	}
}
