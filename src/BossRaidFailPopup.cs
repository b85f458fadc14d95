using UnityEngine;

/// <summary>
/// Shown when the player falls in a boss raid. While helpers still fight, the player watches
/// (watch mode); when none is left, or the boss is down, the result window shows.
/// </summary>
public class BossRaidFailPopup : MonoBehaviour
{
	public GameObject watchModeObject;
	public GameObject failWindow;

	private bool m_watchMode;

	public bool IsWatchMode()
	{
		return m_watchMode;
	}

	public void HideWatchMode()
	{
		m_watchMode = false;
		if (null != watchModeObject)
			watchModeObject.SetActive(false);
	}

	/// <param name="allDown">true when no helper is left fighting</param>
	/// <param name="fighterCount">the number of helpers in the raid</param>
	public void Show(RaidBossData data, bool allDown, int fighterCount)
	{
		gameObject.SetActive(true);

		if (!allDown && fighterCount > 0)
		{
			m_watchMode = true;
			if (null != watchModeObject)
				watchModeObject.SetActive(true);
			if (null != failWindow)
				failWindow.SetActive(false);
			return;
		}

		HideWatchMode();
		if (null != failWindow)
			failWindow.SetActive(true);
	}
}
