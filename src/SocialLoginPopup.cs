using UnityEngine;

/// <summary>
/// The account-link popup of the lobby (window UIManager.SocialLoginPopup), offered to guests.
/// </summary>
public class SocialLoginPopup : MonoBehaviour
{
	/// <summary>
	/// Closes the popup and returns the lobby to its main stage.
	/// </summary>
	public void close()
	{
		if (GameClient.Instance.CurrentStage == UIStats.e_SOCIALLOGINPOPUP)
		{
			GameClient.Instance.CurrentStage = UIStats.e_MAIN;
		}
		UIManager.Instance.SocialLoginPopup.Show(false);
	}
}
