using UnityEngine;

/// <summary>
/// The account-link popup of the lobby (window UIManager.SocialLoginPopup), offered to guests.
/// </summary>
public class SocialLoginPopup : MonoBehaviour
{
	/// <summary>
	/// The link buttons: the guest account is linked to the channel through the sign-in SDK; its
	/// answer comes back to IxvaVelDraveLioHandler.ConnectToChannel, which closes this popup when
	/// the link went through.
	/// </summary>
	public void ConnectFacebook()
	{
		IxvaVelDraveLioHandler.Instance.ConnectToFacebook();
	}

	public void ConnectGooglePlus()
	{
		IxvaVelDraveLioHandler.Instance.ConnectToGooglePlus();
	}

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
