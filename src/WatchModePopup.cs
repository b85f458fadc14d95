/*
 * Shows or hides the popup and sets the in-game UI's button colliders the opposite way, so the
 * buttons cannot be pressed while it is open. The collider list is fetched on the first Show or
 * Hide and reused after that. IsShow reports which of the two was called last.
 */
using UnityEngine;
using System.Collections.Generic;
using Util;
public class WatchModePopup : MonoBehaviour {

	private bool isShow = false;
	public void Show()
	{
		isShow = true;
		if(inGameButtonList == null)
			inGameButtonList = UtilUI.GetInGameUIButtonCollider();
		this.gameObject.SetActive(true);
		SetButton(false);
	}
	public void Hide()
	{
		isShow = false;
		if(inGameButtonList == null)
			inGameButtonList = UtilUI.GetInGameUIButtonCollider();
		this.gameObject.SetActive(false);
		SetButton(true);
	}
	public bool IsShow()
	{
		return isShow;
	}
	private List<BoxCollider> inGameButtonList = null;
	private void SetButton(bool enable)
	{
		if(inGameButtonList == null)
			return;
		foreach(BoxCollider box in inGameButtonList)
		{
			box.enabled = enable;
		}
	}
}
