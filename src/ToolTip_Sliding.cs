using UnityEngine;
using System.Collections;

/// <summary>
/// A notice that slides in from the right, stays a while and slides out again. Its button runs
/// the caller's action; the notice closes when the action answers true.
/// </summary>
public class ToolTip_Sliding : MonoBehaviour
{
	public UILabel Title;
	public UILabel Body;
	public UILabel ButtonLabel;
	/// <summary>
	/// How far right of its place the notice starts and ends.
	/// </summary>
	public float slideDistance = 400f;

	private System.Func<bool> onButton;
	private Vector3 shownPos;

	public void initialize(string title, string body, string buttonText)
	{
		if (Title != null) Title.text = title;
		if (Body != null) Body.text = body;
		if (ButtonLabel != null) ButtonLabel.text = buttonText;
	}

	public void Beging_RIGHT(float slideTime, float stayTime, System.Func<bool> onClick)
	{
		onButton = onClick;
		shownPos = transform.localPosition;
		StopAllCoroutines();
		StartCoroutine(CoSlide(slideTime, stayTime));
	}

	private IEnumerator CoSlide(float slideTime, float stayTime)
	{
		Vector3 hiddenPos = shownPos + new Vector3(slideDistance, 0f, 0f);

		yield return StartCoroutine(CoMove(hiddenPos, shownPos, slideTime));
		yield return new WaitForSeconds(stayTime);
		yield return StartCoroutine(CoMove(shownPos, hiddenPos, slideTime));

		Close();
	}

	private IEnumerator CoMove(Vector3 from, Vector3 to, float time)
	{
		float t = 0f;
		while (t < time)
		{
			transform.localPosition = Vector3.Lerp(from, to, t / time);
			t += Time.deltaTime;
			yield return null;
		}
		transform.localPosition = to;
	}

	/// <summary>
	/// The notice's button.
	/// </summary>
	public void OnClickButton()
	{
		if (onButton != null && onButton())
		{
			Close();
		}
	}

	private void Close()
	{
		StopAllCoroutines();
		onButton = null;
		UIManager.Instance.ToolTip_Sliding.Show(false);
	}
}
