using UnityEngine;

/// <summary>
/// The daily dungeon screen (window UIManager.DailyAdventure) with its help popup and its retry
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
