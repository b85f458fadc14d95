using UnityEngine;

/// <summary>
/// The tutorial's dialog popup: a title and a message.
/// </summary>
public class CDlgPopup : MonoBehaviour
{
	public UILabel Title;
	public UILabel Text;

	public void SetTitle(string title)
	{
		if (Title != null)
		{
			Title.text = title;
		}
	}

	public void Settext(string text)
	{
		if (Text != null)
		{
			Text.text = text;
		}
	}
}
