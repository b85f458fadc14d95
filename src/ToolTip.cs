using UnityEngine;

/// <summary>
/// A help tooltip window (option and inventory help).
/// </summary>
public class ToolTip : MonoBehaviour
{
	public GameObject Window;

	public void OffTooltip()
	{
		if (Window != null)
		{
			Window.SetActive(false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
