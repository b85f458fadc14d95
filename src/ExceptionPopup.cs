using UnityEngine;

/// <summary>
/// The inventory's refusal box: a message for an InvenException over the screen fade.
/// </summary>
public class ExceptionPopup : MonoBehaviour
{
	public UILabel Message;

	private TweenAlpha fade;

	/// <summary>
	/// The message is the string table's text under the exception's name.
	/// </summary>
	public void Show(InvenException exception, TweenAlpha fadeOut)
	{
		gameObject.SetActive(true);

		if (Message == null)
		{
			Message = GetComponentInChildren<UILabel>();
		}
		if (Message != null)
		{
			Message.text = StringTable.Get(exception.ToString());
		}

		fade = fadeOut;
		if (fade != null)
		{
			fade.gameObject.SetActive(true);
			fade.Play(true);
		}
	}

	/// <summary>
	/// The box's OK button.
	/// </summary>
	public void OnClose()
	{
		gameObject.SetActive(false);

		if (fade != null)
		{
			fade.Play(false);
			fade.gameObject.SetActive(false);
			fade = null;
		}
	}
}
