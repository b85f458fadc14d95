using UnityEngine;

/// <summary>
/// The user popups of the chat: a player's nick popup and the friend-request popup.
/// </summary>
public class UserPopup : MonoBehaviour
{
	public GameObject NickPopup;
	public GameObject InvitePopup;

	/// <summary>
	/// Closes the nick popup and goes back to the chat.
	/// </summary>
	public void HidePopup()
	{
		if (NickPopup != null)
		{
			NickPopup.SetActive(false);
		}
		GameClient.Instance.CurrentStage = UIStats.e_Chat;
	}

	/// <summary>
	/// Drops the friend request and closes its popup.
	/// </summary>
	public void InviteUserCancel()
	{
		if (InvitePopup != null)
		{
			InvitePopup.SetActive(false);
		}
		GameClient.Instance.CurrentStage = UIStats.e_Chat;
	}
}
