using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lobby's main button bar (UIManager.MainButton): the new-friend mark and the period package
/// event button.
/// </summary>
public class UIMainButton : MonoBehaviour
{
	// Shown while friend requests are waiting.
	public GameObject friendNewIcon;
	// The period package event button.
	public GameObject periodBMButton;

	private static List<UIMainButton> shown = new List<UIMainButton>();

	void OnEnable()
	{
		shown.Add(this);
		Refresh();
		UpdateEventPeriodBM();
	}

	void OnDisable()
	{
		shown.Remove(this);
	}

	/// <summary>
	/// Refreshes every button bar on screen.
	/// </summary>
	public static void SendRefresh()
	{
		foreach (UIMainButton bar in shown.ToArray())
			bar.Refresh();
	}

	/// <summary>
	/// The friend button opens the friend list.
	/// </summary>
	public void OnClickFriend()
	{
		GameClient.Instance.PushStage(UIStats.e_KAKAOFRIEND);
		UITopBar.Instance.IsBackButton(true);
	}

	/// <summary>
	/// The chat button opens the chat over the lobby (the chat is not on the stage stack), with
	/// the top bar's back button that closes it.
	/// </summary>
	public void OnClickChat()
	{
		UIManager.Instance.Chat.Show(true);
		UIBackButton.Instance.isChatActive = true;
		GameClient.Instance.CurrentStage = UIStats.e_Chat;
		UITopBar.Instance.IsBackButton(true);
	}

	void Refresh()
	{
		if (friendNewIcon != null && DummyDataManager.Instance != null)
			friendNewIcon.SetActive(DummyDataManager.Instance.GetWaitFriend.Count > 0);
	}

	/// <summary>
	/// The period package button: opens the period package's offer.
	/// </summary>
	public void OnClickPeriodBM()
	{
		EventManager.Instance.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_PeriodBM);
	}

	/// <summary>
	/// The period package button shows while the contents switch is on and a period package event
	/// runs.
	/// </summary>
	public void UpdateEventPeriodBM()
	{
		if (periodBMButton == null)
			return;

		bool open = GameClient.Contents_On_Off_Data != null
			&& GameClient.Contents_On_Off_Data.Contents_On_Off_PeriodBMPackage
			&& EventManager.Instance != null
			&& EventManager.Instance.GetEventData() != null
			&& EventManager.Instance.GetEventData().FindByType((int)EventManager.EventCRM_Type.e_PeriodBM) != null;
		periodBMButton.SetActive(open);
	}
}
