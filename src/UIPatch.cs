using UnityEngine;

/// <summary>
/// The patch screen: download progress bar, its message and the file count.
/// </summary>
public class UIPatch : MonoBehaviour
{
	public UILabel progressText;
	public UILabel fileCountText;
	public UISlider progressBar;

	public void SetProgressText(string text)
	{
		if (progressText != null)
			progressText.text = text;
	}

	public void SetFileCountText(string text)
	{
		if (fileCountText != null)
			fileCountText.text = text;
	}

	/// <summary>
	/// percent runs from 0 to 100.
	/// </summary>
	public void SetProgress(float percent)
	{
		if (progressBar != null)
			progressBar.value = Mathf.Clamp01(percent / 100f);
	}
}
