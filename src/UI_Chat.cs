using UnityEngine;

/// <summary>
/// The chat window (window UIManager.Chat).
/// </summary>
public class UI_Chat : MonoBehaviour
{
	/// <summary>
	/// Closes a popup opened over the chat (the object in _arg), e.g. the get-item popup of a
	/// shared item.
	/// </summary>
	public void OnClearPoput(MessageArg _arg)
	{
		if (_arg != null && _arg.gameObject != null)
		{
			_arg.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Closes the chat window. Chat is not on the stage stack, so the lobby goes back to the
	/// stage on top of it.
	/// </summary>
	public void OffChatPopup()
	{
		gameObject.SetActive(false);
		UIBackButton.Instance.isChatActive = false;

		if (GameClient.Instance.UIStage.Count > 0)
		{
			GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
		}
		else
		{
			GameClient.Instance.CurrentStage = UIStats.e_MAIN;
		}
	}
}
