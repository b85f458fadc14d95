/*
 * Fills result window widgets by child name. Each Show method first activates the window; SetLabel
 * and SetActiveChild then find a named descendant through FindDeep and change it, doing nothing
 * when the child or its label is absent.
 */
using UnityEngine;

/// <summary>
/// Fills the in-game result windows: the boss raid score window (clear and total score, weekly
/// bonus mark) and the reward item window.
/// </summary>
public class InGameResult : MonoBehaviour
{
	public void ShowBossRaidRewardItemAndScore(GameObject window, long clearScore, long totalScore, bool weeklyBonus)
	{
		if (null == window)
			return;

		window.SetActive(true);
		SetLabel(window, "ClearScore", clearScore.ToString());
		SetLabel(window, "TotalScore", totalScore.ToString());
		SetActiveChild(window, "WeeklyBonus", weeklyBonus);
	}

	/// <summary>
	/// Unlike the clear variant, the clear score child is hidden instead of written, so the window
	/// shows only the total score and the bonus mark.
	/// </summary>
	public void ShowBossRaidRewardFailScore(GameObject window, long totalScore, bool weeklyBonus)
	{
		if (null == window)
			return;

		window.SetActive(true);
		SetActiveChild(window, "ClearScore", false);
		SetLabel(window, "TotalScore", totalScore.ToString());
		SetActiveChild(window, "WeeklyBonus", weeklyBonus);
	}

	public void ShowNewRewardItem(GameObject window)
	{
		if (null == window)
			return;

		window.SetActive(true);
	}

	private static Transform FindDeep(Transform parent, string childName)
	{
		// Passing true includes inactive descendants and the parent itself, so a child hidden by
		// an earlier call can still be found and shown again; the first match in this order wins.
		foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
		{
			if (child.name == childName)
				return child;
		}
		return null;
	}

	private static void SetLabel(GameObject window, string childName, string text)
	{
		Transform child = FindDeep(window.transform, childName);
		if (null == child)
			return;

		UILabel label = child.GetComponent<UILabel>();
		if (null != label)
			label.text = text;
	}

	private static void SetActiveChild(GameObject window, string childName, bool active)
	{
		Transform child = FindDeep(window.transform, childName);
		if (null != child)
			child.gameObject.SetActive(active);
	}
}
