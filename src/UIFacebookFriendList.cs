using UnityEngine;

/// <summary>
/// The platform friend list window and its help tooltip.
/// </summary>
public class UIFacebookFriendList : MonoBehaviour
{
	public GameObject tooltipSub;

	public void CloseTooltipSub()
	{
		if (null != tooltipSub)
			tooltipSub.SetActive(false);
		UIBackButton.Instance.BackReturnStage();
	}
}
