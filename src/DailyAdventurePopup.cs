using UnityEngine;

/// <summary>
/// The daily dungeon screen (window UIManager.DailyAdventure): the day's dungeon at a difficulty
/// (buttons named after eDailyDifficulty's members) and its start, its help popup and its retry
/// popup ("cloneOK" / "cloneCancel" buttons).
/// </summary>
public class DailyAdventurePopup : MonoBehaviour
{
	/// <summary>
	/// The help popup over the daily dungeon screen.
	/// </summary>
	public class DailyHelpPopup
	{
		private GameObject root;

		public DailyHelpPopup(GameObject _root)
		{
			root = _root;
		}

		/// <summary>
		/// Its close button: back to the daily dungeon screen.
		/// </summary>
		public void OnClickPopupBtn()
		{
			if (root != null)
			{
				root.SetActive(false);
			}
			GameClient.Instance.CurrentStage = UIStats.e_DAILYADVENTURE;
		}
	}

	public GameObject HelpPopup;
	public GameObject RetryPopup;

	private DailyHelpPopup dailyHelpPopup;

	public DailyHelpPopup GetDailyHelpPopup
	{
		get
		{
			if (dailyHelpPopup == null)
			{
				dailyHelpPopup = new DailyHelpPopup(HelpPopup);
			}
			return dailyHelpPopup;
		}
	}

	/// <summary>
	/// A difficulty's button: the day's dungeon is played at it.
	/// </summary>
	public void OnClickDifficulty(MessageArg _arg)
	{
		InGameData.m_eDailyAdventureDifficulty = (eDailyDifficulty)System.Enum.Parse(typeof(eDailyDifficulty), _arg.gameObject.name);
	}

	/// <summary>
	/// The start: the server lets the player into the day's dungeon (a ticket), with the buffs
	/// bought, and the dungeon's map loads at its first floor (zone), with no revival bought yet in
	/// the run (the revive's price doubles with each).
	/// </summary>
	public void OnClickStart()
	{
		InGameData.m_iDailyAdventureZone = 1;
		DummyDailyAdventure.m_iRetryCount = 0;
		HttpGameServer.RequestEnterWeeklyDungeon((int)InGameData.m_eDailyAdventure, (int)InGameData.m_eDailyAdventureDifficulty,
			InGameData.Buff_TypeCode[0].get(), InGameData.Buff_TypeCode[1].get(), InGameData.Buff_TypeCode[2].get(), InGameData.Buff_TypeCode[3].get(), InGameData.Buff_TypeCode[4].get(),
			(res) =>
			{
				if (res == null)
					return;
				GameClient.Instance.GoDailyAdventure();
			});
	}

	/// <summary>
	/// The retry popup's buttons. Both close it; Cancel returns to the daily dungeon screen.
	/// </summary>
	public void OnClickPopupBtn(MessageArg _arg)
	{
		if (RetryPopup != null)
		{
			RetryPopup.SetActive(false);
		}

		if (_arg.gameObject != null && _arg.gameObject.name == "cloneCancel")
		{
			GameClient.Instance.CurrentStage = UIStats.e_DAILYADVENTURE;
		}
	}
}
