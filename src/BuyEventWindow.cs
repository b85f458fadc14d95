using UnityEngine;

/// <summary>
/// The paid package offer window (window UIManager.BuyEventWindow). EventManager fills it with the
/// current event group; its buy buttons hand the chosen package back to EventManager. While it is
/// open, EventManager.isActiveEventWindow keeps the lobby's other popups back.
/// </summary>
public class BuyEventWindow : MonoBehaviour
{
	/// <summary>
	/// The package labels, one per item of the group (text from the item's contents).
	/// </summary>
	public UILabel[] ItemLabels = new UILabel[0];

	private EventManager.EventGroupData eventGroup;

	public void SetBuyEventWindow(EventManager.EventTypeData inType, EventManager.EventSeasonData inSeason, EventManager.EventGroupData inGroup)
	{
		eventGroup = inGroup;

		for (int i = 0; i < ItemLabels.Length; ++i)
		{
			if (ItemLabels[i] == null) continue;

			bool hasItem = i < eventGroup.eventItemDataList.Count;
			ItemLabels[i].gameObject.SetActive(hasItem);
			if (hasItem)
			{
				ItemLabels[i].text = PackageText(eventGroup.eventItemDataList[i]);
			}
		}

		// The back key closes the window and returns to the stage it was opened over.
		EventManager.Instance.isActiveEventWindow = true;
		GameClient.Instance.PrevStage = GameClient.Instance.CurrentStage;
		GameClient.Instance.CurrentStage = UIStats.e_BUYPOPUP;
	}

	/// <summary>
	/// A package's buy button, under the package's label: the label's place is the package's place
	/// in the group.
	/// </summary>
	void OnClickBuy(MessageArg _arg)
	{
		int index = System.Array.IndexOf(ItemLabels, _arg.gameObject.transform.parent.GetComponent<UILabel>());
		if (eventGroup == null || index < 0 || index >= eventGroup.eventItemDataList.Count)
		{
			return;
		}

		EventManager.Instance.RequestBuyEventItem(eventGroup.eventItemDataList[index]);
	}

	/// <summary>
	/// Closes the window; backToMain also puts the lobby's stage back to the main screen.
	/// </summary>
	public void CloseEventWindow(bool backToMain)
	{
		EventManager.Instance.isActiveEventWindow = false;
		if (backToMain)
		{
			GameClient.Instance.CurrentStage = UIStats.e_MAIN;
		}

		UIManager.Instance.BuyEventWindow.Show(false);
	}

	private static string PackageText(EventManager.EventItemData item)
	{
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		AppendItem(text, item.packageItem1, item.packageItemCnt1);
		AppendItem(text, item.packageItem2, item.packageItemCnt2);
		AppendItem(text, item.packageItem3, item.packageItemCnt3);
		AppendItem(text, item.packageItem4, item.packageItemCnt4);
		AppendItem(text, item.packageItem5, item.packageItemCnt5);
		return text.ToString();
	}

	private static void AppendItem(System.Text.StringBuilder text, int itemCode, int count)
	{
		if (itemCode <= 0) return;
		if (text.Length > 0) text.Append("\n");
		text.Append(InGameData.GetItemTextFromItemCode(itemCode, count));
	}
}
